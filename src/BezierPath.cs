using UnityEngine;

/// <summary>
/// A Bezier curve through local control points (the first and last are its ends). Points along it
/// are found by ratio of arc length, from samples made by PreCalculatePoints, so a constant ratio
/// speed is a constant speed along the path.
/// </summary>
public class BezierPath : MonoBehaviour
{
    private const int SAMPLE_COUNT = 100;

    /// <summary>
    /// Control points, in this object's local space.
    /// </summary>
    public Vector3[] m_ControlPoints = new Vector3[0];

    private Vector3[] m_Samples = null;
    private float[] m_Distances = null;

    /// <summary>
    /// The arc length in world units.
    /// </summary>
    public float Length
    {
        get
        {
            if (m_Samples == null)
            {
                PreCalculatePoints();
            }
            return m_Distances[SAMPLE_COUNT];
        }
    }

    /// <summary>
    /// Samples the curve in world space, e.g. after the path moved.
    /// </summary>
    public void PreCalculatePoints()
    {
        m_Samples = new Vector3[SAMPLE_COUNT + 1];
        m_Distances = new float[SAMPLE_COUNT + 1];
        for (int i = 0; i <= SAMPLE_COUNT; i++)
        {
            m_Samples[i] = transform.TransformPoint(GetCurvePoint((float)i / SAMPLE_COUNT));
            m_Distances[i] = i == 0 ? 0f : m_Distances[i - 1] + Vector3.Distance(m_Samples[i - 1], m_Samples[i]);
        }
    }

    /// <summary>
    /// The world point at that ratio of the length, from 0 (start) to 1 (end); ratios outside are
    /// clamped.
    /// </summary>
    public Vector3 GetPointOnPath(float ratio, Space space = Space.World)
    {
        float distance = Mathf.Clamp01(ratio) * Length;
        int i = 1;
        while (i < SAMPLE_COUNT && m_Distances[i] < distance)
        {
            i++;
        }
        float segment = m_Distances[i] - m_Distances[i - 1];
        float t = segment > 0f ? (distance - m_Distances[i - 1]) / segment : 0f;
        return Vector3.Lerp(m_Samples[i - 1], m_Samples[i], t);
    }

    /// <summary>
    /// De Casteljau's construction over all control points.
    /// </summary>
    private Vector3 GetCurvePoint(float t)
    {
        if (m_ControlPoints.Length == 0)
        {
            return Vector3.zero;
        }
        Vector3[] points = (Vector3[])m_ControlPoints.Clone();
        for (int count = points.Length - 1; count > 0; count--)
        {
            for (int i = 0; i < count; i++)
            {
                points[i] = Vector3.Lerp(points[i], points[i + 1], t);
            }
        }
        return points[0];
    }
}
