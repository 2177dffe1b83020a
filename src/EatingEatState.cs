/*
 * Defines the identifiers of the eating state machine, plus the state where the mouth-opened clip
 * plays as the tongue tip arrives. A hit stops the food's path, parents the food to the tongue tip
 * so the retract drags it along, and sets its z; a miss plays the miss sound. The state ends at
 * once in OnEating instead of waiting for the clip.
 */
using UnityEngine;

public class eEatingStateId : TypeSafeEnum
{
  public static readonly eEatingStateId FINISHED_STATE = new eEatingStateId();
  public static readonly eEatingStateId EXTEND_STATE = new eEatingStateId();
  public static readonly eEatingStateId RETRACT_STATE = new eEatingStateId();
  public static readonly eEatingStateId EAT_STATE = new eEatingStateId();
  public static readonly eEatingStateId PREEXTEND_STATE = new eEatingStateId();
  public static readonly eEatingStateId SWALLOW_STATE = new eEatingStateId();
  public static readonly eEatingStateId FISH_EXTEND_STATE = new eEatingStateId();
  public static readonly eEatingStateId FISH_EAT_STATE = new eEatingStateId();
  public static readonly eEatingStateId FISH_RETRACT_STATE = new eEatingStateId();

  /// <summary>
  /// Turns a serialized string into an identifier through ImplicitOperator; the as-cast yields null
  /// if the result isn't an eEatingStateId.
  /// </summary>
  public static implicit operator eEatingStateId(string value)
  {
    return ImplicitOperator(value) as eEatingStateId;
  }
}

public class EatingEatState : EatingAnimatedState
{
  [SerializeField] private AudioClip m_TongueHitSFX = null;
  [SerializeField] private AudioClip m_TongueMissSFX = null;

  protected override string AnimationName
  {
    get { return m_EatingContext.Animal.MouthOpenedAnimation; }
  }

  public override void OnBegin()
  {
    base.OnBegin();
    OnEating();
  }

  protected override void OnAnimationComplete()
  {
    // Do nothing, and prevent it from returning
    // to Idle animation
  }

  protected void PlayHitSFX()
  {
    AudioManager.Instance.PlaySFX(m_TongueHitSFX);
  }

  protected void PlayMissSFX()
  {
    AudioManager.Instance.PlaySFX(m_TongueMissSFX);
  }

  protected virtual void OnEating()
  {
    if (m_EatingContext.Food != null)
    {
      PlayHitSFX();
      m_EatingContext.Food.StopPath();
      // Parenting to the tip makes the food follow the tongue while the retract state moves it.
      m_EatingContext.Food.transform.parent = m_EatingContext.Animal.TongueTipAnchor;
      Vector3 foodPosition = m_EatingContext.Food.transform.position;
      // Set to -7.11, next to LINE_RENDERER_Z (-7.1), so the food and the tongue line do not share
      // a depth.
      foodPosition.z = -7.11f;
      m_EatingContext.Food.transform.position = foodPosition;
    }
    else
    {
      PlayMissSFX();
    }

    // IsDone is set right after base.OnBegin starts the clip, so the state does not wait for it.
    IsDone = true;
  }
}
