using System;
using UnityEngine;

/// <summary>
/// Draws attention by pulsing its transform's scale: a loop is m_NbPulse pulses of m_PulseDuration,
/// each going from m_MinScale to m_MaxScale and back; when looping, the next loop follows after
/// m_DelayBetweenLoop. The scale it had when pulsing started is put back when it stops.
/// </summary>
public class PulseHint : MonoBehaviour
{
    public float m_MaxScale = 1.2f;
    public float m_MinScale = 1.0f;
    public int m_NbPulse = 2;
    public float m_PulseDuration = 0.5f;
    public float m_DelayBetweenLoop = 1.0f;

    private Vector3 m_StartScale;
    private bool m_IsPulsing;
    private bool m_IsRelative;
    private bool m_IsLooping;
    private float m_Time;

    /// <summary>
    /// With relativeScale the min and max scales multiply the current scale, otherwise they are the
    /// scale itself. The pulse holds while the game is paused.
    /// </summary>
    public void StartPulsing(bool relativeScale = true, bool ignorePause = false, bool loop = true)
    {
        // A call while pulsing goes on with the current pulse rather than restarting it.
        if (!m_IsPulsing)
        {
            m_StartScale = transform.localScale;
            m_Time = 0.0f;
        }
        m_IsPulsing = true;
        m_IsRelative = relativeScale;
        m_IsLooping = loop;
    }

    /// <summary>
    /// Stops at once and puts the start scale back.
    /// </summary>
    public void StopPulsing(bool finishPulse = false, bool keepScale = false, Action onDone = null)
    {
        if (m_IsPulsing)
        {
            EndPulsing();
        }
    }

    private void EndPulsing()
    {
        m_IsPulsing = false;
        transform.localScale = m_StartScale;
    }

    private void Update()
    {
        if (!m_IsPulsing || PauseManager.Instance.IsPaused)
        {
            return;
        }
        m_Time += Time.deltaTime;

        float loopDuration = m_PulseDuration * m_NbPulse;
        if (m_Time >= loopDuration)
        {
            if (!m_IsLooping)
            {
                EndPulsing();
                return;
            }
            if (m_Time < loopDuration + m_DelayBetweenLoop)
            {
                SetScale(m_MinScale);
                return;
            }
            m_Time -= loopDuration + m_DelayBetweenLoop;
        }
        float pulse = Mathf.Sin(Mathf.PI * (m_Time % m_PulseDuration) / m_PulseDuration);
        SetScale(Mathf.Lerp(m_MinScale, m_MaxScale, pulse));
    }

    private void SetScale(float scale)
    {
        transform.localScale = m_IsRelative ? m_StartScale * scale : Vector3.one * scale;
    }
}
