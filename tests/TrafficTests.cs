/*
 * Tests that load the traffic level, drive it with scripted Play.Do commands (wait, show, click,
 * drive) and check the AI cars' positions, headings, road names, ghost state and stop/resume
 * rules. Each test starts from a fresh Play.Level() and ends by requiring that Host.ExceptionCount
 * matches what that test expects.
 */
using UnityEngine;
using Xunit;

public class TrafficTests
{
    static AICar Car(string name) => Play.Find<AICar>(name);

    [Fact]
    public void Traffic_cars_drive_along_their_roads()
    {
        Play.Level();
        AICar car1 = Car("Car1"), car2 = Car("Car2");
        Vector3 start1 = car1.transform.position, start2 = car2.transform.position;
        // Both cars cover 15 units in 5 s, which is 3 units per second. Car1 moves along +z and
        // Car2 along -z, which is why Car2's yaw is about 180.
        Assert.Contains("car Car2: (-40.00, 0.00, 75.99) running on RoadB", Play.Do("wait 5", "show"));
        Assert.True(Vector3.Distance(start1 + new Vector3(0, 0, 15), car1.transform.position) < 0.1f);
        Assert.True(Vector3.Distance(start2 - new Vector3(0, 0, 15), car2.transform.position) < 0.1f);
        Assert.InRange(car2.transform.eulerAngles.y, 179.5f, 180.5f);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void At_its_road_end_a_car_takes_the_next_road_or_with_none_waits(bool nextRoad)
    {
        Play.Level();
        var car = Car("Car2");
        // Emptying nextPaths on this TrafficPointInfo under RoadB leaves Car2 no road to continue
        // onto, which gives the false case.
        if (!nextRoad) GameObject.Find("RoadB").transform.GetChild(3).GetComponent<TrafficPointInfo>().nextPaths.Clear();
        Play.Do("wait 40");
        Vector3 at = car.transform.position;
        Assert.Equal(nextRoad ? "RoadA" : null, car.path?.name);
        Play.Do("wait 3");
        // Taking RoadA puts the car near x = -20 and moves it more than 8 units along +z in 3 s.
        // Waiting leaves it exactly still near z = 0.
        if (nextRoad) Assert.True(Mathf.Abs(at.x + 20) < 0.2f && car.transform.position.z > at.z + 8);
        else Assert.True(at == car.transform.position && Mathf.Abs(at.z) < 1);
        // With no road to take, AICar.GetNextPath throws once (its code expects one) and Update then waits.
        Assert.Equal(nextRoad ? 0 : 1, Host.ExceptionCount);
    }

    [Fact]
    public void Far_car_turns_ghost_goes_on_in_real_time_and_comes_back_where_its_ghost_is()
    {
        Play.Level();
        var car = Car("Car1");
        Play.Do("wait 42");
        // After 42 s Car1 is far enough away to be a ghost: model hidden, collider off and
        // rigidbody kinematic.
        Assert.True(car.isGhost && !car.carModel.activeSelf && !car.aiCollider.enabled && car.aiRigidbody.isKinematic);
        float z = car.NowPosition().z;
        Play.Do("click GameRule ShowPause", "wait 2");
        // The 2 s spent paused still moves the ghost about 6 units, the same 3 units per second,
        // so the ghost keeps going while the game is paused.
        Assert.InRange(car.NowPosition().z - z, 5.9f, 6.3f);
        Play.Do("click GameRule HidePause", "wait 17");
        Assert.Equal("RoadB", car.path.name);
        // Driving the player to (-20, 110) brings Car1 back close, and it reappears on RoadB at x
        // = -40 with its model and physics restored.
        Play.Do("drive -20 110");
        Assert.True(!car.isGhost && car.isRun && car.carModel.activeSelf && car.aiCollider.enabled && !car.aiRigidbody.isKinematic);
        Assert.InRange(car.transform.position.x, -40.2f, -39.8f);
        Assert.InRange(car.transform.position.z, 170, 190);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void Hit_car_stops_and_goes_on_4_s_after_the_last_one_leaves_if_on_ground()
    {
        Play.Level();
        var car = Car("Car1");
        // Two unit boxes 4 units ahead both touch the car, so moving one of them away must not
        // restart it.
        GameObject first = Block(car, 4, 0), last = Block(car, 4, 0);
        Play.Do("wait 0.5");
        Assert.False(car.isRun);
        Vector3 stoppedAt = car.transform.position;
        // Raising a box 50 units takes it away from the car without destroying it.
        first.transform.position += Vector3.up * 50;
        Play.Do("wait 4.2");
        Assert.False(car.isRun);
        Assert.InRange(car.transform.position.z - stoppedAt.z, 0, 0.5f);
        last.transform.position += Vector3.up * 50;
        Play.Do("wait 3.8");
        Assert.False(car.isRun);
        // 3.8 s plus 0.4 s passes the 4 s delay after the last box left. The extra 5 s lets the
        // car get more than 10 units past where it stopped.
        Play.Do("wait 0.4", "wait 5");
        Assert.True(car.isRun && car.transform.position.z - stoppedAt.z > 10);
        GameObject.Find("Ground").SetActive(false);
        // With the ground switched off, a box 2 units behind the car on the vehicle layer stops
        // it, and it stays stopped because it is not on ground.
        Block(car, -2, Prefabs.VehicleLayer);
        Play.Do("wait 1");
        Assert.False(car.isRun);
        Play.Do("wait 5");
        Assert.False(car.isRun);
        Assert.Equal(0, Host.ExceptionCount);
    }

    /// <summary>A solid box at z ahead of the car, at the height of its body and trigger.</summary>
    static GameObject Block(AICar car, float z, int layer)
    {
        // TransformPoint converts the offset from car space to world space, so a positive z is
        // ahead of the car and a negative z is behind it.
        Vector3 at = car.transform.TransformPoint(new Vector3(0, 1, z));
        var block = Make.Obj("Block", null, at.x, at.y, at.z);
        block.layer = layer;
        Make.Box(block, Vector3.one);
        return block;
    }
}
