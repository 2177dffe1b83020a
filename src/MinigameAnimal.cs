/*
 * Base for minigame animals. It plays a payoff animation, either the listed clips queued in order
 * or the component's default clip, and can run a callback after the computed duration through a
 * Timer ticked in Update. It also moves listed objects onto the IgnoreRenderCamera layer and back,
 * using layer names recorded in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinigameAnimal : MonoBehaviour
{
  [SerializeField] protected GameEnums.eAnimal m_Type;
  [SerializeField] protected Animation m_Animation;

  protected Timer m_AnimationTimer;
  [SerializeField] protected List<AnimationClip> m_PayoffAnimationClips = new List<AnimationClip>();
  [SerializeField] protected float m_PayoffAnimationSpeed = 1;
  [SerializeField] protected GameObject[] m_ObjectsIgnoredByRenderCamera;

  protected Dictionary<GameObject, string> m_IgnoredObjectsInitialLayers = new Dictionary<GameObject, string>();

  public string Name { get { return GameEnums.EnumToAssetName(m_Type.ToString()); } }
  public GameEnums.eAnimal Type { get { return m_Type; } }
  public Animation Animation { get { return m_Animation; } }

  protected virtual void Update()
  {
    UpdatePayoffAnimationTimer();
  }

  protected virtual void Awake()
  {
    SetIgnoredObjectsInitialLayers();
  }

  public virtual void PlayPayoffAnimation(Timer.OnDone onComplete = null)
  {
    if (m_Animation == null)
    {
      // Without an Animation the callback runs at once, so callers waiting on it still continue.
      Debug.LogError("m_Animation is null.", gameObject);
      if (onComplete != null)
      {
        onComplete();
      }
      return;
    }

    m_Animation.Stop();

    float animationDuration = 0;

    if (m_PayoffAnimationClips.Count > 0)
    {
      foreach (AnimationClip clip in m_PayoffAnimationClips)
      {
        m_Animation.PlayQueued(clip.name).speed = m_PayoffAnimationSpeed;
        // The duration is the sum of each clip's length divided by the speed; clips of 2 s and 1 s
        // at speed 2 give 1.5 s.
        animationDuration += clip.length / m_PayoffAnimationSpeed;
      }
    }
    else
    {
      // With no payoff clips listed, the component's default clip plays at the payoff speed.
      m_Animation[m_Animation.clip.name].speed = m_PayoffAnimationSpeed;
      m_Animation.Play();
      animationDuration = m_Animation.clip.length / m_PayoffAnimationSpeed;
    }

    if (onComplete != null)
    {
      m_AnimationTimer = new Timer(0);
      m_AnimationTimer.m_OnDone = onComplete;
      m_AnimationTimer.IsHandlingPauseManager = true;
      m_AnimationTimer.Start(animationDuration);
    }
  }

  public void SetIgnoreRenderCameraLayers(bool useIgnoreLayer = true)
  {
    foreach (GameObject ignoredObject in m_ObjectsIgnoredByRenderCamera)
    {
      // Restoring looks up the names saved in Awake, so each object must have been in the array
      // then.
      ignoredObject.layer = LayerMask.NameToLayer(useIgnoreLayer ? "IgnoreRenderCamera" : m_IgnoredObjectsInitialLayers[ignoredObject]);
    }
  }

  protected void SetIgnoredObjectsInitialLayers()
  {
    foreach (GameObject ignoredObject in m_ObjectsIgnoredByRenderCamera)
    {
      // Overwriting an existing key lets an object listed twice be recorded once without an
      // exception.
      if (m_IgnoredObjectsInitialLayers.ContainsKey(ignoredObject))
      {
        m_IgnoredObjectsInitialLayers[ignoredObject] = LayerMask.LayerToName(ignoredObject.layer);
      }
      else
      {
        m_IgnoredObjectsInitialLayers.Add(ignoredObject, LayerMask.LayerToName(ignoredObject.layer));
      }
    }
  }

  private void UpdatePayoffAnimationTimer()
  {
    if (m_AnimationTimer != null)
    {
      m_AnimationTimer.Update();
    }
  }
}
