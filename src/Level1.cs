/*
 * Truck-driving level: restores the saved sound setting and shows the objective, then each frame
 * checks the truck controller's stepDone flag and, once set, removes the reached stop's
 * grandparent object, sends level-complete analytics and starts the completion transition.
 */
using UnityEngine;

public class Level1 : MonoBehaviour {
	public truckController tController;
	public LevelCompleteTransition lvlComplete;
	public gameManager GameManager;
	public int stepsDone;
	
	// Use this for initialization
	void Start()
	{
		// Sound setting 1 unpauses audio; any other value, including an unset key read as 0,
		// pauses it.
		if(PlayerPrefs.GetInt("sound")==1)
			AudioListener.pause = false;
		else
			AudioListener.pause = true;
		stepsDone = 0;

		

		if (GameManager.language == 0) {
			GameManager.showObjectiveMessage ("Drive The Truck To Pick The Forklift.");
		} else {
			GameManager.showObjectiveMessage ("驾驶货车去拖叉车。");
		}
	}
	// Update is called once per frame
	void Update()
	{
		if(this.tController.stepDone)
		{
			stepsDone++;
			if (tController.currentStop.transform.parent.transform.parent.gameObject != null)
				Destroy(tController.currentStop.transform.parent.transform.parent.gameObject);
			// Clearing the flag stops the next frame from repeating completion.
			this.tController.stepDone = false;

			int level = Application.loadedLevel - 1;
			string eventName = "level_complete" + level;
			var customEventData = new System.Collections.Generic.Dictionary<string, object>();
			customEventData.Add("level_num", level);
			UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEventData);
			UnityEngine.Analytics.Analytics.CustomEvent ("LevelCompleteScreen");
			lvlComplete.ab();
		}
	}
}
