using UnityEngine;

/// <summary>
/// Pulses its transform's scale: each pulse grows the base scale by m_PulseAmount and back over
/// m_PulseDuration, with m_DelayBetweenPulses between pulses, until stopped.
/// </summary>
public class PulseObject : MonoBehaviour
{
    public float m_PulseDuration = 0.5f;
    public float m_PulseAmount = 0.1f;
    public float m_DelayBetweenPulses = 0.5f;

    private Vector3 m_BaseScale;
    private bool m_IsPulsing;
    // Time into the current cycle (a pulse and the delay after it).
    private float m_Time;

    private void Awake()
    {
        InitScale();
    }

    /// <summary>
    /// Takes the current scale as the base the pulses start from and return to.
    /// </summary>
    public void InitScale()
    {
        m_BaseScale = transform.localScale;
    }

    public void StartPulse(float delay)
    {
        m_IsPulsing = true;
        m_Time = 0.0f;
    }

    /// <summary>
    /// Stops at once and puts the base scale back.
    /// </summary>
    public void StopPulse(bool finishCurrentPulse)
    {
        if (m_IsPulsing)
        {
            transform.localScale = m_BaseScale;
        }
        m_IsPulsing = false;
    }

    private void Update()
    {
        if (!m_IsPulsing)
        {
            return;
        }
        m_Time += Time.deltaTime;
        if (m_Time >= m_PulseDuration + m_DelayBetweenPulses)
        {
            m_Time -= m_PulseDuration + m_DelayBetweenPulses;
        }
        float pulse = m_Time < m_PulseDuration ? Mathf.Sin(Mathf.PI * m_Time / m_PulseDuration) : 0.0f;
        transform.localScale = m_BaseScale * (1.0f + m_PulseAmount * pulse);
    }
}
