// The example's level scenes (City, Harbor): camera with its views, the rule and UI of a level,
// the arrow zone, traffic control and the ground; City also holds the small scene scripts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Make;

/// <summary>
/// Builds the objects of a level scene in code. Setup takes the scene name and adds the extra
/// scripts of SceneScripts only when that name is "City".
/// </summary>
public static class LevelScene
{
    public static void Setup(string sceneName)
    {
        // The ground box is 1 unit thick with its center at y -0.5, so its top face lies at y 0,
        // where every other object of the scene is placed.
        var ground = Obj("Ground");
        // The ground goes on GroundLayer, the same layer that the traffic cars' groundLayer mask
        // (1 << GroundLayer) selects in Prefabs.TrafficCar.
        ground.layer = Prefabs.GroundLayer;
        Box(ground, new Vector3(2000, 1, 2000), false, -0.5f);

        var camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // Each view is a name with a distance and a height. Shell.Show names the current view by
        // finding the first entry whose distance, height and isFirstPerson all equal the camera's.
        // That works only while no two entries share all three values, as is the case here.
        var follow = camera.AddComponent<SmoothFollow>();
        follow.views.Add(new SmoothFollowData { name = "Camera1", distance = 12, height = 5 });
        follow.views.Add(new SmoothFollowData { name = "Camera2", distance = 8, height = 4 });
        follow.views.Add(new SmoothFollowData { name = "bus_FirstPerson", distance = 0, height = 2, isFirstPerson = true });
        follow.views.Add(new SmoothFollowData { name = "StandInLine", distance = 15, height = 8 });
        follow.views.Add(new SmoothFollowData { name = "Dead", distance = 20, height = 10 });
        follow.views.Add(new SmoothFollowData { name = "Camera5", distance = 10, height = 6 });

        // The rule and the UI controller are linked both ways below (rule.uiCtrl and ui.gameRule),
        // and the rule also gets the follow camera and the traffic object.
        var rule = Add<CarParkGameRule>("GameRule");
        rule.followCamera = follow;
        rule.cameraList = new[] { "Camera1", "Camera3", "bus_FirstPerson", "Camera2" };
        rule.trafficCtrlCenter = Add<TrafficCtrlCenter>("Traffic");

        var canvas = Obj("Canvas");
        var ui = canvas.AddComponent<CarParkUICtrl>();
        ui.gameRule = rule;
        rule.uiCtrl = ui;
        ui.gameTimeText = Text("GameTime", canvas.transform);
        ui.goodText = Text("GoodText", canvas.transform);
        ui.infoText = Text("InfoText", Panel("ShowInfo", canvas.transform).transform);
        // These three panels are created both scaled to zero and inactive. GameObject.Find, which
        // Shell uses for clicks, cannot reach them until something activates them.
        ui.pause = Panel("Pause", canvas.transform, false, false);
        ui.win = Panel("win", canvas.transform, false, false);
        ui.fail = Panel("Fail", canvas.transform, false, false);
        ui.starTotalBonue = Text("StarBonus", ui.win.transform);
        ui.timeTotalBonus = Text("PassengerBonus", ui.win.transform);
        ui.totalBonus = Text("TotalBonus", ui.win.transform);
        ui.starCountInfo = Text("StarCount", ui.win.transform);
        ui.starRatioInfo = Text("StarRatio", ui.win.transform);
        ui.timeCountInfo = Text("PassengerCount", ui.win.transform);
        ui.timeRationInfo = Text("PassengerRatio", ui.win.transform);
        // No field keeps these panels; they exist only as named children of the win panel and the
        // canvas.
        foreach (string tween in new[] { "winOver", "Star1", "Star2", "Star3", "RateOver" }) Panel(tween, ui.win.transform);
        foreach (string tween in new[] { "OpenBusDoor", "UnLoadff" }) Panel(tween, canvas.transform);
        ui.blackmask = Obj("BlackMask", canvas.transform);
        ui.skipButton = Add<Button>("SkipButton", canvas.transform);
        rule.unloadBtn = Add<Button>("UnloadButton", canvas.transform);

        // The arrow zone's object sits at z 100 and its trigger box is 300 by 400, so it covers x
        // -150 to 150 and z -100 to 300.
        var arrowZone = Add<ArrowTriger>("ArrowCube", null, 0, 0, 100);
        Box(arrowZone.gameObject, new Vector3(300, 20, 400), true);
        // The arrow is a separate root object, not a child of the zone.
        arrowZone.arrow = Add<Arrow>("Arrow").gameObject;

        // Harbor gets the same level setup but none of the scene scripts.
        if (sceneName == "City") SceneScripts();
    }

