using UnityEngine;

/// <summary>
/// Minimap marker of a vehicle; the level enables it while the camera follows that vehicle.
/// </summary>
public class MiniMapPoint : MonoBehaviour
{
}
