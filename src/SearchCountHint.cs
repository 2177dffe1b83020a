/*
 * Pop-up hint that scales its texture container up with iTween, stays for m_HintDuration, then
 * scales back down. StartHint points the timer's callback at StopHint and shows the hint.
 * OnShowHintComplete starts the timer, and its expiry starts the hide. OnHideHintComplete marks
 * the hint hidden and calls the base StopHint with the stored callback. Reposition also flips the
 * sprite and render texture so the hint faces the quadrant of its point.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class SearchCountHint : Hint
{
	public enum eHintState
	{
		SHOWN,
		HIDDEN,
		ANIMATING
	}

	[SerializeField]
	protected GameObject m_TextureContainer;
	[SerializeField]
	protected float m_HintDuration;
	[SerializeField]
	protected float m_AnimationTime;
	[SerializeField]
	protected Transform m_SpriteContainer;
	[SerializeField]
	protected Transform m_RenderTexture;
	[SerializeField]
	protected AudioClip m_HintShowSFX;
	[SerializeField]
	protected AudioClip m_HintHideSFX;

	protected eHintState m_HintState = eHintState.HIDDEN;
	private Action m_OnHintDone;
	private Timer m_Timer;
	private Collider m_Collider;

	public eHintState HintState { get { return m_HintState; } }

	protected virtual void Awake()
	{
		m_Timer = new Timer(0.0f);
		m_Timer.IsHandlingPauseManager = true;
		m_Collider = GetComponent<Collider>();
	}

	protected void Update()
	{
		// The timer advances only through this per-frame call.
		m_Timer.Update();
	}

	public override void StartHint(Action onDone = null)
	{
		// onDone is used only when the timer expires; the callback forwards it to StopHint, which
		// stores it for OnHideHintComplete.
		m_Timer.m_OnDone = ()=> {
			StopHint(onDone);
		};

		ShowHint();
	}

	public override void StopHint(Action onDone = null)
	{
		// Stored because the base StopHint runs only after the hide tween ends.
		m_OnHintDone = onDone;

		HideHint();
	}

	/// <summary>
	/// Skips the shrink tween and hide sound and finishes at once. The timer is stopped only when
	/// IsStoppedForever is true; otherwise a running timer can still call StopHint later.
	/// </summary>
	public void StopHintImmediately(Action onDone = null, bool IsStoppedForever = false)
	{
		m_OnHintDone = onDone;

		OnHideHintComplete();

		if (IsStoppedForever)
		{
			m_Timer.Stop();
		}
	}

	/// <summary>
	/// Moves the hint to the point provided while also rotating to the correct quadrant
	/// The passed point's z will be ignored and the hint will use it's original z value
	/// </summary>
	/// <param name="point"></param>
	public void Reposition(Vector3 point)
	{
		point.z = transform.position.z;
		transform.position = point;

		RotateToQuadrant(point);
	}

	public bool BoundsContainsPoint(Vector3 point)
	{
		// The point takes the hint's own z, so only x and y decide containment in the collider's
		// world bounds.
		point.z = transform.position.z;
		return m_Collider.bounds.Contains(point);
	}

	protected virtual void ShowHint()
	{
		m_HintState = eHintState.ANIMATING;

		m_TextureContainer.SetActive(true);
		// Starts from zero scale so the tween grows the container to full size over
		// m_AnimationTime.
		m_TextureContainer.transform.localScale = Vector3.zero;
		// iTween calls OnShowHintComplete on this GameObject by name, so that method must keep its
		// name.
		iTween.ScaleTo(m_TextureContainer, iTween.Hash("scale", Vector3.one, "time", m_AnimationTime, "oncomplete", "OnShowHintComplete", "oncompletetarget", gameObject));

		AudioManager.Instance.PlaySFX(m_HintShowSFX);
	}

	protected virtual void OnShowHintComplete()
	{
		m_HintState = eHintState.SHOWN;

		// The display time counts from when the hint is fully shown.
		m_Timer.Start(m_HintDuration);
	}

	protected virtual void HideHint()
	{
		// Clearing the expiry callback stops the timer from calling StopHint again after an early
		// hide.
		m_Timer.m_OnDone = null;
		
		// The shrink always starts from full scale, whatever the current scale.
		m_TextureContainer.transform.localScale = Vector3.one;
		iTween.ScaleTo(m_TextureContainer, iTween.Hash ("scale", Vector3.zero, "time", m_AnimationTime, "oncomplete", "OnHideHintComplete", "oncompletetarget", gameObject));

		AudioManager.Instance.PlaySFX(m_HintHideSFX);
	}

	protected virtual void OnHideHintComplete()
	{
		m_HintState = eHintState.HIDDEN;

		m_TextureContainer.SetActive(false);

		// Passes on the callback stored by StopHint or StopHintImmediately.
		base.StopHint(m_OnHintDone);
	}

	protected void RotateToQuadrant(Vector3 itemPosition)
	{
		// Mathf.Sign gives ±1, and 1 for zero. x keeps the point's horizontal sign and y inverts
		// the vertical one, so (2, 3) gives signs (+1, -1).
		float x = Mathf.Sign(itemPosition.x);
		float y = -Mathf.Sign(itemPosition.y);

		Vector3 scale = m_SpriteContainer.localScale;
		// Magnitudes are kept and only the signs are set, so repeated calls never compound.
		scale.x = x * Mathf.Abs(scale.x);
		scale.y = y * Mathf.Abs(scale.y);
		m_SpriteContainer.localScale = scale;

		scale = m_RenderTexture.localScale;
		scale.x = x * Mathf.Abs(scale.x);
		scale.y = y * Mathf.Abs(scale.y);
		m_RenderTexture.localScale = scale;
	}
}
