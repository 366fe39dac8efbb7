/*
 * Checks the splash scene and the main menu scene: the timing of scene loads, the first-run
 * defaults and the saved preferences, the moves between panels, the options toggles, the exit
 * prompt, the link buttons and level locking. Each test except the splash test opens scene 1
 * through Play and then works through its UI with Scenes.Click. The assertions mostly read the
 * PlayerPrefs values, the active state of the menu panels and the sprites shown. Link actions are
 * read from the Printed log rather than opened.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// M is the menu script that Scenes exposes for whichever menu scene is open.
    /// </summary>
    static mainMenu M => Scenes.menu;

    [Fact]
    public void Splash_loads_the_menu_after_1_2_seconds()
    {
        Scenes.Load(0);
        // 66 frames fall just short of the 1.2 seconds the name gives (about 1.1 s at the 60
        // frames a second the other tests assume), and 12 more frames pass it.
        Frames(66);
        Assert.Equal(0, Application.loadedLevel);
        Frames(12);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void Menu_opens_in_the_system_language_with_the_first_run_settings()
    {
        Scenes.Load(1);
        Assert.True(M.mainMenuPanel.activeSelf);
        Assert.False(M.mainMenuPanelChinese.activeSelf);
        // With no LANG set, the language preference is 0.
        Assert.Equal(0, Pref("language"));
        Engine.Frame();
        Assert.True(M.privacypolicyobj.activeSelf);
        // After the first frame, the privacy policy is shown and its preference is recorded as 1,
        // so a later run sees it as accepted.
        Assert.Equal(1, Pref("privacypolicy"));
        Assert.True(M.playhand.activeSelf && M.BkMusic.activeSelf);
        // First-run defaults: the sound shows the on sprite, vibration shows the off sprite, and
        // control scheme 0 is selected.
        Assert.Same(M.onSprite, M.soundSprite.sprite);
        Assert.Same(M.offSprite, M.vibrationSprite.sprite);
        Assert.Same(M.controls[0], M.controlSprite.sprite);
        Assert.True(((AdsCallerManager)UnityEngine.Object.FindObjectOfType(typeof(AdsCallerManager))).bannerShown);
        // The loading panel is up 170 frames in and gone 20 frames later.
        Frames(170);
        Assert.True(M.LoadingPanel.activeSelf);
        Frames(20);
        Assert.False(M.LoadingPanel.activeSelf);
    }

    [Fact]
    public void Menu_opens_in_Chinese_once_on_level_selection_with_the_saved_settings()
    {
        // LANG set to zh_CN makes the menu store language 1 and use the Chinese panels.
        Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
        foreach (string key in new[] { "privacypolicy", "handpointer", "Next", "sound", "vibration" }) PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.SetInt("controls", 2);
        Open(1);
        Assert.Equal(1, Pref("language"));
        // In Chinese, levelSelectionPanel refers to the same object as the Chinese level selection
        // panel.
        Assert.Same(M.levelSelectionPanelChinese, M.levelSelectionPanel);
        Assert.True(M.levelSelectionPanelChinese.activeSelf);
        Assert.False(M.mainMenuPanelChinese.activeSelf || M.privacypolicyobj.activeSelf || M.playhand.activeSelf || M.lvlhand.activeSelf);
        // The saved "Next" flag opens level selection once and is then cleared to 0.
        Assert.Equal(0, Pref("Next"));
        // A sound preference of 1 means muted: the music is off and the off sprite is shown, while
        // a vibration preference of 1 shows the on sprite.
        Assert.False(M.BkMusic.activeSelf);
        Assert.Same(M.offSprite, M.soundSprite.sprite);
        Assert.Same(M.onSprite, M.vibrationSprite.sprite);
        Assert.Same(M.controls[2], M.controlSprite.sprite);
    }

    [Fact]
    public void Play_options_and_back_navigate_with_the_loading_panel_on_the_level_route_only()
    {
        Open(1);
        // The 200 frames let the startup loading panel finish before any clicks.
        Frames(200);
        Scenes.Click("Play");
        // Play shows the loading panel at once and switches to level selection on the next frame;
        // Options shows no loading panel.
        Assert.True(M.LoadingPanel.activeSelf);
        Assert.False(M.mainMenuPanel.activeSelf);
        Engine.Frame();
        Assert.True(M.levelSelectionPanel.activeSelf);
        Assert.False(M.LoadingPanel.activeSelf);
        Scenes.Click("Levels Back");
        Assert.True(M.LoadingPanel.activeSelf && M.mainMenuPanel.activeSelf);
        Assert.False(M.levelSelectionPanel.activeSelf);
        Engine.Frame();
        Scenes.Click("Options");
        Assert.True(M.optionsPanel.activeSelf);
        Assert.False(M.mainMenuPanel.activeSelf);
        Scenes.Click("Options Back");
        Assert.True(M.mainMenuPanel.activeSelf);
        Assert.False(M.optionsPanel.activeSelf || M.LoadingPanel.activeSelf);
        Assert.True(M.buttonSound.isPlaying);
    }

    [Fact]
    public void Options_toggle_sound_and_vibration_and_wrap_the_control_scheme()
    {
        Open(1);
        Scenes.Click("Options");
        Scenes.Click("Sound");
        Assert.Equal(1, Pref("sound"));
        Assert.False(M.BkMusic.activeSelf);
        Assert.Same(M.offSprite, M.soundSprite.sprite);
        // Pausing the listener by hand shows that turning the sound back on also unpauses it.
        AudioListener.pause = true;
        Scenes.Click("Sound");
        Assert.Equal(0, Pref("sound"));
        Assert.True(M.BkMusic.activeSelf);
        Assert.False(AudioListener.pause);
        Scenes.Click("Vibration");
        Assert.Equal(1, Pref("vibration"));
        Assert.Same(M.onSprite, M.vibrationSprite.sprite);
        // From scheme 0, Previous wraps to 2, and from 2, Next wraps back to 0.
        Scenes.Click("Previous Control");
        Assert.Equal(2, Pref("controls"));
        Assert.Same(M.controls[2], M.controlSprite.sprite);
        Scenes.Click("Next Control");
        Assert.Equal(0, Pref("controls"));
    }

    [Fact]
    public void Opening_a_level_loads_its_scene()
    {
        Open(1);
        Scenes.Click("Play");
        Engine.Frame();
        Scenes.Click("Level 1");
        // Opening an unlocked level sets the "handpointer" preference to 1 and loads scene 2 after
        // one frame.
        Assert.Equal(1, Pref("handpointer"));
        Assert.True(M.LoadingPanel.activeSelf);
        Engine.Frame();
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void Exit_asks_first_and_yes_quits()
    {
        Open(1);
        Scenes.Click("Exit");
        Assert.True(M.ExitPanel.activeSelf);
        // Pressing Exit also stores 1 under "LoadAdCallDB".
        Assert.Equal(1, Pref("LoadAdCallDB"));
        Scenes.Click("Exit No");
        Assert.False(M.ExitPanel.activeSelf);
        Scenes.Click("Exit");
        Scenes.Click("Exit Yes");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Links_open_or_share_the_pages()
    {
        Open(1);
        // Each link button only writes its action to the Printed log, so every expected line can
        // be checked after all six clicks.
        foreach (string link in new[] { "More", "Share", "Facebook", "Google+", "Twitter", "Privacy Policy" }) Scenes.Click(link);
        const string page = "https://play.google.com/store/apps/details?id=com.example.construction.simulator.forklift";
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en", Printed);
        Assert.Contains("Share City Construction Simulator: " + page, Printed);
        Assert.Contains("OpenURL http://www.facebook.com/sharer/sharer.php?u=" + page, Printed);
        Assert.Contains("OpenURL https://plus.google.com/share?url=" + page, Printed);
        Assert.Contains("OpenURL http://twitter.com/share?text=Construction Simulator&url=" + page, Printed);
        Assert.Contains("OpenURL https://studio.example/privacy.html", Printed);
    }

    [Fact]
    public void Level_selection_locks_the_levels_past_the_saved_one_slides_the_buttons_in_and_unlocks_all()
    {
        // With the saved level at 3, the button at index 1 still shows the normal sprite while the
        // one at index 2 is locked, with its text off and a red pressed colour.
        PlayerPrefs.SetInt("level", 3);
        Open(1);
        Scenes.Click("Play");
        Frames(2);
        var selection = Scenes.levelSelection;
        Assert.Same(selection.buttonSprite, selection.btns[1].GetComponent<Image>().sprite);
        Assert.Same(selection.lockedSprite, selection.btns[2].GetComponent<Image>().sprite);
        Assert.False(selection.btnsText[2].enabled);
        Assert.Equal(Color.red, selection.btns[2].colors.pressedColor);
        Assert.True(selection.buttons[0].GetComponent<AudioSource>().isPlaying);
        // The buttons slide in until the last one's offsetMin.x reaches 0, and at that point every
        // button has reached 0.
        Scenes.Until(() => selection.buttons[10].offsetMin.x == 0);
        Assert.All(selection.buttons, button => Assert.Equal(0, button.offsetMin.x));
        Scenes.Click("Unlock All");
        // Unlock All saves level 12, and Level 12 then loads scene 13.
        Assert.Equal(12, Pref("level"));
        Assert.All(selection.btns, button => Assert.Same(selection.buttonSprite, button.GetComponent<Image>().sprite));
        Scenes.Click("Level 12");
        Engine.Frame();
        Assert.Equal(13, Application.loadedLevel);
    }

    [Fact]
    public void A_locked_level_button_opens_nothing()
    {
        Open(1);
        Scenes.Click("Play");
        Frames(2);
        // On fresh preferences, Level 2 is locked: the scene stays at 1 and "handpointer" stays 0.
        Scenes.Click("Level 2");
        Engine.Frame();
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(0, Pref("handpointer"));
    }
}
