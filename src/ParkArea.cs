using UnityEngine;

/// <summary>
/// Parking zone of a stop or of the final point (a trigger collider on the same object). Once the
/// bus's "ParkCube" has stayed inside for parkTime without a break, ParkOK is sent to this object
/// with the bus, once.
/// </summary>
public class ParkArea : MonoBehaviour
{
    public float parkTime = 1;

    [HideInInspector]
    public float stayTime;

    public bool isParked;

    void OnTriggerStay(Collider other)
    {
        if (isParked || !IsParkCube(other))
        {
            return;
        }

        // Trigger stay runs on the physics step, as in StopCube.
        stayTime += Time.fixedDeltaTime;
        if (stayTime >= parkTime)
        {
            isParked = true;
            // The ParkCube's rigidbody is the bus itself, which carries BusRoadInfo.
            gameObject.SendMessage("ParkOK", other.attachedRigidbody.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (IsParkCube(other))
        {
            // Leaving the zone starts the count again.
            stayTime = 0;
        }
    }

    bool IsParkCube(Collider other)
    {
        return other.gameObject.name == "ParkCube" && other.attachedRigidbody != null;
    }
}
