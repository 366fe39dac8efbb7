/*
 * Drives each level script through its objective, in English and in Chinese where both exist, and
 * ends each test with Completed. Open picks a level's scene from its script type, and each test
 * sets the "language" preference before opening, because the first mini-map message is checked as
 * soon as the scene starts. Lift, Carry, Aboard and Swapped bundle the checks that several levels
 * repeat. Pallet, Pick, Place, Stay and Drive step the vehicles through the scene. A test that
 * carries pallets relies on Lift waiting its three frames, so that the forklift is free again
 * before the next pallet.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    [Theory, InlineData(0), InlineData(1)]
    public void Level1_the_truck_reaches_the_forklift(int language)
    {
        // The preference must be set before Open, so that the level writes its start message in
        // the chosen language.
        PlayerPrefs.SetInt("language", language);
        Open(2);
        Assert.Equal(language == 1 ? "驾驶货车去拖叉车。" : "Drive The Truck To Pick The Forklift.", Scenes.gm.miniMapObj.text);
        Drive();
        // GameObject.Find returns null for an inactive or destroyed object, and Unity's bool
        // conversion turns null into false, so this passes once the destination is hidden or gone.
        Assert.False(GameObject.Find("Destination"));
        Completed(2, 2);
    }

    /// <summary>
    /// Find returns null when "Gas" is inactive, so this property then throws rather than giving
    /// false; it needs the HUD's Gas button present and active.
    /// </summary>
    static bool Driving => GameObject.Find("Gas").GetComponent<Image>().enabled;

    /// <summary>Opens LevelN in the language and checks its first message.</summary>
    static T Open<T>(int language, string english, string chinese) where T : MonoBehaviour
    {
        PlayerPrefs.SetInt("language", language);
        // The scene number comes from the type name: for Level2, Substring(5) gives "2", and
        // adding one opens scene 3. LevelN is therefore in scene N+1, as Level1's Open(2) also
        // shows.
        T level = Level<T>(int.Parse(typeof(T).Name.Substring(5)) + 1);
        Assert.Equal(language == 1 ? chinese : english, Scenes.gm.miniMapObj.text);
        return level;
    }

    /// <summary>The fork touches target: driving (and the fork buttons but Fork Up, when forks)
    /// locked for the frame until the level sees the forks high, as they start.</summary>
    static void Lift(Component target, bool forks = true)
    {
        // The fork's own collider is passed as the trigger argument, just as a physics contact
        // would deliver it.
        target.SendMessage("OnTriggerEnter", lifter.fork.GetComponent<Collider>());
        Engine.Frame();
        Assert.False(Driving);
        // After one frame the forklift body is fully frozen as well as the driving buttons hidden.
        Assert.Equal(RigidbodyConstraints.FreezeAll, lifter.rgbody.constraints);
        // With forks true the Fork Down button is hidden during the lock; Level12 passes false and
        // expects it to stay shown.
        Assert.Equal(!forks, Shown("Fork Down Button"));
        Assert.True(Shown("Fork Up Button"));
        // Two further frames let the level see the forks high, unfreeze the body and bring Fork
        // Down back.
        Frames(2);
        Assert.Equal(RigidbodyConstraints.None, lifter.rgbody.constraints);
        Assert.True(Shown("Fork Down Button"));
    }

    static void Carry(int count, bool forks = true)
    {
        // A zero or negative count carries nothing.
        for (; count > 0; count--)
        {
            // Each pass makes a fresh pallet and runs Lift and Place on it, one full pick and
            // drop.
            var pallet = Pallet();
            Lift(pallet, forks);
            Place(pallet);
        }
    }

    /// <summary>The forklift rides the truck, hidden, and parked is the truck's hidden copy.</summary>
    static void Aboard(Transform parked)
    {
        Scenes.Hidden(parked.gameObject);
        lifter.transform.parent = Scenes.truck.transform;
        Scenes.Hidden(lifter.gameObject);
        // While the forklift is aboard, its mobile buttons' slider is off; Swapped checks that it
        // is back on.
        Assert.False(lifter.rccMobileButtons.enableSlider);
    }

    /// <summary>The truck, at the origin, is parked 0.7395 lower and the forklift takes over.</summary>
    static void Swapped(RCCCarCamera cam, Transform parked)
    {
        Assert.False(Scenes.truck.gameObject.activeSelf);
        Assert.True(parked.gameObject.activeSelf && lifter.gameObject.activeSelf && lifter.rccMobileButtons.enableSlider);
        // With the truck at the origin, the parked copy's y of -0.7395 is exactly the drop named
        // in the summary.
        Assert.Equal(-0.7395f, parked.position.y);
        Assert.Null(lifter.transform.parent);
        Assert.Equal(lifter.transform, cam.playerCar);
    }

    [Theory, InlineData(0), InlineData(1)]
    public void Level2_the_forklift_parks_on_the_truck(int language)
    {
        var level = Open<Level2>(language, "park the lifter on the truck.", "把升降机停靠在卡车上。");
        // Level2 starts with the joystick and the hits panel hidden.
        Assert.False(level.joystick.activeSelf || Shown("Hits Panel"));
        Stay(lifter, LifterStop());
        // After the stop, the stop area, Fork Up and the driving buttons are all gone.
        Assert.False(Shown("Lifter Stop Area") || Shown("Fork Up Button") || Driving);
        Completed(3, 3);
    }

    [Fact]
    public void Level3_the_truck_reaches_the_store()
    {
        // Level3 shows the same English message in both languages, so only language 0 is run.
        const string message = "Drive Truck To Construction Store";
        Open<Level3>(0, message, message);
        Drive();
        Assert.False(Shown("Destination") || Driving);
        Completed(4, 4);
    }

    [Theory, InlineData(0), InlineData(1)]
    public void Level4_two_pallets_onto_the_truck_then_the_forklift(int language)
    {
        var level = Open<Level4>(language, "Pick Pallets using your forklift and load them on the Truck", "用叉车叉起托盘并把他放在卡车上");
        // The Animator is added disabled, so that its being enabled after the first pallet can
        // only come from the level.
        var animator = level.gobtrali.AddComponent<Animator>();
        animator.enabled = false;
        // Hiding the second pallet and the lifter stop first means their later activation must
        // come from the level.
        Scenes.Hidden(level.secondPallet);
        Scenes.Hidden(level.LifterStop);
        Assert.False(Shown("Hits Panel"));
        Carry(1);
        Assert.True(animator.enabled && level.secondPallet.activeSelf);
        Carry(1);
        Assert.False(level.gravelPallet.activeSelf);
        Assert.True(level.LifterStop.activeSelf && level.cementPallet.activeSelf);
        // Moving forkPalletTrigger to (6, 0, 0) and waiting one frame makes the level stop the
        // animator, hide the cement pallet and turn gobtrali to 180° about y.
        level.forkPalletTrigger.position = new Vector3(6, 0, 0);
        Engine.Frame();
        Assert.False(animator.enabled || level.cementPallet.activeSelf);
        Assert.Equal(new Vector3(0, 180, 0), level.gobtrali.transform.localEulerAngles);
        Stay(lifter, Trigger("LifterStop", level.LifterStop));
        Completed(5, 5);
    }

    [Theory, InlineData(0), InlineData(1)]
    public void Level5_truck_road_block_and_two_pallets(int language)
    {
        var level = Open<Level5>(language, "Drive Truck To Contruction Location", "开卡车到建筑位置");
        // Level5 uses the truck's own tempTruck as the parked copy; Level9 and Level12 use the
        // level's tempTruck.
        Aboard(Scenes.truck.tempTruck.transform);
        Assert.False(level.blockArrow[0].activeSelf || level.palletHandlers[0].activeSelf);
        Drive();
        Swapped(level.cam, Scenes.truck.tempTruck.transform);
        Assert.False(level.tempLifter.activeSelf || Shown("Hits Panel"));
        Assert.True(level.blockArrow[0].activeSelf && Shown("Timer Panel"));
        // Setting the timer to 60 lets the range check below show that it kept running during Lift
        // but for less than a second (59 to 59.99).
        Scenes.gm.CarBustedtimer = 60;
        Ok();
        // The road block is built by hand: one trigger with a block, a stop, one object serving as
        // both glows, and side 1.
        var block = Scenes.Make("Road Block Trigger").AddComponent<RoadBlockhandler>();
        block.block = level.roadBlocksSide1[0];
        block.stop = Scenes.Make("Road Block Stop");
        block.rightglower = block.leftglower = Scenes.Make("Glow");
        block.ltController = lifter;
        block.sideNo = 1;
        // One frame lets the new component's Start run before the fork touches it.
        Engine.Frame();
        Lift(block);
        Assert.False(level.forkCamera.activeSelf);
        // Side 2's first block is null while side 1's is kept.
        Assert.True(level.roadBlocksSide2[0] == null && level.roadBlocksSide1[0] != null);
        Assert.InRange(Scenes.gm.CarBustedtimer, 59, 59.99f);
        // Reaching the road block stop, followed by two frames, turns the fork camera back on.
        block.SendMessage("OnTriggerEnter", Trigger("RoadBlockStop"));
        Frames(2);
        Assert.True(level.forkCamera.activeSelf);
        Carry(2);
        Assert.True(level.lifterStop2.activeSelf);
        Assert.False(Shown("Fork Up Button") || Driving);
        Completed(6, 6);
    }

    [Theory, InlineData(0), InlineData(1)]
    public void Level6_two_pallets_from_the_truck(int language)
    {
        var level = Open<Level6>(language, "Pick up the pallets from truck using forklift and place them appropraitely on the glowing area.", "用叉车叉起托盘，将它们正确的放到发光区域。");
        Assert.False(Shown("Hits Panel"));
        Carry(2);
        Assert.False(level.arrow2.activeSelf || Shown("Fork Up Button") || Driving);
        Completed(7, 7);
    }

    [Theory, InlineData(0), InlineData(1)]
    public void Level7_the_truck_reaches_the_store(int language)
    {
        Open<Level7>(language, "Drive Truck to Store, shown in your map.", "把卡车来到地图显示的商店去。");
        Drive();
        Assert.False(Shown("Destination") || Driving);
        Completed(8, 8);
    }

    [Theory, InlineData(0), InlineData(1)]
    public void Level8_three_pallets_onto_the_truck_then_the_forklift(int language)
    {
        var level = Open<Level8>(language, "Pick Three Pallets From WareHouse, and Place Them Over the Truck.", "从仓库中拿出三个托盘,并将他们放到卡车上。");
        Scenes.Hidden(level.LifterStop);
        var cement = Pallet();
        Lift(cement);
        // A second touch of the fork passes step 2, so the placement's flag is set before the swap.
        Pick(cement);
        Place(cement);
        Assert.True(level.cementPallet.activeSelf);
        // Moving forkPalletTrigger to (9, 0, 0) and waiting two frames brings the level to step 4.
        level.forkPalletTrigger.position = new Vector3(9, 0, 0);
        Frames(2);
        Assert.Equal(4, level.stepsDone);
        // The two remaining pallets finish the three; afterwards all three pallet displays are
        // hidden and the lifter stop is shown.
        Carry(2);
        Assert.False(level.cementPallet.activeSelf || level.gravelPallet.activeSelf || level.gravelPallet2.activeSelf);
        Assert.True(level.LifterStop.activeSelf);
        Stay(lifter, Trigger("LifterStop", level.LifterStop));
        Completed(9, 9);
    }

    [Theory, InlineData(0), InlineData(1)]
    public void Level9_truck_then_three_pallets_into_the_warehouse(int language)
    {
        var level = Open<Level9>(language, "Take Truck to The Construction Area, To deliver Pallets", "以卡车开到建筑面积, 来运输托盘");
        Aboard(level.tempTruck);
        Drive();
        Swapped(level.cam, level.tempTruck);
        Carry(3);
        Assert.False(Shown("Fork Up Button") || Driving);
        Completed(10, 10);
    }

    [Theory, InlineData(0), InlineData(1)]
    public void Level10_six_pallets_into_the_warehouse(int language)
    {
        Open<Level10>(language, "Unload Pallets From Truck, And Place Them Inside WareHouse, ASAP", "以卡车开到建筑面积, 来运输托盘");
        Carry(6);
        Assert.False(Shown("Fork Up Button") || Driving);
        Completed(11, 11);
    }

    [Theory, InlineData(0), InlineData(1)]
    public void Level11_park_drive_then_two_pallets_with_the_second_forklift(int language)
    {
        // Built inline: the truck waits parked and the second forklift hidden.
        PlayerPrefs.SetInt("language", language);
        // Both locals are assigned inside the setup lambda so that the assertions after Open can
        // reach them.
        Level11 level = null;
        LifterController first = null;
        Open(12, () =>
        {
            Scenes.Hud();
            Scenes.Truck();
            first = Lifter();
            level = Scenes.Make("Level 11").AddComponent<Level11>();
            // Hidden returns its argument, so the second forklift is created already hidden.
            level.secondForkLift = Scenes.Hidden(Lifter().gameObject);
            level.tController = Scenes.truck;
            level.ltController = first;
            level.lvlComplete = Scenes.complete;
            level.GameManager = Scenes.gm;
            level.cam = Scenes.Make("Camera").AddComponent<RCCCarCamera>();
            level.tempTruck = Scenes.truck.tempTruck;
            // The level opens with the truck parked: its copy is active at (1, 2, 3) while the
            // live truck is inactive.
            level.tempTruck.SetActive(true);
            level.tempTruck.transform.position = new Vector3(1, 2, 3);
            Scenes.truck.gameObject.SetActive(false);
            level.tempLifter = Scenes.Hidden(Scenes.Make("Parked Forklift"));
            level.tempLifter.transform.position = new Vector3(4, 5, 6);
            level.hitsHealthImage = Scenes.Hidden(Scenes.Make("Health"));
            level.destinationPoint1 = Scenes.Hidden(Scenes.Make("Destination 1"));
        });
        Assert.Equal(language == 1 ? "把升降机停靠在卡车上。" : "park the lifter on the truck.", Scenes.gm.miniMapObj.text);
        Stay(first, LifterStop());
        // The first forklift is destroyed once the stop is done, so Unity's null check makes it
        // false.
        Assert.False(first || level.tempTruck.activeSelf);
        Assert.True(level.tempLifter.activeSelf && level.hitsHealthImage.activeSelf && level.destinationPoint1.activeSelf);
        // The live truck takes the parked copy's position, (1, 2, 3), and the camera switches to
        // it.
        Assert.Equal(new Vector3(1, 2, 3), Scenes.truck.transform.position);
        Assert.Equal(Scenes.truck.transform, level.cam.playerCar);
        Drive();
        Assert.False(Scenes.truck.gameObject.activeSelf || level.hitsHealthImage.activeSelf || level.destinationPoint1.activeSelf);
        Assert.True(lifter.gameObject.activeSelf && level.tempTruck.activeSelf);
        // After the drive, the parked truck copy sits at y 23.09, and the active forklift stands
        // at the parked forklift's spot, (4, 5, 6).
        Assert.Equal(23.09f, level.tempTruck.transform.position.y);
        Assert.Equal(new Vector3(4, 5, 6), lifter.transform.position);
        Assert.Equal(lifter.transform, level.cam.playerCar);
        Carry(2);
        Assert.False(Shown("Fork Up Button") || Driving);
        Completed(12, 12);
    }

    [Theory, InlineData(0), InlineData(1)]
    public void Level12_truck_then_two_pallets_and_no_progress_saved(int language)
    {
        var level = Open<Level12>(language, "Take Truck to The Construction Area, To deliver Pallets", "以卡车开到建筑面积, 来运输托盘");
        Aboard(level.tempTruck);
        Drive();
        Swapped(level.cam, level.tempTruck);
        // With forks false, the Fork Down button stays shown during the lock.
        Carry(2, false);
        Assert.False(Shown("Fork Up Button") || Driving);
        // Unlike the other levels, the second argument here is 0 rather than equal to the first.
        Completed(13, 0);
    }
}
