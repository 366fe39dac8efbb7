// The host's part: loads the splash on the engine stand-in and plays as a player and the physics
// would, from the splash through level 1 to the menu's level selection with level 2 unlocked.
// Exits non-zero if the run does not get to its end.
using System;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        try
        {
            PlayerPrefs.DeleteAll();
            Scenes.Load(0);
            Scenes.Until(() => Application.loadedLevel == 1);
            Scenes.Click("Play");
            Scenes.Until(() => GameObject.Find("Level 1") != null);
            Scenes.Click("Level 1");
            Scenes.Until(() => GameObject.Find("OK") != null);
            Scenes.Click("OK");
            Scenes.Until(() => !Scenes.gm.objectivePaneldisplaying);
            Console.WriteLine("The truck drives into the stop");
            for (int step = 0; step < 30; step++)
            {
                Scenes.truck.SendMessage("OnTriggerStay", Scenes.stop);
                Engine.Frame();
            }
            Scenes.Until(() => Scenes.complete.isPanelDisplayed);
            Scenes.Until(() => !Scenes.complete.isPanelDisplayed);
            Console.WriteLine("Saved progress: level " + PlayerPrefs.GetInt("level"));
            Scenes.Click("Next");
            Scenes.Until(() => Application.loadedLevel == 1 && Scenes.menu.levelSelectionPanel.activeSelf);
            Engine.Frame();
            var level2 = Scenes.levelSelection.btns[0];
            Console.WriteLine("Level 2 button: " + level2.GetComponent<UnityEngine.UI.Image>().sprite.name);
            if (level2.GetComponent<UnityEngine.UI.Image>().sprite == Scenes.levelSelection.lockedSprite)
                throw new Exception("level 2 is still locked");
            Console.WriteLine("Level selection open with level 2 unlocked");
            return 0;
        }
        catch (Exception e)
        {
            Console.WriteLine("Run failed: " + e);
            return 1;
        }
    }
}
