/*
 * Extends MinigameAnimal with the feeding animal's visuals: animation names, tongue anchors and
 * line renderer, open and closed mouth art, and a thought bubble. Body parts are grouped into
 * sRendererGroup entries. InitColors gives every group its starting tint. SetNextPartColor picks a
 * group, either in order or at random without repeats until all have been used, switches its
 * renderers to the color ramp shader with the given ramp, then plays the optional particle system
 * at that group's anchor.
 */
using System.Collections.Generic;
using UnityEngine;

public class FeedingAnimal : MinigameAnimal
{
  [SerializeField]
  protected string m_PreExtendAnimationName;
  [SerializeField]
  protected string m_MouthOpenedAnimationName;
  [SerializeField]
  protected string m_SwallowAnimationName;
  [SerializeField]
  protected string m_IdleAnimationName;

  [SerializeField]
  protected Transform m_TongueBaseAnchor;
  [SerializeField]
  protected Transform m_TongueTipAnchor;

  [SerializeField]
  protected Transform m_LineRendererTipTransform;
  [SerializeField]
  protected Transform m_MissedTapAnchor;
  [SerializeField]
  protected LineRenderer m_TongueLineRenderer;

  /// <summary>
  /// Holds one colorable body part: its starting tint, its fill and outline renderers, and where
  /// the color change particles appear.
  /// </summary>
  [System.Serializable]
  public struct sRendererGroup
  {
    public Color m_InitialColor;
    public Renderer[] m_ColoredParts;
    public Renderer[] m_Outlines;
    public Transform m_ParticleSystemAnchor;
  };

  [SerializeField]
  protected sRendererGroup[] m_RendererGroups;
  [SerializeField]
  protected Color m_OutlineTintedColor;

  [SerializeField]
  protected GameObject m_BodyMouthClosed;
  [SerializeField]
  protected GameObject m_BodyMouthOpen;

  [SerializeField]
  protected BudgeSprite[] m_MouthClosedSprites;
  [SerializeField]
  protected BudgeSprite[] m_MouthOpenSprites;

  /// <summary>
  /// Pool of group indices not yet picked in random mode; it is refilled when empty.
  /// </summary>
  protected List<int> m_UncoloredPartIndices = new List<int>();

  /// <summary>
  /// Starts at -1 so the first sequential advance lands on group 0.
  /// </summary>
  protected int m_PartToColorIndex = -1;

  [SerializeField]
  protected ThoughtBubble m_ThoughtBubble;
  protected ParticleSystem m_ColorChangedParticleSystem;

  public string PreExtendAnimation { get { return m_PreExtendAnimationName; } }
  public string MouthOpenedAnimation { get { return m_MouthOpenedAnimationName; } }
  public string SwallowAnimation { get { return m_SwallowAnimationName; } }
  public string IdleAnimation { get { return m_IdleAnimationName; } }
  public List<AnimationClip> PayoffAnimation { get { return m_PayoffAnimationClips; } }

  public Transform TongueBaseAnchor { get { return m_TongueBaseAnchor; } }
  public Transform TongueTipAnchor { get { return m_TongueTipAnchor; } }
  public Transform LineRendererTipTransform { get { return m_LineRendererTipTransform; } }
  public LineRenderer TongueLineRenderer { get { return m_TongueLineRenderer; } set { m_TongueLineRenderer = value; } }

  public Vector3 MissedTapPosition { get { return m_MissedTapAnchor.position; } }

  public ThoughtBubble ThoughtBubble { get { return m_ThoughtBubble; } }

  public ParticleSystem ColorChangedParticleSystem { set { m_ColorChangedParticleSystem = value; } }

  protected override void Awake()
  {
    base.Awake();

    // The tip starts at the base, so the tongue has zero length between its anchors.
    m_TongueTipAnchor.position = m_TongueBaseAnchor.position;

    ResetUncoloredList();
  }

  // Use this for assigning color ramps to the selected part on the tray
  public void SetNextPartColor(Texture2D colorRamp, bool randomSelection = false)
  {
    // This check uses the index before it advances; the group actually colored is chosen by
    // SetNextPartIndex.
    if (m_RendererGroups != null &&
      m_RendererGroups.Length > m_PartToColorIndex)
    {
      SetNextPartIndex(randomSelection);
      sRendererGroup group = m_RendererGroups[m_PartToColorIndex];

      if (group.m_ColoredParts != null)
      {
        foreach (Renderer rend in group.m_ColoredParts)
        {
          rend.GetComponent<BudgeSprite>().color = Color.white;
          // In Unity, rend.material gives this renderer its own material instance, so the shader
          // and texture change affect only this part.
          rend.material.shader = GameConstants.COLOR_RAMP_SHADER;
          rend.material.SetTexture("_RampTex", colorRamp);
        }
      }

      if (group.m_Outlines != null)
      {
        foreach (Renderer rend in group.m_Outlines)
        {
          rend.GetComponent<BudgeSprite>().color = m_OutlineTintedColor;
          rend.material.shader = GameConstants.COLOR_RAMP_SHADER;
          rend.material.SetTexture("_RampTex", colorRamp);
        }
      }

      ShowColorChangedParticles(group, colorRamp);
    }
  }

