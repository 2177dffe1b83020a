using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A BoxCollider is required so the button can receive input.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class SoundsAnimalButton : UIButton
{
	public delegate void OnAnimationCompleteDelegate();

	#region Member Variables (To be set in the Inspector)
	[SerializeField] private UnityEngine.Animation m_AnimationTarget = null;
	[SerializeField] protected AudioClip m_AnimalVoiceSFX = null;
	[SerializeField] protected Shader m_ColorRampShader = null;
	[SerializeField] protected Texture2D m_ColorRampTexture = null;
	[SerializeField] protected Texture2D m_RainbowRampTexture = null;
	[SerializeField] protected float m_InitialColorRampHueValue = 0.0f;
	[SerializeField] protected GameObject m_ClosedMouth = null;
	[SerializeField] protected GameObject m_OpenMouth = null;
	[SerializeField] private string m_OpenMouthAnimation = null;
	[SerializeField] private string m_CorrectSelectionAnimation = null;
	[SerializeField] private string m_IncorrectSelectionAnimation = null;
	[SerializeField] protected List<string> m_PartsToTint = null;
	#endregion

	#region Member Variables
	private List<Renderer> m_ColorRampRenderers = new List<Renderer>();
	
	private OnAnimationCompleteDelegate m_OnAnimationComplete = null;
	private Timer m_AnimationTimer = null;
	private bool m_IsCorrectButton = false;
	private bool m_PlayedButtonDownSFX = false;
	#endregion

	#region Accessors
	public AudioClip AnimalVoiceSFX
	{
		set
		{
			m_AnimalVoiceSFX = value;
		}
	}

	public bool IsCorrectButton
	{
		get { return m_IsCorrectButton; }
		set { m_IsCorrectButton = value; }
	}

	/// <summary>
	/// The initial hue value of the ColorRampShader for this animal.
	/// Used for the player profile to determine animal color selection.
	/// </summary>
	public float InitialColorRampHueValue
	{
		get
		{
			return m_InitialColorRampHueValue;
		}
	}
    #endregion

    #region Unity Methods
    /// <summary>
    /// Initialize
    /// </summary>
    protected override void Awake()
	{
		base.Awake();
		// Starts with the closed-mouth object showing, so only one mouth variant is visible.
		OpenMouth(false);
	}

	/// <summary>
	/// Time based logic & input
	/// </summary>
	void Update()
	{
		// Skipping the timer update while paused freezes the feedback timer, so the completion
		// callback is held back until play resumes.
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}

		UpdateMouthTimer();
	}
	#endregion

	#region UIButton Methods
	public override void OnButtonFire()
	{
		base.OnButtonFire();

		// Play the feedback animation, and notify observers.
		PlayFeedbackAnimation(new OnAnimationCompleteDelegate(NotifyObservers));
	}
	#endregion
	
	public virtual void PlayOpenMouthAnimation(OnAnimationCompleteDelegate onComplete = null, AudioClip userSFX = null)
	{
		// A null userSFX falls back to the animal's own voice.
		AudioClip sfx = userSFX ?? m_AnimalVoiceSFX;

		PlayAnimation(m_OpenMouthAnimation, sfx, onComplete);
	}

	public void OpenMouth(bool isOpen)
	{
		if(m_ClosedMouth != null)
		{
			m_ClosedMouth.SetActive(!isOpen);
		}
		if(m_OpenMouth != null)
		{
			m_OpenMouth.SetActive(isOpen);
		}
	}

	public void SetRampTextureHue(float hue)
	{
		foreach(Renderer rend in m_ColorRampRenderers)
		{
			// Renderer.material gives each renderer its own material instance, so the hue change
			// affects only this animal.
			rend.material.SetFloat("_HueValue", hue);
		}
	}
	
	/// <summary>
	/// Initializes the color ramp.
	/// This method must be called in the minigame's Awake method.
	/// </summary>
	public void InitializeColorRamp()
	{
		List<string> partsToTint = GetColorRampTargets();
		// Subclasses return their own list; only the base class returns null and so uses the
		// Inspector list.
		if(partsToTint == null)
		{
			// The sorted color ramp parts no longer exist on the
			// body meshes. Fall back to the obsolete method. */
			partsToTint = m_PartsToTint;
		}

		if(partsToTint == null)
		{
			return;
		}

		// Passing true includes inactive children, so parts that are currently hidden, such as
		// alternate poses, are tinted as well.
		BudgeSprite[] sprites = transform.GetComponentsInChildren<BudgeSprite>(true);
		if(sprites != null)
		{
			foreach(BudgeSprite sprite in sprites)
			{
				Renderer renderer = sprite.GetComponent<Renderer>();
				string spriteName = GetSpriteName(sprite);
				if(partsToTint.Contains(spriteName))
				{
					// Calling this method twice adds the same renderers again; every later hue or
					// texture change is then applied to them twice.
					m_ColorRampRenderers.Add(renderer);
					renderer.material.shader = GameConstants.MULTI_COLOR_RAMP_SHADER;
					renderer.material.SetTexture("_RampTex", m_ColorRampTexture);
					renderer.material.SetFloat("_HueValue", m_InitialColorRampHueValue);	
				}
			}
		}
	}

	// Special Case for recorded animals
	public void InitializeForRecording()
	{
		// Swaps in the rainbow ramp but keeps the existing hue; this does nothing until
		// InitializeColorRamp has filled the renderer list.
		if(m_RainbowRampTexture != null)
		{
			SetColorRampTexture(m_RainbowRampTexture);
		}
	}

	protected virtual List<string> GetColorRampTargets() { return null; }
	
	protected void OnAnimationTimerDone()
	{
		// Closes the mouth before the callback runs, so the callback always sees a closed mouth.
		OpenMouth(false);

		if(m_OnAnimationComplete != null)
		{
			m_OnAnimationComplete();
		}
	}
	
	private void PlayFeedbackAnimation(OnAnimationCompleteDelegate onComplete = null)
	{
		string animationName = (m_IsCorrectButton ? m_CorrectSelectionAnimation : m_IncorrectSelectionAnimation);
		PlayAnimation(animationName, m_AnimalVoiceSFX, onComplete);
	}

	private void PlayAnimation(string animationName, AudioClip soundEffect = null, OnAnimationCompleteDelegate onComplete = null)
	{
		// While the Animation is playing, a second request is ignored entirely: no sound plays and
		// the callback is not replaced.
		if(m_AnimationTarget != null && m_AnimationTarget.isPlaying)
		{
			return;
		}

		m_OnAnimationComplete = onComplete;
		AudioManager.Instance.PlaySFX(soundEffect);

		if(m_AnimationTarget != null && !string.IsNullOrEmpty(animationName))
		{
			m_AnimationTarget.Play(animationName);
		}
		else
		{
			// if we don't have an animation should surely open the mouth
			OpenMouth(true);
		}

		// even if we don't have an animation, wait for the sound to complete
		// before calling OnAnimationComplete, because OnButtonFire relies on
		// this to tell the minigame that we're done.
		float animationTime = soundEffect != null ? soundEffect.length : 0.0f;
		// The delay is the clip length only. With no sound the timer is 0 s, so the callback fires
		// on the next unpaused Update.
		m_AnimationTimer = new Timer(animationTime);
		m_AnimationTimer.m_OnDone = new Timer.OnDone(OnAnimationTimerDone);
		m_AnimationTimer.Start();
	}
	
	private void UpdateMouthTimer()
	{
		if(m_AnimationTimer != null)
		{
			m_AnimationTimer.Update();
		}
	}
	
	private void SetColorRampTexture(Texture2D colorRampTexture)
	{
		foreach(Renderer rend in m_ColorRampRenderers)
		{
			rend.material.shader = m_ColorRampShader;
			rend.material.SetTexture("_RampTex", colorRampTexture);
		}
	}
	
	private string GetSpriteName(BudgeSprite sprite)
	{
		// SpriteId is used directly as an index into SpriteDataList, so it must be in range.
		return sprite.AtlasData.SpriteDataList[sprite.SpriteId].name;
	}
}
