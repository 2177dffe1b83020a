/*
 * Plays a list of particle systems and an optional rainbow animation, both detached from their
 * parents, then reattaches them after a fixed payoff time. Play unparents the object, starts every
 * system and arms a timer. The timer's callbacks are the caller's onDone and then OnParticlesDone,
 * and it only advances because Update ticks it each frame. OnParticlesDone puts back the parent
 * recorded in Awake and hides the rainbow again, and OnDestroy also restores that parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimalMarkerParticleSystem : MonoBehaviour
{
    #region Constants
    private const float PAYOFF_DURATION = 5.0f;
    #endregion

    #region Inspector members
    [SerializeField] private Animation m_RainbowAnim = null;
    #endregion

    #region Private members
    private Transform m_InitialParent = null;
    
    [SerializeField] private List<ParticleSystem> m_ParticleSystems = new List<ParticleSystem>();

    private Timer m_ParticlesTimer = new Timer(0.0f);
    #endregion

    #region MonoBehaviour methods
    void Awake()
    {
        m_InitialParent = transform.parent;
        if (m_RainbowAnim != null)
        {
            m_RainbowAnim.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if (m_InitialParent != null)
        {
            transform.parent = m_InitialParent;
        }
    }

    void Update()
    {
        if (m_ParticlesTimer != null)
        {
            m_ParticlesTimer.Update();
        }
    }
    #endregion

    /// <summary> Play the particle systems attached </summary>
    public void Play(Timer.OnDone onDone = null, bool showRainbow = true)
    {
        // Once detached, the effect no longer moves or scales with the marker while it plays.
        // Resetting scale to one makes it play at the size it was authored at in world space.
        transform.parent = null;
        transform.localScale = Vector3.one;
        if (m_RainbowAnim != null && showRainbow)
        {
            m_RainbowAnim.transform.parent = null;
            m_RainbowAnim.transform.eulerAngles = Vector3.zero;
            m_RainbowAnim.gameObject.SetActive(true);
            m_RainbowAnim.Play();
        }

        foreach(ParticleSystem particleSystem in m_ParticleSystems)
        {
            particleSystem.Play();
        }

        if (m_ParticlesTimer != null)
        {
            // Each Play replaces the callbacks, so only this play's onDone fires on completion.
            m_ParticlesTimer.m_OnDone = onDone;
            // Adding this after the assignment keeps OnParticlesDone last in the invocation list.
            // The caller's onDone therefore runs before the object is reparented and the rainbow
            // is hidden.
            m_ParticlesTimer.m_OnDone += OnParticlesDone;
            m_ParticlesTimer.Start(PAYOFF_DURATION);
        }
    }

    /// <summary>
    /// Method fired when the particles are done.
    /// </summary>
    private void OnParticlesDone()
    {
        transform.parent = m_InitialParent;
        if (m_RainbowAnim != null)
        {
            m_RainbowAnim.transform.parent = transform;
            m_RainbowAnim.gameObject.SetActive(false);
        }
        if (m_ParticlesTimer != null)
        {
            m_ParticlesTimer.m_OnDone -= OnParticlesDone;
        }
    }
}
