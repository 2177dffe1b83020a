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
    private bool m_IgnorePause;
    private bool m_IsLooping;
    private bool m_IsStopping;
    private Action m_OnStopped;
    private float m_Time;

    /// <summary>
    /// With relativeScale the min and max scales multiply the current scale, otherwise they are the
    /// scale itself. Unless ignorePause is set, the pulse holds while the game is paused.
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
        m_IgnorePause = ignorePause;
        m_IsLooping = loop;
        m_IsStopping = false;
        m_OnStopped = null;
    }

    /// <summary>
    /// Stops at once, or with finishPulse after the current pulse; then the start scale is put
    /// back, unless keepScale, and onDone runs.
    /// </summary>
    public void StopPulsing(bool finishPulse = false, bool keepScale = false, Action onDone = null)
    {
        if (!m_IsPulsing)
        {
            if (onDone != null)
            {
                onDone();
            }
            return;
        }
        m_OnStopped = onDone;
        if (finishPulse && m_Time < m_PulseDuration * m_NbPulse)
        {
            m_IsStopping = true;
            return;
        }
        EndPulsing(keepScale);
    }

    private void EndPulsing(bool keepScale)
    {
        m_IsPulsing = false;
        if (!keepScale)
        {
            transform.localScale = m_StartScale;
        }
        Action onStopped = m_OnStopped;
        m_OnStopped = null;
        if (onStopped != null)
        {
            onStopped();
        }
    }

    private void Update()
    {
        if (!m_IsPulsing || (!m_IgnorePause && PauseManager.Instance.IsPaused))
        {
            return;
        }
        m_Time += Time.deltaTime;

        float loopDuration = m_PulseDuration * m_NbPulse;
        if (m_Time >= loopDuration)
        {
            if (m_IsStopping || !m_IsLooping)
            {
                EndPulsing(false);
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
