using System.Collections;
using UnityEngine;

/// <summary>
/// The narrator window VOController loads from Resources "Prefabs/VOController/VOAnimation". Display
/// and Hide move the animated asset between the hidden and displayed anchors and raise
/// m_OnDisplayingEnded / m_OnHidingEnded at the end. PlayAnimation starts a talk animation and
/// raises m_OnTransitionEnded once a line may start; StopAnimation goes back to idle.
/// </summary>
public class VOAnimation : Subject
{
    private const string IDLE_ANIMATION = "Idle";
    private const string TALK_ANIMATION = "Talk";

    public delegate void OnDisplayingEnded();
    public delegate void OnHidingEnded();
    public delegate void OnTransitionEnded();

    public OnDisplayingEnded m_OnDisplayingEnded = null;
    public OnHidingEnded m_OnHidingEnded = null;
    public OnTransitionEnded m_OnTransitionEnded = null;

    [SerializeField] protected Animation m_AssetAnimation;
    [SerializeField] protected Transform m_HiddenAnchor;
    [SerializeField] protected Transform m_DisplayedAnchor;
    [SerializeField] protected float m_TransitionTime = 0.5f;

    protected string m_CurrentAnimationName = string.Empty;
    protected string m_ToAnimationName = string.Empty;

    private bool m_IsTransiting;
    private bool m_CallHidingEnded;

    /// <summary>
    /// While the window moves, and while a clip that leads into the requested animation (a talk
    /// transition's start clip) plays.
    /// </summary>
    public bool IsTransiting
    {
        get { return m_IsTransiting || (m_CurrentAnimationName != m_ToAnimationName && m_AssetAnimation != null && m_AssetAnimation.IsPlaying(m_CurrentAnimationName)); }
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    public virtual void Display()
    {
        MoveTo(m_DisplayedAnchor, "DisplayEnded");
    }

    /// <param name="callCompleteDelegate">Whether m_OnHidingEnded is raised when the window is hidden.</param>
    public virtual void Hide(bool useTransition, bool callCompleteDelegate = true)
    {
        m_CallHidingEnded = callCompleteDelegate;
        if (useTransition)
        {
            MoveTo(m_HiddenAnchor, "HideEnded");
        }
        else
        {
            m_AssetAnimation.transform.position = m_HiddenAnchor.position;
            HideEnded(m_AssetAnimation.gameObject);
        }
    }

    /// <summary>
    /// A null or empty name plays the default (talk) animation.
    /// </summary>
    public virtual void PlayAnimation(string animationName)
    {
        m_ToAnimationName = string.IsNullOrEmpty(animationName) ? GetDefaultAnimationName() : animationName;
        PlayAssetAnimation(m_ToAnimationName, false, true);
        if (m_OnTransitionEnded != null)
        {
            m_OnTransitionEnded();
        }
    }

    public void StopAnimation()
    {
        PlayTransitionAnimation(GetIdleAnimationName());
    }

    protected virtual void PlayTransitionAnimation(string animationName)
    {
        PlayAssetAnimation(animationName, false, false);
    }

    /// <summary>
    /// A missing clip is ignored; the clip plays from its start.
    /// </summary>
    protected virtual void PlayAssetAnimation(string animationName, bool inverted, bool loop = true)
    {
        if (m_AssetAnimation == null || m_AssetAnimation.GetClip(animationName) == null)
        {
            return;
        }
        m_CurrentAnimationName = animationName;
        AnimationState state = m_AssetAnimation[animationName];
        state.wrapMode = loop ? WrapMode.Loop : WrapMode.ClampForever;
        state.time = 0f;
        m_AssetAnimation.Play(animationName);
    }

    protected virtual string GetIdleAnimationName()
    {
        return IDLE_ANIMATION;
    }

    protected virtual string GetDefaultAnimationName()
    {
        return TALK_ANIMATION;
    }

    protected virtual void HideEnded(GameObject animatedObj)
    {
        m_IsTransiting = false;
        if (m_CallHidingEnded && m_OnHidingEnded != null)
        {
            m_OnHidingEnded();
        }
    }

    protected virtual void DisplayEnded(GameObject animatedObj)
    {
        m_IsTransiting = false;
        if (m_OnDisplayingEnded != null)
        {
            m_OnDisplayingEnded();
        }
    }

    /// <summary>
    /// iTween calls the end method by name on this object, with the animated object.
    /// </summary>
    private void MoveTo(Transform anchor, string onComplete)
    {
        m_IsTransiting = true;
        GameObject animatedObj = m_AssetAnimation.gameObject;
        Hashtable args = new Hashtable();
        args.Add("position", anchor.position);
        args.Add("time", m_TransitionTime);
        args.Add("oncomplete", onComplete);
        args.Add("oncompletetarget", gameObject);
        args.Add("oncompleteparams", animatedObj);
        iTween.MoveTo(animatedObj, args);
    }
}
