/*
 * Tests for level 4 with the truck: parking between the stop cubes, the conveyor (the
 * TransmissionControl singleton) sending goods, and the unload button's animated sequence ending
 * in a win. rule and belt are evaluated on every use rather than cached, so after each Play.Level
 * they read whatever instance the accessors return at that moment. Timing is checked by waiting
 * with Play.Do or by stepping frames with Host.RunFrame.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TruckTests
{
    static CarParkGameRule rule => CarParkGameRule.instanse;
    static TransmissionControl belt => TransmissionControl.GetInstance();

    [Fact]
    public void Truck_parked_between_the_stop_cubes_runs_the_conveyor()
    {
        Play.Level(4, "truck");
        var drop = GameObject.Find("DropTarget").transform;
        drop.position = new Vector3(20, 1, 75);
        Play.Find<GoodTriger>("GoodTriger").goods[0].gameObject.SetActive(false);
        // Stopping at (0, 60) with heading 0 lies on both stop cubes. 0.9 s later the conveyor
        // camera is on and the cube mesh is hidden.
        Play.Do("drive 0 60 0", "wait 0.9");
        Assert.True(belt.transmissionCamera.gameObject.activeSelf);
        Assert.False(Play.Find<StopCube>("Cube01").GetComponent<MeshRenderer>().enabled);
        var sent = Play.Find<Rigidbody>("Good");
        // The good sent out must be flying within 1° of the direction to the moved DropTarget.
        Assert.True(Vector3.Angle(sent.velocity, drop.position - sent.transform.position) < 1);
        Play.Do("wait 1.5");
        Assert.False(belt.transmissionCamera.gameObject.activeSelf);
        Assert.Equal(3, belt.goods.Count);
        // Unity's == operator reports destroyed objects as null, so all three slots being null
        // means every sent good is gone.
        Assert.All(belt.goods, g => Assert.True(g == null));
        Assert.True(Play.Find<GoodTriger>("GoodTriger").goods[0].gameObject.activeSelf && rule.userCar.canControl);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void Unload_button_opens_the_truck_and_wins()
    {
        Play.Level(4, "truck");
        int money = Main.Sington().GetUserData().money;
        Play.Do("click GameRule PressUnloadBtn");
        Assert.False(rule.unloadBtn.interactable);
        Assert.Equal(rule.followCamera.ReturnCamera("Camera5").distance, rule.followCamera.distance);
        Play.Do("wait 12");
        Assert.True(Play.Visible("win") && Main.Sington().GetUserData().money > money);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Theory]
    [InlineData("0 60 15", true)]
    [InlineData("0 60 345", true)]
    [InlineData("0 60 25", false)]
    [InlineData("0.5 60 0", false)]
    [InlineData("0 67 0", false)]
    public void Conveyor_starts_only_for_a_straight_truck_within_offset_x_on_both_cubes(string stop, bool starts)
    {
        Play.Level(4, "truck");
        // The colliders are widened to 4 units, so the shifted stops in the cases below still
        // overlap both cubes.
        foreach (var cube in Object.FindObjectsOfType<StopCube>()) cube.GetComponent<BoxCollider>().size = new Vector3(4, 1, 1);
        Play.Do("drive " + stop, "wait 1");
        // A 15° turn either way still starts the conveyor, but 25°, a 0.5 x shift or stopping at z
        // 67 does not.
        Assert.Equal(starts, belt.objectIndex > 0);
    }

    [Fact]
    public void Conveyor_starts_once_only()
    {
        Play.Level(4, "truck");
        // Driving away to z 30 and parking again must not restart the conveyor, and neither does
        // the direct StartTransmit call that follows.
        Play.Do("drive 0 60 0", "wait 3", "drive 0 30", "drive 0 60 0", "wait 1");
        belt.StartTransmit();
        Assert.True(!belt.inMoving && belt.objectIndex == 3);
    }

    [Fact]
    public void Unloading_steps_come_in_order_and_time()
    {
        Play.Level(4, "truck");
        var ani = rule.userCar.GetComponent<TruckAni>();
        var good = Play.Find<GoodTriger>("GoodTriger").goods[0];
        var ear = new GameObject("Ear").AddComponent<Ear>();
        NotificationCenter.DefaultCenter.AddObserver(ear, "HideCollider");
        var steps = new List<string>();
        float start = Time.time;
        void Note(string step, bool done)
        {
            // Each step is recorded only the first time its condition holds, as tenths of a second
            // since the press. For example, "back@10" means 1.0 s.
            if (done && !Done(step)) steps.Add(step + "@" + Mathf.RoundToInt((Time.time - start) * 10));
        }
        // Matching is by prefix, so each step name must not start with another step's name.
        bool Done(string step) => steps.Exists(s => s.StartsWith(step));
        Play.Do("click GameRule PressUnloadBtn");
        while (!Done("win") && Time.time - start < 20)
        {
            float z = ani.transform.position.z, tip = ani.container.localEulerAngles.x;
            Note("hide", ear.heard);
            Note("back", z < -1.99f);
            Note("open", good.GetComponent<Collider>().material == ani.icePhysicMaterial && !ani.backCover.gameObject.activeSelf);
            Note("push", GameObject.Find("TuiBan").transform.localScale.x > 0);
            // localEulerAngles reports a -40° tilt as 320°, hence the 319 to 321 window.
            Note("tipped", tip > 319 && tip < 321);
            // forward and closed count only after the steps before them, so the starting z and
            // tilt cannot trigger them early.
            Note("forward", Done("back") && z > -1.9f);
            Note("closed", Done("forward") && tip < 1);
            Note("win", rule.hasWin && !rule.userCar.canControl);
            Host.RunFrame();
        }
        Assert.Equal("hide@0 back@10 open@10 push@20 tipped@24 forward@36 closed@89 win@90", string.Join(" ", steps));
        // Lifting the unloaded good 20 units for 0.1 s must leave rule.nowGoods at 6.
        good.transform.position += Vector3.up * 20;
        Play.Do("wait 0.1");
        Assert.Equal(6, rule.nowGoods);
    }

    class Ear : MonoBehaviour
    {
        public bool heard;
        /// <summary>
        /// NotificationCenter calls this method for the "HideCollider" notification, and setting
        /// heard marks the "hide" step in the loop.
        /// </summary>
        void HideCollider() => heard = true;
    }
}
