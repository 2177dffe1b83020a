/*
 * A draggable animal part that scales up to its target zone's anchor when picked up, pulses
 * together with that zone and with any part already in it, and returns to its original scale when
 * dropped outside. It carries a type and part id that select payoff sprites, and a color ramp
 * applied to its greyscale sprites. Initialize must run before use: it records the original scale,
 * wires up the fade timer and adds the pulse component.
 */
using System;
using System.Collections;
using UnityEngine;

public class MatchingAnimalPart : DraggableItem
{
	public MatchingAnimal.eAnimalPartType Type
	{
		get
		{
			return this.m_Type;
		}
	}

	public int PartId
	{
		get
		{
			return this.partId;
		}
	}

	public string SilhouetteSpriteName
	{
		get
		{
			// Derived from the object name, which the animal strips of the clone suffix so that
			// clones share their source's silhouette name.
			return string.Format("{0}Silhouette", base.gameObject.name);
		}
	}

	public string Name
	{
		get
		{
			// Falls back to the object name when no descriptive name is serialized.
			return string.IsNullOrEmpty(this.m_DescriptiveName) ? base.gameObject.name : this.m_DescriptiveName;
		}
	}

	public BudgeSprite[] GreyscaleSprites
	{
		get
		{
			return this.m_GreyscaleSprites;
		}
	}

	public Texture2D ColorRamp
	{
		get
		{
			return this.m_ColorRamp;
		}
		// Setting the ramp applies it to the greyscale sprites right away.
		set
		{
			this.m_ColorRamp = value;
			this.ApplyColorRamp(this.m_ColorRamp);
		}
	}

	public BezierPath Path
	{
		get
		{
			return this.m_Path;
		}
		set
		{
			this.m_Path = value;
		}
	}

	public MatchingAnimal Animal
	{
		set
		{
			this.m_Animal = value;
		}
	}

	protected MatchingAnimalPartZone TargetZone
	{
		get
		{
			// Only the first target zone is used; the as-cast yields null if that zone is not a
			// MatchingAnimalPartZone.
			return this.m_TargetZones[0] as MatchingAnimalPartZone;
		}
	}

	protected void Update()
	{
		// The fade timer advances only through this per-frame call.
		this.m_FadeTimer.Update();
	}

	public void Initialize()
	{
		this.m_OriginalScale = base.transform.localScale;
		this.ResetInitialPosition();
		this.m_FadeTimer.IsHandlingPauseManager = true;
		// Alpha follows 1 − ratio, so at a ratio of 0.25 every renderer is at 0.75; completion
		// forces exactly 0.
		this.m_FadeTimer.m_OnUpdate = delegate()
		{
			this.SetAlpha(1f - this.m_FadeTimer.Ratio);
		};
		this.m_FadeTimer.m_OnDone = delegate()
		{
			this.SetAlpha(0f);
		};
		this.InitPulse();
	}

	public void SetToOriginalScale(Action onComplete = null)
	{
		this.SetScale(this.m_OriginalScale, onComplete);
	}

	/// <summary>
	/// The speed argument is not used: observers are notified and OnBackToInitialPosition is called
	/// at once.
	/// </summary>
	public override void MoveBackToStartPosition(float speed)
	{
		base.NotifyObservers(DraggableItem.eState.BACK_TO_INITAL);
		this.OnBackToInitialPosition();
	}

	public void FadeOut(Timer.OnDone onFadeComplete = null)
	{
		if (onFadeComplete != null)
		{
			this.m_FadeTimer.m_OnDone += onFadeComplete;
			// The caller's callback stays attached for one fade only. It is removed after the
			// first completion, with this remover itself, so later fades do not fire it again.
			Timer.OnDone remover = null;
			remover = delegate()
			{
				this.m_FadeTimer.m_OnDone -= onFadeComplete;
				this.m_FadeTimer.m_OnDone -= remover;
			};
			this.m_FadeTimer.m_OnDone += remover;
		}
		this.m_FadeTimer.Start();
	}

	public void SetAlpha(float alpha)
	{
		// Reading each renderer's material creates a per-renderer copy, so fades leave shared
		// materials unchanged.
		foreach (Renderer renderer in base.GetComponentsInChildren<Renderer>(true))
		{
			Color color = renderer.material.color;
			color.a = alpha;
			renderer.material.color = color;
		}
	}

	public override bool OnTouchBegan(TouchEvent evt)
	{
		bool result = base.OnTouchBegan(evt);
		if (result)
		{
			// Delegates run in the order they were added, so InitScale runs at the zone scale
			// before PulseAnimalPart starts any pulse.
			Action onScaled = delegate()
			{
				this.m_PulseObject.InitScale();
			};
			onScaled += new Action(this.PulseAnimalPart);
			this.SetScale(this.TargetZone.Anchor.localScale, onScaled);
		}
		return result;
	}

