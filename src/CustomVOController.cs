/*
 * Extends the VO controller so that playing a voice line shows the narrator animation and hides it
 * again when the queued lines finish, except while the current view is the main menu. The
 * CreateWindow and RemoveWindow overloads store a callback that OnDisplayingEnded or OnHidingEnded
 * runs once and clears before calling the base handler.
 */
using System;
using UnityEngine;

public class CustomVOController : VOController {

	public VOAnimation.OnDisplayingEnded m_OnVOAnimationDisplayingEnded = null;
	public VOAnimation.OnHidingEnded m_OnVOAnimationHidingEnded = null;

	private NarratorButton m_NarratorButton = null;

	public bool IsActive { get { return m_IsActive; } }

	/// <summary>
	/// PlayVO dereferences this whenever m_VOAnimation is set, so that animation is expected to be
	/// a CustomVOAnimation.
	/// </summary>
	public CustomVOAnimation CustomVOAnimation { get { return m_VOAnimation as CustomVOAnimation; } }

	public void CreateWindow(VOAnimation.OnDisplayingEnded onDisplayingEnded, bool forceOpen = false)
	{
		m_OnVOAnimationDisplayingEnded = onDisplayingEnded;
		CreateWindow(forceOpen);
	}

	public void RemoveWindow(VOAnimation.OnHidingEnded onHidingEnded, bool useHideTransition, bool stayHidden = false)
	{
		m_OnVOAnimationHidingEnded = onHidingEnded;
		RemoveWindow(useHideTransition, stayHidden);
	}

	public override void PlayVO(sVOInfo vo, OnQueuedVOEnded onQueuedVOsEndedCallback, bool clearCallbacks) 
	{
		if (m_VOAnimation != null)
		{
			if (CustomVOAnimation.NarratorButton != null)
			{
				// Pending narrator button hide requests are dropped before the narrator is shown.
				CustomVOAnimation.NarratorButton.ClearHideRequests();
			}

			m_VOAnimation.Display();
			m_IsActive = true;

			// Combined delegates run in order, so the hide check runs before the caller's
			// callback.
			OnQueuedVOEnded onQueuedVOEnded = new OnQueuedVOEnded(OnQueuedAnimatedVOEndedCallback);
			onQueuedVOEnded += onQueuedVOsEndedCallback;

			base.PlayVO(vo, onQueuedVOEnded, clearCallbacks);
		}
		else
		{
			base.PlayVO(vo, onQueuedVOsEndedCallback, clearCallbacks);
		}
	}

	protected override void OnDisplayingEnded()
	{
		if (m_OnVOAnimationDisplayingEnded != null)
		{
			m_OnVOAnimationDisplayingEnded();
			// Cleared after the call, so a later display does not run it again.
			m_OnVOAnimationDisplayingEnded = null;
		}

		base.OnDisplayingEnded();
	}

	protected override void OnHidingEnded()
	{
		if (m_OnVOAnimationHidingEnded != null)
		{
			m_OnVOAnimationHidingEnded();
			m_OnVOAnimationHidingEnded = null;
		}

		base.OnHidingEnded();
	}

	protected virtual void OnQueuedAnimatedVOEndedCallback()
	{
		// The key is compared exactly; on the main menu the narrator stays shown after the queue
		// ends.
		if (!FlowManager.Instance.CurrentView.Key.Equals("MAIN_MENU"))
		{
			m_VOAnimation.Hide(true, true);
		}
	}

}
