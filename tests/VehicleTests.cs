/*
 * Checks the truck and forklift controllers directly in scene 3, set up with the HUD and whichever
 * vehicle a test needs. Truck tests cover counting steps at stops, hits that need speed and a
 * one-second gap, the health bars, the retry offer and level failure, boundary highlighting, and
 * swapping with the parked copy. Forklift tests move the forks and arms with the joystick or
 * buttons at the physics rate, hold them at their limits, block them inside the truck's loading
 * body, and cover pallet and road block pickup. Movement checks count in fixed steps of 0.05 in
 * height, 50 a second.
 */
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VehicleTests : Play
{
    static truckController T => Scenes.truck;
    /// <summary>
    /// The forks start at 3.5; the lower limit is 0.2 and the upper 3.5.
    /// </summary>
    static float Height => lifter.forkHeight();
    /// <summary>
    /// The arm's x moves 0.00008 per physics step and stays between -33 and 5 steps.
    /// </summary>
    static float Arm => lifter.forkRightArm.localPosition.x;

    /// <summary>Scene 3 with the HUD and the truck and no level script; without ads the ads
    /// object never wakes, so "checkAds" stays 0.</summary>
    static void Truck(bool ads = true) => Open(3, () =>
    {
        Scenes.Hud();
        Scenes.Truck();
        if (!ads) Scenes.Hidden(GameObject.FindGameObjectWithTag("Ad"));
    });

    static void Forklift() => Open(3, () => { Scenes.Hud(); Lifter(); });

    /// <summary>Drives at speed for a second (so Update samples it and a hit's delay is over), then collides.</summary>
    static void Hit(float speed = 6, GameObject with = null)
    {
        T.GetComponent<Rigidbody>().velocity = new Vector3(speed, 0, 0);
        // 61 frames pass a full second, so Update has read the speed and any earlier hit's delay
        // is over.
        Frames(61);
        // A Collision with only a GameObject is enough for the handler, which reads the other
        // object.
        T.SendMessage("OnCollisionEnter", new Collision(with ?? Scenes.Make("Wall")));
    }

    static void Hits(int count)
    {
        for (int i = 0; i < count; i++) Hit();
    }

    static Color Bar(int i) => T.healthHits[i].GetComponent<Image>().color;

    static void Stick(float vertical, float horizontal, int frames)
    {
        CnInputManager.SetAxis("Vertical", vertical);
        CnInputManager.SetAxis("Horizontal", horizontal);
        Frames(frames);
    }

    [Fact]
    public void Truck_stop_finishes_after_30_steps_and_arrow_triggers_show_arrows()
    {
        Truck();
        // 29 steps at the stop are not enough; the 30th completes it.
        Stay(T, Scenes.stop, 29);
        Assert.False(T.stepDone);
        Stay(T, Scenes.stop, 1);
        Assert.True(T.stepDone);
        Assert.Same(Scenes.stop.gameObject, T.currentStop);
        Assert.False(Shown("Destination Marker"));
        foreach (string arrow in new[] { "rightarrow", "leftarrow", "NOarrow" }) T.SendMessage("OnTriggerEnter", Trigger(arrow));
        Assert.True(Shown("Right Arrow") && Shown("Left Arrow") && Shown("No Arrow"));
    }

    [Fact]
    public void Truck_hits_at_speed_count_once_a_second_bars_go_red_then_green_and_Finish_fails()
    {
        Truck();
        Hit();
        // A collision straight after a counted hit falls within the one-second gap and is not
        // counted.
        T.SendMessage("OnCollisionEnter", new Collision(Scenes.Make("Wall")));
        Assert.Equal(1, T.hits);
        Assert.False(T.healthHits[0].activeSelf);
        Assert.Equal(Color.red, Bar(1));
        Assert.Equal(Color.red, T.hit.color);
        // 4.9 is below the speed needed, so nothing is counted and the red bar and hit image turn
        // back to green; at exactly 5 the hit counts.
        Hit(4.9f);
        Assert.Equal(1, T.hits);
        Assert.Equal(Color.green, Bar(1));
        Assert.Equal(Color.green, T.hit.color);
        Hit(5);
        Assert.Equal(2, T.hits);
        // Touching a Finish-tagged object fails the level even at speed 0.
        Hit(0, Trigger("Finish").gameObject);
        Assert.True(Scenes.gm.levelFailed && Scenes.fail.isPanelDisplayed);
    }

    [Fact]
    public void Truck_boundary_hit_highlights_the_piece_and_two_on_each_side()
    {
        Truck();
        Hit(0, GameObject.Find("Border5"));
        // A hit on Border5 lights pieces 3 to 7, and only those pieces get the highlight
        // component.
        Assert.Equal(new[] { 3, 4, 5, 6, 7 }, Lit());
        Assert.Same(T.boundaryMatterial, GameObject.Find("Border3").GetComponent<Renderer>().materials[0]);
        // Border2 is outside the range and keeps its "wall" material.
        Assert.Equal("wall", GameObject.Find("Border2").GetComponent<Renderer>().materials[0].name);
        // Boundary hits at speed 0 count no hits.
        Assert.Equal(0, T.hits);
    }

    static int[] Lit() => Enumerable.Range(0, 10)
        .Where(i => GameObject.Find("Border" + i).GetComponent<BoundaryColliderMatterialChanger>() != null).ToArray();

    [Fact]
    public void Truck_swaps_with_its_parked_copy_carrying_the_pallets_moves_the_trailer_and_drops_the_detector()
    {
        Truck();
        var pallet = Scenes.Make("Pallet", T.gameObject);
        T.pallets = new[] { pallet };
        T.gameObject.AddComponent<TruckRoadBlockDetection>();
        T.transform.position = new Vector3(5, 1, 2);
        var parked = T.tempTruck;
        T.disableRCCController();
        Assert.False(Shown("Truck"));
        Assert.True(parked.activeSelf);
        // With the truck at y 1, the parked copy sits at 1 - 0.7395, and the pallets are moved
        // under it.
        Assert.Equal(1 - 0.7395f, parked.transform.position.y, 4);
        Assert.Same(parked.transform, pallet.transform.parent);
        parked.transform.position += new Vector3(3, 0, 0);
        T.enableRCCController();
        Assert.True(Shown("Truck") && !parked.activeSelf);
        // Re-enabling brings the truck to the parked copy's moved position, (8, 1, 2), and returns
        // the pallets to it.
        Assert.Equal(new Vector3(8, 1, 2).ToString(), T.transform.position.ToString());
        Assert.Same(T.transform, pallet.transform.parent);
        T.upPlace.localPosition = new Vector3(0, 2, 0);
        T.trailUP();
        Assert.Equal(2, T.trailer.localPosition.y);
        T.trailDown();
        Assert.Equal(0, T.trailer.localPosition.y);
        T.removeRoadBlockDetector();
        // The detector is removed after one frame, as Unity destroys components at the end of the
        // frame.
        Engine.Frame();
        Assert.Null(T.GetComponent<TruckRoadBlockDetection>());
    }

    [Fact]
    public void Forklift_joystick_moves_forks_and_arms_at_the_physics_rate_and_shows_and_hides_its_parts()
    {
        Forklift();
        Assert.Equal(3.5f, Height);
        Stick(-1, 0, 61);
        // Full down for 61 frames gives 50 steps of 0.05, taking the forks from 3.5 to 1.
        Assert.Equal(1, Height, 3);
        Assert.Equal("DOWN", lifter.controlsText.text);
        Assert.True(lifter.forkSound.isPlaying);
        Stick(0, -1, 30);
        // 30 frames give 25 arm steps, but the arm stops at 5 steps, 0.0004.
        Assert.Equal(0.0004f, Arm, 6);
        Stick(0, 0, 1);
        Assert.Equal("", lifter.controlsText.text);
        Assert.False(lifter.forkSound.isPlaying);
        lifter.showGravelPallet();
        // Showing the cement pallet hides the gravel one.
        lifter.showCementPallet();
        Assert.True(Shown("Cement On Fork") && !Shown("Gravel On Fork"));
        lifter.transform.parent = Scenes.Make("Truck Bed").transform;
        // disableGameObject hides the forklift, Fork Up and the joystick; enableGameObject shows
        // them again, unparents the forklift and unfreezes it.
        lifter.disableGameObject();
        Assert.False(Shown("Forklift") || Shown("Fork Up Button") || Shown("Joystick"));
        lifter.enableGameObject();
        Assert.True(Shown("Forklift") && Shown("Fork Up Button") && Shown("Joystick"));
        Assert.Null(lifter.transform.parent);
        Assert.Equal(RigidbodyConstraints.None, lifter.rgbody.constraints);
    }

    [Fact]
    public void Forklift_fork_buttons_move_the_forks_at_the_physics_rate()
    {
        // The joystick is there and left centred.
        Forklift();
        Scenes.Click("Fork Down Button");
        // Holding the button for 60 frames, 50 steps, lowers the forks by 2.5 to 1, the same as
        // the joystick.
        Frames(60);
        Assert.Equal(1, Height, 3);
    }

    [Fact]
    public void Forklift_stop_after_30_steps_removes_the_stop_and_freezes_the_forklift()
    {
        Forklift();
        Stay(lifter, LifterStop());
        Assert.True(lifter.stepDone);
        Assert.False(Shown("Lifter Stop Area") || Shown("Fork Up Button") || Shown("Joystick"));
        Assert.False(GameObject.Find("Gas").GetComponent<Image>().enabled);
        Assert.Equal(RigidbodyConstraints.FreezeAll, lifter.rgbody.constraints);
    }

    [Fact]
    public void Pallet_is_picked_by_the_fork_and_released_at_its_stop_with_the_level_4_tutorial()
    {
        Forklift();
        var handler = Pallet();
        var pallet = handler.pallet;
        // lvl4 turns on the fork tutorial, whose object is given the forktutr script and a hidden
        // tutorial to show.
        handler.lvl4 = true;
        handler.frktutr = Scenes.Make("Tutor");
        handler.frktutr.AddComponent<forktutr>().tutorial = Scenes.Hidden(Scenes.Make("Fork Up Tutorial"));
        Assert.False(Shown("Pallet Stop"));
        Pick(handler);
        Assert.Same(lifter.fork, pallet.transform.parent);
        Assert.True(lifter.stepDone && Shown("Pallet Stop") && Shown("Fork Up Tutorial"));
        float y = pallet.transform.position.y;
        Stick(-1, 0, 61);
        // While picked, the pallet moves with the fork: 2.5 lower after a second of lowering.
        Assert.Equal(y - 2.5f, pallet.transform.position.y, 3);
        // The tutorial is still shown 110 frames later and gone after 10 more.
        Frames(110);
        Assert.True(Shown("Fork Up Tutorial"));
        Frames(10);
        Assert.False(Shown("Fork Up Tutorial"));
        // stepDone is cleared so that the placement's own setting of it can be seen.
        lifter.stepDone = false;
        Place(handler);
        Assert.Null(pallet.transform.parent);
        // Placing destroys the handler (Unity null), unparents the pallet and adds one to
        // palletcounter.
        Assert.True(lifter.stepDone && handler == null && !Shown("Pallet Stop"));
        Assert.Equal(1, lifter.palletcounter);
    }

    [Fact]
    public void Road_block_pushed_by_the_fork_to_its_stop_reports_its_side_and_truck_triggers_pick_the_stop()
    {
        Open(3, () => { Scenes.Hud(); Scenes.Truck(); Lifter(); });
        var handler = Scenes.Make("Block Trigger", null, typeof(Collider)).AddComponent<RoadBlockhandler>();
        handler.block = Scenes.Make("Block");
        handler.stop = Scenes.Make("Block Stop");
        handler.ltController = lifter;
        handler.sideNo = 2;
        handler.rightglower = Scenes.Make("Right Glow");
        handler.leftglower = Scenes.Make("Left Glow");
        Engine.Frame();
        Assert.False(Shown("Block Stop"));
        handler.SendMessage("OnTriggerEnter", lifter.fork.GetComponent<Collider>());
        // A fork touch gives the block a Rigidbody with mass 100, shows its stop and hides both
        // glows.
        Assert.Equal(100, handler.block.GetComponent<Rigidbody>().mass);
        Assert.True(lifter.stepDone && Shown("Block Stop") && !Shown("Right Glow") && !Shown("Left Glow"));
        handler.SendMessage("OnTriggerEnter", Trigger("RoadBlockStop"));
        Engine.Frame();
        Assert.Equal(2, lifter.roadBlockSideNo);
        // The handler and the block's Rigidbody are destroyed, and the block's side, 2, is passed
        // to the forklift.
        Assert.True(handler == null && handler.block.GetComponent<Rigidbody>() == null && !Shown("Block Stop"));
        var detector = T.gameObject.AddComponent<TruckRoadBlockDetection>();
        detector.stop1 = Scenes.Make("Stop 1");
        detector.stop2 = Scenes.Make("Stop 2");
        // Trigger2 shows stop 2 and hides stop 1, and Trigger1 does the reverse.
        T.SendMessage("OnTriggerEnter", Trigger("Trigger2"));
        Assert.True(!Shown("Stop 1") && Shown("Stop 2"));
        T.SendMessage("OnTriggerEnter", Trigger("Trigger1"));
        Assert.True(Shown("Stop 1") && !Shown("Stop 2"));
    }

    [Fact]
    public void Leaving_a_truck_stop_resets_its_count_and_leaving_another_trigger_does_not()
    {
        Truck();
        Stay(T, Scenes.stop, 29);
        // Leaving the stop resets its count, so 29 more steps are again not enough.
        T.SendMessage("OnTriggerExit", Scenes.stop);
        Stay(T, Scenes.stop, 29);
        Assert.False(T.stepDone);
        // Leaving a different trigger keeps the count at 29, so one more step finishes it.
        T.SendMessage("OnTriggerExit", Trigger("rightarrow"));
        Stay(T, Scenes.stop, 1);
        Assert.True(T.stepDone);
    }

    [Fact]
    public void Fifth_hit_fails_at_once_without_ads_and_with_ads_offers_the_retry_whose_No_fails()
    {
        Truck(ads: false);
        // Without ads, the fifth hit fails at once and logs the analytics line, with no retry
        // offer.
        Hits(5);
        Assert.True(Scenes.fail.isPanelDisplayed);
        Assert.False(Shown("Retry Panel"));
        Assert.Contains("Analytics level_failed2 level_num=2", Printed);
        Truck();
        Hits(5);
        // With ads, the fifth hit shows the retry panel, stops the timer, hides the driving
        // buttons and holds off failure.
        Assert.True(Shown("Retry Panel") && Scenes.gm.stoptimer);
        Assert.False(Scenes.gm.levelFailed || GameObject.Find("Gas").GetComponent<Image>().enabled);
        Scenes.Click("Retry No");
        Assert.True(Scenes.fail.isPanelDisplayed && !Shown("Retry Panel"));
    }

    [Fact]
    public void Retry_Yes_restores_two_bars_after_the_reward_and_is_offered_only_once()
    {
        Truck();
        Hits(5);
        Scenes.Click("Retry Yes");
        Frames(2);
        Assert.False(Shown("Retry Panel") || Scenes.gm.stoptimer);
        // Yes takes the hits from 5 back to 3 and shows health bars 3 and 4 again.
        Assert.Equal(3, T.hits);
        Assert.True(Shown("Health 3") && Shown("Health 4") && !Shown("Health 2"));
        Assert.Equal(Color.green, Bar(4));
        // The fourth hit does not fail; the fifth fails at once, as the retry is not offered a
        // second time.
        Hits(1);
        Assert.False(Scenes.gm.levelFailed);
        Hits(1);
        Assert.True(Scenes.fail.isPanelDisplayed);
        Assert.False(Shown("Retry Panel"));
    }

    [Fact]
    public void Forklift_stop_with_a_height_counts_only_steps_above_it()
    {
        Forklift();
        lifter.stopHeightVal = 1;
        var stop = LifterStop();
        foreach (float y in new[] { 0, 1f })
        {
            lifter.transform.position = new Vector3(0, y, 0);
            Stay(lifter, stop);
            // Heights of 0 and 1 are not above the stop height of 1, so neither counts.
            Assert.False(lifter.stepDone);
        }
        lifter.transform.position = new Vector3(0, 1.1f, 0);
        Stay(lifter, stop);
        // At 1.1 the steps count, the stop finishes, its area hides and the forklift freezes.
        Assert.True(lifter.stepDone && !Shown("Lifter Stop Area"));
        Assert.Equal(RigidbodyConstraints.FreezeAll, lifter.rgbody.constraints);
    }

    [Fact]
    public void Joystick_diagonal_stops_the_forks()
    {
        Forklift();
        Stick(-1, 0, 10);
        float height = Height;
        Assert.True(height < 3.5f);
        // Any sideways input on the stick stops the forks even while it is held down, and the fork
        // sound stops too.
        Stick(-1, 0.5f, 30);
        Assert.Equal(height, Height);
        Assert.False(lifter.forkSound.isPlaying);
        // In the same way, vertical input stops the arms: they stay at 0.
        Stick(0.5f, -1, 30);
        Assert.Equal(height, Height);
        Assert.Equal(0, Arm);
    }

    [Fact]
    public void Forks_and_arms_stop_at_their_limits_overshooting_by_at_most_one_step()
    {
        Forklift();
        Stick(-1, 0, 120);
        // The last step may pass a limit by at most 0.05, so the height ends in [0.15, 0.2] going
        // down and [3.5, 3.55] going up.
        Assert.InRange(Height, 0.2f - 0.05f, 0.2f);
        Stick(1, 0, 120);
        Assert.InRange(Height, 3.5f, 3.5f + 0.05f);
        Stick(0, -1, 60);
        Assert.Equal(5 * 0.00008f, Arm, 6);
        Stick(0, 1, 60);
        // 60 frames, 50 steps, are enough to reach each arm limit: 5 steps one way and -33 the
        // other.
        Assert.Equal(-33 * 0.00008f, Arm, 6);
    }

    [Fact]
    public void Truck_loading_body_blocks_the_fork_and_arms_until_the_fork_leaves_it()
    {
        Forklift();
        var body = Trigger("truckloadingBody");
        // Inside the loading body, both the forks and the arms refuse to move.
        lifter.SendMessage("OnTriggerEnter", body);
        Stick(-1, 0, 30);
        Stick(0, -1, 30);
        Assert.Equal(3.5f, Height);
        Assert.Equal(0, Arm);
        lifter.SendMessage("OnTriggerExit", body);
        Stick(-1, 0, 30);
        Assert.True(Height < 3.5f);
    }

    [Fact]
    public void Boundary_highlight_wraps_past_both_ends_skipping_piece_0()
    {
        foreach (var (piece, lit) in new[] { (9, new[] { 7, 8, 9, 1, 2 }), (8, new[] { 6, 7, 8, 9, 1 }),
                     (1, new[] { 8, 9, 1, 2, 3 }), (2, new[] { 9, 1, 2, 3, 4 }) })
        {
            Truck();
            // A fresh scene each time means earlier highlights don't carry over; piece 0 is
            // skipped, so 9 wraps on to 1 and 2, and 1 wraps back to 9 and 8.
            Hit(0, GameObject.Find("Border" + piece));
            Assert.Equal(lit.OrderBy(i => i), Lit());
        }
    }
}
