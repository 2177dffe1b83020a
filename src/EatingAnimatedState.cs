/*
 * Base for eating states that play one legacy Animation clip and finish when it stops. OnBegin
 * plays the clip named by AnimationName, and UpdateState polls IsPlaying each frame until it ends.
 * A missing Animation or an empty name completes at once.
 */
using UnityEngine;

public class EatingAnimatedState : EatingState
{
  protected bool m_AnimationStarted = false;

  protected virtual Animation Animation
  {
    get { return m_EatingContext.Animal.Animation; }
  }

  protected virtual string AnimationName
  {
    get { return m_EatingContext.Animal.Animation.clip != null ? m_EatingContext.Animal.Animation.clip.name : null; }
  }

  public override void OnBegin()
  {
    base.OnBegin();
    PlayAnimation();
  }

  public override void UpdateState()
  {
    base.UpdateState();

    // m_AnimationStarted is cleared first, so completion fires once per playback, not on every
    // later frame.
    if (m_AnimationStarted && !Animation.IsPlaying(AnimationName))
    {
      m_AnimationStarted = false;
      OnAnimationComplete();
    }
  }

  protected virtual void PlayAnimation()
  {
    if (Animation == null || string.IsNullOrEmpty(AnimationName))
    {
      OnAnimationComplete();
    }
    else
    {
      m_AnimationStarted = true;
      Animation.Play(AnimationName);
    }
  }

  protected virtual void OnAnimationComplete()
  {
    IsDone = true;
  }
}
