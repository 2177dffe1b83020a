using UnityEngine;

public class FishEatState : EatingEatState
{
  /// <summary>
  /// The fish does not attach the food (the retract carries it), and the spit line disappears at
  /// once. The hit food leaves its path, as with the tongue.
  /// </summary>
  protected override void OnEating()
  {
    if (m_EatingContext.Food != null)
    {
      PlayHitSFX();
      m_EatingContext.Food.StopPath();
    }
    else
    {
      PlayMissSFX();
    }
    m_EatingContext.Animal.TongueLineRenderer.gameObject.SetActive(false);
    IsDone = true;
  }
}
