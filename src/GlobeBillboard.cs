using UnityEngine;

/// <summary>
/// This is an asset that is part of the globe controller.  It is what houses the AnimalMarkers, and
/// is more or less just a placeholder for everything (hint, drawing path, etc).
///
/// It also keeps the billboard facing the camera, with its labels aligned to the same 'north'.
/// </summary>
[ExecuteInEditMode]
public class GlobeBillboard : MonoBehaviour
{
    #region Constants
    /// <summary>
    /// Pads the hint's length; e.g. 0.5 s per pulse and 3 pulses give 0.5 × 3 × 1.5 = 2.25 s.
    /// </summary>
    private const    float HINT_DURATION_MULTIPLIER = 1.5f;
    #endregion

    #region Inspector members
    [SerializeField] PulseHint m_Hint = null;
    [SerializeField] private BezierPath m_Path = null;
    #endregion

    #region Properties
    /// <summary> Retrieves the hint that is attacked, if any. </summary>
    public PulseHint Hint
    {
        get
        {
            return m_Hint;
        }
    }

    /// <summary> Retrieves the duration for how long the hint will last for. </summary>
    public float HintDuration
    {
        get
        {
            return (m_Hint != null ? m_Hint.m_PulseDuration * m_Hint.m_NbPulse * HINT_DURATION_MULTIPLIER : 0.0f);
        }
    }

    /// <summary> Retrieves the drawing path on the billboard. </summary>
    public BezierPath DrawingPath
    {
        get
        {
            return m_Path;
        }
    }
    #endregion

    #region MonoBehaviour methods
    /// <summary>
    /// Updates the rotation to where it will face the camera all the time.
    /// </summary>
    private void Update()
    {
        // Runs in edit mode too, so it skips quietly when there is no camera manager or camera.
        if (GlobeCameraManager.IsInstanceNull || GlobeCameraManager.Instance.GlobeCamera == null)
        {
            return;
        }

        // Get relative position of camera (in local sphere axis).
        Vector3 towardsCameraVector = (GlobeCameraManager.Instance.GlobeCamera.transform.position - transform.position).normalized;

        // Fix billboard rotation to look through center of globe. center of camera transform is treated as a relative position vector.
        transform.forward = -towardsCameraVector;

        ////////////////////////////////////////////////////////////////////////////////////
        // Extra code to update z rotation of billboard quads so they all 'align' labels to the same 'north'

        Vector3 forwardVector = transform.position.normalized;
        // forwardVector and upVector are both already normalized
        float dot = Mathf.Abs(Vector3.Dot(-Vector3.forward, forwardVector));

        // only rotate z between poles (ease in ease out rotation which is smaller up and bigger down)
        // consider poles 0.45 (0.707 means 45 degrees), .75 might be 60degrees, I think .9 is 89.5 degrees
        dot = Mathf.Clamp01((1.0f - dot) / 0.45f);

        // mirror the lower hemisphere onto the upper one
        if (forwardVector.y < 0)
        {
            // Uses a Vector2, so z becomes 0; only x and y feed Atan2 below.
            forwardVector = new Vector2(forwardVector.x, -forwardVector.y);
        }

        // Subtracting π/2 makes a position straight up give zero roll, and the weight scales the
        // roll.
        float angleRad = (Mathf.Atan2(forwardVector.y, forwardVector.x) - Mathf.PI / 2f) * dot;
        float angleDeg = angleRad * Mathf.Rad2Deg;

        // set z rotation (up and down will still show overlap, but they rotate the same)
        Vector3 rotation = transform.eulerAngles;
        rotation.z = angleDeg;
        transform.eulerAngles = rotation;
        ////////////////////////////////////////////////////////////////////////////////////
    }
    #endregion

    #region Hint methods
    public void PlayHint(bool looping = false)
    {
        if (m_Hint != null)
        {
            m_Hint.StartPulsing(true, false, looping);
        }
    }

    public void StopHint()
    {
        if (m_Hint != null)
        {
            m_Hint.StopPulsing(false, false, null);
        }
    }
    #endregion
}
