/*
 * Checks scripts placed in the City scene: riding and leaving the side vehicle, the arrow and
 * object zones, visual effects, the road builder, saved positions, the belt scroll and the height
 * clamp. Heard listens on the default NotificationCenter for the ride, get-off and path notes and
 * keeps each one, so a test can check who sent a note and what data it carried. Flat and Pose turn
 * 2D road directions and tile transforms into values that can be compared between a built road and
 * a rebuilt one.
 */
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;
using static Play;
using Note = NotificationCenter.Notification;

public class SceneScriptTests
{
    /// <summary>
    /// It registers in Awake, so it hears only notes sent after AddComponent; each handler method
    /// carries the name of one note.
    /// </summary>
    class Heard : MonoBehaviour
    {
        public List<Note> got = new();
        void Awake() { foreach (var n in new[] { "RideCar", "UnRideCar", "ReciviedGetOffPath" }) NotificationCenter.DefaultCenter.AddObserver(this, n); }
        void RideCar(Note n) => got.Add(n);
        void UnRideCar(Note n) => got.Add(n);
        void ReciviedGetOffPath(Note n) => got.Add(n);
    }

    static Vector3 Flat(Vector2 v) => new Vector3(v.x, 0, v.y);
    /// <summary>
    /// Gives the name without its clone suffix, the position, and the yaw rounded to whole degrees
    /// mod 360, so 360 and 0 compare equal.
    /// </summary>
    static string Pose(Map m) => $"{m.name.Split('(')[0]} {m.transform.position} {Mathf.Round(m.transform.eulerAngles.y) % 360}";

