using UnityEngine;

/// <summary>
/// A simple script that shifts the background colors through an asset on a material.
/// </summary>
public class BackgroundButton : MonoBehaviour
{
    #region Constants
    private const string COLOR_RAMP_INDEX_PROPERTY_NAME = "_HueValue";
    #endregion

    #region Inspector members
    [SerializeField] private Renderer m_Renderer = null;
    #endregion

    #region Private members
    private float m_ColorRampHueValue = 0.0f;
    #endregion

    #region Inspector members
    /// <summary>
    /// Hue units per second, since Update multiplies by deltaTime; 0.05 cycles the full ramp every
    /// 20 seconds.
    /// </summary>
    [SerializeField, Range(0.00f, 0.1f)]
    private float m_HueStepOnUpdate = 0.05f;
    #endregion

    #region MonoBehaviour methods
    /// <summary>
    /// Unity's update method.
    /// </summary>
    private void Update()
    {
        ShiftBackgroundColor(m_HueStepOnUpdate * Time.deltaTime);
    }
    #endregion

    #region Changing colors
    /// <summary>
    /// Sets the shader to the specified value.
    /// </summary>
    /// <param name="value">Value.</param>
    private void SetShaderHueValue(float value)
    {
        if (m_Renderer == null)
        {
            Debug.LogWarning("m_Renderer is null.", gameObject);
            return;
        }
        m_Renderer.material.SetFloat(COLOR_RAMP_INDEX_PROPERTY_NAME, Mathf.Clamp01(value));
    }

    /// <summary>
    /// Shifts the shader hue value.
    /// </summary>
    /// <param name="amount">The amount to shift by (in the range of 0.00 to 1.00).</param>
    private void ShiftBackgroundColor(float amount)
    {
        // Repeat wraps the hue into [0,1), so the colors loop instead of stopping at the end of
        // the ramp.
        m_ColorRampHueValue = Mathf.Repeat(m_ColorRampHueValue + amount, 1.0f);
        SetShaderHueValue(m_ColorRampHueValue);
    }
    #endregion
}
