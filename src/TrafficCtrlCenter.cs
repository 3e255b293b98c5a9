using UnityEngine;

/// <summary>
/// Keeps traffic cheap: a car farther than ghostDistance from the player turns into a ghost that
/// only counts its distance along the roads, and comes back where its ghost has got to once that
/// point is near the player again.
/// </summary>
public class TrafficCtrlCenter : MonoBehaviour
{
    public Transform playerTarget;

    public float ghostDistance = 150;

    void Update()
    {
        AICar[] cars = FindObjectsOfType<AICar>();
        for (int i = 0; i < cars.Length; i++)
        {
            AICar car = cars[i];
            if (car.isGhost)
            {
                car.GhostMove();
                if (GroundDistance(car.NowPosition()) <= ghostDistance)
                {
                    car.SetGhost(false);
                }
            }
            else if (GroundDistance(car.transform.position) > ghostDistance)
            {
                car.SetGhost(true);
            }
        }
    }

    float GroundDistance(Vector3 position)
    {
        Vector3 distance = position - playerTarget.position;
        distance.y = 0;
        return distance.magnitude;
    }
}
