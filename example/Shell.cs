// The example's command interpreter: what a player's clicks, keys, mouse and driving would do,
// and `show`, which prints the state. Program reads its lines from standard input; the tests use it too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Shell
{
    /// <summary>
    /// Units per second. Each frame, Drive moves the car DriveSpeed × Host.Step × Time.timeScale
    /// toward its target.
    /// </summary>
    public const float DriveSpeed = 10;

    /// <summary>A fresh engine with the game's resources, started on the Cover scene as the game is.</summary>
    public static void Boot()
    {
        // Order matters here. SceneSetup is installed and the resources are built before Cover
        // loads, because scene scripts load those resources by path. One frame then runs before
        // the first command.
        Host.Reset();
        Host.SceneSetup = Scenes.Setup;
        Host.Build(Prefabs.Create);
        Host.LoadSceneNow("Cover");
        Host.RunFrame();
    }

    public static string Run(string line)
    {
        // Repeated spaces give no empty words. A blank line returns an empty string.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        try
        {
            switch (words[0])
            {
                // Words after the method are joined with single spaces into one argument.
                case "click" when words.Length >= 3: return Click(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                // Seconds are parsed in the invariant culture, so "1.5" is read with a dot
                // whatever the system's culture.
                case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                    Host.RunSeconds(seconds);
                    return "waited " + seconds + " s";
                case "drive" when words.Length >= 3: return Drive(words.Skip(1).ToArray());
                // Key names ignore case, so "escape" becomes KeyCode.Escape.
                case "key" when words.Length == 2 && Enum.TryParse(words[1], true, out KeyCode key):
                    Input.PressKey(key);
                    Host.RunFrame();
                    return "key " + key;
                // A drag takes three frames: press at (400, 300), move by dx with the button held,
                // then release at the moved point.
                case "drag" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx):
                    var start = new Vector3(400, 300, 0);
                    Input.SetMouse(start, true);
                    Host.RunFrame();
                    Input.SetMouse(start + new Vector3(dx, 0, 0), true);
                    Host.RunFrame();
                    Input.SetMouse(start + new Vector3(dx, 0, 0), false);
                    Host.RunFrame();
                    return "dragged " + dx;
                case "show": return Show();
                case "quit": return "bye";
            }
            // Unknown words, and known commands with the wrong count or an unparsable number, end
            // up here.
            return "unknown command: " + line.Trim() + " (click OBJECT METHOD [ARG], wait S, drive X Z [YAW], key K, drag DX, show, quit)";
        }
        catch (Exception e)
        {
            // Any exception from a command becomes error text, so the input loop keeps running.
            return "error: " + e.Message;
        }
    }

    static string Click(string objectName, string method, string arg)
    {
        // A frame runs before the lookup. GameObject.Find returns only active objects.
        Host.RunFrame();
        GameObject go = GameObject.Find(objectName);
        if (go == null) return "no active object named " + objectName;
        // Context menu items are matched by their label across every MonoBehaviour, private
        // methods included. A match is then called by its method name.
        var menu = go.GetComponents<MonoBehaviour>().SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            .FirstOrDefault(m => m.GetCustomAttributes<ContextMenu>().Any(a => a.menuItem == method));
        // A player's click reaches what a button can call: public methods and the menu items. A purchase's
        // success is the billing service's answer, never a click.
        if (menu != null) method = menu.Name;
        else if (method == "BuySucceeded" || !go.GetComponents<MonoBehaviour>().Any(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Any(m => m.Name == method)))
            return "refused: " + objectName + " has no button " + method;
        // SendMessage reaches every MonoBehaviour on the object that has a method of that name.
        if (arg == null) go.SendMessage(method);
        else go.SendMessage(method, Parse(arg));
        Host.RunFrame();
        return "clicked " + objectName + "." + method + (arg == null ? "" : "(" + arg + ")");
    }

    /// <summary>
    /// The order decides the type: "3" becomes an int, "3.5" a float, "true" a bool, and anything
    /// else stays a string.
    /// </summary>
    static object Parse(string arg)
    {
        if (int.TryParse(arg, out int i)) return i;
        if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        if (bool.TryParse(arg, out bool b)) return b;
        return arg;
    }

    /// <summary>
    /// The game rule's user car comes first. Without a rule or a user car, any RCCCarControllerV2
    /// in the scene is used.
    /// </summary>
    public static RCCCarControllerV2 Vehicle =>
        CarParkGameRule.instanse != null && CarParkGameRule.instanse.userCar != null ? CarParkGameRule.instanse.userCar : Object.FindObjectOfType<RCCCarControllerV2>();

    /// <summary>The player's vehicle goes to (x, z) in a straight line at DriveSpeed, as driving would.</summary>
    static string Drive(string[] args)
    {
        var car = Vehicle;
        if (car == null) return "no vehicle to drive";
        float x = float.Parse(args[0], CultureInfo.InvariantCulture), z = float.Parse(args[1], CultureInfo.InvariantCulture);
        // The target keeps the car's current height, so the car moves only in x and z.
        Vector3 target = new Vector3(x, car.transform.position.y, z);
        // Control and pause are checked on every frame, so a drive can stop partway. After 20000
        // frames the reply still reports wherever the car has got to.
        for (int frames = 0; frames < 20000; frames++)
        {
            if (!car.canControl) return "refused: the vehicle is not under control";
            if (Time.timeScale == 0) return "refused: the game is paused";
            // The car is turned once, on the first frame, to face the target. A target closer than
            // 0.01 leaves its heading as it was.
            if (frames == 0 && (target - car.transform.position).magnitude > 0.01f) car.transform.rotation = Quaternion.LookRotation(target - car.transform.position);
            Vector3 pos = car.transform.position;
            if ((target - pos).magnitude < 0.001f) break;
            car.transform.position = Vector3.MoveTowards(pos, target, DriveSpeed * Host.Step * Time.timeScale);
            Host.RunFrame();
            // Unity's == treats a destroyed object as null, so this catches a car destroyed during
            // the frame.
            if (car == null) return "the vehicle is gone";
        }
        // The optional yaw replaces the heading only after the car has arrived.
        if (args.Length > 2) car.transform.rotation = Quaternion.Euler(0, float.Parse(args[2], CultureInfo.InvariantCulture), 0);
        Host.RunFrame();
        return "drove to " + car.transform.position;
    }

    public static string Show()
    {
        var sb = new StringBuilder();
        sb.AppendLine("scene: " + Application.loadedLevelName);
        var user = Main.Sington().GetUserData();
        sb.AppendLine($"money: {user.money}  level: {user.nowlevel}  bus: {user.nowcar}");
        foreach (var t in Object.FindObjectsOfType<UnityEngine.UI.Text>())
            if (!string.IsNullOrEmpty(t.text)) sb.AppendLine($"text {t.name}: {t.text.Replace("\n", " / ")}");
        if (ExitGame.Exsit()) sb.AppendLine("dialog: " + ExitGame.GetInstance().name + " (Yes, No)");
        sb.AppendLine("visible: " + string.Join(", ", Object.FindObjectsOfType<UITween>().Where(u => u.isShow).Select(u => u.name)));
        var toggles = Object.FindObjectsOfType<UnityEngine.UI.Toggle>();
        if (toggles.Any()) sb.AppendLine("toggles: " + string.Join(", ", toggles.Select(t => t.name + (t.isOn ? " on" : " off"))));
        var off = Object.FindObjectsOfType<UnityEngine.UI.Button>().Where(b => !b.enabled);
        if (off.Any()) sb.AppendLine("buttons off: " + string.Join(", ", off.Select(b => b.name)));
        foreach (var bar in Object.FindObjectsOfType<ImageSlot>())
            sb.AppendLine($"bar {bar.name}: {bar.nowImage.fillAmount:F2} of {bar.fullImage.fillAmount:F2}");
        if (Garage.instanse != null && Garage.instanse.cars.Count > 0)
        {
            var shown = Garage.instanse.GetNowCar();
            sb.AppendLine($"shown bus: {shown.Key} level {shown.nowLevel} paint {shown.nowpaint.Key} wheel {shown.nowwheel.Key}{(shown.isunlcok ? "" : " (locked)")}");
        }
        var follow = Object.FindObjectOfType<SmoothFollow>();
        if (follow != null && follow.target != null)
        {
            // The view is the first entry whose three values all match the camera's. With no
            // match, the name prints empty.
            var view = follow.views.FirstOrDefault(v => v.distance == follow.distance && v.height == follow.height && v.isFirstPerson == follow.isFirstPerson);
            sb.AppendLine($"camera: view {view?.name} on {follow.target.root.name}/{follow.target.name}");
        }
        var playlist = DarkTonic.MasterAudio.MasterAudio.OnlyPlaylistController;
        sb.AppendLine($"playlist: {playlist.PlaylistName} ({playlist.PlaylistState})");
        // Only the last eight sounds are listed. With 5 sounds, Skip(Math.Max(0, -3)) skips none.
        sb.AppendLine("sounds: " + string.Join(", ", DarkTonic.MasterAudio.MasterAudio.SoundsPlayed.Skip(Math.Max(0, DarkTonic.MasterAudio.MasterAudio.SoundsPlayed.Count - 8))));
        var car = Vehicle;
        if (car != null) sb.AppendLine($"vehicle: {car.transform.position} yaw {car.transform.eulerAngles.y:F0} control {car.canControl}");
        foreach (var ai in Object.FindObjectsOfType<AICar>())
            sb.AppendLine($"car {ai.name}: {(ai.isGhost && ai.path != null ? ai.NowPosition() : ai.transform.position)} {(ai.isGhost ? "ghost" : ai.isRun ? "running" : "stopped")} on {ai.path?.name}");
        var belt = TransmissionControl.GetInstance();
        if (belt != null) sb.AppendLine($"conveyor: {(belt.inMoving ? "moving" : "stopped")}, goods sent {belt.objectIndex}/{belt.goodsCount}");
        sb.AppendLine($"time scale: {Time.timeScale}  exceptions: {Host.ExceptionCount}");
        return sb.ToString().TrimEnd();
    }
}
