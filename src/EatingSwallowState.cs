/*
 * Plays the swallow clip with the tongue line hidden, then closes the mouth, ends eating, resumes
 * the escape timer and returns to the idle clip.
 */
using UnityEngine;

public class EatingSwallowState : EatingAnimatedState
{
  protected override string AnimationName
  {
    get { return m_EatingContext.Animal.SwallowAnimation; }
  }

  public override void OnBegin()
  {
    base.OnBegin();
    m_EatingContext.Animal.TongueLineRenderer.gameObject.SetActive(false);
  }

  protected override void OnAnimationComplete()
  {
    m_EatingContext.Animal.OpenMouth(false);
    m_EatingContext.IsEating = false;
    m_EatingContext.FoodGenerator.ResumeEscapeTimer();
    if (!string.IsNullOrEmpty(m_EatingContext.Animal.IdleAnimation))
    {
      m_EatingContext.Animal.Animation.Play(m_EatingContext.Animal.IdleAnimation);
    }

    // The eaten food tints the animal's next part, goes back to its pool and is passed to
    // observers; the context forgets it only after that.
    if (m_EatingContext.Food != null)
    {
      m_EatingContext.Animal.SetNextPartColor(m_EatingContext.Food.CurrentColorRamp);
      m_EatingContext.FoodGenerator.DestroyFood(m_EatingContext.Food);
      m_EatingContext.NotifyObservers(m_EatingContext.Food);
      m_EatingContext.Food = null;
    }

    base.OnAnimationComplete();
  }
}
