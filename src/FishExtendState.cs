/*
 * Fish version of the extend: the water jet moves at the base speed. Once the tip gets more than
 * MAX_SPIT_LENGTH from the base, the base anchor is also tweened to the destination, so the jet
 * travels as a short segment. The state ends when that base move completes; the tip's arrival only
 * plays a splash.
 */
using UnityEngine;

public class FishExtendState : EatingExtendState
{
  protected const float MAX_SPIT_LENGTH = 50.0f;
  protected const float SPLASH_Z = -10.0f;

  [SerializeField] protected ParticleSystem m_SplashParticleSystem = null;

  /// <summary>
  /// Makes sure the base move starts only once per run; OnBegin resets it.
  /// </summary>
  protected bool m_MaxLengthReached = false;

  protected override float MoveSpeed
  {
    get { return MOVE_SPEED; }
  }

  public override void OnBegin()
  {
    m_MaxLengthReached = false;
    base.OnBegin();
  }

  public override void UpdateState()
  {
    base.UpdateState();

    // Unlike the extend aim, this distance is 3D Vector3 distance.
    if (!m_MaxLengthReached && Vector3.Distance(m_EatingContext.Animal.TongueBaseAnchor.position, m_EatingContext.Animal.TongueTipAnchor.position) > MAX_SPIT_LENGTH)
    {
      m_MaxLengthReached = true;
      MoveBaseAnchor();
    }
  }

  protected void MoveBaseAnchor()
  {
    Vector3 basePosition = m_EatingContext.Animal.TongueBaseAnchor.position;
    // The base's z is aligned with the tip's before its tween.
    basePosition.z = EatingContext.LINE_RENDERER_Z;
    m_EatingContext.Animal.TongueBaseAnchor.position = basePosition;

    // DestinationPosition is evaluated again here, so for moving food it is a fresh prediction
    // that may differ from the tip's target.
    Vector3 destinationPosition = DestinationPosition;
    destinationPosition.z = EatingContext.LINE_RENDERER_Z;

    iTween.MoveTo(m_EatingContext.Animal.TongueBaseAnchor.gameObject, iTween.Hash("position", destinationPosition,
                                                                                 "speed", MoveSpeed,
                                                                                 "easetype", iTween.EaseType.easeInOutQuad,
                                                                                 "oncompletetarget", gameObject,
                                                                                 "oncomplete", "OnBaseAnchorMoveCompleted"));
  }

  protected void OnBaseAnchorMoveCompleted()
  {
    IsDone = true;
  }

  /// <summary>
  /// Overrides the tongue completion so the tip's arrival does not end the state. The splash is
  /// placed at the tip, then set to local z SPLASH_Z.
  /// </summary>
  protected override void OnAnimationComplete()
  {
    m_SplashParticleSystem.transform.position = m_EatingContext.Animal.TongueTipAnchor.position;
    Vector3 localPosition = m_SplashParticleSystem.transform.localPosition;
    localPosition.z = SPLASH_Z;
    m_SplashParticleSystem.transform.localPosition = localPosition;
    m_SplashParticleSystem.Play();
  }
}
