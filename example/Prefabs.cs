// The example's Resources: the prefabs that the scripts load by path, built in code from plain
// placeholder objects: Bus/<car key>, ShowBus/<toshow>, Level/Level<n>, LevelTip1, LevelTip1-2,
// the passengers, and the road tiles of the road builder.
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;
using static Make;

/// <summary>
/// Builds in code every resource that the scripts load by path, registering each one with
/// Host.AddResource under that path.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Layer masks are made by shifting. In TrafficCar, 1 &lt;&lt; GroundLayer is 512 and 1
    /// &lt;&lt; VehicleLayer is 256.
    /// </summary>
    public const int VehicleLayer = 8, GroundLayer = 9;
    /// <summary>
    /// The passenger people go into every level's CriminalLoader.
    /// </summary>
    static readonly List<DancePeople> passengers = new List<DancePeople>();

    public static void Create()
    {
        // Clearing first means a second Create, after a new Boot, leaves only this run's two
        // passengers in the list.
        passengers.Clear();
        foreach (string kind in new[] { "PassengerA", "PassengerB" })
        {
            var p = Person(kind, null);
            Host.AddResource("People/" + kind, p.gameObject);
            passengers.Add(p);
        }
        // Each key of the "Car" schema gets a Bus resource and a ShowBus resource, which is named
        // by that car's toshow value. Only the key "truck" gets the truck parts.
        foreach (string key in Main.Sington().GetKeysBySchema("Car"))
        {
            GDEDataManager.DataDictionary.TryGetCustom(key, out GDECarData car);
            Host.AddResource("Bus/" + key, Bus(key, key == "truck"));
            var show = Obj(car.toshow);
            show.AddComponent<MeshRenderer>();
            Host.AddResource("ShowBus/" + car.toshow, show);
        }
        // Levels 1 and 4 go through Truck, which adds the conveyor and parking point. Levels 2 and
        // 3 have stops and a final point only.
        Host.AddResource("Level/Level1", Truck(Level("Level1", new[] { 40f, 100f }, 160, 0)));
        Host.AddResource("Level/Level2", Level("Level2", new[] { 3f, 80f }, 140, 0));
        Host.AddResource("Level/Level3", Level("Level3", new[] { 50f, 110f }, 170, 0));
        Host.AddResource("Level/Level4", Truck(Level("Level4", new[] { 40f, 100f }, 160, 0)));
        Host.AddResource("ExitGame", Add<ExitGame>("ExitGame").gameObject);
        Host.AddResource("LevelTip1", Panel("LevelTip1", null, true));
        Host.AddResource("LevelTip1-2", Panel("LevelTip1-2", null, true));
        // Each road tile has an exit vector, and at most one difficulty flag. Start and End have
        // none.
        Host.AddResource("Tiles/Straight", Tile("Straight", new Vector2(0, 1), easy: true));
        Host.AddResource("Tiles/Turn", Tile("Turn", new Vector2(1, 0), medium: true));
        Host.AddResource("Tiles/Cross", Tile("Cross", new Vector2(-1, 0), hard: true));
        Host.AddResource("Tiles/Start", Tile("Start", new Vector2(0, 1)));
        Host.AddResource("Tiles/End", Tile("End", new Vector2(0, 1)));
    }

    static GameObject Tile(string name, Vector2 exit, bool easy = false, bool medium = false, bool hard = false)
    {
        var map = Add<Map>(name);
        map.outMapVec = exit;
        map.easy = easy;
        map.medium = medium;
        map.hard = hard;
        return map.gameObject;
    }

    /// <summary>A bus (or the truck): body collider tagged Player on the Vehicle layer, camera target,
    /// ParkCube 2 units ahead, boarding and get-off paths at the right-hand door, and two guards.</summary>
    static GameObject Bus(string key, bool truck)
    {
        // The body box is 3 × 3 × 10 with its center at y 1.5, so it stands from y 0 to y 3.
        var bus = Obj(key);
        bus.tag = "Player";
        bus.layer = VehicleLayer;
        bus.AddComponent<Rigidbody>();
        Box(bus, new Vector3(3, 3, 10), false, 1.5f);
        bus.AddComponent<RCCCarControllerV2>();
        bus.AddComponent<PartyBus>();
        bus.AddComponent<MiniMapPoint>();
        Obj("CameraTarget", bus.transform, 0, 2, 0);
        Box(Obj("ParkCube", bus.transform, 0, 0.5f, 2), Vector3.one, true);
        var info = bus.AddComponent<BusRoadInfo>();
        // Three boarding points lie outside the body on its right (x 5, 3 and 1.8, at z 2), and
        // the fourth is at the body's middle, 1 unit up.
        info.list = new[] { Obj("GetIn0", bus.transform, 5, 0, 2).transform, Obj("GetIn1", bus.transform, 3, 0, 2).transform,
            Obj("GetIn2", bus.transform, 1.8f, 0, 2).transform, Obj("GetIn3", bus.transform, 0, 1, 2).transform };
        // Both door points face +x (yaw 90), toward the right-hand side where the get-in points
        // lie.
        info.getOffPathStart = new[] { Obj("Door0", bus.transform, 0, 1, 2, 90).transform, Obj("Door1", bus.transform, 1.8f, 0, 2, 90).transform };
        for (int i = 0; i < 2; i++)
        {
            // Person's fourth argument is z, so both guards start at local (0, 0, 2). Their
            // get-off spots are at x 3.5 with z 0 and z 4.
            info.swatLists.Add(Person("Guard" + i, bus.transform, 0, 2));
            info.swatTargetGetOffPositionLists.Add(Obj("GuardSpot" + i, bus.transform, 3.5f, 0, i * 4, 270).transform);
        }
        if (truck) TruckParts(bus);
        return bus;
    }

    static void TruckParts(GameObject truck)
    {
        var ani = truck.AddComponent<TruckAni>();
        ani.aiControl = truck.AddComponent<VehiclePositionAiControl>();
        ani.container = Obj("Container", truck.transform, 0, 1.5f, -1).transform;
        // The back cover is a child of the container, so it sits 4 units further back: local z -5
        // on the truck.
        ani.backCover = Obj("BackCover", ani.container, 0, 0, -4).transform;
        ani.targetPosition = Obj("AITarget", truck.transform).transform;
        ani.containerTargetRotation = new Vector3(-40, 0, 0);
        ani.moveForwardOffset = 4;
        ani.icePhysicMaterial = new PhysicMaterial { name = "Ice" };
        Box(Obj("ContainerFloor", ani.container, 0, -0.5f, 0), new Vector3(2.5f, 0.2f, 7), true);
        // This is called after the container's floor collider is added. The goods trigger and
        // parking cubes made afterwards are children of the truck, not of the container.
        ani.GetContainerColliderList();
        var tuiBan = Obj("TuiBan", ani.container);
        tuiBan.transform.localScale = Vector3.zero;
        var goods = Add<GoodTriger>("GoodTriger", truck.transform, 0, 1.5f, -1);
        Box(goods.gameObject, new Vector3(2.5f, 2, 7), true);
        // Seven goods fill the goods trigger, which spans local z -3.5 to 3.5: their centers run
        // from z -3 to 3, one unit apart, each a 0.8 cube with its own Rigidbody.
        for (int i = 0; i < 7; i++)
        {
            var good = Obj("Good" + i, goods.transform, 0, 0, -3 + i);
            good.tag = "Goods";
            Box(good, Vector3.one * 0.8f, false);
            var body = good.AddComponent<Rigidbody>();
            goods.goods.Add(body);
        }
        // These cubes sit at local z +3.5 and -3.5, the same offsets as the StopCubes of Truck's
        // parking point.
        foreach (var (name, z) in new[] { ("TriggerPatkingFront", 3.5f), ("TriggerPatkingBack", -3.5f) })
        {
            var part = Obj(name, truck.transform, 0, 0.5f, z);
            part.tag = "TriggerPatking";
            Box(part, Vector3.one * 0.6f, true);
        }
    }

    /// <summary>A straight level along +z: the start point at the origin, stops at the given distances
    /// (each with its stock heap of four start splines, the data's largest count, on the right, a stand
    /// and a policeman), the final point with a policeman and, beside it, a get-off spline for each
    /// passenger of the largest load in the data (8), two looping traffic roads with a car each, and a
    /// crash zone.</summary>
    static GameObject Level(string name, float[] stops, float final, float x)
    {
        var level = Obj(name);
        var creator = level.AddComponent<LevelCreator>();
        creator.autoCreat = false;
        var loader = level.AddComponent<CriminalLoader>();
        loader.criminalPrefabs.AddRange(passengers);
        creator.startPoint = Obj("StartPoint", level.transform, x, 0, 0);
        for (int s = 0; s < stops.Length; s++)
        {
            float z = stops[s];
            // Each stop is a 5 × 4 × 6 trigger whose box is raised by 1. It holds a ParkArea and a
            // BusParkMission that draws passengers from the level's loader.
            var stop = Obj("Stop" + (s + 1), level.transform, x, 0, z);
            Box(stop, new Vector3(5, 4, 6), true, 1);
            stop.AddComponent<ParkArea>();
            var mission = stop.AddComponent<BusParkMission>();
            mission.criminalLoader = loader;
            var heap = Add<StartPointStockHeap>("Heap" + (s + 1), level.transform, x + 8, 0, z);
            // The four start splines run from x 4 to x 0 on the heap, at local z -3, -1, 1 and 3.
            for (int i = 0; i < 4; i++)
                heap.startPositionCurvySpline.Add(Spline("Start" + i, heap.transform, new Vector3(4, 0, -3 + 2 * i), new Vector3(0, 0, -3 + 2 * i)));
            var stand = Add<StandInLine>("Stand" + (s + 1), level.transform, x + 5, 0, z + 4);
            stand.positionCurvySpline.Add(Spline("Queue", stand.transform, Vector3.zero, new Vector3(0, 0, 2)));
            // The heap and the mission share one stand, placed 5 units right of the stop and 4
            // units ahead of it.
            heap.targetGetInStand = mission.targetGetInStand = stand;
            // Person's arguments give this policeman local x -3 and z 5 on the heap, facing -x
            // (yaw 270).
            heap.policeman = Person("Policeman" + (s + 1), heap.transform, -3, 5, 270);
        }
        var finalPoint = Obj("FinalPoint", level.transform, x, 0, final);
        finalPoint.tag = "FinalPoint";
        Box(finalPoint, new Vector3(5, 4, 6), true, 1);
        finalPoint.AddComponent<ParkArea>();
        var parking = finalPoint.AddComponent<FinalParkingPoint>();
        parking.policeman = Person("FinalPoliceman", level.transform, x + 6, final + 6, 270);
        // Every get-off spline starts at (x + 3.5, final + 2). The ends step 1.5 along z from
        // final - 4 to final + 6.5 (i = 7).
        for (int i = 0; i < 8; i++)
            parking.getOffPathCurvySpline.Add(Spline("GetOff" + i, level.transform, new Vector3(x + 3.5f, 0, final + 2), new Vector3(x + 6, 0, final - 4 + 1.5f * i)));
        creator.finalPoint = finalPoint;
        // RoadA runs up x -20 from z 0 to 200. RoadB turns across to x -40, comes back down and
        // returns to (-20, 0), closing a loop.
        var roadA = Spline("RoadA", level.transform, new Vector3(-20, 0, 0), new Vector3(-20, 0, 100), new Vector3(-20, 0, 200));
        var roadB = Spline("RoadB", level.transform, new Vector3(-20, 0, 200), new Vector3(-40, 0, 200), new Vector3(-40, 0, 0), new Vector3(-20, 0, 0));
        // Children 2 and 3 are the last points passed to Spline, at (-20, 200) and (-20, 0). There
        // each road's TrafficPointInfo names the other road as the next path.
        roadA.transform.GetChild(2).gameObject.AddComponent<TrafficPointInfo>().nextPaths.Add(roadB);
        roadB.transform.GetChild(3).gameObject.AddComponent<TrafficPointInfo>().nextPaths.Add(roadA);
        TrafficCar("Car1", level.transform, roadA, 0.1f);
        TrafficCar("Car2", level.transform, roadB, 0.5f);
        // Unlike the other parts, the crash zone's position does not depend on x.
        var crash = Add<OutSideTriger>("CrashZone", level.transform, 30, 0, 40);
        Box(crash.gameObject, new Vector3(10, 4, 10), true, 1);
        return level;
    }

    static void TrafficCar(string name, Transform parent, CurvySpline road, float tf)
    {
        var car = Add<AICar>(name, parent);
        car.gameObject.layer = VehicleLayer;
        car.path = road;
        car.nowTF = tf;
        car.carModel = Obj("Model", car.transform);
        car.aiRigidbody = car.gameObject.AddComponent<Rigidbody>();
        // The body is 4 units long, spanning z -2 to 2. The sensor trigger at z 3 is 3 deep, so it
        // covers z 1.5 to 4.5 ahead of the car.
        car.aiCollider = Box(car.gameObject, new Vector3(2, 1.5f, 4), false, 1);
        Box(Obj("Sensor", car.transform, 0, 1, 3), new Vector3(2, 1, 3), true);
        car.groundLayer = 1 << GroundLayer;
        car.Vehicle = 1 << VehicleLayer;
    }

    /// <summary>The truck's part of levels 1 and 4: the conveyor beside the road, its parking point with
    /// two stop cubes, and the target the goods are sent to.</summary>
    static GameObject Truck(GameObject level)
    {
        // The conveyor stands 12 units right of the road at z 60, beside the parking point at z 60
        // and the drop target at x 20.
        var belt = Add<TransmissionControl>("Conveyor", level.transform, 12, 0.5f, 60);
        Box(belt.gameObject, new Vector3(3, 1, 2), false);
        Obj("StartPoint", belt.transform, -1, 0.5f, 0, 90);
        belt.transmissionCamera = Add<Camera>("ConveyorCamera", belt.transform, 0, 5, -5);
        belt.belt = Material("Belt");
        belt.speed = 0.01f;
        // Shell.Show prints the goods sent as objectIndex out of this count.
        belt.goodsCount = 3;
        belt.goodsName = "MovingGood";
        belt.newMaterial = new PhysicMaterial { name = "Belt" };
        Obj("DropTarget", level.transform, 20, 0, 60);
        var point = Add<TrueParkingPoint>("ParkingPoint", level.transform, 0, 0, 60);
        point.isActive = true;
        // With the point at z 60 the cubes are at z 63.5 and 56.5. A truck centered at z 60 has
        // its TriggerPatking cubes in the same places.
        point.cube01 = Add<StopCube>("Cube01", point.transform, 0, 0.5f, 3.5f);
        point.cube02 = Add<StopCube>("Cube02", point.transform, 0, 0.5f, -3.5f);
        foreach (var cube in new[] { point.cube01, point.cube02 })
        {
            cube.gameObject.AddComponent<MeshRenderer>();
            Box(cube.gameObject, Vector3.one, true);
        }
        return level;
    }
}
