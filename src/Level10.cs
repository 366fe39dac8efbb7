/*
 * Runs a forklift unloading level as a staged sequence polled every frame: stepsDone picks the
 * active stage, and each stage waits either for the lifter controller's stepDone flag or for
 * forkHeight() to exceed 2.8, then changes which lifter controls are shown and advances. Stages 0
 * to 2 form a cycle of reaching a pallet, lifting it with driving locked, and finishing the move;
 * stages 3 to 17 repeat it five more times. The final report sends analytics, starts the
 * completion transition and hides the driving buttons.
 */
using UnityEngine;

public class Level10 : MonoBehaviour {
	public GameObject shutterCube;
	public LifterController ltController;
	public LevelCompleteTransition lvlComplete;
	public RCCCarCamera cam;
	public gameManager GameManager;
	
	/// <summary>
	/// Current stage, 0 to 17 during play; it becomes 18 after completion, which no branch handles,
	/// so Update then does nothing.
	/// </summary>
	public int stepsDone;
	// Use this for initialization

	void Start()
	{
		if (GameManager.language == 0) {
			GameManager.showObjectiveMessage ("Unload Pallets From Truck, And Place Them Inside WareHouse, ASAP");
		} else {
			GameManager.showObjectiveMessage ("以卡车开到建筑面积, 来运输托盘");
		}
		shutterCube.SetActive(true);
	}
	// Update is called once per frame
	void Update()
	{
		// The else-if chain runs one stage per frame, so a stage advances at most once per frame.
		if(stepsDone==0)
		{
			if(this.ltController.stepDone)
			{
				// Clearing the flag consumes the report, so one report moves the sequence only one
				// stage.
				this.ltController.stepDone = false;
				stepsDone++;
				// Driving is locked with only the fork-up control left, so the player must raise
				// the fork before anything else.
				this.ltController.hideVehicleMoveButtons();
				this.ltController.hideForkControllsExceptUp();
				this.ltController.forkCanMove = true;
			}
		}
		else if(stepsDone==1)
		{
			// The lift stage ends on height alone: 2.9 advances, 2.8 or lower keeps waiting.
			if(this.ltController.forkHeight() > 2.8f)
			{
				// Clearing here discards any report raised during the lift, so stage 2 waits for a
				// fresh one.
				this.ltController.stepDone = false;
				stepsDone++;
				this.ltController.showVehicleMoveButtons();
				this.ltController.showForkControlls();
			}
		}
		else if(stepsDone==2)
		{
			if(this.ltController.stepDone)
			{
				this.ltController.stepDone = false;
				stepsDone++;

				// Shown once, on leaving stage 2; later cycles change controls without new
				// messages.
				if (GameManager.language == 0) {
					GameManager.showObjectiveMessage ("Hurry UP, One More Truck is Coming.");
				} else {
					GameManager.showObjectiveMessage ("以卡车开到建筑面积, 来运输托盘");
				}
			}
		}
		else if(stepsDone==3)
		{
			if(this.ltController.stepDone)
			{
				this.ltController.stepDone = false;
				stepsDone++;
				this.ltController.hideVehicleMoveButtons();
				this.ltController.hideForkControllsExceptUp();
				this.ltController.forkCanMove = true;
			}
		}
		else if(stepsDone==4)
		{
			if(this.ltController.forkHeight() > 2.8f)
			{
				this.ltController.stepDone = false;
				stepsDone++;
				this.ltController.showVehicleMoveButtons();
				this.ltController.showForkControlls();
			}
		}
		else if(stepsDone==5)
		{
			if(this.ltController.stepDone)
			{
				// Stage 5 only consumes the report; controls are locked again on the next report,
				// at stage 6.
				this.ltController.stepDone = false;
				stepsDone++;
			}
		}
		else if(stepsDone==6)
		{
			if(this.ltController.stepDone)
			{
				this.ltController.stepDone = false;
				stepsDone++;
				this.ltController.hideVehicleMoveButtons();
				this.ltController.hideForkControllsExceptUp();
				this.ltController.forkCanMove = true;
			}
		}
		else if(stepsDone==7)
		{
			if(this.ltController.forkHeight() > 2.8f)
			{
				this.ltController.stepDone = false;
				stepsDone++;
				this.ltController.showVehicleMoveButtons();
				this.ltController.showForkControlls();
			}
		}
		else if(stepsDone==8)
		{
			if(this.ltController.stepDone)
			{
				this.ltController.stepDone = false;
				stepsDone++;
			}
		}
		else if(stepsDone==9)
		{
			if(this.ltController.stepDone)
			{
				this.ltController.stepDone = false;
				stepsDone++;
				this.ltController.hideVehicleMoveButtons();
				this.ltController.hideForkControllsExceptUp();
				this.ltController.forkCanMove = true;
			}
		}
		else if(stepsDone==10)
		{
			if(this.ltController.forkHeight() > 2.8f)
			{
				this.ltController.stepDone = false;
				stepsDone++;
				this.ltController.showVehicleMoveButtons();
				this.ltController.showForkControlls();
			}
		}
		else if(stepsDone==11)
		{
			if(this.ltController.stepDone)
			{
				this.ltController.stepDone = false;
				stepsDone++;
			}
		}
		else if(stepsDone==12)
		{
			if(this.ltController.stepDone)
			{
				this.ltController.stepDone = false;
				stepsDone++;
				this.ltController.hideVehicleMoveButtons();
				this.ltController.hideForkControllsExceptUp();
				this.ltController.forkCanMove = true;
			}
		}
		else if(stepsDone==13)
		{
			if(this.ltController.forkHeight() > 2.8f)
			{
				this.ltController.stepDone = false;
				stepsDone++;
				this.ltController.showVehicleMoveButtons();
				this.ltController.showForkControlls();
			}
		}
		else if(stepsDone==14)
		{
			if(this.ltController.stepDone)
			{
				this.ltController.stepDone = false;
				stepsDone++;
			}
		}
		else if(stepsDone==15)
		{
			if(this.ltController.stepDone)
			{
				this.ltController.stepDone = false;
				stepsDone++;
				this.ltController.hideVehicleMoveButtons();
				this.ltController.hideForkControllsExceptUp();
				this.ltController.forkCanMove = true;
			}
		}
		else if(stepsDone==16)
		{
			if(this.ltController.forkHeight() > 2.8f)
			{
				this.ltController.stepDone = false;
				stepsDone++;
				this.ltController.showVehicleMoveButtons();
				this.ltController.showForkControlls();
			}
		}
		else if(stepsDone==17)
		{
			if(this.ltController.stepDone)
			{
				this.ltController.stepDone = false;
				stepsDone++;
				this.ltController.hideForkControlls();

				// Analytics level number is the loaded scene index minus one, e.g. scene 11 sends
				// level_complete10 with level_num 10.
				int level = Application.loadedLevel - 1;
				string eventName = "level_complete" + level;
				var customEventData = new System.Collections.Generic.Dictionary<string, object>();
				customEventData.Add("level_num", level);
				UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEventData);
				UnityEngine.Analytics.Analytics.CustomEvent ("LevelCompleteScreen");
				this.lvlComplete.ab();
				RCCButtons.hide();
			}
		}
	}

}
