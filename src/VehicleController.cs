using UnityEngine;

/// <summary>
/// A vehicle the player can get on; isCanUse is true while it is ridden.
/// </summary>
public class VehicleController : MonoBehaviour
{
	public bool isCanUse;
}
