/*
 * Drives one animal in the sounds minigame: it plays the correct, incorrect or open-mouth
 * animation with an optional voice clip, then runs the caller's callback once a timer covering the
 * longer of the animation and the sound ends. Blinking is stopped when each animation starts and
 * restarted through the same completion callback. InitializeColorRamp collects child sprite
 * renderers whose atlas names appear in the subclass target list or the inspector fallback, and it
 * gives them the multi color ramp shader and a hue. Update then pushes later hue edits to those
 * renderers. A SoundsMinigameButton assigned through Button forwards its fire event, which
 * notifies observers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SoundsMinigameAnimal : Subject
{
	public delegate void OnAnimationCompleteDelegate();

	#region Memeber Variables (To be set in the Inspector)
	[SerializeField] private SoundsMinigameAnimalBlinkEffect m_BlinkEffect = null;
	[SerializeField] private UnityEngine.Animation m_AnimationTarget = null;
	[SerializeField] private AudioClip m_AnimalVoiceSFX = null;
	[SerializeField] private Shader m_ColorRampShader = null;
	[SerializeField] private Texture2D m_ColorRampTexture = null;
	[SerializeField] private List<string> m_PartsToTint = null;
	/// <summary>
	/// Update compares this value with m_PreviousColorRampHue, so a change made in the inspector or
	/// by an animation is applied on the next unpaused frame.
	/// </summary>
	[SerializeField, Range(0.0f, 1.0f)] private float m_CurrentColorRampHue = 0.0f;
	[SerializeField] private string m_CorrectSelectionAnimation = null;
	[SerializeField] private string m_IncorrectSelectionAnimation = null;
	[SerializeField] private string m_OpenMouthAnimation = null;
	#endregion

	#region Member Variables
	private OnAnimationCompleteDelegate m_OnAnimationComplete = null;
	private SoundsMinigameButton m_Button = null;
	private Timer m_AnimationTimer = null;
	private List<Renderer> m_ColorRampRenderers = new List<Renderer>();
	private bool m_IsCorrectAnimal = false;
	private bool m_PlayedButtonDownSFX = false;
    /// <summary>
    /// Captured from the serialized hue when InitializeColorRamp runs, and reported by
    /// InitialColorRampHueValue.
    /// </summary>
    private float m_InitialColorRampHue;
	private float m_PreviousColorRampHue;
	#endregion

    #region Accessors
    public AudioClip AnimalVoiceSFX
	{
		get { return m_AnimalVoiceSFX; }
		set { m_AnimalVoiceSFX = value; }
	}

    public bool IsCorrectAnimal
    {
        get { return m_IsCorrectAnimal; }
        set { m_IsCorrectAnimal = value; }
    }

	public float InitialColorRampHueValue
	{
		get { return m_InitialColorRampHue; }
	}

	public SoundsMinigameButton Button
	{
		get
		{
			return m_Button;
		}

		// Goes through SetButton, which subscribes this animal to the new button's fire action.
		set
		{
			SetButton(value);
		}
	}
	#endregion

	#region Unity Methods
	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Unsubscribes so the button no longer calls into this destroyed animal.
		if(m_Button != null)
		{
			m_Button.OnButtonFireAction -= OnButtonFire;
		}
	}

	/// <summary>
	/// Time based logic & input
	/// </summary>
	void Update()
	{
		// While paused, both the hue sync and the animation timer are frozen, so completion
		// callbacks wait until play resumes.
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}

		if (m_CurrentColorRampHue != m_PreviousColorRampHue)
		{
			SetRampTextureHue(m_CurrentColorRampHue);
		}

		// Update mouth timer
		UpdateMouthTimer();
	}
	#endregion

	public void PlayCorrectAnimation(OnAnimationCompleteDelegate onComplete = null)
	{
		StopBlinking();

		// onComplete may be null; adding StartBlinking to a null delegate yields StartBlinking
		// alone, so blinking restarts either way, after the caller's callback when one exists.
		OnAnimationCompleteDelegate animationComplete = onComplete;
		animationComplete += StartBlinking;
		// With no sound passed, the timer length is only the animation clip's length.
		PlayAnimation(m_CorrectSelectionAnimation, null, animationComplete);
	}

	public void PlayIncorrectAnimation(OnAnimationCompleteDelegate onComplete = null)
	{
		StopBlinking();

		OnAnimationCompleteDelegate animationComplete = onComplete;
		animationComplete += StartBlinking;
		PlayAnimation(m_IncorrectSelectionAnimation, null, animationComplete);
	}

	public virtual void PlayOpenMouthAnimation(OnAnimationCompleteDelegate onComplete = null, AudioClip userSFX = null)
	{
		StopBlinking();

		// An empty recording, for example a clip of length zero, falls back to the animal's own
		// voice clip.
		AudioClip sfx = (userSFX == null || userSFX.length == 0.0f) ? m_AnimalVoiceSFX : userSFX;

		OnAnimationCompleteDelegate animationComplete = onComplete;
		animationComplete += StartBlinking;
		PlayAnimation(m_OpenMouthAnimation, sfx, animationComplete);
	}

	public void SetRampTextureHue(float hue)
	{
		// Setting the previous value as well keeps Update from applying the same hue again on the
		// next frame.
		m_PreviousColorRampHue = hue;
		m_CurrentColorRampHue = hue;
		foreach(Renderer rend in m_ColorRampRenderers)
		{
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
        // Saved before any renderer is tinted; it is also the hue given to each matched renderer
        // below.
        m_InitialColorRampHue = m_CurrentColorRampHue;

		if(partsToTint == null)
		{
			// The sorted color ramp parts no longer exist on the
			// body meshes. Fall back to the obsolete method. */
			partsToTint = m_PartsToTint;
		}

		// With neither list available, no renderers are collected, and later calls to
		// SetRampTextureHue change nothing.
		if(partsToTint == null)
		{
			return;
		}

		// Passing true also returns inactive children, so hidden alternate parts are tinted too.
		BudgeSprite[] sprites = transform.GetComponentsInChildren<BudgeSprite>(true);
		if(sprites != null)
		{
			foreach(BudgeSprite sprite in sprites)
			{
				Renderer renderer = sprite.GetComponent<Renderer>();
				string spriteName = GetSpriteName(sprite);
				if(partsToTint.Contains(spriteName))
				{
					m_ColorRampRenderers.Add(renderer);
					// Reading renderer.material gives this renderer its own material instance, so
					// the shader and hue changes do not reach other objects that share the
					// material.
					renderer.material.shader = GameConstants.MULTI_COLOR_RAMP_SHADER;
					renderer.material.SetTexture("_RampTex", m_ColorRampTexture);
					renderer.material.SetFloat("_HueValue", m_InitialColorRampHue);	
				}
			}
		}
	}

	protected virtual List<string> GetColorRampTargets() { return null; }
	
	/// <summary>
	/// Called by the animation timer when it runs out.
	/// </summary>
	protected void OnAnimationTimerDone()
	{
		if(m_OnAnimationComplete != null)
		{
			m_OnAnimationComplete();
		}
	}
	
	private void PlayAnimation(string animationName, AudioClip soundEffect = null, OnAnimationCompleteDelegate onComplete = null)
	{
		// Replaces any pending callback; starting a new animation before the timer ends means the
		// earlier callback is never run.
		m_OnAnimationComplete = onComplete;

        float animationLength = 0.0f;
        float soundLength = soundEffect != null ? soundEffect.length : 0.0f;

        AudioManager.Instance.PlaySFX(soundEffect);

        if (m_AnimationTarget != null && !string.IsNullOrEmpty(animationName))
        {
            // The indexer yields null when the clip is not on the Animation component, leaving
            // animationLength at zero while Play is still called.
            AnimationState state = m_AnimationTarget[animationName];
            if (state != null)
            {
                animationLength = state.length;
            }

            m_AnimationTarget.Play(animationName);
        }

        // For example, a 1.5 second animation with a 2.2 second voice clip gives a 2.2 second
        // timer; with no clip and no sound the timer length is zero.
        float maxClipLength = Mathf.Max(animationLength, soundLength);
		
		// The old timer is dropped here, and since only m_AnimationTimer is updated, its OnDone
		// never fires.
		m_AnimationTimer = new Timer(maxClipLength);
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
		// Looks up the sprite's name in its atlas list, indexed by the sprite id.
		return sprite.AtlasData.SpriteDataList[sprite.SpriteId].name;
	}
	
	private void SetButton(SoundsMinigameButton button)
	{
		m_Button = button;
		if(m_Button != null)
		{
			m_Button.OnButtonFireAction += OnButtonFire;
		}
	}
	
	private void OnButtonFire()
	{
		// Observers receive a null payload and only learn that the button fired.
		NotifyObservers(null);
	}

	private void StartBlinking()
	{
		if(m_BlinkEffect != null)
		{
			m_BlinkEffect.StartBlinking();
		}
	}

	private void StopBlinking()
	{
		if(m_BlinkEffect != null)
		{
			m_BlinkEffect.StopBlinking();
		}
	}
}
