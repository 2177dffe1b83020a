using UnityEngine;

/// <summary>
/// Holds the game's pause flag. Timers with IsHandlingPauseManager, and the components that check
/// IsPaused, stand still while it is set.
/// </summary>
public class PauseManager : MonoBehaviour
{
    private static PauseManager m_Instance = null;

    /// <summary>
    /// Lazily creates a host object; AddComponent runs Awake, which sets m_Instance.
    /// </summary>
    public static PauseManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                new GameObject("PauseManager").AddComponent<PauseManager>();
            }
            return m_Instance;
        }
    }

    public bool IsPaused { get; set; }

    protected void Awake()
    {
        m_Instance = this;
    }
}
