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
        if (playerTarget == null)
        {
            return;
        }

        AICar[] cars = FindObjectsOfType<AICar>();
        for (int i = 0; i < cars.Length; i++)
        {
            AICar car = cars[i];
            // A car with no road waits; one that has not started on its road yet (Start sets
            // totleDistance) is left alone until it has.
            if (car.path == null || car.totleDistance <= 0)
            {
                continue;
            }

            if (car.isGhost)
            {
                car.GhostMove();
                // A ghost left without a road at a road's end stays a ghost and waits.
                if (car.path != null && GroundDistance(car.NowPosition()) <= ghostDistance)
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