    /// <summary>The small scene scripts, set up away from the road.</summary>
    static void SceneScripts()
    {
        // The scene scripts stand in a column at x 200, 10 units apart along z, well clear of the
        // levels' road along x 0.
        var door = Add<ColorDoor>("ColorDoor", null, 200, 0, 0);
        door.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Material("Door");
        Add<CameraRotate>("CameraRotate", null, 200, 0, 10);
        var belt = Add<Test>("Belt", null, 200, 0, 20);
        belt.aa = Material("BeltScroll");
        belt.beltOffsetMoveSpeed = new Vector2(0, 0.5f);
        var angle = Add<Test02>("Test02", null, 200, 0, 30);
        // The pointer is a separate root object at Test02's own position, turned 90 degrees, and
        // not a child of it.
        angle.obj = Obj("Pointer", null, 200, 0, 30, 90).transform;
        var dancer = Person("Dancer", null, 200, 40);
        dancer.moilObject = Obj("Wrench", dancer.transform);
        var batch = Add<BatchScene>("BatchScene", null, 200, 0, 50);
        // Two EvolvePrefab children, Piece0 and Piece1, go under the BatchScene object.
        for (int i = 0; i < 2; i++) Add<PrefabEvolution.EvolvePrefab>("Piece" + i, batch.transform);
        Add<FinalStopRoadInfo>("FinalStopRoadInfo", null, 200, 0, 60);

        // The road builder sits 50 units below the ground's top face.
        var roads = Add<RoadMapCreator>("RoadBuilder", null, 0, -50, 0);
        // A road stored from an older tile set, built again at Start: no tile is named "Bridge" now.
        roads.mapsName = new List<string> { "Straight", "Bridge" };
        // Stored tiles are 130 units apart, and the end tile follows at 390 (3 × 130), turned 180
        // degrees.
        roads.mapsPosition = new List<Vector3> { new Vector3(0, 0, 130), new Vector3(0, 0, 260) };
        roads.mapsAnlge = new List<Vector3> { Vector3.zero, Vector3.zero };
        roads.endMapPosition = new Vector3(0, 0, 390);
        roads.endMapAngle = new Vector3(0, 180, 0);
        // These paths are the "Tiles/..." resources that Prefabs.Create registers, which
        // Shell.Boot builds before any scene is loaded.
        roads.maps = new[] { "Straight", "Turn", "Cross" }.Select(n => (GameObject)Resources.Load("Tiles/" + n)).ToArray();
        roads.startMap = (GameObject)Resources.Load("Tiles/Start");
        roads.endMap = (GameObject)Resources.Load("Tiles/End");
        // In Prefabs each tile carries one flag: Straight is easy, Turn is medium and Cross is
        // hard.
        roads.easyCount = 3;
        roads.mediumCount = 2;
        roads.hardCount = 1;

        // EndFinalPointLoad is a child of ManyPos at local z 5, while CarPositionCube is a root
        // object of its own.
        var positions = Add<ManyPos>("ManyPos", null, 220, 0, 0);
        Obj("EndFinalPointLoad", positions.transform, 0, 0, 5);
        Obj("CarPositionCube", null, 220, 0, 10);

        // The trigger is a 4-unit cube spanning z -2 to 2 around its object, so the ride car, a
        // root object at z 5, starts outside it.
        var ride = Add<GoUpTriger>("GoUpTriger", null, 240, 0, 0);
        Box(ride.gameObject, new Vector3(4, 4, 4), true);
        ride.car = Obj("RideCar", null, 240, 0, 5);
        ride.car.AddComponent<VehicleController>();

        // The trigger box covers 6 by 6 units around (-10, 20). The sign it targets is a root
        // object 3 units up at the same x and z.
        var zone = Add<ObjectActiveTrigger>("ObjectZone", null, -10, 0, 20);
        Box(zone.gameObject, new Vector3(6, 4, 6), true);
        zone.targetObject = Obj("ZoneSign", null, -10, 3, 20);
        zone.targetLayerName = "Vehicle";
        zone.targetKeyWords = "bus";
    }
}
