/*
 * Sends the tongue tip back to the tongue base anchor through the shared tongue movement.
 */
using UnityEngine;

public class EatingRetractState : EatingTongueState
{
  protected override Vector3 DestinationPosition
  {
    get { return m_EatingContext.Animal.TongueBaseAnchor.position; }
  }
}
