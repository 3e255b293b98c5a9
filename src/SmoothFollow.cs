using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Camera that follows target from behind and above. views holds the named views the level
/// switches between; the current view's distance is multiplied by distanceScale.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public Transform target;

    public float distance = 10;

    public float height = 5;

    public float distanceScale = 1;

    public bool isFirstPerson;

    public List<SmoothFollowData> views = new List<SmoothFollowData>();

    /// <summary>
    /// Switches to the named view and resets distanceScale to 1; false when there is no such view.
    /// </summary>
    public bool ChangeCameraByName(string viewName)
    {
        SmoothFollowData view = ReturnCamera(viewName);
        if (view == null)
        {
            return false;
        }

        distance = view.distance;
        height = view.height;
        isFirstPerson = view.isFirstPerson;
        distanceScale = 1;
        return true;
    }

    /// <summary>
    /// The view of that name, or null.
    /// </summary>
    public SmoothFollowData ReturnCamera(string viewName)
    {
        for (int i = 0; i < views.Count; i++)
        {
            if (views[i] != null && views[i].name == viewName)
            {
                return views[i];
            }
        }

        return null;
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        if (isFirstPerson)
        {
            // Seated in the target, looking where it looks.
            transform.position = target.position + target.up * height;
            transform.rotation = target.rotation;
            return;
        }

        // Behind the target on the ground plane, so the view does not pitch or roll with it.
        Quaternion yaw = Quaternion.Euler(0, target.eulerAngles.y, 0);
        Vector3 position = target.position - yaw * Vector3.forward * (distance * distanceScale);
        position.y = target.position.y + height;
        transform.position = position;
        transform.LookAt(target);
    }
}

/// <summary>
/// One named camera view of SmoothFollow.
/// </summary>
[Serializable]
public class SmoothFollowData
{
    public string name;

    public float distance;

    public float height;

    public bool isFirstPerson;
}
