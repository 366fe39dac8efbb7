/*
 * Runs a truck delivery followed by forklift unloading as a staged sequence polled every frame.
 * When the truck reports arrival, shiftVehicle replaces it with tempTruck and hands control and
 * the camera to the lifter; then two pallets are each picked, lifted past forkHeight() 2.5 with
 * driving hidden, and placed. Several stages nudge the fork up when forkCanMove is false, and the
 * last placement sends analytics and starts the completion transition.
 */
using UnityEngine;

public class Level12 : MonoBehaviour {
	public GameObject shutterCube;
	public truckController tController;
	public LifterController ltController;
	public RCCMobileButtons mobileButtons;
	public Transform tempTruck;
	public Transform tempLifter;
	public LevelCompleteTransition lvlComplete;
	public RCCCarCamera cam;
	public gameManager GameManager;
	
	public int stepsDone;
	// Use this for initialization

	void Start()
	{
		if(PlayerPrefs.GetInt("sound")==1)
			AudioListener.pause = false;
		else
			AudioListener.pause = true;
		// The slider stays disabled while driving the truck; shiftVehicle enables it.
		mobileButtons.enableSlider = false;
		if (GameManager.language == 0) {
			GameManager.showObjectiveMessage ("Take Truck to The Construction Area, To deliver Pallets");
		} else {
			GameManager.showObjectiveMessage ("以卡车开到建筑面积, 来运输托盘");
		}
	}
	// Update is called once per frame
	void Update()
	{
		if(stepsDone == 0)
		{
			if(this.tController.stepDone)
			{
				stepsDone++;
				this.tController.stepDone = false;
				
				this.shiftVehicle();
				
				if(tController.currentStop.transform.parent.transform.parent.gameObject!=null)
					Destroy(tController.currentStop.transform.parent.transform.parent.gameObject);
				shutterCube.SetActive(true);
				GameManager.hideHitsPanel();
				
				if (GameManager.language == 0) {
					GameManager.showObjectiveMessage ("Pick A Pallet From Truck, And Place it over Area.");
				} else {
					GameManager.showObjectiveMessage ("从卡车里拿出一个托盘,并将其在仓库里");
				}
			}
		}
		else if(stepsDone==1)
		{
			if(this.ltController.stepDone)
			{
				this.ltController.stepDone = false;
				stepsDone++;
				ltController.hideVehicleMoveButtons();

				// When forkCanMove is false the fork is raised 0.05 in local y, e.g. from 1.00 to
				// 1.05, and forkCanMove is set true.
				if (ltController.forkCanMove==false) {
					ltController.fork.localPosition+=new Vector3(0f,+0.05f,0f);
					ltController.forkCanMove = true;
				}

				if (GameManager.language == 0) {
					GameManager.showObjectiveMessage ("Move Fork Up Now To Lift Pallet");
				} else {
					GameManager.showObjectiveMessage ("用叉车叉起托盘并把他放在卡车上");
				}
			}
		}
		else if(stepsDone == 2)
		{
			ltController.hideVehicleMoveButtons();
			// Repeated every frame during the lift, so the nudge reapplies whenever forkCanMove
			// turns false again.
			if (ltController.forkCanMove==false) {
				ltController.fork.localPosition+=new Vector3(0f,+0.05f,0f);
				ltController.forkCanMove = true;
			}
			if(this.ltController.forkHeight()>2.5f)
			{
				ltController.stepDone = false;
				stepsDone++;
				ltController.showVehicleMoveButtons();
				// All Rigidbody constraints are cleared once the first pallet is lifted and stay
				// cleared for the rest of the level.
				ltController.rgbody.constraints = RigidbodyConstraints.None;
				GameManager.showObjectiveMessage ("Place it over the Truck Now.");
			}
		}
		else if(this.stepsDone==3)
		{
			if(this.ltController.stepDone)
			{
				this.ltController.stepDone = false;
				stepsDone++;
				if (GameManager.language == 0) {
					GameManager.showObjectiveMessage ("Good Job, Now Bring Next Pallet From Truck");
				} else {
					GameManager.showObjectiveMessage ("干的不错，现在把卡车里面的另外一个托盘拿过来");
				}
			}
		}
		else if(this.stepsDone==4)
		{
			if(this.ltController.stepDone)
			{
				this.ltController.stepDone = false;
				stepsDone++;
				ltController.hideVehicleMoveButtons();
				
				if (ltController.forkCanMove==false) {
					ltController.fork.localPosition+=new Vector3(0f,+0.05f,0f);
					ltController.forkCanMove = true;
				}
			}
		}
		else if(this.stepsDone ==5)
		{
			// Here the height check precedes the nudge, so a nudge affects the height test only
			// from the next frame.
			if(ltController.forkHeight()>2.5f)
			{
				ltController.stepDone = false;
				stepsDone++;
				ltController.showVehicleMoveButtons();
			}
			if (ltController.forkCanMove==false) {
				ltController.fork.localPosition+=new Vector3(0f,+0.05f,0f);
				ltController.forkCanMove = true;
			}
		}
		else if(this.stepsDone==6)
		{
			if(this.ltController.stepDone)
			{
				this.ltController.stepDone = false;
				stepsDone++;
				this.ltController.hideForkControlls();
				
				// e.g. scene index 13 sends level_complete12.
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
	
	/// <summary>
	/// Moves control from the truck to the lifter: tempTruck takes the truck's pose lowered by
	/// 0.7395 in local y, the truck is disabled, and the lifter becomes a root object so a former
	/// parent no longer moves or deactivates it, then it is enabled and followed by the camera.
	/// </summary>
	void shiftVehicle()
	{
		tempTruck.localPosition = tController.gameObject.transform.localPosition - new Vector3(0f,0.7395f,0f);
		tempTruck.localRotation = tController.gameObject.transform.localRotation;
		tController.gameObject.SetActive(false);
		tempTruck.gameObject.SetActive(true);
		ltController.gameObject.transform.parent = null;
		ltController.gameObject.SetActive(true);
		cam.playerCar = ltController.gameObject.transform;
		mobileButtons.enableSlider = true;
		mobileButtons.setDefaultCamera();
	}
}
