/*
 * Runs level 7 as a single delivery. On the first frame the truck's stepDone flag is set, Update
 * removes the stop it reached, clears the flag, sends the completion analytics and slides in the
 * level-complete panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class Level7 : MonoBehaviour
{
    public truckController tController;
    public LevelCompleteTransition lvlComplete;
    public gameManager GameManager;
    public int stepsDone;
    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioListener.pause = false;
        }
        else
        {
            AudioListener.pause = true;
        }
        // Reset to 0 here and counted up on each arrival, but Update never reads it.
        stepsDone = 0;
        if (GameManager.language == 0)
        {
            GameManager.showObjectiveMessage("Drive Truck to Store, shown in your map.");
        }
        else
        {
            GameManager.showObjectiveMessage("把卡车来到地图显示的商店去。");
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (tController.stepDone)
        {
            stepsDone++;
            // The stop is destroyed through its grandparent object.
            if (tController.currentStop.transform.parent.transform.parent.gameObject != null)
                Destroy(tController.currentStop.transform.parent.transform.parent.gameObject);
            // Clearing the flag keeps the completion from running again on the next frame. It runs
            // again only if the truck sets the flag once more.
            tController.stepDone = false;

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
