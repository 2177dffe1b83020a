/*
 * Extends the tongue tip from the base toward the targeted food, or toward the missed-tap point
 * when there is none, at twice the base tongue speed.
 */
using UnityEngine;

public class EatingExtendState : EatingTongueState
{
  protected const float EXTEND_SPEED_MULTIPLIER = 2.0f;

  protected override Vector3 DestinationPosition
  {
    get
    {
      if (m_EatingContext.Food != null)
      {
        if (m_EatingContext.Food.IsOnPath)
        {
          // Moving food is aimed in two passes: the travel time to the food gives a future point,
          // then the travel time to that point gives the aim. For food 800 away at speed 8000 the
          // first lookahead is 0.1 s; if the future point is 880 away, the second is 0.11 s.
          float distance = Vector2.Distance(m_EatingContext.Food.transform.position, m_EatingContext.Animal.TongueBaseAnchor.position);
          Vector3 futurePoint = m_EatingContext.Food.GetFuturePosition(distance / MoveSpeed);

          float secondPassDistance = Vector2.Distance(futurePoint, m_EatingContext.Animal.TongueBaseAnchor.position);
          return m_EatingContext.Food.GetFuturePosition(secondPassDistance / MoveSpeed);
        }
        else
        {
          return m_EatingContext.Food.transform.position;
        }
      }
      else
      {
        return m_EatingContext.MissedTapTongueDestination;
      }
    }
  }

  protected override float MoveSpeed
  {
    get { return MOVE_SPEED * EXTEND_SPEED_MULTIPLIER; }
  }

  public override void OnBegin()
  {
    // The tip snaps to the base before the line appears, so the tongue starts at zero length.
    m_EatingContext.Animal.TongueTipAnchor.position = m_EatingContext.Animal.TongueBaseAnchor.position;
    m_EatingContext.Animal.TongueLineRenderer.gameObject.SetActive(true);
    base.OnBegin();
  }
}
