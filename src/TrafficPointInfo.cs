using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the last control point of a road spline and names the roads a car may take next.
/// </summary>
public class TrafficPointInfo : MonoBehaviour
{
    public List<CurvySpline> nextPaths = new List<CurvySpline>();

    /// <summary>
    /// One of the following roads at random; null when none is set, which leaves the car without
    /// a road.
    /// </summary>
    public CurvySpline GetNextPath()
    {
        if (nextPaths.Count == 0)
        {
            return null;
        }

        return nextPaths[Random.Range(0, nextPaths.Count)];
    }
}
