using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The queue at a stop. Each spline of positionCurvySpline leads to one place in the line; the
/// component stays enabled until the stop is done and the stand is hidden.
/// </summary>
public class StandInLine : MonoBehaviour
{
    public List<CurvySpline> positionCurvySpline = new List<CurvySpline>();

    /// <summary>
    /// Rebuilds the queue splines.
    /// </summary>
    public void FillTargetPosition()
    {
        for (int i = 0; i < positionCurvySpline.Count; i++)
        {
            positionCurvySpline[i].RefreshImmediately(true, true, false);
        }
    }

    /// <summary>
    /// Hides the stand; the disabled component marks the stop's queue as finished.
    /// </summary>
    public void HideSwat()
    {
        gameObject.SetActive(false);
        enabled = false;
    }
}
