/*
 * Runs level 8, loading three pallets from a warehouse onto a truck, as a step machine on
 * stepsDone that Update advances one stage at a time. Each pallet passes through four stages.
 * First, the forklift's stepDone marks the pick and leaves only the fork-up control. Next, a fork
 * height above 2.5 restores the controls, and a second stepDone marks the placement. Finally, once
 * the pallet is more than 7 units (8 for the last) from forkPalletTrigger, it is swapped for a
 * fixed copy and the next handler is enabled. After the third swap the player parks the forklift
 * on the truck; that event sends analytics, starts the completion panel and destroys this object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class Level8 : MonoBehaviour
{
    /// <summary>
    /// Shown only after the third pallet is swapped; it marks the parking target for step 12.
    /// </summary>
    public GameObject LifterStop;
    public GameObject secondPalletHandler;
    public GameObject thirdPalletHandler;
    public GameObject gravelPallet;
    public GameObject gravelPallet2;
    /// <summary>
    /// Fixed copies that are shown in place of the carried pallets once each is far enough from the
    /// fork.
    /// </summary>
    public GameObject tempGravelPallet;
    public GameObject tempGravel2Pallet;
    public GameObject cementPallet;
    public GameObject tempCementPallet;
    public GameObject GroundDirectionArrowCementPallet;
    public GameObject GroundDirectionArrowGravelPallet;
    public GameObject GroundDirectionArrowGravelPallet2;
    public GameObject arrowin;
    public GameObject arrowout;
    public LifterController ltController;
    public int stepsDone;
    public LevelCompleteTransition lvlComplete;
    /// <summary>
    /// The distance checks at steps 3, 7 and 11 measure from this point to the pallet.
    /// </summary>
    public Transform forkPalletTrigger;
    public gameManager GameManager;

    // Use this for initialization
    void Start()
    {
        // A stored sound value of 1 unpauses audio; any other or unset value pauses it.
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioListener.pause = false;
        }
        else
        {
            AudioListener.pause = true;
        }
        if (GameManager.language == 0)
        {
            GameManager.showObjectiveMessage("Pick Three Pallets From WareHouse, and Place Them Over the Truck.");
        }
        else
        {
            GameManager.showObjectiveMessage("从仓库中拿出三个托盘,并将他们放到卡车上。");
        }
        GameManager.hideHitsPanel();
    }

    // Update is called once per frame
    void Update()
    {
        if (stepsDone == 0)
        {
            // Step 0: the cement pallet is picked and its ground arrow hidden.
            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
                GroundDirectionArrowCementPallet.SetActive(false);
            }
        }
        else if (stepsDone == 1)
        {
            // Steps 1, 5 and 9 wait for a fork height strictly above 2.5. Unlike the pick steps,
            // they leave stepDone as it is.
            if (ltController.forkHeight() > 2.5f)
            {
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
                arrowout.SetActive(true);

            }
        }
        else if (stepsDone == 2)
        {
            // Step 2: the cement pallet is placed. The second handler and its arrow appear, and
            // the arrows flip to point in.
            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                secondPalletHandler.SetActive(true);
                GroundDirectionArrowGravelPallet.SetActive(true);
                arrowin.SetActive(true);
                arrowout.SetActive(false);
            }
        }
        else if (stepsDone == 3)
        {
            // The swap waits until the pallet is more than 7 units from forkPalletTrigger. At 7.0
            // it keeps waiting; at 7.1 the real pallet is hidden and its fixed copy shown.
            if (Vector3.Distance(cementPallet.transform.position, forkPalletTrigger.position) > 7)
            {
                stepsDone++;
                cementPallet.SetActive(false);
                tempCementPallet.SetActive(true);
                // Frees the fork again for the next pick.
                ltController.forkCanMove = true;
                // As at step 7, a placement event from before the swap does not skip the second pick.
                ltController.stepDone = false;
            }
        }
        else if (stepsDone == 4)
        {
            // Steps 4 and 8 repeat the pick stage for the second and third pallets.
            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
                GroundDirectionArrowGravelPallet.SetActive(false);
            }
        }
        else if (stepsDone == 5)
        {
            if (ltController.forkHeight() > 2.5f)
            {
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
                arrowin.SetActive(false);
                arrowout.SetActive(true);
            }
        }
        else if (stepsDone == 6)
        {
            // Step 6: the second pallet is placed, and the arrows point back in for the swap
            // check.
            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                arrowin.SetActive(true);
                arrowout.SetActive(false);
            }
        }
        else if (stepsDone == 7)
        {
            // The same swap for the first gravel pallet, which also brings in the third handler
            // and its ground arrow.
            if (Vector3.Distance(gravelPallet.transform.position, forkPalletTrigger.position) > 7)
            {
                stepsDone++;
                gravelPallet.SetActive(false);
                tempGravelPallet.SetActive(true);
                ltController.forkCanMove = true;
                thirdPalletHandler.SetActive(true);
                GroundDirectionArrowGravelPallet2.SetActive(true);
                ltController.stepDone = false;
            }
        }
        else if (stepsDone == 8)
        {
            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                ltController.hideVehicleMoveButtons();
                ltController.hideForkControllsExceptUp();
                GroundDirectionArrowGravelPallet2.SetActive(false);
                arrowin.SetActive(false);
                arrowout.SetActive(true);
            }
        }
        else if (stepsDone == 9)
        {
            // Step 9 sets the arrows to the same state that step 8 already left them in.
            if (ltController.forkHeight() > 2.5f)
            {
                stepsDone++;
                ltController.showVehicleMoveButtons();
                ltController.showForkControlls();
                arrowin.SetActive(false);
                arrowout.SetActive(true);
            }
        }
        else if (stepsDone == 10)
        {
            // Step 10 only records the third placement; the swap and the parking prompt follow at
            // step 11.
            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;

            }
        }
        else if (stepsDone == 11)
        {
            // The last pallet uses a wider threshold of more than 8 units.
            if (Vector3.Distance(gravelPallet2.transform.position, forkPalletTrigger.position) > 8)
            {
                stepsDone++;
                gravelPallet2.SetActive(false);
                tempGravel2Pallet.SetActive(true);
                // Shows the parking stop; the forklift's next stepDone, at step 12, is the park.
                LifterStop.SetActive(true);
                ltController.forkCanMove = true;
                // Cleared so that the final step needs the parking event itself.
                ltController.stepDone = false;
                if (GameManager.language == 0)
                {
                    GameManager.showObjectiveMessage("Now Park The Forklift On The Truck In Reverse");
                }
                else
                {
                    GameManager.showObjectiveMessage("现在反向把叉车停靠在卡车上");
                }
                arrowin.SetActive(false);
            }
        }
        else if (stepsDone == 12)
        {
            if (ltController.stepDone)
            {
                ltController.stepDone = false;
                stepsDone++;
                // level is the build index minus one. For example, scene 9 gives the event
                // level_complete8.
                int level = Application.loadedLevel - 1;
                string eventname = "level_complete" + level;
                var param = new Dictionary<string, object>();
                param.Add("level_num", level);
                Analytics.CustomEvent(eventname, param); // custom event
                Analytics.CustomEvent("LevelCompleteScreen");
                lvlComplete.ab();

                // Destroying the object stops this script's Update, so a stepsDone of 13 is never
                // examined.
                if (this.gameObject != null)
                    Destroy(this.gameObject);
            }
        }
    }
}
