using UnityEngine;

/// <summary>
/// A panel that shows and hides by scaling between its own scale and zero over m_AnimationDuration;
/// PanelAnimationComplete is told when a show or hide ends (isHidden true for a hide).
/// </summary>
public class UIPanel : MonoBehaviour
{
    public delegate void OnPanelAnimationComplete(bool isHidden);

    public float m_AnimationDuration = 0.3f;
    public OnPanelAnimationComplete PanelAnimationComplete;

    private Vector3 m_ShownScale;
    private bool m_IsHidden;
    private bool m_IsAnimating;
    private bool m_Notify;
    private float m_Duration;
    private float m_Time;
    private Vector3 m_FromScale;

    private void Awake()
    {
        m_ShownScale = transform.localScale;
    }

    public void Show()
    {
        Animate(false, m_AnimationDuration, true);
    }

    public void Hide()
    {
        Hide(m_AnimationDuration, true);
    }

    /// <summary>
    /// A zero duration hides at once; without notify PanelAnimationComplete is not told.
    /// </summary>
    public void Hide(float duration, bool notify)
    {
        Animate(true, duration, notify);
    }

    private void Animate(bool hide, float duration, bool notify)
    {
        m_IsHidden = hide;
        m_Notify = notify;
        m_Duration = duration;
        m_Time = 0.0f;
        m_FromScale = transform.localScale;
        m_IsAnimating = true;
        if (duration <= 0.0f)
        {
            Finish();
        }
    }

    private void Update()
    {
        if (!m_IsAnimating)
        {
            return;
        }
        m_Time += Time.deltaTime;
        if (m_Time >= m_Duration)
        {
            Finish();
            return;
        }
        transform.localScale = Vector3.Lerp(m_FromScale, TargetScale, m_Time / m_Duration);
    }

    private Vector3 TargetScale
    {
        get { return m_IsHidden ? Vector3.zero : m_ShownScale; }
    }

    private void Finish()
    {
        m_IsAnimating = false;
        transform.localScale = TargetScale;
        if (m_Notify && PanelAnimationComplete != null)
        {
            PanelAnimationComplete(m_IsHidden);
        }
    }
}
