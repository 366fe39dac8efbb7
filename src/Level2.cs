/*
 * Single-stage level: shows the park-on-truck objective with the joystick and hits panel hidden,
 * then on the lifter's first stepDone report hides fork controls, sends level-complete analytics,
 * starts the completion transition and destroys its own object so the check never repeats.
 */
using UnityEngine;

public class Level2 : MonoBehaviour {
	public LifterController ltController;
	public LevelCompleteTransition lvlComplete;
	public GameObject joystick;
	public gameManager GameManager;
	// Use this for initialization
	
	void Start()
	{
		if (GameManager.language == 0) {
			GameManager.showObjectiveMessage ("park the lifter on the truck.");
		} else {
			GameManager.showObjectiveMessage ("把升降机停靠在卡车上。");
		}
		
		joystick.SetActive(false);
		GameManager.hideHitsPanel();
	}  
	// Update is called once per frame
	void Update()
	{
		
		if(this.ltController.stepDone)
		{
			this.ltController.stepDone = false;
			this.ltController.hideForkControlls();
			
			// e.g. scene index 3 sends level_complete2.
			int level = Application.loadedLevel - 1;
			string eventName = "level_complete" + level;
			var customEventData = new System.Collections.Generic.Dictionary<string, object>();
			customEventData.Add("level_num", level);
			UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEventData);
			UnityEngine.Analytics.Analytics.CustomEvent ("LevelCompleteScreen");
			this.lvlComplete.ab();
			if(this.gameObject!=null)
				Destroy(this.gameObject);
		}
		
	}
}
