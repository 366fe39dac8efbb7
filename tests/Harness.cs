// The tests' part of the host: a fresh start for each test, the frames, and the forklift and
// pallets that the forklift levels' scenes hold.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    readonly StringWriter printed = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected static LifterController lifter;

    protected Play()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        CnControls.CnInputManager.SetAxis("Horizontal", 0);
        CnControls.CnInputManager.SetAxis("Vertical", 0);
        Console.SetOut(printed);
    }

    public void Dispose() => Console.SetOut(console);

    protected string Printed => printed.ToString();

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    protected static int Pref(string key) => PlayerPrefs.GetInt(key);

    /// <summary>Loads one of the example's scenes and runs its first frame.</summary>
    protected static void Open(int buildIndex)
    {
        Scenes.Load(buildIndex);
        Engine.Frame();
    }

    /// <summary>Loads scene buildIndex, built by build (3 and on: 0 to 2 are the example's).</summary>
    protected static void Load(int buildIndex, Action build)
    {
        Scenes.builders[buildIndex] = build;
        Scenes.Load(buildIndex);
    }

    /// <summary>Loads scene buildIndex, built by build, and runs its first frame.</summary>
    protected static void Open(int buildIndex, Action build)
    {
        Load(buildIndex, build);
        Engine.Frame();
    }

    /// <summary>Waits for the objective popup's OK, clicks it and waits until it is gone.</summary>
    protected static void Ok()
    {
        Scenes.Until(() => GameObject.Find("OK") != null);
        Scenes.Click("OK");
        Scenes.Until(() => !Scenes.gm.objectivePaneldisplaying);
    }

    protected static Collider Trigger(string tag, GameObject parent = null)
    {
        var trigger = Scenes.Make(tag, parent, typeof(Collider));
        trigger.tag = tag;
        return trigger.GetComponent<Collider>();
    }

    /// <summary>Loads a level's scene: the HUD, the truck, a forklift, the follow camera and the
    /// level script, its other objects and arrays of objects made fresh as the scene holds them.</summary>
    protected static T Level<T>(int buildIndex) where T : MonoBehaviour
    {
        T level = null;
        Open(buildIndex, () =>
        {
            Scenes.Hud();
            Scenes.Truck();
            Lifter();
            var camera = Scenes.Make("Camera").AddComponent<RCCCarCamera>();
            level = Scenes.Make(typeof(T).Name).AddComponent<T>();
            foreach (var field in typeof(T).GetFields())
            {
                Type type = field.FieldType;
                object value = type == typeof(truckController) ? Scenes.truck : type == typeof(LifterController) ? lifter
                    : type == typeof(gameManager) ? Scenes.gm : type == typeof(LevelCompleteTransition) ? Scenes.complete
                    : type == typeof(RCCCarCamera) ? camera : type == typeof(RCCMobileButtons) ? lifter.rccMobileButtons
                    : type == typeof(GameObject) ? Scenes.Make(field.Name) : type == typeof(Transform) ? Scenes.Make(field.Name).transform
                    : type == typeof(GameObject[]) ? new[] { Scenes.Make(field.Name) } : null;
                if (value != null) field.SetValue(level, value);
            }
        });
        return level;
    }

    /// <summary>The level is complete: the panel, the analytics event and the saved progress.</summary>
    protected void Completed(int buildIndex, int savedLevel)
    {
        Assert.True(Scenes.complete.isPanelDisplayed);
        Assert.Contains("Analytics level_complete" + (buildIndex - 1) + " level_num=" + (buildIndex - 1), Printed);
        Assert.Equal(savedLevel, PlayerPrefs.GetInt("level"));
    }

    /// <summary>The truck reaches the level's stop.</summary>
    protected static void Drive() => Stay(Scenes.truck, Scenes.stop);

    /// <summary>A forklift as a level's scene holds it: forks at 0.2 to 3.5, fork buttons and joystick.</summary>
    protected static LifterController Lifter()
    {
        var canvas = GameObject.Find("Canvas") ?? Scenes.UI("Canvas", null);
        // Hidden while it is put together: outside a scene load a component wakes as it is added.
        var body = Scenes.Hidden(Scenes.Make("Forklift", null, typeof(Rigidbody)));
        lifter = body.AddComponent<LifterController>();
        lifter.fork = Trigger("Fork", lifter.gameObject).transform;
        lifter.forkLeftArm = Scenes.Make("Left Arm", lifter.fork.gameObject).transform;
        lifter.forkRightArm = Scenes.Make("Right Arm", lifter.fork.gameObject).transform;
        lifter.minDownLimit = 0.2f;
        lifter.maxUpLimit = 3.5f;
        lifter.upDownRate = 0.05f;
        lifter.tempGravelPallet = Scenes.Make("Gravel On Fork");
        lifter.tempCementPallet = Scenes.Make("Cement On Fork");
        lifter.MiniMap = Scenes.Make("Forklift Mini Map");
        lifter.joystick = Scenes.UI("Joystick", canvas);
        lifter.forkSound = lifter.gameObject.AddComponent<AudioSource>();
        lifter.controlsText = Scenes.Label("Controls Text", canvas);
        lifter.rccMobileButtons = Scenes.Make("Mobile Buttons").AddComponent<RCCMobileButtons>();
        var l = lifter;
        lifter.forkControlls = new[]
        {
            Scenes.Button("Fork Up Button", canvas, l.upButtonClick), Scenes.Button("Fork Down Button", canvas, l.downButtonClick),
            Scenes.Button("Expand Button", canvas, l.BtnExpandON_Press), Scenes.Button("Contract Button", canvas, l.BtnInwardON_Press),
        };
        body.SetActive(true);
        return lifter;
    }

    /// <summary>A pallet the forklift can pick up and place.</summary>
    protected static palletHandler Pallet(LifterController by = null)
    {
        var handler = Scenes.Make("Pallet Trigger", null, typeof(Collider)).AddComponent<palletHandler>();
        handler.ltController = by ?? lifter;
        handler.stop = Scenes.Make("Pallet Stop");
        handler.pallet = Scenes.Make("Pallet");
        handler.fork = handler.ltController.fork.gameObject;
        Engine.Frame();
        return handler;
    }

    protected static void Pick(palletHandler pallet)
    {
        pallet.SendMessage("OnTriggerEnter", pallet.fork.GetComponent<Collider>());
        Frames(3);
    }

    protected static void Place(palletHandler pallet)
    {
        pallet.SendMessage("OnTriggerEnter", Trigger("PalletStop"));
        Frames(3);
    }

    /// <summary>Stays count physics steps in the trigger, a frame each.</summary>
    protected static void Stay(Component vehicle, Collider trigger, int count = 30)
    {
        for (int i = 0; i < count; i++)
        {
            vehicle.SendMessage("OnTriggerStay", trigger);
            Engine.Frame();
        }
        Frames(2);
    }

    /// <summary>A lifter stop under its own parent, which the stop removes.</summary>
    protected static Collider LifterStop() => Trigger("LifterStop", Scenes.Make("Lifter Stop Area"));

    protected static bool Shown(string name) => GameObject.Find(name) != null;
}
