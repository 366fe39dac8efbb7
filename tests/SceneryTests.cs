/*
 * Checks the scenery scripts one by one in scene 3, building each object by hand in the Load setup
 * lambda and then driving it with frames and SendMessage calls. The timing checks rely on steps
 * spaced in game time, so they compare Time.time ranges or exact offsets after a set number of
 * frames. Triggers from Trigger stand in for tagged colliders, and the Printed log catches gizmo
 * drawing. Each test reads only the state its script changes: scale, active flags, materials,
 * texture offsets, transforms and velocity.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class SceneryTests : Play
{
    [Fact]
    public void OpenShutter_opens_the_door_once()
    {
        openShutter shutter = null;
        GameObject arrow = null;
        Load(3, () =>
        {
            shutter = Make("Shutter", null, typeof(Collider), typeof(AudioSource)).AddComponent<openShutter>();
            shutter.door = Make("Door").transform;
            shutter.door.localScale = new Vector3(1, 2, 1);
            (shutter.minHeight, shutter.steps, shutter.audio) = (0.1f, 10, shutter.GetComponent<AudioSource>());
            shutter.directionObjects = new[] { arrow = Make("Arrow") };
        });
        Frames(1);
        // An untagged collider changes nothing; the arrow stays on.
        shutter.SendMessage("OnTriggerEnter", Trigger("Untagged"));
        Assert.True(arrow.activeSelf);
        var player = Trigger("Player");
        shutter.SendMessage("OnTriggerEnter", player);
        float opened = Time.time;
        Frames(1);
        // A second Player contact while the door is already opening does not start it again.
        shutter.SendMessage("OnTriggerEnter", player);
        Assert.False(arrow.activeSelf);
        Assert.True(shutter.audio.isPlaying);
        // 95 steps of 0.02, 0.05 s apart, the first at once.
        Until(() => shutter == null);
        // The door's y scale falls from 2 to 0.1, which is 1.9 / 0.02 = 95 steps; with the first
        // step at once, the last comes 94 × 0.05 = 4.7 s later, and then the shutter removes
        // itself.
        Assert.InRange(Time.time - opened, 4.69, 4.72);
        Assert.Equal(0.1, shutter.door.localScale.y, 1e-4);
    }

    [Fact]
    public void TrafficArea_only_the_nearest_is_on()
    {
        TrafficAreaController traffic = null;
        Load(3, () =>
        {
            traffic = Make("Traffic").AddComponent<TrafficAreaController>();
            traffic.Areas = new GameObject[3];
            // The areas sit at x = 0, 10 and 20, and the controller stays at z = 4.
            for (int i = 0; i < 3; i++) (traffic.Areas[i] = Make("Area")).transform.position = new Vector3(10 * i, 0, 0);
        });
        // At 5, a tie: the lower index wins.
        foreach (var (x, on) in new[] { (12f, 1), (19f, 2), (5f, 0) })
        {
            // At x = 12 the nearest area is 1, at x = 19 it is 2, and at x = 5 areas 0 and 1 are
            // equally near.
            traffic.transform.position = new Vector3(x, 0, 4);
            Frames(1);
            Assert.Equal(new[] { 0, 1, 2 }.Select(i => i == on), traffic.Areas.Select(a => a.activeSelf));
        }
    }

    [Fact]
    public void WareHouse_materials_swap_while_the_player_is_in()
    {
        WareHouseCameraChanger changer = null;
        // 0-2 warehouse, 3-4 shelf, 5-7 swapped in.
        var m = Enumerable.Range(0, 8).Select(_ => new Material()).ToArray();
        Material[] Of(GameObject o) => o.GetComponent<MeshRenderer>().materials;
        Load(3, () =>
        {
            changer = Make("Trigger", null, typeof(Collider)).AddComponent<WareHouseCameraChanger>();
            changer.obj1 = Make("Warehouse", null, typeof(MeshRenderer));
            changer.obj2 = Make("Shelf", null, typeof(MeshRenderer));
            changer.obj1.GetComponent<MeshRenderer>().materials = m[..3];
            changer.obj2.GetComponent<MeshRenderer>().materials = m[3..5];
            (changer.mat1, changer.mat2, changer.mat3, changer.mat1real, changer.mat2real, changer.mat3real) = (m[5], m[6], m[7], m[0], m[1], m[3]);
        });
        Frames(1);
        var player = Trigger("Player");
        changer.SendMessage("OnTriggerEnter", player);
        Assert.Equal(new[] { m[5], m[6], m[2] }, Of(changer.obj1));
        Assert.Equal(new[] { m[7], m[4] }, Of(changer.obj2));
        changer.SendMessage("OnTriggerExit", player);
        // Leaving the trigger puts the original materials back in every slot.
        Assert.Equal(m[..3], Of(changer.obj1));
        Assert.Equal(m[3..5], Of(changer.obj2));
    }

    [Theory, InlineData(typeof(ScrollingTextures)), InlineData(typeof(WaterWavesMove))]
    public void Texture_offset_follows_time_until_toggled(System.Type type)
    {
        var shared = new Material();
        Renderer water = null;
        Load(3, () =>
        {
            water = Make("Water", null, typeof(MeshRenderer)).GetComponent<Renderer>();
            water.materials = new[] { shared };
            ((dynamic)water.gameObject.AddComponent(type)).horizontalScrollSpeed = 0.5f;
        });
        Frames(62); // 1.05 s: the last step is at 1.04 s
        Vector2 offset = water.material.mainTextureOffset;
        // x is the speed times the time of the last step: 0.5 × 1.04 = 0.52.
        Assert.Equal("(0.52, 0.26)", offset.ToString());
        water.SendMessage("DoActivateTrigger");
        Frames(60);
        // While toggled off, the offset stays frozen.
        Assert.Equal(offset, water.material.mainTextureOffset);
        water.SendMessage("DoActivateTrigger");
        Frames(2); // the step at 2.08 s
        // After toggling back on, x is 0.5 × 2.08 = 1.04, so the offset comes from total time, not
        // from time spent running.
        Assert.Equal("(1.04, 0.52)", water.material.mainTextureOffset.ToString());
        // Reading Renderer.material gives the renderer its own copy, so the shared material keeps
        // a zero offset.
        Assert.Equal(default(Vector2), shared.mainTextureOffset);
    }

    [Fact]
    public void AIWheel_turns_and_sits_on_the_ground_or_hangs()
    {
        WheelCollider collider = null;
        Transform wheel = null;
        Load(3, () =>
        {
            collider = Make("Collider", null, typeof(WheelCollider)).GetComponent<WheelCollider>();
            collider.transform.position = new Vector3(1, 1, 2);
            (collider.rpm, collider.steerAngle) = (60, 30);
            var script = Make("Wheel").AddComponent<AIWheelScript>();
            (script.mywheelCollider, wheel) = (collider, script.transform);
        });
        Frames(10); // a turn a second: 6° a frame
        // The spin of 60° comes from the rpm and goes into x, while the steer angle becomes y.
        Assert.Equal("(60.00, 30.00, 0.00)", wheel.localEulerAngles.ToString());
        // Ground out of reach (0.5 + 0.3): full travel.
        Assert.Equal("(1.00, 0.70, 2.00)", wheel.position.ToString());
        collider.transform.position = new Vector3(1, 0.7f, 2);
        Frames(1);
        // With the collider at 0.7 the ground is within reach, and the wheel rests at 0.5, one
        // radius above y 0.
        Assert.Equal("(1.00, 0.50, 2.00)", wheel.position.ToString());
    }

    [Fact]
    public void AntiRollBar_pushes_the_grounded_side()
    {
        AntiRollBar bar = null;
        Load(3, () =>
        {
            bar = Make("Truck", null, typeof(Rigidbody)).AddComponent<AntiRollBar>();
            bar.transform.position = new Vector3(0, 1, 0);
            bar.WheelL = Make("Left", bar.gameObject, typeof(WheelCollider)).GetComponent<WheelCollider>();
            bar.WheelR = Make("Right", bar.gameObject, typeof(WheelCollider)).GetComponent<WheelCollider>();
        });
        var body = bar.GetComponent<Rigidbody>();
        // Heights: 0.65 is travel 0.5 (2500 N, 50 m/s a step on 1 kg), 0.71 is 0.7, 1 airborne.
        foreach (var (left, right, speed) in new[] { (0.65f, 1f, 250), (1f, 0.65f, 500), (0.65f, 0.71f, 500) })
        {
            // Wheel heights are given in world terms; the body is at y 1, so subtracting 1 gives
            // the local offset.
            bar.WheelL.transform.localPosition = new Vector3(-1, left - 1, 0);
            bar.WheelR.transform.localPosition = new Vector3(1, right - 1, 0);
            Frames(6); // 5 physics steps
            // The velocity carries over between cases: the first gains 250, the second another 250
            // for 500, and the third, with both wheels grounded, adds no net vertical speed.
            Assert.Equal(speed, body.velocity.y, 0.01);
        }
    }

    [Fact]
    public void LoadingPanel_fills_then_hides_after_1_s()
    {
        OFF_LoadingPanel panel = null;
        Load(3, () =>
        {
            panel = UI("Loading Panel", null).AddComponent<OFF_LoadingPanel>();
            panel.handler = UI("Loading Bar", panel.gameObject, typeof(Slider)).GetComponent<Slider>();
        });
        for (int shown = 0; shown < 2; shown++)
        {
            float enabled = Time.time;
            Frames(31);
            // After 31 frames the bar reads 0.25.
            Assert.Equal(0.25, panel.handler.value, 1e-3);
            Until(() => !panel.gameObject.activeSelf);
            // The panel hides itself about a second after it was enabled and resets the bar to 0;
            // the second pass shows that re-enabling starts over.
            Assert.InRange(Time.time - enabled, 0.99, 1.04);
            Assert.Equal(0, panel.handler.value);
            Frames(5);
            panel.gameObject.SetActive(true);
        }
    }

    [Fact]
    public void PathO_route_is_the_children_in_order()
    {
        PathO route = null;
        Load(3, () =>
        {
            route = Make("Route").AddComponent<PathO>();
            // The points are (0, 0, 0), (4, 0, 0) and (9, 0, 1), since 9 % 2 is 1.
            foreach (int x in new[] { 0, 4, 9 }) Make("Point", route.gameObject).transform.position = new Vector3(x, 0, x % 2);
        });
        Frames(1);
        route.SendMessage("OnDrawGizmos");
        Assert.Equal(Enumerable.Range(0, 3).Select(route.transform.GetChild), route.path);
        // Gizmo lines join consecutive children, and there is none from the last point back to the
        // first.
        Assert.Contains("Gizmos line (0.00, 0.00, 0.00) (4.00, 0.00, 0.00)\nGizmos line (4.00, 0.00, 0.00) (9.00, 0.00, 1.00)\n", Printed);
    }

    [Fact]
    public void RCCButtons_hide_and_show_the_images()
    {
        speedZero brake = null;
        Load(3, () =>
        {
            Hud();
            brake = Make("Speed Zero", null, typeof(Rigidbody)).AddComponent<speedZero>();
            brake.myRigidVehicle = brake.GetComponent<Rigidbody>();
            brake.breakButton = GameObject.Find("Brake").GetComponent<RCCUIController>();
        });
        Frames(1);
        var images = new[] { "Gas", "Brake", "Left", "Right" }.Select(n => GameObject.Find(n).GetComponent<Image>()).ToArray();
        RCCButtons.hide();
        // hide turns off only the Images, while the Buttons stay enabled.
        Assert.All(images, i => Assert.False(i.enabled));
        Assert.All(images, i => Assert.True(i.GetComponent<Button>().enabled));
        // A held brake stops the vehicle; a released one leaves its speed.
        (brake.breakButton.pressing, brake.myRigidVehicle.velocity) = (true, new Vector3(0, 0, 12));
        Frames(1);
        Assert.Equal(Vector3.zero, brake.myRigidVehicle.velocity);
        (brake.breakButton.pressing, brake.myRigidVehicle.velocity) = (false, new Vector3(0, 0, 5));
        Frames(1);
        Assert.Equal(5, brake.myRigidVehicle.velocity.z);
        RCCButtons.show();
        Assert.All(images, i => Assert.True(i.enabled));
    }
}
