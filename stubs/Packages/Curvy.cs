// Small working replacement of the Curvy spline package: only the members this game calls.
// A spline is the polyline through its child transforms (its control points, in sibling order),
// with positions read afresh on each call; TF is the distance along it divided by its Length.
using System.Collections.Generic;
using UnityEngine;

public enum CurvyClamping
{
    Clamp,
    Loop
}

// Marks a child transform of a CurvySpline as a control point.
public class CurvySplineSegment : MonoBehaviour
{
    public Transform Transform => transform;
}

public class CurvySpline : MonoBehaviour
{
    readonly List<CurvySplineSegment> points = new List<CurvySplineSegment>();

    // The children, re-read on each call; a child without a CurvySplineSegment gets one.
    public IList<CurvySplineSegment> ControlPoints
    {
        get
        {
            points.Clear();
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                var segment = child.GetComponent<CurvySplineSegment>();
                if (segment == null)
                    segment = child.gameObject.AddComponent<CurvySplineSegment>();
                points.Add(segment);
            }
            return points;
        }
    }

    public int ControlPointCount => ControlPoints.Count;

    public CurvySplineSegment LastVisibleControlPoint
    {
        get
        {
            var list = ControlPoints;
            return list.Count > 0 ? list[list.Count - 1] : null;
        }
    }

    public bool IsInitialized => ControlPointCount > 1;

    public float Length => PathLength(Positions());

    public void RefreshImmediately(bool controlPoints, bool segments, bool skipIfInitialized)
    {
        _ = ControlPoints;
    }

    public float TFToDistance(float tf)
    {
        return Mathf.Clamp01(tf) * Length;
    }

    public float DistanceToTF(float distance)
    {
        float length = Length;
        return length > 0 ? Mathf.Clamp01(distance / length) : 0;
    }

    // Moves tf by fDistance in TF units along dir and returns the position there.
    public Vector3 MoveFast(ref float tf, ref int direction, float fDistance, CurvyClamping clamping)
    {
        tf = Clamp(tf + fDistance * direction, clamping);
        return Interpolate(tf);
    }

    // Moves tf by distance in world units along dir and returns the position there.
    public Vector3 MoveBy(ref float tf, ref int direction, float distance, CurvyClamping clamping)
    {
        float length = Length;
        return MoveFast(ref tf, ref direction, length > 0 ? distance / length : 0, clamping);
    }

    public Vector3 MoveByLengthFast(ref float tf, ref int direction, float distance, CurvyClamping clamping)
    {
        return MoveBy(ref tf, ref direction, distance, clamping);
    }

    // The rotation looking along the polyline at tf.
    public Quaternion GetOrientationFast(float tf)
    {
        var positions = Positions();
        int segment;
        float fraction;
        if (!Locate(positions, tf, out segment, out fraction))
            return Quaternion.identity;
        return Quaternion.LookRotation(positions[segment + 1] - positions[segment], Vector3.up);
    }

    Vector3 Interpolate(float tf)
    {
        var positions = Positions();
        if (positions.Count == 0)
            return transform.position;
        int segment;
        float fraction;
        if (!Locate(positions, tf, out segment, out fraction))
            return positions[0];
        return Vector3.Lerp(positions[segment], positions[segment + 1], fraction);
    }

    List<Vector3> Positions()
    {
        var result = new List<Vector3>();
        foreach (var point in ControlPoints)
            result.Add(point.transform.position);
        return result;
    }

    // Finds the segment (of non-zero length) holding tf and the fraction within it.
    static bool Locate(List<Vector3> positions, float tf, out int segment, out float fraction)
    {
        segment = -1;
        fraction = 0;
        float length = PathLength(positions);
        if (length <= 0)
            return false;
        float rest = Mathf.Clamp01(tf) * length;
        for (int i = 0; i + 1 < positions.Count; i++)
        {
            float d = Vector3.Distance(positions[i], positions[i + 1]);
            if (d <= 0)
                continue;
            segment = i;
            fraction = Mathf.Clamp01(rest / d);
            if (rest <= d)
                break;
            rest -= d;
        }
        return true;
    }

    static float PathLength(List<Vector3> positions)
    {
        float length = 0;
        for (int i = 1; i < positions.Count; i++)
            length += Vector3.Distance(positions[i - 1], positions[i]);
        return length;
    }

    static float Clamp(float tf, CurvyClamping clamping) =>
        clamping == CurvyClamping.Loop ? tf - Mathf.Floor(tf) : Mathf.Clamp01(tf);
}
