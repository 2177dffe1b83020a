/*
 * Fades four groups of background renderers and swings a sun pivot as a single day-to-night ratio
 * moves from 0 to 1. Awake puts the scene in its day state. Each write to DayToNightRatio
 * recomputes every group's alpha and the sun angle from that value alone, so nothing carries over
 * between calls.
 */
using UnityEngine;

public class FeedingMinigameBackground : MonoBehaviour
{
    [SerializeField]
    private Renderer[] m_DayToNightRenderers;
    [SerializeField]
    private Renderer[] m_DayRenderers;
    [SerializeField]
    private Renderer[] m_DayToDuskRenderers;
    [SerializeField]
    private Renderer[] m_DuskToNightRenderers;
    [SerializeField]
    private Transform m_SunPivot;
    [SerializeField]
    private float m_InitialAngle;
    [SerializeField]
    private float m_FinalAngle;

    public float DayToNightRatio { set { SetRatio(value); } }

    private void Awake ()
    {
        Reset();
    }

    private void Reset ()
    {
        foreach (Renderer rend in m_DayToNightRenderers)
        {
            SetAlpha(rend, 0f);
        }

        foreach (Renderer rend in m_DayRenderers)
        {
            SetAlpha(rend, 1f);
        }

        foreach (Renderer rend in m_DayToDuskRenderers)
        {
            SetAlpha(rend, 0f);
        }

        foreach (Renderer rend in m_DuskToNightRenderers)
        {
            SetAlpha(rend, 0f);
        }

        m_SunPivot.rotation = Quaternion.identity;
    }
    
    private void SetSunPosition (float value)
    {
        if (m_SunPivot == null)
        {
            Debug.LogError("Sun pivot Transform is null.", gameObject);
            return;
        }

        // The axis is the pivot's own forward. Reset leaves the pivot at identity, and a turn
        // about that axis does not move it, so start and end stay fixed from call to call.
        Quaternion start = Quaternion.AngleAxis(m_InitialAngle, m_SunPivot.forward);
        Quaternion end = Quaternion.AngleAxis(m_FinalAngle, m_SunPivot.forward);
        m_SunPivot.rotation = Quaternion.Slerp(start, end, value);
    }

    /// <summary>
    /// Alphas are piecewise linear in value. At 0.25 the day group is 0.5, dusk 0.5 and
    /// dusk-to-night 0. At 0.5 day is 0 and dusk is 1. At 0.75 dusk and dusk-to-night are both 0.5.
    /// At 1 dusk is 0 and dusk-to-night is 1. The day-to-night group follows value directly.
    /// </summary>
    private void SetRatio (float value)
    {
        foreach (Renderer rend in m_DayToNightRenderers)
        {
            SetAlpha(rend, value);
        }

        foreach (Renderer rend in m_DayRenderers)
        {
            SetAlpha(rend, 1f - Mathf.Min(1f, value * 2f));
        }

        foreach (Renderer rend in m_DayToDuskRenderers)
        {
            SetAlpha(rend, Mathf.Min(2f - (value * 2f), value * 2f));
        }

        foreach (Renderer rend in m_DuskToNightRenderers)
        {
            SetAlpha(rend, Mathf.Max(0f, (value - 0.5f) * 2f));
        }

        SetSunPosition(value);
    }
    
    private void SetAlpha (Renderer renderer, float alpha)
    {
        Color color = renderer.material.color;
        color.a = alpha;
        renderer.material.color = color;
    }
}
