using UnityEngine;

public class FishEatState : EatingEatState
{
  /// <summary>
  /// The fish neither attaches the food nor stops its path, and the spit line disappears at once.
  /// </summary>
  protected override void OnEating()
  {
    if (m_EatingContext.Food != null)
    {
      PlayHitSFX();
    }
    else
    {
      PlayMissSFX();
    }
    m_EatingContext.Animal.TongueLineRenderer.gameObject.SetActive(false);
    IsDone = true;
  }
}
