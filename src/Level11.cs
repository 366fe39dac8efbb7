/*
 * Runs a mixed truck and forklift level as a staged sequence polled every frame, with stepsDone
 * selecting the stage. The player first parks a lifter on the truck, then the script swaps in the
 * drivable truck, and after the drive it swaps back to the tempTruck object and hands control to a
 * second forklift. Two pallet loads follow, each locking driving until forkHeight() exceeds 2.5,
 * and the final report sends analytics, starts the completion transition and destroys this object.
 */
using UnityEngine;

public class Level11 : MonoBehaviour {
	public GameObject tempTruck;
	public GameObject tempLifter;
	public GameObject hitsHealthImage;
	public GameObject destinationPoint1;
	public GameObject secondForkLift;

	public truckController tController;
	public LifterController ltController;
	public LevelCompleteTransition lvlComplete;
	public RCCCarCamera cam;
	public gameManager GameManager;
	
	public int stepsDone;
	// Use this for initialization

	void Start()
	{
		if (GameManager.language == 0) {
			GameManager.showObjectiveMessage ("park the lifter on the truck.");
		} else {
			GameManager.showObjectiveMessage ("把升降机停靠在卡车上。");
		}
	}
	// Update is called once per frame
	void Update()
	{
		if(stepsDone==0)
		{
			if(this.ltController.stepDone)
			{
				this.ltController.stepDone = false;
				stepsDone++;
				this.hitsHealthImage.SetActive(true);
				this.destinationPoint1.SetActive(true);
				// The drivable truck takes tempTruck's local pose before tempTruck is hidden and
				// the truck enabled, so the swap happens in place.
				tController.gameObject.transform.localRotation = tempTruck.transform.localRotation;
				tController.gameObject.transform.localPosition = tempTruck.transform.localPosition;
				tempTruck.SetActive(false);
				tController.gameObject.SetActive(true);
				// The camera follows whichever vehicle is active and is retargeted at every swap.
				cam.playerCar = tController.gameObject.transform;
				ltController.hideForkControlls();
				tempLifter.SetActive(true);

				// After this destroy, ltController is only read again once stage 1 has pointed it
				// at the second forklift.
				if(ltController.gameObject!=null)
					Destroy(ltController.gameObject);

				// This message is English only, unlike the language-checked ones.
				GameManager.showObjectiveMessage("Drive Truck To Construction Store");
			}
		}
		else if(stepsDone == 1)
		{
			if(this.tController.stepDone)
			{
				this.tController.stepDone = false;
				stepsDone++;
				ltController = secondForkLift.GetComponent<LifterController>();

				this.hitsHealthImage.SetActive(false);
				tController.miniMap.SetActive(false);
				this.destinationPoint1.SetActive(false);
				// Removes the object two levels above the stop that was reached.
				if(tController.currentStop.transform.parent.parent.gameObject!=null)
					Destroy(tController.currentStop.transform.parent.parent.gameObject);
				tempTruck.transform.localRotation = tController.gameObject.transform.localRotation;
				tempTruck.transform.localPosition = tController.gameObject.transform.localPosition;
				// x and z follow the truck but local y is fixed at 23.09, overriding the copied
				// height.
				tempTruck.transform.localPosition = new Vector3(tempTruck.transform.localPosition.x,
				                 23.09f,tempTruck.transform.localPosition.z);
				tempTruck.SetActive(true); 
				tController.gameObject.SetActive(false);
				// The camera is retargeted before the second forklift is enabled and moved to
				// tempLifter's pose.
				cam.playerCar = ltController.gameObject.transform;
				ltController.gameObject.SetActive(true);	
				ltController.gameObject.transform.rotation = tempLifter.transform.rotation;
				ltController.gameObject.transform.position = tempLifter.transform.position;

				if (GameManager.language == 0) {
					GameManager.showObjectiveMessage ("Pick Pallets using your forklift and load them on the Truck");
				} else {
					GameManager.showObjectiveMessage ("用叉车叉起托盘并把他放在卡车上");
				}

			}
		}
		else if(stepsDone == 2)
		{
			if(this.ltController.stepDone)
			{
				this.ltController.stepDone = false;
				stepsDone++;
				ltController.hideVehicleMoveButtons();
				ltController.hideForkControllsExceptUp();

				if (GameManager.language == 0) {
					GameManager.showObjectiveMessage ("Move Fork Up Now To Lift Pallet");
				} else {
					GameManager.showObjectiveMessage ("用叉车叉起托盘并把他放在卡车上");
				}
			}
		}
		else if(stepsDone == 3)
		{
			// Driving buttons are hidden every frame while waiting, not only on entry to the
			// stage.
			ltController.hideVehicleMoveButtons();
			// Lift threshold is 2.5: e.g. height 2.6 restores all controls and advances.
			if(this.ltController.forkHeight()>2.5f)
			{
				stepsDone++;
				ltController.showVehicleMoveButtons();
				ltController.showForkControlls();
				ltController.forkCanMove = true;
				GameManager.showObjectiveMessage ("Place it over the Truck Now.");
			}
		}
		else if(stepsDone==4)
		{
			if(this.ltController.stepDone)
			{
				ltController.stepDone = false;
				stepsDone++;
				GameManager.showObjectiveMessage ("Nice Job, Now Place Second Pallet over The Truck.");
			}
		}
		else if(stepsDone==5)
		{
			// The second pallet repeats stages 2 to 4 as stages 5 to 7.
			if(this.ltController.stepDone)
			{
				ltController.stepDone = false;
				stepsDone++;
				ltController.hideVehicleMoveButtons();
				ltController.hideForkControllsExceptUp();
				
				if (GameManager.language == 0) {
					GameManager.showObjectiveMessage ("Move Fork Up Now To Lift Pallet");
				} else {
					GameManager.showObjectiveMessage ("用叉车叉起托盘并把他放在卡车上");
				}
			}
		}
		else if(stepsDone ==6)
		{
			ltController.hideVehicleMoveButtons();
			if(this.ltController.forkHeight()>2.5f)
			{
				stepsDone++;
				ltController.showVehicleMoveButtons();
				ltController.showForkControlls();
				ltController.forkCanMove = true;
				GameManager.showObjectiveMessage ("Place it over the Truck Now.");
			}
		}
		else if(stepsDone==7)
		{
			if(this.ltController.stepDone)
			{
				this.ltController.stepDone = false;
				stepsDone++;
				// e.g. scene index 12 sends level_complete11 with level_num 11.
				int level = Application.loadedLevel - 1;
				string eventName = "level_complete" + level;
				var customEventData = new System.Collections.Generic.Dictionary<string, object>();
				customEventData.Add("level_num", level);
				UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEventData);
				UnityEngine.Analytics.Analytics.CustomEvent ("LevelCompleteScreen");
				this.lvlComplete.ab();
				ltController.hideForkControlls();
				RCCButtons.hide();
				// Destroying this object ends the sequence; no further Update runs.
				if(this.gameObject!=null)
					Destroy(this.gameObject);
			}
		}

	}
}
