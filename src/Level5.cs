/*
 * Runs level 5 as a step machine on stepsDone, which Update reads each frame and moves on by one
 * when the current step's condition holds. The truck's stepDone flag ends the drive and hands
 * control to the forklift. From then on, the forklift's stepDone flag and its fork height move the
 * level through clearing the blocked road and then three lift-and-place rounds, which switch the
 * fork camera and the visible controls. Each branch clears the flag it consumed, so the next step
 * needs a fresh event. At step 9 the level sends analytics and starts the completion panel; at 10
 * no branch matches and Update does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class Level5 : MonoBehaviour {
    public truckController tController;
    public LifterController ltController;
    public RCCCarCamera cam;
    public GameObject tempLifter;
    public GameObject lifterStop;
    public GameObject lifterStop2;
    public GameObject truckMainStop;
    public GameObject forkCamera;
    public GameObject forkCameraBorder;
    /// <summary>
    /// Current stage. Update tests only the values 0 to 9, so any other value leaves it idle.
    /// </summary>
    public int stepsDone;
    public int palletSideNo;
    /// <summary>
    /// Road blocks on each side. At step 1 one of these arrays is destroyed, chosen by the side the
    /// forklift reported.
    /// </summary>
    public GameObject[] roadBlocksSide1, roadBlocksSide2;
    public GameObject[] palletHandlers;
    public GameObject[] blockArrow;
    public LevelCompleteTransition lvlComplete;
    public gameManager GameManager;
    public RCCMobileButtons mobileButtons;

	// Use this for initialization
	void Start () {
		// Only a stored sound value of 1 unpauses audio. Any other value, including the 0 that
		// GetInt returns for an unset key, pauses all audio through the listener.
		if(PlayerPrefs.GetInt("sound") == 1){
			AudioListener.pause = false;
		}
		else{
			AudioListener.pause = true;
		}

        // The slider stays off while the truck is driven and is turned on at step 0, when the
        // forklift takes over.
        mobileButtons.enableSlider = false;
        // Pallet handlers and block arrows start hidden; of these, only the arrows are shown
        // again, when the drive ends.
        foreach (GameObject go in palletHandlers)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in blockArrow)
        {
            go.SetActive(false);
        }
        // Language 0 selects the English text; any other value selects the Chinese text.
        if (GameManager.language == 0)
        {
            GameManager.showObjectiveMessage("Drive Truck To Contruction Location");
        }

        else
        {
            GameManager.showObjectiveMessage("开卡车到建筑位置");
        }


    }
	
	// Update is called once per frame
	void Update () {
		if(stepsDone == 0)
        {
            // Step 0: the truck has reached its stop, so the forklift takes over.
            if(tController.stepDone)
            {
                mobileButtons.enableSlider = true;
                stepsDone++;
                // The placeholder lifter is hidden and the real forklift enabled, and from here on
                // the camera follows the forklift.
                tempLifter.SetActive(false);
                ltController.enableGameObject();
                cam.playerCar = ltController.gameObject.transform;
                // Removes the stop the truck reached by destroying the stop's grandparent object.
                if (tController.currentStop.transform.parent.transform.parent.gameObject != null)
                    Destroy(tController.currentStop.transform.parent.transform.parent.gameObject);
                tController.trailDown();
                tController.disableRCCController();
                ltController.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                ltController.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                // Cleared after the handover so the same arrival is not handled again on a later
                // frame.
                tController.stepDone = false;
                forkCameraBorder.SetActive(true);
                foreach(GameObject block in blockArrow)
                {
                    block.SetActive(true);
                }
                // Replaces any RCCButtons on this object with a new instance. Destroy takes effect
                // at the end of the frame, so the old and new components both exist for the rest
                // of this frame.
                if(GetComponent<RCCButtons>() != null)
                Destroy(GetComponent<RCCButtons>());
                gameObject.AddComponent<RCCButtons>();
                if (GameManager.language == 0)
                {
                    GameManager.showObjectiveMessage("Blocks have blocked the way, please remove blocks with forklift first.");
                }
                else
                {
                    GameManager.showObjectiveMessage("看起来像门被堵住了,使用叉车移动障碍物");
                }
                // From this step on, the hits panel is hidden and the timer panel shown.
                GameManager.hideHitsPanel();
                GameManager.showtimerPanel();
            }
        }
        else if (stepsDone == 1)
        {
            // Step 1: the forklift reports the blocks cleared.
            if(ltController.stepDone)
            {
                forkCamera.SetActive(false);
                forkCameraBorder.SetActive(false);
                ltController.stepDone = false;
                stepsDone++;
                tController.removeRoadBlockDetector();
                // The side of the block the fork took decides which set is removed: side 1
                // destroys side 2's blocks and the reverse; any other number destroys neither.
                if (ltController.roadBlockSideNo == 1)
                {     
                    foreach(GameObject road in roadBlocksSide2)
                    {
                        if(road != null)
                        Destroy(road);
                    }
                }
                else if (ltController.roadBlockSideNo == 2)
                {
                    foreach (GameObject road in roadBlocksSide1)
                    {
                        if (road != null)
                            Destroy(road);
                    }
                }
                // Only the fork-up control stays, so the player must raise the fork before step 2
                // lets them drive again.
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();

                if (GameManager.language == 0)
                {
                    GameManager.showObjectiveMessage("Place Them Over The Glowing Area, On The Left Side");
                }
                else
                {
                    GameManager.showObjectiveMessage("把它们带到左侧的发光区。");
                }
            }
        }
        else if (stepsDone == 2)
        {
            // The move buttons are hidden again on every frame of the wait, so nothing can bring
            // them back until the fork rises.
            ltController.hideVehicleMoveButtons();
            // A height of at least 1.5 ends the lift. For example, 1.49 keeps waiting, while 1.5
            // moves to step 3 and restores full controls.
            if ((ltController.forkHeight() >= 1.5f))
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
            }

        }

        else if (stepsDone == 3)
        {
            // Steps 3 and 6: the next forklift event turns on the fork camera and its border for
            // the approach.
            if (ltController.stepDone)
            {

                forkCamera.SetActive(true);
                forkCameraBorder.SetActive(true);
                ltController.stepDone = false;
                stepsDone++;

            }
        }

       
        else if (stepsDone == 4)
        {
            // Steps 4 and 7: the next event turns the camera off and again leaves only the up
            // control, as at step 1.
            if (ltController.stepDone)
            {
                forkCamera.SetActive(false);
                forkCameraBorder.SetActive(false);
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
            }
        }
        else if (stepsDone == 5)
        {
            // Steps 5 and 8 repeat the 1.5 height check of step 2, but do not hide the move
            // buttons again on every frame.
            if ((ltController.forkHeight() >= 1.5f))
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
  
                forkCamera.SetActive(true);
                forkCameraBorder.SetActive(true);
                ltController.stepDone = false;
                stepsDone++;

            }
        }

    
        else if (stepsDone == 7)
        {
            if (ltController.stepDone)
            {
                forkCamera.SetActive(false);
                forkCameraBorder.SetActive(false);
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
            }
        }
        else if (stepsDone == 8)
        {
            if ((ltController.forkHeight() >= 1.5f))
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
            }
        }
        else if (stepsDone == 9)
        {
            // Step 9: the last placement completes the level. lifterStop2 is shown and all fork
            // controls are hidden.
            if (ltController.stepDone)
			{
                ltController.stepDone = false;
                stepsDone++;
                lifterStop2.SetActive(true);
                ltController.stepDone = false;
                ltController.hideForkControlls();
                // The analytics number is one less than the scene build index. With scene 6
                // loaded, the event is named level_complete5 and carries level_num 5.
                int level = Application.loadedLevel - 1;
                string eventname = "level_complete" + level;
                var param = new Dictionary<string, object>();
                param.Add("level_num", level);
                Analytics.CustomEvent(eventname, param); // custom event
                Analytics.CustomEvent("LevelCompleteScreen");
                // Starts the sliding completion panel and saves progress there.
                lvlComplete.ab();
                RCCButtons.hide();
            }
        }
	}
}
