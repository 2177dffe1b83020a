/*
 * Shows an item object inside a bubble and later removes it. Show parents the item under a holder
 * transform and plays the appear clip. Hide plays the explode clip, starts a timer that destroys
 * every held item after 1.4 seconds, and stores a callback. Update runs that callback once neither
 * clip is playing, deactivating the bubble and then invoking the caller's action.
 */
using UnityEngine;
using System;

using TelraTia.Extensions;

public class ThoughtBubble : MonoBehaviour
{
	protected const float EXPLODE_FOOD_DISAPPEAR_TIME = 1.4f;

	[SerializeField] protected Transform m_ParentObjectInBubble = null;
	[SerializeField] protected Animation m_Animation = null;
	[SerializeField] protected string m_AppearAnimationName = "";
	[SerializeField] protected string m_ExplodeAnimationName = "";
	[SerializeField] protected AudioClip m_WishBubbleOutSFX = null;
	[SerializeField] protected AudioClip m_WishBubbleCompletedSFX = null;
	[SerializeField] protected PulseHint m_PulseHint = null;

	protected bool m_HasAnimationStarted = false;
	protected Action m_AnimationCallback = null;

	/// <summary>
	/// Counts the delay from Hide to item removal on its own, independent of the explode clip's
	/// length.
	/// </summary>
	protected Timer m_ExplodeTimer = new Timer(EXPLODE_FOOD_DISAPPEAR_TIME);

	protected void Awake()
	{
		m_ExplodeTimer.IsHandlingPauseManager = true;
		// Wired here, so Hide must not start the timer before Awake has run.
		m_ExplodeTimer.m_OnDone = DestroyFood;
	}

	protected void Update()
	{
		// Only Hide sets the flag, so the end of the appear clip fires nothing.
		if (m_HasAnimationStarted &&
		    !m_Animation.IsPlaying(m_AppearAnimationName) &&
		    !m_Animation.IsPlaying(m_ExplodeAnimationName))
		{
			m_HasAnimationStarted = false;

			if (m_AnimationCallback != null)
			{
				m_AnimationCallback();
				m_AnimationCallback = null;
			}
		}

		m_ExplodeTimer.Update();
	}

	public void Show(GameObject objectInBubble)
	{
		AudioManager.Instance.PlaySFX(m_WishBubbleOutSFX);

		// Drops any pending Hide callback so that re-showing doesn't later hide the bubble, and
		// any pending explode: its item goes now, so the timer cannot later take the new one.
		m_AnimationCallback = null;
		m_ExplodeTimer.Stop();
		DestroyFood();

		gameObject.SetActive(true);

		objectInBubble.ChangeLayersRecursively("UI");
		objectInBubble.transform.parent = m_ParentObjectInBubble;
		objectInBubble.transform.localPosition = Vector3.zero;
		
		// Only the sign of the bubble's scale is kept: a bubble at (-2, 1, 1) gives the item (-1,
		// 1, 1).
		Vector3 objectScaleWithBubbleScale = Vector3.one;
		objectScaleWithBubbleScale.x *= Mathf.Sign(transform.localScale.x);
		objectScaleWithBubbleScale.y *= Mathf.Sign(transform.localScale.y);
		objectInBubble.transform.localScale = objectScaleWithBubbleScale;

		m_Animation.Play(m_AppearAnimationName);
	}

	public void Hide(Action animationCallback = null)
	{
		AudioManager.Instance.PlaySFX(m_WishBubbleCompletedSFX);

		m_AnimationCallback = delegate
		{
			gameObject.SetActive(false);
		};

		// Combined after the deactivation delegate, so that delegate runs first, and a null
		// argument adds nothing.
		m_AnimationCallback += animationCallback;

		m_HasAnimationStarted = true;
		m_Animation.Play(m_ExplodeAnimationName);
		m_ExplodeTimer.Start();
	}

	public void PulseFood()
	{
		if (m_PulseHint != null)
		{
			m_PulseHint.StartPulsing(true, false, false);
		}
	}

	protected void DestroyFood()
	{
		foreach (Transform child in m_ParentObjectInBubble)
		{
			// Destroyed at the frame's end, so the loop over the children skips none.
			Destroy(child.gameObject);
		}
	}
}
