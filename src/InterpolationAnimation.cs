using UnityEngine;

/// <summary>
/// Eases an object's position, euler angles and scale to target values over a time, then calls
/// back with the object. Created on the target by InterpolateObject; runs once StartAnimation is
/// called, and removes itself when done.
/// </summary>
public class InterpolationAnimation : MonoBehaviour
{
    public enum EaseInOutType
    {
        Quad
    }

    public delegate void OnComplete(GameObject animatedObject);

    /// <summary>
    /// Animates localPosition and localEulerAngles instead of position and eulerAngles (scale is
    /// always local).
    /// </summary>
    public bool _IsLocal = false;

    private Vector3 m_StartPosition;
    private Vector3 m_StartEulerAngles;
    private Vector3 m_StartScale;
    private Vector3 m_Position;
    private Vector3 m_EulerAngles;
    private Vector3 m_Scale;
    private float m_Time;
    private float m_Elapsed;
    private OnComplete m_OnComplete;
    private bool m_IsPlaying = false;

    public static InterpolationAnimation InterpolateObject(GameObject target, Vector3 position, Vector3 eulerAngles, Vector3 scale,
        float time, EaseInOutType ease, OnComplete onComplete)
    {
        InterpolationAnimation animation = target.AddComponent<InterpolationAnimation>();
        animation.m_Position = position;
        animation.m_EulerAngles = eulerAngles;
        animation.m_Scale = scale;
        animation.m_Time = time;
        animation.m_OnComplete = onComplete;
        return animation;
    }

    /// <summary>
    /// Starts from the object's current values.
    /// </summary>
    public void StartAnimation()
    {
        m_StartPosition = _IsLocal ? transform.localPosition : transform.position;
        m_StartEulerAngles = _IsLocal ? transform.localEulerAngles : transform.eulerAngles;
        m_StartScale = transform.localScale;
        m_Elapsed = 0f;
        m_IsPlaying = true;
    }

    /// <summary>
    /// Leaves the object where it is, without calling back; destroy also removes this component.
    /// </summary>
    public void StopAnimation(bool destroy)
    {
        m_IsPlaying = false;
        if (destroy)
        {
            Destroy(this);
        }
    }

    private void Update()
    {
        if (!m_IsPlaying)
        {
            return;
        }

        m_Elapsed += Time.deltaTime;
        float ratio = m_Time > 0f ? Mathf.Clamp01(m_Elapsed / m_Time) : 1f;
        Apply(Ease(ratio));

        if (ratio >= 1f)
        {
            StopAnimation(true);
            if (m_OnComplete != null)
            {
                m_OnComplete(gameObject);
            }
        }
    }

    private void Apply(float t)
    {
        Vector3 position = Vector3.Lerp(m_StartPosition, m_Position, t);
        // Euler angles are eased component by component, not by the shortest rotation.
        Vector3 eulerAngles = Vector3.Lerp(m_StartEulerAngles, m_EulerAngles, t);
        if (_IsLocal)
        {
            transform.localPosition = position;
            transform.localEulerAngles = eulerAngles;
        }
        else
        {
            transform.position = position;
            transform.eulerAngles = eulerAngles;
        }
        transform.localScale = Vector3.Lerp(m_StartScale, m_Scale, t);
    }

    private float Ease(float t)
    {
        // EaseInOutType.Quad, the only ease there is.
        return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
    }
}
