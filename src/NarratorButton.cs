using UnityEngine;

/// <summary>
/// The narrator's on-screen button. Hide requests hide it after a delay; ClearHideRequests drops the
/// pending ones, so the narrator stays shown while it talks.
/// </summary>
public class NarratorButton : MonoBehaviour
{
    // When the pending hide request is due; negative when there is none.
    private float m_HideTime = -1.0f;

    public void RequestHide(float delay)
    {
        m_HideTime = Time.time + delay;
    }

    public void ClearHideRequests()
    {
        m_HideTime = -1.0f;
    }

    private void Update()
    {
        if (m_HideTime >= 0.0f && Time.time >= m_HideTime)
        {
            m_HideTime = -1.0f;
            gameObject.SetActive(false);
        }
    }
}
