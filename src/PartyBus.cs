using UnityEngine;

/// <summary>
/// Per-bus settings read by the level: the camera distance of every view is multiplied by
/// inGameCameraDistanceScale, so a long bus keeps its framing.
/// </summary>
public class PartyBus : MonoBehaviour
{
    public float inGameCameraDistanceScale = 1;
}