	public void Pulse(bool enabled)
	{
		if (enabled)
		{
			this.m_PulseObject.StartPulse(0f);
		}
		else
		{
			this.m_PulseObject.StopPulse(false);
		}
	}

	/// <summary>
	/// Stops the pulses started on pickup and shrinks the part back to the scale recorded in
	/// Initialize.
	/// </summary>
	protected override void OnItemDropOutsideZone()
	{
		this.Pulse(false);
		this.TargetZone.Pulse(false);
		MatchingAnimalPart partInZone = this.m_Animal.GetPartInZone(this.TargetZone);
		if (partInZone != null)
		{
			partInZone.Pulse(false);
		}
		this.SetToOriginalScale(null);
		base.NotifyObservers(DraggableItem.eState.DRAG_ENDED_OUTSIDE_ZONE);
	}

	protected override void OnItemDropInsideZone(DraggableItemZone zone)
	{
		// Reparents the part to the zone before the base drop handling runs.
		base.transform.parent = zone.transform;
		this.Pulse(false);
		(zone as MatchingAnimalPartZone).Pulse(false);
		MatchingAnimalPart partInZone = this.m_Animal.GetPartInZone(this.TargetZone);
		if (partInZone != null)
		{
			partInZone.Pulse(false);
		}
		base.OnItemDropInsideZone(zone);
	}

	protected void ApplyColorRamp(Texture2D colorRamp)
	{
		foreach (BudgeSprite budgeSprite in this.m_GreyscaleSprites)
		{
			budgeSprite.GetComponent<Renderer>().material.shader = GameConstants.COLOR_RAMP_SHADER;
			budgeSprite.GetComponent<Renderer>().material.SetTexture("_RampTex", this.m_ColorRamp);
		}
	}

	protected void SetScale(Vector3 scale, Action onComplete = null)
	{
		// Only one completion callback is kept, so a new SetScale before the previous tween ends
		// replaces it.
		this.m_OnScaleComplete = onComplete;
		Hashtable scaleParams = new Hashtable();
		scaleParams.Add("scale", scale);
		scaleParams.Add("easetype", iTween.EaseType.easeInOutQuad);
		scaleParams.Add("islocal", true);
		scaleParams.Add("time", this.m_ScaleDuration);
		// iTween calls OnScaleComplete on this object by message name, so renaming that method
		// breaks the callback.
		scaleParams.Add("oncomplete", "OnScaleComplete");
		scaleParams.Add("oncompletetarget", base.gameObject);
		iTween.ScaleTo(base.gameObject, scaleParams);
	}

	/// <summary>
	/// Clears the callback after invoking it so that it fires only once.
	/// </summary>
	protected void OnScaleComplete()
	{
		if (this.m_OnScaleComplete != null)
		{
			this.m_OnScaleComplete();
			this.m_OnScaleComplete = null;
		}
	}

	protected void PulseAnimalPart()
	{
		MatchingAnimalPart partInZone = this.m_Animal.GetPartInZone(this.TargetZone);
		// Pulses when the target zone is empty or holds a different part; if this part already
		// fills the zone, nothing pulses.
		if (partInZone == null || partInZone != this)
		{
			this.Pulse(true);
			this.TargetZone.Pulse(true);
			if (partInZone != null)
			{
				partInZone.Pulse(true);
			}
		}
	}

	protected void InitPulse()
	{
		// Adds a new PulseObject component on every call; a zero delay makes the pulses run back
		// to back.
		this.m_PulseObject = base.gameObject.AddComponent<PulseObject>();
		this.m_PulseObject.m_DelayBetweenPulses = 0f;
	}

	[SerializeField]
	private MatchingAnimal.eAnimalPartType m_Type;

	[SerializeField]
	private BudgeSprite[] m_GreyscaleSprites;

	[SerializeField]
	private int partId;

	[SerializeField]
	private string m_DescriptiveName;

	[SerializeField]
	private float m_ScaleDuration = 0.25f;

	private Vector3 m_OriginalScale;

	protected Texture2D m_ColorRamp;

	private BezierPath m_Path;

	private Timer m_FadeTimer = new Timer(MatchingAnimalPart.FADE_TIME);

	private PulseObject m_PulseObject;

	protected const float FADE_TIME = 1f;

	private Action m_OnScaleComplete;

	private MatchingAnimal m_Animal;
}