    [Fact]
    public void V_rides_after_the_fade_and_C_gets_off()
    {
        Level(1);
        var ride = Find<GoUpTriger>("GoUpTriger");
        var car = Find<VehicleController>("RideCar");
        var heard = new GameObject().AddComponent<Heard>();
        // V starts the ride; the vehicle becomes usable only after the fade, between 0.44 and 0.54
        // seconds.
        Do("key V", "wait 0.44");
        Assert.False(car.isCanUse);
        Do("wait 0.1");
        Assert.True(car.isCanUse);
        // Exactly one RideCar note arrives, carrying the trigger under the RideCar key.
        Assert.Same(ride, heard.got.Single().data["RideCar"]);
        // After leaving, the trigger still has its passenger and UnRideCar is sent; driving off to
        // (240, −50) clears havePeople.
        Do("key C", "key C", "wait 1", "drive 240 0");
        Assert.True(!car.isCanUse && ride.havePeople);
        Assert.Equal("UnRideCar", heard.got.Last().name);
        Do("drive 240 -50");
        Assert.False(ride.havePeople);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void Arrow_zone_and_object_zone_follow_the_bus()
    {
        Level(1);
        var zone = Find<ArrowTriger>("ArrowCube");
        // The sign shows only while the bus is in the zone: on at (−10, 20), off at (−10, 60).
        var sign = Find<ObjectActiveTrigger>("ObjectZone").targetObject;
        Assert.False(sign.activeSelf);
        Do("drive -10 20");
        Assert.True(sign.activeSelf);
        Do("drive -10 60");
        Assert.False(sign.activeSelf);
        // Switching to the exit shows it and points the arrow at it.
        zone.ChangeTargetToExit();
        Assert.True(zone.exit.activeSelf && zone.GetArrowComponent.target == zone.exit.transform);
        // With the rule gone, the tip call throws once: no error at 1.4 seconds, one by 1.8. The
        // arrow and exit hide on leaving and come back on return, and a second leave adds no
        // further error.
        CarParkGameRule.instanse = null; // the tip call then shows as an error
        Do("drive -10 -110", "wait 1.4");
        Assert.False(zone.arrow.activeSelf || zone.exit.activeSelf);
        Assert.Equal(0, Host.ExceptionCount);
        Do("wait 0.4");
        Assert.Equal(1, Host.ExceptionCount);
        Do("drive -10 0");
        Assert.True(zone.arrow.activeSelf);
        Do("drive -10 -110", "wait 3");
        Assert.Equal(1, Host.ExceptionCount);
    }

    [Fact]
    public void Scene_effects_run_in_the_City()
    {
        var log = new List<string>();
        // Output is captured during loading to catch the logged 89.99999, then restored.
        Host.Output = log.Add;
        Level(1);
        Host.Output = System.Console.WriteLine;
        Assert.Contains("89.99999", log);
        var door = Find<Renderer>("ColorDoor").material;
        var spin = Find<CameraRotate>("CameraRotate").transform;
        float yaw = spin.eulerAngles.y;
        // Fifty steps of 0.02 seconds make one second: the camera turns 10 degrees, and the door
        // passes through red, green and yellow at half strength.
        var seen = Enumerable.Range(0, 50).Select(_ => { Do("wait 0.02"); return door.color; }).ToList();
        Assert.Equal(10, Mathf.DeltaAngle(yaw, spin.eulerAngles.y), 0.01);
        Assert.True(new[] { Color.red, Color.green, Color.yellow }.All(c => seen.Any(s => s == c * 0.5f)));
        // Disabling the belt script puts its offset back to zero.
        Find<Test>("Belt").enabled = false;
        Assert.Equal(Vector2.zero, Find<Test>("Belt").aa.mainTextureOffset);
        var animator = Find<Animator>("Dancer");
        animator.gameObject.SendMessage("PlayDance"); // an animation event, not a button
        Assert.Equal("dance", animator.CurrentState);
        // PlayWork brings out the Wrench; PlayWhistle's sound comes only after a delay of about
        // 0.2 seconds.
        Do("click Dancer PlayWork", "wait 1");
        Assert.True(animator.CurrentState == "work" && GameObject.Find("Wrench") != null);
        Do("click Dancer PlayWhistle");
        Assert.True(animator.CurrentState == "whistle" && !MasterAudio.SoundsPlayed.Contains("whistle"));
        // After clear, Piece1 carries no EvolvePrefab.
        Do("wait 0.2", "click BatchScene clear");
        Assert.Contains("whistle", MasterAudio.SoundsPlayed);
        Assert.Null(Find<PrefabEvolution.EvolvePrefab>("Piece1"));
        // A fresh FinalStopRoadInfo clone sends one note within a frame, with itself as sender.
        var heard = new GameObject().AddComponent<Heard>();
        var info = Object.Instantiate(Find<FinalStopRoadInfo>("FinalStopRoadInfo"));
        Do("wait 0.02");
        Assert.Same(info, heard.got.Single().sender);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void Road_is_made_and_a_stored_one_built_again()
    {
        Level(1);
        var roads = Find<RoadMapCreator>("RoadBuilder");
        var atStart = Object.FindObjectsOfType<Map>();
        // At start the road is Straight, Start and End, in that order.
        Assert.Equal(new[] { "Straight(Clone)", "Start(Clone)", "End(Clone)" }, atStart.Select(m => m.name)); // no "Bridge"
        // These tiles are destroyed so that only the rebuilt ones are counted.
        foreach (var map in atStart) Object.DestroyImmediate(map.gameObject);
        // CreatMap makes a new loadmap starting at the origin, and CreatLevel builds tiles from
        // it; the top-level tiles then match loadmap in name, position and yaw.
        Do("click RoadBuilder CreatMap", "click RoadBuilder CreatLevel");
        Assert.Equal(Vector3.zero, roads.loadmap[0].transform.position);
        var again = Object.FindObjectsOfType<Map>().Where(m => m.transform.parent == null).Select(Pose);
        Assert.Equal(roads.loadmap.Select(Pose).OrderBy(p => p), again.OrderBy(p => p));
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void Positions_are_put_back_and_an_unsaved_end_point_hidden()
    {
        Level(1);
        GameObject end = GameObject.Find("EndFinalPointLoad"), cube = GameObject.Find("CarPositionCube");
        // Loading twice with nothing saved hides both the end point and the car cube.
        Do("click ManyPos LoadPositionsInfo", "click ManyPos LoadPositionsInfo");
        Assert.False(end.activeSelf || cube.activeSelf);
        end.SetActive(true);
        end.transform.localPosition = new Vector3(1, 0, 2);
        cube.transform.eulerAngles = new Vector3(0, 45, 0);
        // Saving and then loading brings back the end point's local position and the cube's
        // 45-degree yaw; the saved end point stays shown and the cube stays hidden.
        Do("click ManyPos SavePositionsInfo");
        end.transform.localPosition = cube.transform.eulerAngles = Vector3.zero;
        Do("click ManyPos LoadPositionsInfo");
        Assert.Equal(new Vector3(1, 0, 2), end.transform.localPosition);
        Assert.Equal(45, cube.transform.eulerAngles.y, 0.01);
        Assert.True(end.activeSelf && !cube.activeSelf);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void Object_zone_matches_solid_colliders_by_root_layer_and_name()
    {
        Level(1);
        var zone = Find<ObjectActiveTrigger>("ObjectZone");
        // With the default keywords the bus matches; with none, a trigger collider and a car under
        // the level are refused, a solid ParkCube is accepted, and the keyword "bus" rules it out
        // again; a bare zone with no target disables itself.
        bool Match(string name) => zone.TriggerCondition(Find<Collider>(name));
        Assert.True(Match("schoolbus(Clone)"));
        zone.targetKeyWords = "";
        Assert.False(Match("ParkCube") || Match("Car1")); // a trigger; a car under the level
        Find<Collider>("ParkCube").isTrigger = false;
        Assert.True(Match("ParkCube"));
        zone.targetKeyWords = "bus";
        Assert.False(Match("ParkCube"));
        Assert.False(new GameObject("Bare").AddComponent<ObjectActiveTrigger>().enabled);
    }

    [Fact]
    public void Belt_wraps_y_at_one_either_way_and_never_x()
    {
        Level(1);
        var belt = Find<Test>("Belt");
        foreach (float speed in new[] { 0.5f, -0.5f })
        {
            // With x speed 0.5 and y speed ±0.5, y is ±0.95 at 1.9 seconds and ±0.05 at 2.1, so y
            // wraps at 1 in both directions while x reaches 1.05 without wrapping.
            belt.beltOffsetMoveSpeed = new Vector2(0.5f, speed);
            belt.currentBeltMaterialOffset = Vector2.zero;
            Do("wait 1.9");
            Assert.Equal(1.9 * speed, belt.aa.mainTextureOffset.y, 0.02);
            Do("wait 0.2");
            Assert.Equal(0.1 * speed, belt.aa.mainTextureOffset.y, 0.02);
            Assert.Equal(1.05, belt.aa.mainTextureOffset.x, 0.02);
        }
    }

    [Fact]
    public void Tile_counts_are_kept_and_tiles_turn_to_the_road()
    {
        Level(1);
        var roads = Find<RoadMapCreator>("RoadBuilder");
        // startMap joins the pool as a tile of no difficulty, and the counts must still come out
        // exact.
        roads.maps = roads.maps.Append(roads.startMap).ToArray(); // a tile of no difficulty, taken freely
        foreach (var (easy, medium, hard) in new[] { (0, 0, 0), (2, 0, 1), (1, 3, 2), (3, 2, 1) })
        {
            (roads.easyCount, roads.mediumCount, roads.hardCount) = (easy, medium, hard);
            Do("click RoadBuilder CreatMap");
            var tiles = roads.loadmap;
            int Count(string n) => tiles.Count(t => t.name == n);
            // Straight tiles count as easy, Turn as medium and Cross as hard.
            Assert.Equal((easy, medium, hard), (Count("Straight"), Count("Turn"), Count("Cross")));
            Assert.NotEqual("Start", tiles[^2].name); // the road ends with the last counted tile
            // BestTime is 13 per counted tile, leaving out the two ends: (3, 2, 1) gives 8 tiles
            // and 6 × 13 = 78.
            Assert.Equal((tiles.Count - 2) * 13, roads.BestTime);
            for (int i = 1; i < tiles.Count; i++)
            {
                Transform t = tiles[i].transform;
                // Each tile sits 130 units along the previous tile's exit direction.
                Vector3 road = Flat(tiles[i - 1].outMapVec), entry = t.InverseTransformDirection(road);
                Assert.Equal(tiles[i - 1].transform.position + road * 130, t.position);
                // The last tile is entered from its back.
                if (i == tiles.Count - 1) { Assert.True(entry == Vector3.back); break; }
                Vector3 prefabExit = Flat(roads.maps.First(m => m.name == t.name).GetComponent<Map>().outMapVec);
                Vector3 exit = t.InverseTransformDirection(Flat(tiles[i].outMapVec));
                // Every other tile is either placed as in its prefab (entered forward, leaving by
                // the prefab's exit) or turned round (entered against the prefab's exit, leaving
                // backward).
                Assert.True(entry == Vector3.forward && exit == prefabExit || entry == -prefabExit && exit == Vector3.back);
            }
        }
    }

    [Fact]
    public void Height_is_clamped_over_a_hit_and_kept_without_one()
    {
        Level(1);
        // Results stay between 3 + 0.5 = 3.5 and 3 + 2 = 5: y 0 rises to 3.5, y 9 drops to 5 and y
        // 4 is kept; with a reach of 10 from y 60, y is kept at 60.
        float Y(float y, float d = 20) => ManyPos.GetTargetPosition(new Vector3(0, y, 0), 0.5f, 2, d).y;
        Assert.Equal(new[] { 3.5f, 5, 4, 60 }, new[] { Y(0), Y(9), Y(4), Y(60, 10) }); // the bus top is at y 3
    }
}
