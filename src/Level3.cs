/*
 * Truck delivery level: restores the saved sound setting and shows the objective, then on the
 * truck's first stepDone report destroys the reached stop's grandparent, hides the driving
 * buttons, sends level-complete analytics, starts the transition and destroys its own object.
 */
using UnityEngine;

public class Level3 : MonoBehaviour {
	public truckController tController;
	public LevelCompleteTransition lvlComplete;
	public gameManager GameManager;
    
	// Use this for initialization
	void Start()
	{
		if(PlayerPrefs.GetInt("sound")==1)
			AudioListener.pause = false;
		else
			AudioListener.pause = true;
		
		// This objective is shown in English regardless of the language setting.
		GameManager.showObjectiveMessage("Drive Truck To Construction Store");
	}
	
	// Update is called once per frame
	void Update()
	{
		
		if(this.tController.stepDone)
		{
			this.tController.stepDone = false;
			Destroy(tController.currentStop.transform.parent.transform.parent.gameObject);
			RCCButtons.hide();
			
			int level = Application.loadedLevel - 1;
			string eventName = "level_complete" + level;
			var customEventData = new System.Collections.Generic.Dictionary<string, object>();
			customEventData.Add("level_num", level);
			UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEventData);
			UnityEngine.Analytics.Analytics.CustomEvent ("LevelCompleteScreen");
			lvlComplete.ab();
			if(this.gameObject!=null)
				Destroy(this.gameObject);
		}
        
	}
}
