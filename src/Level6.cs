/*
 * Runs level 6, where the forklift unloads pallets from a truck, as a step machine on stepsDone
 * that Update reads each frame. Steps 0, 2, 3 and 5 wait for the forklift's stepDone flag. Steps 1
 * and 4 keep the fork free and wait, with only the up control shown, for the fork to rise above 3
 * units; they then restore driving and fork controls and show the direction arrow. Step 5 sends
 * analytics and slides in the completion panel, after which no branch matches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class Level6 : MonoBehaviour {

    public truckController tController;
    public LifterController ltController;
    public RCCCarCamera cam;
    public GameObject tempLifter;
    public GameObject lifterStop;
    public GameObject truckMainStop;
    public GameObject locationIcon1;
    public GameObject locationIcon2;
    public int stepsDone;
    public int palletSideNo;
    public GameObject[] roadBlocksSide1, roadBlocksSide2;
    public GameObject[] palletHandlers;
    public LevelCompleteTransition lvlComplete;
    public gameManager GameManager;
    public GameObject arrowdirection, arrow2;

    // Use this for initialization
    void Start () {
		// A stored sound value of 1 unpauses the global listener; any other or missing value
		// pauses it.
		if(PlayerPrefs.GetInt("sound") == 1){
			AudioListener.pause = false;
		}
		else{
			AudioListener.pause = true;
		}
        if (GameManager.language == 0)
        {
            GameManager.showObjectiveMessage("Pick up the pallets from truck using forklift and place them appropraitely on the glowing area.");
        }
        else
        {
            GameManager.showObjectiveMessage("用叉车叉起托盘，将它们正确的放到发光区域。");
        }
        GameManager.hideHitsPanel();
    }
	
	// Update is called once per frame
	void Update () {
        if (stepsDone == 0)
        {
            // Step 0: the first pallet is picked, and next the player may only raise the fork.
            if (ltController.stepDone)
            {
                stepsDone++;
                ltController.stepDone = false;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
            }
        }

        else if (stepsDone == 1)
        {
            // Set again on every frame of the wait, not just once.
            ltController.forkCanMove = true;
            // The test is strictly above 3, so a height of exactly 3 keeps waiting.
            if (ltController.forkHeight() > 3f)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
                arrowdirection.SetActive(true);
                // arrow2 is hidden here and is not shown again anywhere in this script.
                arrow2.SetActive(false);
            }
        }


    
        else if (stepsDone == 2)
        {
            // Step 2 only hides the arrow. The event at step 3 hides the controls again for the
            // second lift.
            if (ltController.stepDone)
            {
                stepsDone++;
                ltController.stepDone = false;
                arrowdirection.SetActive(false);
            }
        }

        else if (stepsDone == 3)
        {
            if (ltController.stepDone)
            {
                stepsDone++;
                ltController.stepDone = false;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();    
            }
        }
        else if (stepsDone == 4)
        {
            ltController.forkCanMove = true;
            if (ltController.forkHeight() > 3f)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
                // Unlike step 1, this step leaves arrow2 as it is.
                arrowdirection.SetActive(true);
            }

        }
       
        else if (stepsDone == 5)
			{
                if (ltController.stepDone)
				{
                    stepsDone++;
                    ltController.stepDone = false;
                    ltController.hideForkControlls();
                    // With scene 7 loaded, level is 6, so the event is level_complete6.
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
}
