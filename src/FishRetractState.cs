/*
 * Fish version of the retract: instead of moving the tongue tip, it tweens the hit food along a
 * curved path to the position EatingContext.Init captured, spinning the food each frame. With no
 * food it completes at once. On end, both anchors go back to that initial position.
 */
using UnityEngine;

public class FishRetractState : EatingRetractState
{
  protected const float CURVE_RATIO = 0.2f;
  protected const float ROTATION_FACTOR = 2000.0f;

  protected Vector3 m_TempRotation = Vector3.zero;

  protected override Vector3 DestinationPosition
  {
    get { return m_EatingContext.InitialTonguePosition; }
  }

  public override void UpdateState()
  {
    base.UpdateState();

    if (m_EatingContext.Food != null)
    {
      m_TempRotation = m_EatingContext.Food.transform.eulerAngles;
      // The spin rate is ROTATION_FACTOR degrees per second, about 33 degrees per frame at 60 fps.
      m_TempRotation.z += Time.deltaTime * ROTATION_FACTOR;
      m_EatingContext.Food.transform.eulerAngles = m_TempRotation;
    }
  }

  public override void OnEnd()
  {
    // Undoes the anchor moves of the fish extend, so the next sequence starts from the initial
    // spot.
    m_EatingContext.Animal.TongueBaseAnchor.position = m_EatingContext.InitialTonguePosition;
    m_EatingContext.Animal.TongueTipAnchor.position = m_EatingContext.InitialTonguePosition;
    base.OnEnd();
  }

  protected override void Move()
  {
    if (m_EatingContext.Food != null)
    {
      iTween.MoveTo(m_EatingContext.Food.gameObject, iTween.Hash("path", CalculatePath(),
                                                                 "speed", MoveSpeed,
                                                                 "easetype", iTween.EaseType.easeInOutQuad,
                                                                 "oncompletetarget", gameObject,
                                                                 "oncomplete", "OnAnimationComplete"));
    }
    else
    {
      OnAnimationComplete();
    }
  }

  /// <summary>
  /// Builds a two-point iTween path: a control point pushed sideways from the midpoint, then the
  /// destination. For food at (0,0) and a destination at (100,0), the angle 0 becomes -90°, so the
  /// midpoint (50,0) moves to (50,-20), that is 0.2 × 100 off the line.
  /// </summary>
  protected Vector3[] CalculatePath()
  {
    Vector3 foodPosition = m_EatingContext.Food.transform.position;
    Vector3 fromFoodToDestination = DestinationPosition - foodPosition;
    float angle = Mathf.Atan2(fromFoodToDestination.y, fromFoodToDestination.x);
    Vector3 midPoint = foodPosition + fromFoodToDestination / 2;

    // Find perpendicular direction
    angle -= (float)System.Math.PI / 2.0f;
    midPoint.x += Mathf.Cos(angle) * fromFoodToDestination.magnitude * CURVE_RATIO;
    midPoint.y += Mathf.Sin(angle) * fromFoodToDestination.magnitude * CURVE_RATIO;

    return new Vector3[] { midPoint, DestinationPosition };
  }
}
