/*
 * Plays a background animation while the magnifying glass rests over this object's collider. Glass
 * notifications update a cached flag that says whether the glass centre is inside the bounds.
 * Update reads that flag each frame: inside, it starts the animation timer if it is idle; outside,
 * it rewinds and freezes the clip. The timer's completion plays the clip. The first entry into the
 * bounds uses a start time of 0, and later restarts within the same visit use a random 1–3 second
 * start time.
 */
using UnityEngine;
using TelraTia.Extensions;

[RequireComponent(typeof(BoxCollider))]
public class EasterEggAnimation : Observer
{
	#region class variables and properties
	
	#region protected class variables
	/// <summary>
	/// Range for the random start time used after the first appearance.
	/// </summary>
	protected const float MIN_INTERVAL_DELAY = 1.0f;
	protected const float MAX_INTERVAL_DELAY = 3.0f;
	#endregion

	#region protected class variables (exposed to Inspector)
	[SerializeField] protected Animation m_Animation;
	
	[SerializeField] protected float m_StartDelay;
	[SerializeField] protected float m_PlayIntervalDelay;
	
	#endregion
	
	#region protected class variables
	protected StoppableCoroutine m_WaitingCoroutine;
	protected Timer m_AnimationTimer;
	protected MagnifyingGlass m_MagnifyingGlass;
	/// <summary>
	/// Cached from notifications, so it only changes when the glass notifies.
	/// </summary>
	protected bool m_IsInMagnifyingGlass;
	/// <summary>
	/// True until the glass first rests inside; it is reset each time the glass leaves.
	/// </summary>
	protected bool m_FirstAppearance = true;
	#endregion
	
	#region private class variables
	private Collider m_Collider;
	#endregion
	#region properties
	public MagnifyingGlass MagnifyingGlass
	{
		set
		{
			m_MagnifyingGlass = value;
			m_MagnifyingGlass.RegisterObserver(this);
		}
	}
	
	protected bool IsInMagnifyingGlass
	{
		get
		{
			Vector3 magnifyingGlassCenter = m_MagnifyingGlass.CenterPosition;
			magnifyingGlassCenter.z = transform.position.z;
			return m_Collider.bounds.Contains(magnifyingGlassCenter);
		}
	}
	#endregion
	#endregion
		
	#region class implementation
		
	#region unity methods

	protected override void Start()
	{
		base.Start();
		
		m_AnimationTimer = new Timer(m_StartDelay);
		// Assigned with "=", making PlayAnimation the timer's only callback.
		m_AnimationTimer.m_OnDone = PlayAnimation;
		m_AnimationTimer.IsHandlingPauseManager = true;
		m_AnimationTimer.StartTime = 0.0f;
		
		m_Collider = GetComponent<Collider>();
	}
	
	protected virtual void Update()
	{
		// Handle start and stop animation delayed timer
		if (m_IsInMagnifyingGlass)
		{
			// The timer is not restarted while it is still running.
			if (!m_AnimationTimer.IsStarted)
			{
				if (!m_FirstAppearance)
				{
					// For example, any value from 1.0 to 3.0 seconds.
					m_AnimationTimer.StartTime = Random.Range(MIN_INTERVAL_DELAY, MAX_INTERVAL_DELAY);
				}
				else
				{
					m_FirstAppearance = false;
				}
				
				StartAnimation();
			}
		}
		else
		{
			// Outside the glass, the clip is rewound and frozen every frame, and the next entry
			// counts as a first appearance again.
			m_AnimationTimer.StartTime = 0.0f;
			m_FirstAppearance = true;
			
			StopAnimation();
		}

		// Update Timer
		if (m_AnimationTimer != null)
		{
			m_AnimationTimer.Update();
		}
	}
	#endregion

	public virtual void StartAnimation()
	{
		m_AnimationTimer.Start();
	}
	
	public virtual void StopAll()
	{
		StopAnimation();
		StopAnimationTimer();
	}

	#region protected callbacks

	protected virtual void PlayAnimation()
	{
		if (m_Animation != null)
		{
			// Speed is restored to 1 because StopAnimation freezes it at 0.
			m_Animation[m_Animation.clip.name].speed = 1.0f;
			m_Animation.Play();
		}
	}

	protected virtual void StopAnimation()
	{
		if (m_Animation != null)
		{
			// Rewinds to the start and sets speed to 0 instead of stopping the clip, so the next
			// Play resumes from frame zero.
			m_Animation[m_Animation.clip.name].time = 0.0f;
			m_Animation[m_Animation.clip.name].speed = 0.0f;
		}
	}
	
	protected virtual void ResetAnimationTimer()
	{
		if (m_AnimationTimer != null)
		{
			m_AnimationTimer.Start(m_PlayIntervalDelay);
		}
	}
	
	protected virtual void StopAnimationTimer()
	{
		if (m_AnimationTimer != null)
		{
			m_AnimationTimer.Stop();
		}
	}
	#endregion
	#endregion

	#region IObserver implementation
	
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		// We only expect to get this notification from the magnifying glass
		if (subject is MagnifyingGlass)
		{
			// Recomputed on every kind of glass notification.
			m_IsInMagnifyingGlass = IsInMagnifyingGlass;
		}
	}
	#endregion
}