  // Shows the opened state of the mouth
  public void OpenMouth(bool opened = true)
  {
    // Two separate mouth mechanisms are switched: whole body objects are swapped, and sprite sets
    // are faded and their renderers toggled. Each runs only if both of its sides are assigned.
    if (m_BodyMouthClosed != null &&
      m_BodyMouthOpen != null)
    {
      m_BodyMouthClosed.SetActive(!opened);
      m_BodyMouthOpen.SetActive(opened);
    }

    if (m_MouthClosedSprites != null &&
      m_MouthOpenSprites != null)
    {
      foreach (BudgeSprite sprite in m_MouthClosedSprites)
      {
        sprite.Alpha = opened ? 0.0f : 1.0f;
        sprite.GetComponent<Renderer>().enabled = !opened;
      }

      foreach (BudgeSprite sprite in m_MouthOpenSprites)
      {
        sprite.Alpha = opened ? 1.0f : 0.0f;
        sprite.GetComponent<Renderer>().enabled = opened;
      }
    }
  }

  public void ShowColorChangedParticles(sRendererGroup rendererGroup,
                                        Texture2D colorRamp)
  {
    if (m_ColorChangedParticleSystem != null)
    {
      // Moves to the anchor's x and y but keeps the particle system's own z.
      Vector3 pos = rendererGroup.m_ParticleSystemAnchor.position;
      pos.z = m_ColorChangedParticleSystem.transform.position.z;
      m_ColorChangedParticleSystem.transform.position = pos;
      m_ColorChangedParticleSystem.GetComponent<Renderer>().material.shader = GameConstants.COLOR_RAMP_SHADER;
      m_ColorChangedParticleSystem.GetComponent<Renderer>().material.SetTexture("_RampTex", colorRamp);
      m_ColorChangedParticleSystem.Play();
    }
  }

  public void InitColors()
  {
    if (m_RendererGroups != null)
    {
      foreach (sRendererGroup group in m_RendererGroups)
      {
        if (group.m_ColoredParts != null)
        {
          foreach (Renderer rend in group.m_ColoredParts)
          {
            rend.material.shader = GameConstants.COLOR_RAMP_SHADER;
            rend.GetComponent<BudgeSprite>().color = group.m_InitialColor;
          }
        }

        if (group.m_Outlines != null)
        {
          foreach (Renderer rend in group.m_Outlines)
          {
            rend.material.shader = GameConstants.COLOR_RAMP_SHADER;
            // The outline tint is the component-wise product, e.g. (0.5,0.5,0.5,1) times
            // (1,0.8,0.2,1) gives (0.5,0.4,0.1,1).
            rend.GetComponent<BudgeSprite>().color = m_OutlineTintedColor * group.m_InitialColor;
          }
        }
      }
    }
  }

  // Cycle the m_PartToColorIndex;
  protected void SetNextPartIndex(bool random = false)
  {
    // Random mode draws from the pool and removes the pick. With 3 groups, pool [0,1,2] and a roll
    // of 1 gives part 1 and leaves [0,2].
    if (random)
    {
      int partIndex = 0;
      if (m_UncoloredPartIndices.Count <= 0)
      {
        ResetUncoloredList();
      }

      int randomInUncoloredArray = Random.Range(0, m_UncoloredPartIndices.Count);

      partIndex = m_UncoloredPartIndices[randomInUncoloredArray];
      m_UncoloredPartIndices.RemoveAt(randomInUncoloredArray);


      m_PartToColorIndex = partIndex;
    }
    else
    {
      // Sequential mode wraps around: with 3 groups the index goes -1, 0, 1, 2, 0.
      m_PartToColorIndex++;
      m_PartToColorIndex %= m_RendererGroups.Length;
    }

  }

  protected void ResetUncoloredList()
  {
    // Appends rather than replaces; Awake calls it on a fresh list and SetNextPartIndex only when
    // the pool is empty.
    for (int i = 0; i < m_RendererGroups.Length; i++)
    {
      m_UncoloredPartIndices.Add(i);
    }
  }
}
