using UnityEngine;

/// <summary>
/// A countdown ticked by its owner's Update. It only completes inside Update: once TimeSpent
/// reaches StartTime, the timer stops (so m_OnDone may restart it) and then calls m_OnDone;
/// otherwise it calls m_OnUpdate.
/// </summary>
public class Timer
{
    public delegate void OnDone();
    public delegate void OnUpdate();

    public OnDone m_OnDone = null;
    public OnUpdate m_OnUpdate = null;

    private float m_StartTime;
    private float m_TimeSpent = 0f;
    private bool m_IsStarted = false;
    private bool m_IsPaused = false;

    /// <summary>
    /// Stores the duration; the timer does not run until started.
    /// </summary>
    public Timer(float startTime)
    {
        m_StartTime = startTime;
    }

    /// <summary>
    /// The duration in seconds.
    /// </summary>
    public float StartTime
    {
        get { return m_StartTime; }
        set { m_StartTime = value; }
    }

    public float TimeSpent
    {
        get { return m_TimeSpent; }
    }

    /// <summary>
    /// TimeSpent over StartTime, from 0 to 1 (1 for a zero duration).
    /// </summary>
    public float Ratio
    {
        get { return m_StartTime > 0f ? m_TimeSpent / m_StartTime : 1f; }
    }

    public bool IsStarted
    {
        get { return m_IsStarted; }
    }

    /// <summary>
    /// When set, the timer does not advance while PauseManager.Instance.IsPaused.
    /// </summary>
    public bool IsHandlingPauseManager { get; set; }

    public void Start()
    {
        m_TimeSpent = 0f;
        m_IsPaused = false;
        m_IsStarted = true;
    }

    public void Start(float startTime)
    {
        m_StartTime = startTime;
        Start();
    }

    public void Restart()
    {
        Start();
    }

    /// <summary>
    /// Stops without calling m_OnDone.
    /// </summary>
    public void Stop()
    {
        m_IsStarted = false;
        m_IsPaused = false;
    }

    public void Pause()
    {
        m_IsPaused = true;
    }

    /// <summary>
    /// Continues from TimeSpent; a timer that was never started starts running too.
    /// </summary>
    public void Resume()
    {
        m_IsPaused = false;
        m_IsStarted = true;
    }

    public void Update()
    {
        if (!m_IsStarted || m_IsPaused || (IsHandlingPauseManager && PauseManager.Instance.IsPaused))
        {
            return;
        }

        m_TimeSpent += Time.deltaTime;

        if (m_TimeSpent >= m_StartTime)
        {
            m_TimeSpent = m_StartTime;
            m_IsStarted = false;
            if (m_OnDone != null)
            {
                m_OnDone();
            }
        }
        else if (m_OnUpdate != null)
        {
            m_OnUpdate();
        }
    }
}
