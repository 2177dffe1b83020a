/*
 * Drives the narrator character. A looping animation with an entry in ANIMATION_TRANSITIONS is
 * entered through a start clip; Update watches that clip until it stops, and TransitionEnded then
 * starts the loop. Before showing, Display picks the opened and closed anchors for the current
 * minigame's VO anchor from the tablet or phone list. Hide and display completions record the
 * visible state and notify observers with it. m_ToAnimationName carries the loop to play once a
 * transition clip finishes, and playing an end clip retargets it to Idle.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Pairs a VO anchor position with the transforms the character sits at when shown and when hidden.
/// </summary>
[System.Serializable]
public class TipMiniGameAnchor
{
	public GameEnums.VOAnchorPositions m_VOAnchorPosition;
	public Transform m_OpenedMiniGameTipAnchor;
	public Transform m_ClosedMiniGameTipAnchor;
}

public class CustomVOAnimation : VOAnimation {
	public enum eVisibleState {
		SHOWING = 0,
		HIDDEN,
	}

	private struct AnimationTransition {

		public string m_Start;
		public string m_End;

		public AnimationTransition(string start, string end) {
			m_Start = start;
			m_End = end;
		}
	}

	private const string DEFAULT_IDLE_ANIMATION = "Idle";
	private const string DEFAULT_TALK_ANIMATION = "Talking_Cycle";
	private const string FUN_FACTS_TYPE= "FunFacts";

	/// <summary>
	/// Keyed by looping clip name; each value names the clip played before entering the loop and
	/// the clip that closes it.
	/// </summary>
	private Dictionary<string, AnimationTransition> ANIMATION_TRANSITIONS = new Dictionary<string, AnimationTransition>()
	{
		  {DEFAULT_TALK_ANIMATION, new AnimationTransition("Start_talking", "Talking_end")}
		, {"thumbsUp_Cycle", new AnimationTransition("thumbsUp_start", "thumbsUp_End")}
		, {"thumbsUp_talking_Cycle", new AnimationTransition("thumbsUp_Talking_start", "thumbsUp_Talking_End")}
	};

	[SerializeField]
	private TipMiniGameAnchor[] m_TipHintTabletAnchors;

	[SerializeField]
	private TipMiniGameAnchor[] m_TipHintPhoneAnchors;

	[SerializeField]
	private NarratorButton m_NarratorButton;

	/// <summary>
	/// Starts hidden, matching Start, which places the character at the hidden anchor.
	/// </summary>
	private eVisibleState m_CurrentState = eVisibleState.HIDDEN;

	protected override void Start()
	{
		base.Start();
		m_AssetAnimation.gameObject.transform.position = m_HiddenAnchor.position;
	}

	public NarratorButton NarratorButton { get { return m_NarratorButton; } }

	public bool IsHidden { get { return m_CurrentState==eVisibleState.HIDDEN; } }

	protected override void Update()
	{
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}
		// Polls each frame: once a start or end clip has stopped playing, the queued target
		// begins. Paused frames skip this check, so a transition that finishes during a pause is
		// handled after resume.
		if ((IsStartTransition(m_CurrentAnimationName) || IsEndTransition(m_CurrentAnimationName)) && m_AssetAnimation != null && !m_AssetAnimation.IsPlaying(m_CurrentAnimationName))
		{
			TransitionEnded();
		}
	}

	public override void Display() 
	{
		// Used when no minigame data is set.
		GameEnums.VOAnchorPositions voAnchorPosition = GameEnums.VOAnchorPositions.BOTTOM_LEFT;
		if (GameplayController.Instance.CurrentMinigameData != null)
		{
			voAnchorPosition = GameplayController.Instance.CurrentMinigameData.VOAnchor;
		}

		bool isAtHiddenPos = m_AssetAnimation.transform.position == m_HiddenAnchor.position;

		Vector3 previousHiddenAnchor = m_HiddenAnchor.position;

		TipMiniGameAnchor[] tipHintAnchors = HardwareManager.Instance.IsTablet() ? m_TipHintTabletAnchors : m_TipHintPhoneAnchors;

		// There is no break, so if several entries share the position, the last one wins.
		foreach (TipMiniGameAnchor tipHintAnchor in tipHintAnchors)
		{
			if (tipHintAnchor.m_VOAnchorPosition == voAnchorPosition)
			{
				m_DisplayedAnchor = tipHintAnchor.m_OpenedMiniGameTipAnchor;
				m_AssetAnimation.transform.localScale = m_DisplayedAnchor.transform.localScale;
				m_HiddenAnchor = tipHintAnchor.m_ClosedMiniGameTipAnchor;
			}
		}

		// A character resting at the old hidden anchor moves to the new one so that the show
		// animation starts from the right place; a character already visible stays put.
		if (isAtHiddenPos && previousHiddenAnchor != m_HiddenAnchor.position)
		{
			m_AssetAnimation.transform.position = m_HiddenAnchor.position;
		}

		base.Display();
	}

	public override void PlayAnimation(string animationName) 
	{ 
		// Null or empty means the talk loop.
		if (string.IsNullOrEmpty (animationName)) {
			animationName = GetDefaultAnimationName ();
		}
		m_ToAnimationName = animationName;
		if(ANIMATION_TRANSITIONS.ContainsKey(animationName))
		{
			PlayTransitionAnimation(ANIMATION_TRANSITIONS[animationName].m_Start);
		}
		else
		{
			// Clips without a transition start looping straight away.
			TransitionEnded();
		}
	}

	// when hiding, we completely ignore the callbackAfterHide
	public override void Hide(bool useTransition, bool callCompleteDelegate = true) { base.Hide(useTransition, false); } 

	protected override void PlayTransitionAnimation(string toAnimationName)
	{
		// Playing a closing clip means the loop is over, so Idle becomes the clip that follows it.
		if(IsEndTransition(toAnimationName))
		{
			m_ToAnimationName = DEFAULT_IDLE_ANIMATION;
		}
		PlayAssetAnimation(toAnimationName, false, false);
	}

	protected override void PlayAssetAnimation(string animationName, bool inverted, bool loop = true)
	{
		// A name with no clip is ignored, and m_CurrentAnimationName keeps its old value.
		if (m_AssetAnimation == null || m_AssetAnimation.GetClip(animationName) == null ) {
			return;
		}
		m_CurrentAnimationName = animationName;
		// Transition clips arrive with loop false, so they play once and Update can detect their
		// end.
		m_AssetAnimation [m_CurrentAnimationName].wrapMode = loop? WrapMode.Loop : WrapMode.ClampForever;
		// Only the talk loop cross-fades from the current clip; every other clip cuts straight in.
		if (m_CurrentAnimationName == DEFAULT_TALK_ANIMATION) {
			m_AssetAnimation.CrossFade (m_CurrentAnimationName);
		} else {
			m_AssetAnimation.Play (m_CurrentAnimationName);
		}
	}

	protected override string GetIdleAnimationName()
	{
		// Returns the closing clip of the current target loop, so leaving Talking_Cycle goes
		// through Talking_end; targets with no transition, including Idle, give Idle.
		if(!string.IsNullOrEmpty(m_ToAnimationName) && ANIMATION_TRANSITIONS.ContainsKey(m_ToAnimationName))
		{
			return ANIMATION_TRANSITIONS[m_ToAnimationName].m_End;
		}
		return DEFAULT_IDLE_ANIMATION;
	}

	protected override string GetDefaultAnimationName()
	{
		return DEFAULT_TALK_ANIMATION;
	}

	protected override void HideEnded(GameObject animatedObj)
	{
		// Animation stops before observers hear HIDDEN.
		StopAnimation ();
		m_CurrentState = eVisibleState.HIDDEN;
		NotifyObservers (eVisibleState.HIDDEN);
		base.HideEnded(animatedObj);
	}

	protected override void DisplayEnded(GameObject animatedObj)
	{		
		m_CurrentState = eVisibleState.SHOWING;
		NotifyObservers (eVisibleState.SHOWING);
		base.DisplayEnded(animatedObj); 
	}

	private void TransitionEnded()
	{
		// The base callback runs before the next clip starts.
		if(m_OnTransitionEnded != null)
		{
			m_OnTransitionEnded();
		}
		if(!string.IsNullOrEmpty(m_ToAnimationName))
		{
			PlayAssetAnimation(m_ToAnimationName, false, true);
		}
	}

	private bool IsEndTransition(string animationName)
	{
		// Linear scan over the three entries, comparing names exactly, case included.
		foreach(string key in ANIMATION_TRANSITIONS.Keys)
		{
			AnimationTransition animationTransition = ANIMATION_TRANSITIONS[key]; 
			if(animationTransition.m_End == animationName)
			{
				return true;
			}
		}
		return false;
	}

	private bool IsStartTransition(string animationName)
	{
		foreach(string key in ANIMATION_TRANSITIONS.Keys)
		{
			AnimationTransition animationTransition = ANIMATION_TRANSITIONS[key]; 
			if(animationTransition.m_Start == animationName)
			{
				return true;
			}
		}
		return false;
	}
}
