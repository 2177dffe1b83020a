/*
 * Ends the feeding outro only once both the outro voice-overs and the payoff animation have
 * finished. MainOutroSequence starts both. Each completion path sets its flag and calls
 * TryEndOutroSequence, and whichever finishes second triggers EndOutroSequence. With no payoff
 * animation, the animation side counts as done at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class FeedingMinigameOutroController : OutroController
{
	protected bool m_VOsPlayed;

	protected bool m_AnimationStarted;

	protected bool m_AnimationComplete;

	public Animation PayoffAnimation { get; set; }

	public List<AnimationClip> PayoffAnimationClips { get; set; }

	protected Timer m_AnimationTimer = new Timer(0f);

	protected void Awake()
	{
		m_AnimationTimer.IsHandlingPauseManager = true;
		m_AnimationTimer.m_OnDone += OnAnimationComplete;
	}

	/// <summary>
	/// The animation timer advances only through this per-frame call.
	/// </summary>
	protected void Update()
	{
		m_AnimationTimer.Update();
	}

	protected override void MainOutroSequence()
	{
		VOController.OnQueuedVOEnded onQueuedVOEnded = delegate
		{
			m_VOsPlayed = true;
		};
		// Added after the flag-setting delegate, so the multicast call sets m_VOsPlayed before the
		// check runs.
		onQueuedVOEnded += TryEndOutroSequence;
		PlayOutroVOs(onQueuedVOEnded);
		if (PayoffAnimation != null)
		{
			float animationLength = 0f;
			m_AnimationStarted = true;
			if (PayoffAnimationClips.Count > 0)
			{
				foreach (AnimationClip payoffAnimationClip in PayoffAnimationClips)
				{
					PayoffAnimation.PlayQueued(payoffAnimationClip.name);
					animationLength += payoffAnimationClip.length;
				}
			}
			// The timer runs for the summed length of the queued clips (none: zero), standing in
			// for a completion event from Animation.
			m_AnimationTimer.Start(animationLength);
		}
		else
		{
			m_AnimationComplete = true;
			TryEndOutroSequence();
		}
	}

	protected void OnAnimationComplete()
	{
		m_AnimationComplete = true;
		TryEndOutroSequence();
	}

	protected void TryEndOutroSequence()
	{
		if (m_VOsPlayed && m_AnimationComplete)
		{
			EndOutroSequence();
		}
	}
}
