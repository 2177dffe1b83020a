/*
 * Base for states that move the tongue tip. On begin it aims the tip, pins the tip and the
 * destination to LINE_RENDERER_Z and starts an iTween move at MoveSpeed, whose completion calls
 * OnAnimationComplete by name to set IsDone. Every LateUpdate it redraws the two-point line
 * between the base anchor and the tip transform and re-aims the tip.
 */
using UnityEngine;

public class EatingTongueState : EatingState
{
  protected const float MOVE_SPEED = 4000.0f;
  protected Vector3 m_TempVector3 = Vector3.zero;

  protected virtual Vector3 DestinationPosition
  {
    get { return m_EatingContext.Animal.TongueBaseAnchor.position; }
  }

  protected virtual float TongueEulerAngleZ
  {
    // Angle in degrees of the base-to-tip vector through Atan2(y, x); a tip 10 right and 10 up of
    // the base gives 45.
    get { return Mathf.Rad2Deg * Mathf.Atan2(
        (m_EatingContext.Animal.TongueTipAnchor.position - m_EatingContext.Animal.TongueBaseAnchor.position).y,
        (m_EatingContext.Animal.TongueTipAnchor.position - m_EatingContext.Animal.TongueBaseAnchor.position).x); }
  }

  protected virtual float MoveSpeed
  {
    get { return MOVE_SPEED; }
  }

  public override void OnBegin()
  {
    base.OnBegin();
    Move();
  }

  public override void LateUpdateState()
  {
    base.LateUpdateState();

    SnapToAnchors();
  }

  protected virtual void Move()
  {
    m_EatingContext.Animal.TongueTipAnchor.eulerAngles = new Vector3(0.0f, 0.0f, TongueEulerAngleZ);
    Vector3 tipPosition = m_EatingContext.Animal.TongueTipAnchor.position;
    tipPosition.z = EatingContext.LINE_RENDERER_Z;
    m_EatingContext.Animal.TongueTipAnchor.position = tipPosition;

    Vector3 destinationPosition = DestinationPosition;
    destinationPosition.z = EatingContext.LINE_RENDERER_Z;

    // With "speed", the tween duration follows from distance. The callback string must match
    // OnAnimationComplete, because iTween finds it by name on this gameObject.
    iTween.MoveTo(m_EatingContext.Animal.TongueTipAnchor.gameObject, iTween.Hash("position", destinationPosition,
                                                                                 "speed", MoveSpeed,
                                                                                 "easetype", iTween.EaseType.easeInOutQuad,
                                                                                 "oncompletetarget", gameObject,
                                                                                 "oncomplete", "OnAnimationComplete"));
  }

  protected virtual void OnAnimationComplete()
  {
    IsDone = true;
  }

  protected virtual void SnapToAnchors()
  {
    // Runs in LateUpdate, so the line uses positions already changed earlier in the frame.
    m_TempVector3 = m_EatingContext.Animal.TongueBaseAnchor.position;
    m_TempVector3.z = EatingContext.LINE_RENDERER_Z;
    m_EatingContext.Animal.TongueLineRenderer.SetPosition(0, m_TempVector3);

    m_TempVector3 = m_EatingContext.Animal.LineRendererTipTransform.position;
    m_TempVector3.z = EatingContext.LINE_RENDERER_Z;
    m_EatingContext.Animal.TongueLineRenderer.SetPosition(1, m_TempVector3);

    // Skipped when tip and base coincide, where the direction is undefined.
    if (!m_EatingContext.Animal.TongueBaseAnchor.position.Equals(m_EatingContext.Animal.TongueTipAnchor.position))
    {
      m_TempVector3 = Vector3.zero;
      m_TempVector3.z = TongueEulerAngleZ;
      m_EatingContext.Animal.TongueTipAnchor.eulerAngles = m_TempVector3;
    }
  }
}
