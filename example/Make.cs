// The example's building blocks: plain placeholder objects (no art) for the scenes and prefabs.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helpers used through `using static Make`. Each one creates a new GameObject through Obj and
/// returns it or the component added to it.
/// </summary>
public static class Make
{
    /// <summary>
    /// SetParent is called with worldPositionStays false, and the position and yaw are then set as
    /// local values, so without a parent they are world values. Only yaw is set; there is no pitch
    /// or roll.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, float yaw = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        go.transform.localRotation = Quaternion.Euler(0, yaw, 0);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, float yaw = 0) where T : Component =>
        Obj(name, parent, x, y, z, yaw).AddComponent<T>();

    /// <summary>
    /// Only the center's y is offset. For example, size y 1 with centerY -0.5 spans y -1 to 0.
    /// </summary>
    public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false, float centerY = 0)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        box.center = new Vector3(0, centerY, 0);
        return box;
    }

    /// <summary>
    /// The text is empty by default, and Shell.Show lists only texts that are not empty.
    /// </summary>
    public static Text Text(string name, Transform parent, string value = "")
    {
        var text = Add<Text>(name, parent);
        text.text = value;
        return text;
    }

    /// <summary>A UI panel that UITween shows and hides by its name.</summary>
    public static GameObject Panel(string name, Transform parent, bool shown = false, bool active = true)
    {
        var go = Obj(name, parent);
        go.AddComponent<UITween>();
        // When not shown, the panel is scaled to zero but stays active unless active is false.
        if (!shown) go.transform.localScale = Vector3.zero;
        go.SetActive(active);
        return go;
    }

    /// <summary>A spline through local points, one child transform each.</summary>
    public static CurvySpline Spline(string name, Transform parent, params Vector3[] points)
    {
        // The points become children named CP0, CP1 and so on, in the order given, at those local
        // positions.
        var spline = Add<CurvySpline>(name, parent);
        for (int i = 0; i < points.Length; i++)
        {
            var p = points[i];
            Obj("CP" + i, spline.transform, p.x, p.y, p.z);
        }
        return spline;
    }

    public static DancePeople Person(string name, Transform parent, float x = 0, float z = 0, float yaw = 0)
    {
        var person = Obj(name, parent, x, 0, z, yaw);
        person.AddComponent<Animator>();
        return person.AddComponent<DancePeople>();
    }

    /// <summary>
    /// The material has only a name set.
    /// </summary>
    public static Material Material(string name) => new Material { name = name };
}
