using UnityEngine;

/// <summary>
/// Root script of a level prefab: the road builder plus the bus's start point and the drop-off
/// point. Level prefabs are built by hand, so autoCreat is left off on them.
/// </summary>
public class LevelCreator : RoadMapCreator
{
    public GameObject startPoint;

    public GameObject finalPoint;
}
