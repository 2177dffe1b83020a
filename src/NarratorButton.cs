using UnityEngine;

/// <summary>
/// The narrator's on-screen button. Nothing here requests it hidden, so ClearHideRequests has no
/// pending request to drop and the narrator stays shown while it talks.
/// </summary>
public class NarratorButton : MonoBehaviour
{
    public void ClearHideRequests()
    {
    }
}
