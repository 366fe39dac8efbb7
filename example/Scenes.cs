// The host's part: builds by code, on the engine stand-in, the objects of the game's scenes that
// Unity would load from its scene files (0 splash, 1 main menu, 2 level 1), with the scene's
// persistent button listeners. Scene files are not written; this is their plainest stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside the sceneLoaded handler, after Engine has destroyed the previous
/// scene's objects and while Engine.loading is set, so no component wakes until the whole scene
/// exists and builders can fill fields in any order. The static fields hand the built objects to
/// Program; after the next load the old ones compare equal to null.
/// </summary>
public static class Scenes
{
    /// <summary>The builder of each scene, by build index; tests add the other levels.</summary>
    public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action> { [0] = Splash, [1] = Menu, [2] = Level1 };

    /// <summary>
    /// Set by Menu; levelSelection is the English set's, from the second PanelSet call.
    /// </summary>
    public static mainMenu menu;
    public static LevelSelectionButtonsTransition levelSelection;
    /// <summary>
    /// gm, complete and fail are set by Hud, truck and stop by Truck; Truck and ResultPanel read
    /// gm, so Hud must assign it before they run.
    /// </summary>
    public static gameManager gm;
    public static LevelCompleteTransition complete, fail;
    public static truckController truck;
    public static Collider stop;

