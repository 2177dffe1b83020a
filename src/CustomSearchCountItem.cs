/*
 * Implements a search item that can be found by a tap (base behaviour) or by holding the
 * magnifying glass over it. It observes the glass. On each drag move, if the item is active and
 * the glass centre lies inside its collider, a touch timer starts for the glass's MagnifyingDelay.
 * Moving off the item, deactivating it or lifting the finger stops that timer. When the timer
 * completes, the item reports OnItemFound(false). The timer is ticked in Update.
 */
using UnityEngine;

public class CustomSearchCountItem : SearchCountItem, IObserver
{
	#region class variables and properties	
	#region protected class variables	
	protected MagnifyingGlass m_MagnifyingGlass;
	protected Timer m_TouchTimer;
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
			// Every assignment registers this item with the glass; OnDestroy unregisters it.
			m_MagnifyingGlass.RegisterObserver(this);
		}
	}
	
	protected bool IsInMagnifyingGlass
	{
		get
		{
			Vector3 magnifyingGlassCenter = m_MagnifyingGlass.CenterPosition;
			// Takes the item's own z, so the bounds test compares only x and y.
			magnifyingGlassCenter.z = transform.position.z;
			return m_Collider.bounds.Contains(magnifyingGlassCenter);
		}
	}
	
	/// <summary>
	/// Switching IsActive also switches the collider. When the item is deactivated, its find timer
	/// is stopped and its callback is dropped until the item is activated again.
	/// </summary>
	public override bool IsActive
	{
		get { return m_IsActive; }
		// Needs Awake to have run first, since m_Collider is null before then.
		set
		{
			// Collider is also switched off to prevent input and raycase collisions
			m_Collider.enabled = value;
			m_IsActive = value;
			
			// Stop touch timer if connected to magnifying glass
			if (!value && m_TouchTimer != null)
			{
				// Clearing the callback stops a finishing timer from finding an inactive item;
				// reactivation attaches it again by assignment.
				m_TouchTimer.m_OnDone = null;
				m_TouchTimer.Stop();
			}
			else if (value && m_TouchTimer != null)
			{
				m_TouchTimer.m_OnDone = OnItemFoundWithMagnifyingGlass;
			}
		}
	}
	#endregion
	#endregion

	#region class implementation
	#region unity methods	
	protected virtual void Awake()
	{
		// Created with 0; the real delay is supplied from the glass each time the timer starts.
		m_TouchTimer = new Timer(0);
		m_TouchTimer.IsHandlingPauseManager = true;

		m_TouchTimer.m_OnDone += OnItemFoundWithMagnifyingGlass;
		
		m_Collider = GetComponent<Collider>();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_MagnifyingGlass != null)
		{
			m_MagnifyingGlass.UnregisterObserver(this);
		}

		if (m_TouchTimer != null)
		{
			m_TouchTimer.m_OnDone -= OnItemFoundWithMagnifyingGlass;
			m_TouchTimer.Stop();
			m_TouchTimer = null;
		}
	}
	
	protected virtual void Update()
	{
		// Update MinigameTimers
		if (m_TouchTimer != null)
		{
			// The timer is ticked by hand. It was set in Awake to respect the pause manager.
			m_TouchTimer.Update();
		}
	}
	#endregion
	
	#region IObserver implementation	
	public virtual void OnNotify(ISubject subject, object args)
	{
		if (subject is MagnifyingGlass)
		{
			if (args.Equals(TouchableComponent.TouchableComponentState.TouchBegan))
			{
				OnMagnifyingGlassTouchBegan();
			}
			else if (args.Equals(TouchableComponent.TouchableComponentState.TouchMoved))
			{
				OnMagnifyingGlassTouchMoved();
			}
			else if (args.Equals(TouchableComponent.TouchableComponentState.TouchEnded))
			{
				OnMagnifyingGlassTouchEnded();
			}
			else if (args.Equals(TouchableComponent.TouchableComponentState.TouchCancel))
			{
				OnMagnifyingGlassTouchCancel();
			}
		}
	}
	#endregion
	#region protected methods	
	public override void OnItemFound(bool foundOnTap = true)
	{
		base.OnItemFound(foundOnTap);
	}
	
	protected virtual void OnItemFoundWithMagnifyingGlass()
	{
		// false marks the item as found by the glass rather than by a tap.
		OnItemFound(false);
	}
	
	protected virtual void OnMagnifyingGlassTouchBegan() { }
	
	protected virtual void OnMagnifyingGlassTouchMoved()
	{
		// The IsStarted check stops each drag move from restarting the countdown, so the glass
		// must stay over the item for the full MagnifyingDelay.
		if (m_IsActive && IsInMagnifyingGlass)
		{
			if (!m_IsFound && !m_TouchTimer.IsStarted)
			{
				m_TouchTimer.Start(m_MagnifyingGlass.MagnifyingDelay);
			}
		}
		else
		{
			m_TouchTimer.Stop();
		}
	}
	
	protected virtual void OnMagnifyingGlassTouchEnded()
	{
		// Lifting the finger cancels any countdown in progress.
		m_TouchTimer.Stop();
	}
	
	protected virtual void OnMagnifyingGlassTouchCancel() { }
	#endregion
	#endregion
}
