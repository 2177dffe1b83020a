/*
 * Scales a sparks sprite by an input amplitude that a damped spring keeps pulling back to zero,
 * and fades the sprite in or out with iTween. Callers push the amplitude up through
 * InputAmplitude. Below a threshold, a small ping-pong motion is blended in so the sparks never
 * sit completely still.
 */
using System.Collections;
using UnityEngine;

public class SoundRecordingMicrophoneSparks : MonoBehaviour
{
    private const float ALPHA_MAX = 1.0f;
    private const float ALPHA_MIN = 0.0f;

    private const float FADE_DURATION = 0.5f;
    /// <summary>
    /// Equals 2π as a float, so the undamped spring oscillates once per second.
    /// </summary>
    private const float SPRING_OSCILLATION_FREQUENCY = 6.2831855f;
    private const string SET_ALPHA_CALLBACK = "SetAlpha";

    [SerializeField]
    private BudgeSprite m_SparksVisual;

    [Range(0f, 1f)]
    [SerializeField]
    private float m_InputAmplitude;

    [Range(0f, 1f)]
    [SerializeField]
    private float m_AmbienceThreshold = 0.2f;

    [Range(0f, 1f)]
    [SerializeField]
    private float m_DampingRatio = 0.25f;

    private float m_InterpolationValue;

    public float InputAmplitude
    {
        set { m_InputAmplitude = value; }
    }

    private void Awake()
    {
        // The sparks start invisible until Show fades them in.
        m_SparksVisual.Alpha = ALPHA_MIN;
    }

    private void OnDestroy()
    {
        if (m_SparksVisual != null)
        {
            iTween.Stop(m_SparksVisual.gameObject);
        }
    }

    private void Update()
    {
        UpdateSparksScale();
    }

    [ContextMenu("Hide")]
    public void Hide()
    {
        SetVisible(false);
    }

    [ContextMenu("Show")]
    public void Show()
    {
        SetVisible(true);
    }

    /// <summary>
    /// Implicit-Euler damped spring: value is the position and velocity the velocity, and it
    /// stays stable at large time steps.
    /// </summary>
    private void NumericSpring(ref float value, ref float velocity, float targetValue, float dampingRatio, float oscillationFrequency, float timeStep)
    {
        // Solves the two implicit update equations together, dividing by their shared determinant.
        // Example: dt 0.0167, damping 0.25, value 1, velocity 0, target 0 give dampingTerm ≈
        // 1.052, stepStiffness ≈ 0.659 and inverse ≈ 0.941, so value ≈ 0.990 and velocity ≈
        // -0.620.
        float dampingTerm = 1f + 2f * timeStep * dampingRatio * oscillationFrequency;
        float stepStiffness = timeStep * (oscillationFrequency * oscillationFrequency);
        float stepSquaredStiffness = timeStep * stepStiffness;
        float inverseDeterminant = 1f / (dampingTerm + stepSquaredStiffness);
        float valueDeterminant = dampingTerm * value + timeStep * velocity + stepSquaredStiffness * targetValue;
        float velocityDeterminant = velocity + stepStiffness * (targetValue - value);

        value = valueDeterminant * inverseDeterminant;
        velocity = velocityDeterminant * inverseDeterminant;
    }

    private void SetAlpha(float value)
    {
        if (m_SparksVisual != null)
        {
            m_SparksVisual.Alpha = value;
        }
    }

    private void SetVisible(bool isVisible)
    {
        if (m_SparksVisual == null)
        {
            return;
        }

        Hashtable args = new Hashtable();
        // The fade starts from the current alpha, so a fade that interrupts another one continues
        // from where it was.
        args.Add("from", m_SparksVisual.Alpha);
        args.Add("to", isVisible ? ALPHA_MAX : ALPHA_MIN);
        args.Add("time", FADE_DURATION);
        args.Add("easetype", iTween.EaseType.easeInOutSine);
        // iTween calls SetAlpha by name on this GameObject with each interpolated value.
        args.Add("onupdate", SET_ALPHA_CALLBACK);
        args.Add("onupdatetarget", gameObject);

        // Stops the running fade, so the two fades never fight over alpha.
        iTween.Stop(m_SparksVisual.gameObject);
        iTween.ValueTo(m_SparksVisual.gameObject, args);
    }

    private void UpdateSparksScale()
    {
        if (m_SparksVisual == null)
        {
            return;
        }

        if (m_InputAmplitude < m_AmbienceThreshold)
        {
            // Swings between 0 and the threshold: with 0.2 it goes up and back down every 0.4 s,
            // and the amplitude moves halfway toward it each frame.
            float pingPongAmbienceValue = Mathf.PingPong(Time.time, m_AmbienceThreshold);
            m_InputAmplitude = Mathf.Lerp(m_InputAmplitude, pingPongAmbienceValue, 0.5f);
        }

        // With a target of 0, the amplitude decays back after each push, and m_InterpolationValue
        // carries the spring's velocity between frames.
        NumericSpring(ref m_InputAmplitude, ref m_InterpolationValue, 0f, m_DampingRatio, SPRING_OSCILLATION_FREQUENCY, Time.deltaTime);
        // Scale is 1 plus the amplitude, so an amplitude of 0.5 gives 1.5.
        m_SparksVisual.transform.localScale = Vector3.one + (Vector3.one * m_InputAmplitude);
    }
}
