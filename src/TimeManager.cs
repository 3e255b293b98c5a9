using UnityEngine;

/// <summary>
/// One place for the game's time scale: 0 pauses, 0.5 slows the end of a level, 1 is normal.
/// </summary>
public static class TimeManager
{
    public static float scale
    {
        get { return Time.timeScale; }
        set { Time.timeScale = value; }
    }
}
