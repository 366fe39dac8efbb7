/*
 * Drives the level HUD through frames and clicks and checks what it shows and saves: the objective
 * popup, the countdown and its extra-time offer, pause and the menu buttons, rate-us, the mini map
 * and panels, and saved progress. Each test starts from the fresh engine that Play's constructor
 * sets up. It then opens the example's scene 2, or a scene built by a lambda, and reads the game
 * through Scenes.gm and the printed console lines. Waits use Scenes.Until on the game's own state.
 * Fixed frame counts appear only where the timing itself is asserted.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : Play
{
    static gameManager G => Scenes.gm;
    static AdsCallerManager Ads => (AdsCallerManager)Object.FindObjectOfType(typeof(AdsCallerManager));

    /// <summary>A level whose timer runs from the start, with or without the ads service.</summary>
    static void Timed(int buildIndex, bool ads, float seconds)
    {
        Open(buildIndex, () =>
        {
            Scenes.Hud();
            Scenes.Truck();
            // Hiding the object tagged Ad makes the scene run without the ads service, so a
            // countdown reaching zero fails at once instead of offering extra time.
            if (!ads) Scenes.Hidden(GameObject.FindGameObjectWithTag("Ad"));
            // Set inside the builder, before the first frame, so the level starts with the
            // countdown already running.
            G.useTimer = true;
            G.CarBustedtimer = seconds;
        });
    }

    [Fact]
    public void The_objective_popup_fades_in_slows_the_game_and_OK_restores_it()
    {
        Open(2);
        Assert.True(G.objectivePanel.activeSelf);
        // Until OK is clicked, the OK button, the camera button and the gas pedal's image are all
        // kept off.
        Assert.False(Shown("OK") || Shown("Change Camera Button") || GameObject.Find("Gas").GetComponent<Image>().enabled);
        Assert.Equal("Drive The Truck To Pick The Forklift.", G.objectivePanel.transform.GetComponentsInChildren<Text>()[0].text);
        Assert.Contains("Analytics level_start1 level_num=1", Printed);
        Assert.DoesNotContain("LevelFailedScreen", Printed);
        // Audio is paused on load and back on 15 frames later, while the popup is still fading in.
        Assert.True(AudioListener.pause);
        Frames(15);
        Assert.False(AudioListener.pause);
        Assert.True(G.backgroundMusic.isPlaying);
        Scenes.Until(() => Shown("OK"));
        // While the popup is up the game runs at 0.01 speed, and OK puts it back to 1.
        Assert.Equal(0.01f, Time.timeScale);
        Assert.True(G.objectivePanel.transform.GetChild(0).GetComponent<Image>().color.a >= 1);
        Scenes.Click("OK");
        Assert.Equal(1, Time.timeScale);
        Scenes.Until(() => !G.objectivePanel.activeSelf);
        Assert.True(Shown("Change Camera Button") && GameObject.Find("Gas").GetComponent<Image>().enabled);
        Assert.False(G.objectivePaneldisplaying);
    }

    [Fact]
    public void The_countdown_turns_red_at_30_s_and_its_one_extra_time_offer_adds_30_s()
    {
        Timed(3, true, 30.5f);
        // The text is minutes, seconds and hundredths. A 30.5 s countdown less its first frame
        // reads 00:30:48 and is already red and pulsing.
        Assert.Equal("00:30:48", G.timerText.text);
        Assert.Equal(Color.red, G.timerText.color);
        Assert.True(G.timerPulsing.enabled);
        Scenes.Until(() => Shown("Extra Time Dialogue"));
        Assert.False(G.levelFailed);
        // At zero with ads, the game is not failed yet: the text stays at 00:00:00 and the offer
        // shows instead.
        Assert.Equal("00:00:00", G.timerText.text);
        Scenes.Click("Extra Time Yes");
        Frames(2);
        Assert.False(Shown("Extra Time Dialogue"));
        // Yes adds 30 s, so two frames later the timer is just under 30.
        Assert.InRange(G.CarBustedtimer, 29.9f, 30);
        // The second time it runs out there is no offer: the level fails.
        Scenes.Until(() => G.levelFailed);
        Assert.True(Scenes.fail.isPanelDisplayed);
        Assert.Equal("00:00:00", G.timerText.text);
        Assert.False(Shown("Extra Time Dialogue"));
    }

    [Fact]
    public void Without_ads_the_countdown_fails_at_zero_and_No_on_the_offer_fails()
    {
        Timed(3, false, 1);
        Scenes.Until(() => G.CarBustedtimer == 0);
        Assert.True(G.levelFailed && Scenes.fail.isPanelDisplayed);
        // Scene 3 reports as level 2: the event's number is the build index less one.
        Assert.Contains("Analytics level_failed2 level_num=2", Printed);
        // A fresh scene 4, this time with ads; No on the offer fails the level without further
        // frames.
        Timed(4, true, 1);
        Scenes.Until(() => Shown("Extra Time Dialogue"));
        Scenes.Click("Extra Time No");
        Assert.True(G.levelFailed && Scenes.fail.isPanelDisplayed);
        Assert.False(Shown("Extra Time Dialogue"));
    }

    [Fact]
    public void Pause_resume_restart_main_menu_and_next_level()
    {
        Open(2);
        Ok();
        Scenes.Click("Pause");
        Assert.True(Shown("Pause Panel") && Ads.bannerShown && AudioListener.pause);
        Assert.Equal(0.01f, Time.timeScale);
        // After the test's first pause, the pref PauseAdCallDB is 1.
        Assert.Equal(1, Pref("PauseAdCallDB"));
        Scenes.Click("Resume");
        Assert.False(Shown("Pause Panel") || Ads.bannerShown || AudioListener.pause);
        Assert.Equal(1, Time.timeScale);
        Scenes.Click("Pause");
        var before = G;
        Scenes.Click("Restart");
        // The reload takes effect at the end of the frame, so a frame is needed before the new
        // scene and its new gameManager are there. Speed is back to 1 even though pause had set it
        // to 0.01.
        Engine.Frame();
        Assert.Equal(2, Application.loadedLevel);
        Assert.NotSame(before, G);
        Assert.Equal(1, Time.timeScale);
        Ok();
        Scenes.Click("Pause");
        Scenes.Click("Main Menu");
        Engine.Frame();
        // Main Menu needs two frames before scene 1 is active.
        Engine.Frame();
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Scenes.menu.mainMenuPanel.activeSelf);
        Open(2);
        Ok();
        Drive();
        Scenes.Click("Next");
        Assert.Equal(1, Pref("Next"));
        Frames(50);
        // After Next, the level stays up for at least 50 frames and is gone by 71, when the menu
        // opens on level selection.
        Assert.Equal(2, Application.loadedLevel);
        Frames(20);
        Engine.Frame();
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Scenes.menu.levelSelectionPanel.activeSelf);
    }

    [Fact]
    public void Rate_us_opens_the_store_once_when_online_and_hides_the_panel()
    {
        Open(2);
        // The expected outcome follows the machine's network: online, one store link and the pref
        // set to 1; offline, neither.
        bool online = Application.internetReachability != NetworkReachability.NotReachable;
        Scenes.Click("Rate Us");
        Assert.False(Shown("Rate Us Panel"));
        Assert.Equal(online ? 1 : 0, Pref("rateusclick"));
        Assert.Equal(online, Printed.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.trucksim"));
        Open(2);
        // The panel comes back on a later load only when the click was not recorded, that is
        // offline.
        Assert.Equal(!online, Shown("Rate Us Panel"));
    }

    [Fact]
    public void The_mini_map_changes_layer_and_the_hits_and_timer_panels_show_and_hide()
    {
        Open(2);
        G.showMiniMap();
        Assert.Equal(LayerMask.NameToLayer("Road"), G.miniMap.layer);
        G.hideMiniMap();
        Assert.Equal(LayerMask.NameToLayer("IgnoreMainCamera"), G.miniMap.layer);
        Assert.NotEqual(LayerMask.NameToLayer("Road"), G.miniMap.layer);
        // Layers 0 to 7 are Unity's built-in ones, so IgnoreMainCamera must be a user layer from
        // the project's TagManager.
        Assert.True(G.miniMap.layer > 7);
        G.hideHitsPanel();
        Assert.False(Shown("Hits Panel"));
        G.showHitsPanel();
        G.showtimerPanel();
        Assert.True(Shown("Hits Panel") && Shown("Timer Panel") && G.useTimer);
        G.hidetimerPanel();
        Assert.False(Shown("Timer Panel") || G.useTimer);
    }

    [Fact]
    public void The_level_complete_panel_slides_in_and_saves_the_progress()
    {
        Open(2);
        Ok();
        Drive();
        // Reaching the stop in scene 2 saves level 2, serves the completion ad and shows the
        // banner.
        Assert.Equal(2, Pref("level"));
        Assert.Contains("Ad served: LvlCompleteAdCallDB", Printed);
        Assert.True(Ads.bannerShown);
        Assert.False(Shown("MiniMapCircle"));
        Scenes.Until(() => !Scenes.complete.isPanelDisplayed);
        var panel = (RectTransform)Scenes.complete.transform;
        Assert.Equal(new Vector2(-30, -30), panel.offsetMin);
        Assert.Equal(new Vector2(30, 30), panel.offsetMax);
    }

    [Theory, InlineData(12, true, 12), InlineData(13, true, 5), InlineData(3, true, 5), InlineData(12, false, 5)]
    public void Progress_is_saved_forward_only_on_completion_and_not_after_the_last_level(int buildIndex, bool complete, int saved)
    {
        PlayerPrefs.SetInt("level", 5);
        // Only the HUD is built. With level 5 saved, completing 12 saves 12. Completing 13, the
        // last, and completing 3, which is behind, both keep 5, and so does failing 12.
        Open(buildIndex, Scenes.Hud);
        (complete ? Scenes.complete : Scenes.fail).ab();
        Assert.Equal(saved, Pref("level"));
    }
}
