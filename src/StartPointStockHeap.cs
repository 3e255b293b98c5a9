using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The waiting crowd beside a stop: one start spline per passenger (the passenger stands at its
/// last point), the stand marker at the stop and the policeman who whistles for boarding.
/// </summary>
public class StartPointStockHeap : MonoBehaviour
{
    public List<CurvySpline> startPositionCurvySpline = new List<CurvySpline>();

    public StandInLine targetGetInStand;

    public DancePeople policeman;
}
