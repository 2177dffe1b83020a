/*
 * Opens an eating sequence: plays the tongue or water-spit sound by animal type, pauses the food
 * escape timer, marks the context as eating, opens the mouth and plays the pre-extend clip. Fish
 * go on to m_FishNextState instead of m_NextState.
 */
using UnityEngine;

public class EatingPreExtendState : EatingAnimatedState
{
  private const string TONGUE_OUT_SFX = "EVMEVANCC_IG_TongueOut";
  private const string WATER_SPIT_OUT_SFX = "EVMEVANCC_IG_WaterSpit";

  [TypeSafeEnum(typeof(eEatingStateId))]
  public string m_FishNextState;

  protected override string AnimationName
  {
    get { return m_EatingContext.Animal.PreExtendAnimation; }
  }

  public override void OnBegin()
  {
    if (m_EatingContext.Animal.Type.Equals(GameEnums.eAnimal.FISH))
    {
      AudioManager.Instance.PlaySFX(WATER_SPIT_OUT_SFX);
    }
    else
    {
      AudioManager.Instance.PlaySFX(TONGUE_OUT_SFX);
    }
    m_EatingContext.FoodGenerator.PauseEscapeTimer();
    m_EatingContext.IsEating = true;
    m_EatingContext.Animal.OpenMouth(true);
    base.OnBegin();
  }

  public override string GetNextStateId()
  {
    return m_EatingContext.Animal.Type.Equals(GameEnums.eAnimal.FISH) ? m_FishNextState : m_NextState;
  }
}
