using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Moves a particle trail to the next button, then shows the button and loops its pulse rings until
/// it is hidden again.
/// </summary>
public class RevealNextButton : MonoBehaviour
{
  public delegate void OnRevealNextButtonDone();
  public OnRevealNextButtonDone m_OnRevealNextButtonDone;

  private const float MOVE_TO_NEXT_BUTTON_DURATION = 1; //next buttom move to anchor duration
  private const string ON_MOVE_TO_NEXT_BUTTON_POSITION_COMPLETE = "OnMoveToNextButtonDone"; //callback next button on done move callback

  [SerializeField]
  private GameObject m_NextButton; //button to reveal after correct drop to bowl
  [SerializeField]
  private GameObject m_ParticleSystem; // particle to show when revealing button
  [SerializeField]
  private GameObject m_BurstParticle; // particle to show when revealing done
  [SerializeField]
  private AudioClip m_CheckButtonAppearSFX; //sfx when button appears

  //pulse rings stuff
  private const float RINGS_INTERVAL = 0.1f;
  private Timer m_RingTimer = new Timer(RINGS_INTERVAL);
  private const float DELAY_BETWEEN_PULSE = 5;
  [SerializeField]
  private List<Renderer> m_PulseRings = new List<Renderer>();

  /// <summary>
  /// The reveal always starts from the world origin, wherever the object was left.
  /// </summary>
  private static readonly Vector3 INITIAL_POSITION = Vector3.zero;

  private bool m_IsAlreadyShown;
  private int m_CurrentRing;

  #region Unity Messages
  void Start()
  {
    m_RingTimer.IsHandlingPauseManager = true;
    m_RingTimer.m_OnDone = RingTimerDone;
    DisableRings();
  }

  void Update()
  {
    m_RingTimer.Update();
  }

  void OnDestroy()
  {
    // The particles are switched off here so they don't stay active after this object is
    // destroyed.
    m_BurstParticle.SetActive(false);
    m_ParticleSystem.SetActive(false);
    iTween.Stop(gameObject);
    m_RingTimer.m_OnDone = null;
  }
  #endregion

  public void ShowNextButton(bool showNextButton, OnRevealNextButtonDone onDone = null)
  {
    if (showNextButton)
    {
      // Repeated show calls are ignored until a hide call resets the flag.
      if (!m_IsAlreadyShown)
      {
        if (onDone != null)
        {
          // A null delegate leaves any callback set earlier in place.
          m_OnRevealNextButtonDone = onDone;
        }

        transform.position = INITIAL_POSITION;

        //play shown animation.
        m_IsAlreadyShown = true;
        MoveParticleSystemToNextButtonPosition(MOVE_TO_NEXT_BUTTON_DURATION);
      }
    }
    else
    {
      //resets it, stopping a reveal move still on its way.
      m_IsAlreadyShown = false;
      iTween.Stop(gameObject);
      m_ParticleSystem.SetActive(false);
      m_NextButton.SetActive(false);
      DisableRings();
    }
  }

  //staart movement of particle
  private void MoveParticleSystemToNextButtonPosition(float duration)
  {
    AudioManager.Instance.PlaySFX(m_CheckButtonAppearSFX);

    Hashtable ht = new Hashtable();
    ht.Add("time", duration);
    ht.Add("easetype", iTween.EaseType.easeOutQuad);
    // Read as a world position but applied with islocal, so the two only agree when this object's
    // parent has no offset.
    ht.Add("position", m_NextButton.transform.position);
    ht.Add("oncomplete", ON_MOVE_TO_NEXT_BUTTON_POSITION_COMPLETE);
    ht.Add("oncompletetarget", gameObject);
    ht.Add("islocal", true);

    // Stops an earlier reveal move so the new one starts cleanly.
    iTween.Stop(gameObject);
    iTween.MoveTo(gameObject, ht);
    m_ParticleSystem.SetActive(true);
  }

  //done move
  private void OnMoveToNextButtonDone()
  {
    m_BurstParticle.SetActive(true);
    //show the next button
    m_NextButton.SetActive(true);
    m_ParticleSystem.SetActive(false);

    StartPulsing();

    if (m_OnRevealNextButtonDone != null)
    {
      m_OnRevealNextButtonDone();
    }
  }

  //starts the pulsing of the rings
  private void StartPulsing()
  {
    m_RingTimer.Start(RINGS_INTERVAL);
  }

  //done pulsing
  private void RingTimerDone()
  {
    // One cycle: rings turn on one by one, then turn off in reverse, then pause. Example with 3
    // rings: steps 0-2 enable 0,1,2; steps 3-5 disable 2,1,0; then a 5s wait.
    if (m_CurrentRing < m_PulseRings.Count)
    {
      m_PulseRings[m_CurrentRing].enabled = true;
      m_CurrentRing++;
      m_RingTimer.Start(RINGS_INTERVAL);
    }
    else if (m_CurrentRing >= m_PulseRings.Count && m_CurrentRing < m_PulseRings.Count * 2)
    {
      // The modulo turns the step count back into a ring index, counting down from the last ring.
      int index = m_PulseRings.Count - 1 - (m_CurrentRing % m_PulseRings.Count);
      m_PulseRings[index].enabled = false;
      m_CurrentRing++;
      m_RingTimer.Start(RINGS_INTERVAL);
    }
    else
    {
      m_CurrentRing = 0;
      m_RingTimer.Start(DELAY_BETWEEN_PULSE);
    }
  }

  //disable all pulse rings
  private void DisableRings()
  {
    // Resetting the counter here makes the next reveal start with the first ring.
    m_CurrentRing = 0;
    m_RingTimer.Stop();
    foreach (Renderer rend in m_PulseRings)
    {
      rend.enabled = false;
    }
  }
}
