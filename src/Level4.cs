/*
 * Runs a two-pallet loading level as a staged sequence polled every frame, with stepsDone
 * selecting the stage. Stages advance on different signals: the lifter's stepDone flag,
 * forkHeight() above 2, the lifter's palletcounter reaching 1, and the cement pallet moving more
 * than 5.9 from forkPalletTrigger. Lifting stages hide driving until the fork is high enough, the
 * Animator on gobtrali runs from the first lift until the cement pallet moves away, and the last
 * report sends analytics, starts the completion transition and destroys this object.
 */
using UnityEngine;

public class Level4 : MonoBehaviour {
	public GameObject LifterStop;

	public GameObject secondPallet;

	public GameObject gravelPallet;
	public GameObject tempGravelPallet;

	public GameObject cementPallet;
	public GameObject tempCementPallet;

	public LifterController ltController;
	
	/// <summary>
	/// Current stage, 0 to 8 during play; 9 matches no branch.
	/// </summary>
	public int stepsDone;
	public LevelCompleteTransition lvlComplete;
	
	public Transform forkPalletTrigger;
	public gameManager GameManager;
	
	public palletHandler pallethadlescript;
	public GameObject secndpallet_trig;
	public GameObject gobtrali;
	
	// Use this for initialization
	void Start()
	{
		// Sound setting 1 unpauses audio; any other value, including an unset key read as 0,
		// pauses it.
		if(PlayerPrefs.GetInt("sound")==1)
			AudioListener.pause = false;
		else
			AudioListener.pause = true;
		if (GameManager.language == 0) {
			GameManager.showObjectiveMessage ("Pick Pallets using your forklift and load them on the Truck");
		} else {
			GameManager.showObjectiveMessage ("用叉车叉起托盘并把他放在卡车上");
		}
		
		GameManager.hideHitsPanel();
	}
	
	// Update is called once per frame
    void Update()
    {
        if (stepsDone == 0)
        {
            if (this.ltController.stepDone)
            {
                this.ltController.stepDone = false;
                stepsDone++;
                // Driving is hidden and only the fork-up control kept, so the pallet must be
                // lifted first.
                this.ltController.hideVehicleMoveButtons();
                this.ltController.hideForkControllsExceptUp();

                if (GameManager.language == 0)
                {
                    GameManager.showObjectiveMessage("Move Fork Up Now To Lift Pallet");
                }
                else
                {
                    GameManager.showObjectiveMessage("用叉车叉起托盘并把他放在卡车上");
                }
            }
        }
        else if (stepsDone == 1)
        {
            ltController.hideVehicleMoveButtons();
            // e.g. height 2.1 restores controls and starts gobtrali's Animator; 2.0 keeps waiting.
            if (this.ltController.forkHeight() > 2f)
            {
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
                ltController.forkCanMove = true;
                GameManager.showObjectiveMessage("Place it over the Truck Now.");
                gobtrali.GetComponent<Animator>().enabled = true;
            }
        }
        else if (stepsDone == 2)
        {
            // This stage waits on palletcounter instead of stepDone and does not clear the flag.
            if (this.ltController.palletcounter == 1)
            {
                ltController.hideVehicleMoveButtons();
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
                ltController.forkCanMove = true;
                GameManager.showObjectiveMessage("Reverse the forklift and Pick the other Pallet");
                // The second pallet's trigger is only enabled from here, after the first pallet is
                // counted.
                secndpallet_trig.SetActive(true);
            }
        }
        else if (stepsDone == 3)
        {
            if (this.ltController.stepDone)
            {
                this.ltController.stepDone = false;
                stepsDone++;
                secondPallet.SetActive(true);
            }
        }
        else if (stepsDone == 4)
        {
            if (this.ltController.stepDone)
            {
                this.ltController.stepDone = false;
                stepsDone++;
                // gravelPallet is swapped for tempGravelPallet by toggling active states, before
                // the fork-up-only lock.
                gravelPallet.SetActive(false);
                tempGravelPallet.SetActive(true);
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
            }
        }
        else if (stepsDone == 5)
        {
            if (this.ltController.forkHeight() > 2f)
            {
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
            }
        }
        else if (stepsDone == 6)
        {
            if (this.ltController.stepDone)
            {
                LifterStop.SetActive(true);
                this.ltController.stepDone = false;
                stepsDone++;
            }
        }
        else if (stepsDone == 7)
        {
            // Advances on distance only: e.g. 6.0 from the trigger advances, 5.9 does not.
            if (Vector3.Distance(cementPallet.transform.position, forkPalletTrigger.position) > 5.9f)
            {
                stepsDone++;
                cementPallet.SetActive(false);
                tempCementPallet.SetActive(true);
                // The Animator is disabled before gobtrali's local rotation is set to -180 degrees
                // about y, leaving it at that fixed pose.
                gobtrali.GetComponent<Animator>().enabled = false;
                gobtrali.transform.localEulerAngles = new Vector3(0f,-180f,0f);
                // Fork local y is set directly to 3.5, keeping x and z.
                ltController.fork.localPosition = new Vector3(ltController.fork.localPosition.x,3.5f,
                    ltController.fork.localPosition.z);
                if (GameManager.language == 0)
                {
                    GameManager.showObjectiveMessage("now park the lifter on the truck.");
                }
                else
                {
                    GameManager.showObjectiveMessage("把升降机停靠在卡车上。");
                }
            }
        }
        else if (stepsDone == 8)
        {
            if (this.ltController.stepDone)
            {
                this.ltController.stepDone = false;
                stepsDone++;

                // e.g. scene index 5 sends level_complete4 with level_num 4.
                int level = Application.loadedLevel - 1;
                string eventName = "level_complete" + level;
                var customEventData = new System.Collections.Generic.Dictionary<string, object>();
                customEventData.Add("level_num", level);
                UnityEngine.Analytics.Analytics.CustomEvent(eventName, customEventData);
                UnityEngine.Analytics.Analytics.CustomEvent("LevelCompleteScreen");
                this.lvlComplete.ab();
                // Destroying this object ends the sequence.
                if (this.gameObject != null)
                    Destroy(this.gameObject);
            }
        }
    }
	
}
