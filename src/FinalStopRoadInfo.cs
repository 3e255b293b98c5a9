using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script is used to record which curves are use to path final stop road
/// </summary>
public class FinalStopRoadInfo : MonoBehaviour 
{
    /// <summary>
    /// Splines listed here are announced to observers at Start via the ReciviedGetOffPath
    /// notification.
    /// </summary>
    public List<CurvySpline> getOffTargetUnusedPath = new List<CurvySpline>();
	// Use this for initialization
	void Start () 
	{
        NotificationCenter.DefaultCenter.PostNotification(this, "ReciviedGetOffPath");
	}
}
