/*
 * Runs level 9 as a step machine on stepsDone, which Update reads each frame: the player drives a
 * loaded truck to the construction site, then carries three pallets into a warehouse. Step 0 waits
 * for the truck's stepDone flag and then calls shiftVehicle, which swaps the truck for a fixed
 * copy and hands the camera and controls to the forklift. From there, the forklift's stepDone flag
 * and fork height drive three rounds of pick, raise above 2.5 and place. The third placement sends
 * analytics and starts the completion panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class Level9 : MonoBehaviour {


    public GameObject shutterCube;
    public truckController tController;
    public LifterController ltController;
    public RCCMobileButtons mobileButtons;
    public Transform tempTruck;
    public Transform tempLifter;
    public LevelCompleteTransition lvlComplete;
    public RCCCarCamera cam;
    public gameManager GameManager;
    /// <summary>
    /// Stage counter; values outside 0 to 9 leave Update idle.
    /// </summary>
    public int stepsDone;

    // Use this for initialization
    void Start () {
		// A stored sound value of 1 unpauses audio; any other or unset value pauses it.
		if(PlayerPrefs.GetInt("sound") == 1){
			AudioListener.pause = false;
		}
		else{
			AudioListener.pause = true;
		}

         // The slider is off for the drive and is turned on by shiftVehicle.
         mobileButtons.enableSlider = false;
        if (GameManager.language == 0)
        {
            GameManager.showObjectiveMessage("Take Truck to The Construction Area, To deliver Pallets");
        }
        else
        {
            GameManager.showObjectiveMessage("以卡车开到建筑面积, 来运输托盘");
        }
        

    }
	
	// Update is called once per frame
	void Update () {
		if(stepsDone == 0)
        {
            if(tController.stepDone)
            {
                stepsDone++;
                tController.stepDone = false;
                shiftVehicle();
                // currentStop is read after shiftVehicle has deactivated the truck. The
                // component's fields are still readable on an inactive object, so the stop can
                // still be found and destroyed.
                if (tController.currentStop.transform.parent.transform.parent.gameObject != null)
                    Destroy(tController.currentStop.transform.parent.transform.parent.gameObject);
                shutterCube.SetActive(true);
                GameManager.hideHitsPanel();

                if (GameManager.language == 0)
                {
                    GameManager.showObjectiveMessage("Pick A Pallet From Truck, And Place it inside WareHouse");
                }
                else
                {
                    GameManager.showObjectiveMessage("从卡车里拿出一个托盘,并将其在仓库里");
                }

            }
        }
        else if (stepsDone == 1)
        {
            // Steps 1, 4 and 7: a pick leaves only the up control and frees the fork.
            if(ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
                ltController.forkCanMove = true;
            }
        }
        else if (stepsDone == 2)
        {
            // Steps 2, 5 and 8: a height strictly above 2.5 restores driving and fork controls.
            if(ltController.forkHeight() > 2.5f)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
            }
        }
        else if (stepsDone == 3)
        {
            // Steps 3 and 6: a placement prompts for the next pallet and leaves the controls as
            // they are.
            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                if (GameManager.language == 0)
                {
                    GameManager.showObjectiveMessage("Good Job, Now Bring Next Pallet From Truck");
                }
                else
                {
                    GameManager.showObjectiveMessage("干的不错，现在把卡车里面的另外一个托盘拿过来");
                }
            }
        }
        else if (stepsDone == 4)
        {
            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.forkCanMove = true;
                ltController.hideForkControllsExceptUp();
            }
        }
        else if (stepsDone == 5)
        {
            if (ltController.forkHeight() > 2.5f)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
            }
        }
      
        else if (stepsDone == 6)
        {
            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                // Step 6 also frees the fork, which step 3 does not.
                ltController.forkCanMove = true;
                if (GameManager.language == 0)
                {
                    GameManager.showObjectiveMessage("Nice Job, One Pallet Remains, Bring it here");
                }
                else
                {
                    GameManager.showObjectiveMessage("不错,现在还剩一个托盘，把它拿过来");
                }
            }
        }
        else if (stepsDone == 7)
        {
            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.forkCanMove = true;
                ltController.hideForkControllsExceptUp();
            }
        }
        else if(stepsDone == 8)
        {
            if(ltController.forkHeight() > 2.5f)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
            }
        }
        else if (stepsDone == 9)
        {
            // Step 9: the third placement hides the fork controls and completes the level.
            if(ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideForkControlls();
                // With scene 10 loaded, the event is level_complete9 with level_num 9.
                int level = Application.loadedLevel - 1;
                string eventname = "level_complete" + level;
                var param = new Dictionary<string, object>();
                param.Add("level_num", level);
                Analytics.CustomEvent(eventname, param); // custom event
                Analytics.CustomEvent("LevelCompleteScreen");
                lvlComplete.ab();
                RCCButtons.hide();
            }
        }
	}

    /// <summary>
    /// Swaps the driven truck for tempTruck and hands the camera and mobile controls to the
    /// forklift.
    /// </summary>
    void shiftVehicle()
    {
        // Copies the local pose, so the copy sits where the truck was only if both share a parent.
        // The copy is lowered by 0.7395 on y.
        tempTruck.localPosition = tController.gameObject.transform.localPosition - new Vector3(0, 0.7395f, 0);
        tempTruck.localRotation = tController.gameObject.transform.localRotation;
        tController.gameObject.SetActive(false);
        tempTruck.gameObject.SetActive(true);
        // Detaching the forklift makes it a scene root, so it no longer moves with any former
        // parent.
        ltController.gameObject.transform.parent = null;
        ltController.gameObject.SetActive(true);
        cam.playerCar = ltController.gameObject.transform;
        mobileButtons.enableSlider= true;
        mobileButtons.setDefaultCamera();
    }
}