    /// <summary>
    /// Runs once, when Scenes is first used, so the handler is registered before Load's first scene
    /// load; a build index with no entry in builders only prints its line and builds nothing.
    /// </summary>
    static Scenes()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine("Scene " + scene.buildIndex + " loaded");
            if (builders.TryGetValue(scene.buildIndex, out Action build)) build();
        };
    }

    /// <summary>Loads a scene as the engine does, at the end of a frame.</summary>
    public static void Load(int buildIndex)
    {
        // Engine.Frame ends by carrying out a pending scene load, so after this one frame the new
        // scene's objects exist and have woken; their Start runs on the next frame.
        SceneManager.LoadScene(buildIndex);
        Engine.Frame();
    }

    /// <summary>Runs frames until done, or throws after maxFrames.</summary>
    public static void Until(Func<bool> done, int maxFrames = 5000)
    {
        // done is checked before each frame, so no frame runs when it already holds. The limit is
        // hit after maxFrames frames have run: at 1/60 s each and Time.timeScale 1, 5000 frames
        // are about 83 s of game time.
        for (int i = 0; !done(); i++)
        {
            if (i == maxFrames) throw new TimeoutException("the run stopped short of its end");
            Engine.Frame();
        }
    }

    /// <summary>A player's click: only a button that shows can be clicked.</summary>
    public static void Click(string button) => GameObject.Find(button).GetComponent<Button>().onClick.Invoke();

    /// <summary>
    /// The GameObject constructor adds each type as a component before the parent is set; an object
    /// parented under a hidden one is itself inactive in the hierarchy.
    /// </summary>
    public static GameObject Make(string name, GameObject parent = null, params Type[] types)
    {
        var o = new GameObject(name, types);
        if (parent != null) o.transform.parent = parent.transform;
        return o;
    }
    /// <summary>
    /// Putting RectTransform among the types makes the constructor give the object a RectTransform
    /// in place of a Transform.
    /// </summary>
    public static GameObject UI(string name, GameObject parent, params Type[] types) =>
        Make(name, parent, types.Prepend(typeof(RectTransform)).ToArray());
    /// <summary>
    /// Returns its argument so a panel can be hidden in the same expression that stores it;
    /// GameObject.Find cannot see a hidden object's children, so Click cannot reach them until the
    /// panel is shown.
    /// </summary>
    public static GameObject Hidden(GameObject o)
    {
        o.SetActive(false);
        return o;
    }
    /// <summary>
    /// The label's object is a UI child of parent; the Text component is what comes back.
    /// </summary>
    public static Text Label(string name, GameObject parent) => UI(name, parent, typeof(Text)).GetComponent<Text>();
    public static Button Button(string name, GameObject parent, UnityAction onClick)
    {
        var button = UI(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        // The listener is stored as persistent, as a scene file would hold it, and Click's
        // onClick.Invoke calls it.
        UnityEventTools.AddPersistentListener(button.onClick, onClick);
        return button;
    }

    /// <summary>
    /// Scene 0 holds a single object carrying SplashScript.
    /// </summary>
    static void Splash() => Make("Splash").AddComponent<SplashScript>();

    static void Menu()
    {
        // Made first, so at the end of the load it is the first object woken and its Awake sets
        // checkAds before any other script's Awake runs.
        Make("Ads").AddComponent<AdsCallerManager>();
        var canvas = UI("Canvas", null);
        menu = Make("Main Menu").AddComponent<mainMenu>();
        menu.buttonSound = Make("Button Sound").AddComponent<AudioSource>();
        menu.BkMusic = Make("Music", null, typeof(AudioSource));
        // Sprites get names so that printed sprite names tell them apart.
        menu.onSprite = new Sprite { name = "on" };
        menu.offSprite = new Sprite { name = "off" };
        menu.controls = new[] { new Sprite { name = "steering" }, new Sprite { name = "arrows" }, new Sprite { name = "tilt" } };
        menu.LoadingPanel = UI("Loading Panel", canvas);
        menu.ExitPanel = Hidden(UI("Exit Panel", canvas));
        Button("Exit Yes", menu.ExitPanel, menu.ExitYesClick);
        Button("Exit No", menu.ExitPanel, menu.ExitNoClick);
        menu.privacypolicyobj = Hidden(UI("Privacy Policy Panel", canvas));
        Button("Privacy Policy", menu.privacypolicyobj, menu.privacypolicylink);
        // The Chinese set is built first and its return value dropped; each PanelSet call
        // reassigns menu's hands and option images, so the second call's remain. Button names
        // repeat across the sets and GameObject.Find returns the first active match in creation
        // order, so which panels are active decides which set's button Click reaches.
        PanelSet(canvas, " Chinese", out menu.mainMenuPanelChinese, out menu.levelSelectionPanelChinese, out menu.optionsPanelChinese);
        // The hint hands and the option images are the English set's.
        levelSelection = PanelSet(canvas, "", out menu.mainMenuPanel, out menu.levelSelectionPanel, out menu.optionsPanel);
    }

    /// <summary>One language's main menu, level selection and options panels.</summary>
    static LevelSelectionButtonsTransition PanelSet(GameObject canvas, string language, out GameObject main, out GameObject levels, out GameObject options)
    {
        main = UI("Main Menu Panel" + language, canvas);
        // The hand is a child of the Play button, made after that button's Image and Button
        // components.
        menu.playhand = UI("Hand", Button("Play", main, menu.playClick).gameObject);
        Button("Options", main, menu.optionClick);
        Button("Exit", main, menu.ExitBtnClick);
        Button("More", main, menu.moreClick);
        Button("Share", main, menu.shareClick);
        Button("Facebook", main, menu.FBBtn_Click);
        Button("Google+", main, menu.g_plusBtn_Click);
        Button("Twitter", main, menu.TwitterBtn_Click);
        options = UI("Options Panel" + language, canvas);
        menu.soundSprite = Button("Sound", options, menu.togglesoundButtonClick).GetComponent<Image>();
        menu.vibrationSprite = Button("Vibration", options, menu.togglevibrationButtonClick).GetComponent<Image>();
        menu.controlSprite = UI("Controls", options, typeof(Image)).GetComponent<Image>();
        Button("Next Control", options, menu.nextControlClick);
        Button("Previous Control", options, menu.prevControlClick);
        Button("Options Back", options, menu.backtoMenuClick);
        // Hidden while the scene loads, so the load does not wake its components; they wake when
        // the panel is shown.
        options.SetActive(false);
        var panel = levels = UI("Level Selection Panel" + language, canvas);
        // The selection component sits on the panel itself, so it too wakes only once the panel is
        // shown.
        var selection = panel.AddComponent<LevelSelectionButtonsTransition>();
        selection.lockedSprite = new Sprite { name = "locked" };
        selection.buttonSprite = new Sprite { name = "level" };
        Button("Levels Back", panel, menu.backtoMenuClick);
        Button("Unlock All", panel, selection.UnlockAllLevels);
        // Level 1 is always open; the arrays hold the buttons of levels 2 to 12.
        var buttons = Enumerable.Range(1, 12).Select(level =>
        {
            var button = UI("Level " + level, panel, typeof(Image), typeof(Button), typeof(AudioSource));
            // Each button passes level + 1: Level 1 passes 2, the build index under which builders
            // holds Level1, and Level 12 passes 13.
            UnityEventTools.AddIntPersistentListener(button.GetComponent<Button>().onClick, menu.openLevel, level + 1);
            button.GetComponent<Image>().sprite = selection.buttonSprite;
            ((RectTransform)button.transform).offsetMin = new Vector2(300, 0);
            // The label must be the button's first child: btnsText below reads GetChild(0), and
            // the hand added later under Level 1 becomes child 1.
            Label("Number", button).text = level.ToString();
            return button;
        }).ToArray();
        menu.lvlhand = UI("Hand", buttons[0]);
        // After Skip(1), index 0 of each of the three arrays is Level 2 and index 10 is Level 12,
        // 11 entries lined up by index; Program reads btns[0] as the Level 2 button.
        selection.btns = buttons.Skip(1).Select(b => b.GetComponent<Button>()).ToArray();
        selection.btnsText = buttons.Skip(1).Select(b => b.transform.GetChild(0).GetComponent<Text>()).ToArray();
        selection.buttons = buttons.Skip(1).Select(b => (RectTransform)b.transform).ToArray();
        // Hidden only after all its buttons are made.
        panel.SetActive(false);
        return selection;
    }

    static void Level1()
    {
        // Hud must run first: Truck finds the Hud's Canvas and reads gm, complete and fail.
        Hud();
        Truck();
        // Made last, so the fields below point at this load's truck, panel and manager; its Awake
        // still waits for the load to finish.
        var level = Make("Level 1").AddComponent<Level1>();
        level.tController = truck;
        level.lvlComplete = complete;
        level.GameManager = gm;
    }

    /// <summary>A level's HUD: gameManager with its panels, the result panels, the driving buttons
    /// and the ads stand-in, which wakes first.</summary>
    public static void Hud()
    {
        // Tagged Ad and made first in the scene.
        Make("Ads").AddComponent<AdsCallerManager>().gameObject.tag = "Ad";
        var canvas = UI("Canvas", null);
        // An empty listener: clicking the button does nothing.
        Button("Change Camera Button", canvas, () => { });
        gm = Make("Game Manager").AddComponent<gameManager>();
        gm.miniMap = Make("MiniMapCircle", null, typeof(bl_MiniMap));
        // miniMapClick is the bl_MiniMap component of the object just made.
        gm.miniMapClick = gm.miniMap.GetComponent<bl_MiniMap>();
        gm.miniMapObj = Label("Objective", canvas);
        gm.timerPanel = UI("Timer Panel", canvas);
        gm.timerText = Label("Timer", gm.timerPanel);
        gm.timerPulsing = gm.timerText.gameObject.AddComponent<Animator>();
        // The pulsing animator starts disabled.
        gm.timerPulsing.enabled = false;
        gm.hitsPanel = UI("Hits Panel", canvas);
        gm.backgroundMusic = Make("Music").AddComponent<AudioSource>();
        gm.buttonSound = Make("Button Sound").AddComponent<AudioSource>();
        // Child 0 is the image holding the message, child 2 the OK button.
        gm.objectivePanel = UI("Objective Panel", canvas, typeof(Image));
        Label("Message", UI("Message Image", gm.objectivePanel, typeof(Image)));
        UI("Frame", gm.objectivePanel);
        // OK is made with plain UI, so unlike the buttons made by Button it gets no listener here.
        UI("OK", gm.objectivePanel, typeof(Image), typeof(Button));
        Button("Pause", canvas, gm.pauseClick);
        gm.pausePanel = Hidden(UI("Pause Panel", canvas));
        Button("Resume", gm.pausePanel, gm.resumeClick);
        Button("Restart", gm.pausePanel, gm.restartClick);
        Button("Main Menu", gm.pausePanel, gm.mainMenuClick);
        gm.RewardAdTimeDialogue = Hidden(UI("Extra Time Dialogue", canvas));
        Button("Extra Time Yes", gm.RewardAdTimeDialogue, gm.Yes_Click);
        Button("Extra Time No", gm.RewardAdTimeDialogue, gm.No_Click);
        gm.RateUs_PAnel = UI("Rate Us Panel", canvas);
        Button("Rate Us", gm.RateUs_PAnel, gm.Rate_Us);
        // ResultPanel reads gm, so these calls must follow the line that assigns it.
        complete = ResultPanel(canvas, "Level Complete", true);
        // Next sits under the complete panel and Retry under the failed one; neither panel is
        // hidden here.
        Button("Next", complete.gameObject, gm.nextLevelClick);
        fail = ResultPanel(canvas, "Level Failed", false);
        Button("Retry", fail.gameObject, gm.restartClick);
        gm.lvlFail = fail;
        Make("RCC Buttons").AddComponent<RCCButtons>();
        // The four driving buttons carry RCCUIController and no listener.
        foreach (string name in new[] { "Gas", "Brake", "Left", "Right" })
            UI(name, canvas, typeof(Image), typeof(Button), typeof(RCCUIController));
    }

    static LevelCompleteTransition ResultPanel(GameObject canvas, string name, bool levelComplete)
    {
        var panel = UI(name, canvas).AddComponent<LevelCompleteTransition>();
        panel.levelComplete = levelComplete;
        panel.GameManager = gm;
        return panel;
    }

    /// <summary>The truck, with its health bars, retry offer and boundary, and its stop two
    /// levels under the destination.</summary>
    public static void Truck()
    {
        // Finds the Hud's canvas: the earlier scene's objects were destroyed before this load, so
        // it is the only active Canvas.
        var canvas = GameObject.Find("Canvas");
        // Rigidbody and the vehicle controller are added by the constructor, ahead of
        // truckController.
        truck = Make("Truck", null, typeof(Rigidbody), typeof(RCCCarControllerV2)).AddComponent<truckController>();
        truck.gameObject.tag = "Player";
        truck.maxHitMag = 5;
        truck.mangerscript = gm;
        // The truck and the manager point at each other.
        gm.truckctrlScript = truck;
        truck.lvlComplete = complete;
        truck.lvlFail = fail;
        truck.miniMap = Make("Destination Marker");
        truck.tempTruck = Hidden(Make("Parked Truck"));
        // An empty array rather than null: this level builds no pallets.
        truck.pallets = new GameObject[0];
        // The trailer and its two places are children of the truck.
        truck.trailer = Make("Trailer", truck.gameObject).transform;
        truck.upPlace = Make("Trailer Up", truck.gameObject).transform;
        truck.downPlace = Make("Trailer Down", truck.gameObject).transform;
        // Five images, Health 0 to Health 4, under the hits panel.
        truck.healthHits = Enumerable.Range(0, 5).Select(i => UI("Health " + i, gm.hitsPanel, typeof(Image))).ToArray();
        truck.hit = Label("Hits", gm.hitsPanel);
        truck.rewardpanel = Hidden(UI("Retry Panel", canvas));
        Button("Retry Yes", truck.rewardpanel, truck.Yes_Click);
        Button("Retry No", truck.rewardpanel, truck.No_Click);
        truck.LeftArrow = Hidden(UI("Left Arrow", canvas));
        truck.RightArrow = Hidden(UI("Right Arrow", canvas));
        truck.NOarrow = Hidden(UI("No Arrow", canvas));
        truck.boundaryMatterial = new Material { name = "boundary hit" };
        truck.boundary = Make("Boundary").AddComponent<BoundaryWallGameObjects>();
        // Ten pieces, Border0 to Border9, made in order, so piece n is child n of the boundary and
        // BoundaryWallGameObjects.size is 10.
        for (int i = 0; i < 10; i++)
        {
            var piece = Make("Border" + i, truck.boundary.gameObject, typeof(MeshRenderer), typeof(Collider));
            // Piece 0 is no wall: the highlight wraps past it.
            if (i > 0) piece.tag = "Boundary";
            // Each piece gets its own new wall material.
            piece.GetComponent<Renderer>().materials = new[] { new Material { name = "wall" } };
        }
        // Nested as Destination, then Stop Area, then Truck Stop; this Collider is the one Program
        // passes to the truck's OnTriggerStay.
        stop = Make("Truck Stop", Make("Stop Area", Make("Destination")), typeof(Collider)).GetComponent<Collider>();
        stop.gameObject.tag = "TruckStop";
    }
}
