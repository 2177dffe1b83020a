using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class that handles the super state responsible for initializing and handling VO and input.
/// </summary>
public class AnimalSoundsAnimalsUserInputState : AnimalSoundsState
{
	// Const
	readonly static private string CORRECT_STATE_ID = eAnimalSoundsStateId.ANIMALS_USER_INPUT_CORRECT_STATE;
	readonly static private string INCORRECT_STATE_ID = eAnimalSoundsStateId.ANIMALS_USER_INPUT_INCORRECT_STATE;
	private const float OPEN_MOUTH_ANIMATION_DELAY = 0.5f; // seconds
	private const float VOICEOVER_SEQUENCE_DELAY_INTERVAL = 5f; // seconds

	// Member Variables
	private bool m_HasPlayedIntroVOSequence = false;
	private Timer m_InactivityTimer = null;
	[SerializeField] float m_InactivityInterval = 5f; // seconds
	[SerializeField] MoveToTargetHint m_InactivityHint = null;
	
	// Operation timers
	private Timer m_OpenMouthAnimationDelayTimer = null;
	private Timer m_VoiceoverSequenceTimer = null;

	//=============================================================//
	// Public Methods
	//=============================================================//
	/// <summary>
	/// Method responsible for responding to state events
	/// </summary>
	override public void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		
		SoundsMinigameAnimal animal = subject as SoundsMinigameAnimal;
		if (animal != null)
		{
			// Buttons are disabled right away so a second tap cannot overwrite the selection
			// during the delay.
			m_AnimalSoundsContext.SetButtonsActive(false);
			m_AnimalSoundsContext.LastSelectedAnimal = animal;
			// The next state is chosen here, but the state only ends once the open-mouth animation
			// sets m_IsDone.
			m_NextStateID = animal.IsCorrectAnimal ? CORRECT_STATE_ID : INCORRECT_STATE_ID;
			m_OpenMouthAnimationDelayTimer = new Timer(OPEN_MOUTH_ANIMATION_DELAY);
			m_OpenMouthAnimationDelayTimer.m_OnDone = PlayOpenMouthAnimation;
			m_OpenMouthAnimationDelayTimer.Start();
		}
	}
	
	/// <summary>
	/// Method called when the state machine begins
	/// </summary>
	override public void OnBegin()
	{
		base.OnBegin();
		RegisterObservers();
		// The instructions play only on the first entry; later entries, after a wrong pick or a
		// new round, go straight to the inactivity timer.
		if (!m_HasPlayedIntroVOSequence)
		{
			PlayVoiceoverSequence();
			m_HasPlayedIntroVOSequence = true;
		}
		else
		{
			InitializeInactivityTimer();
		}
		m_AnimalSoundsContext.SetButtonsActive(true);
		m_AnimalSoundsContext.ShowButtons();
	}

	/// <summary>
	/// Method called when the state machine ends
	/// </summary>
	override public void OnEnd()
	{
		base.OnEnd();
		// Timers are stopped before observers are removed so no pending callback acts after this
		// state has ended.
		StopTimers();
		UnregisterObservers();
	}

	/// <summary>
	/// Method called every sim frame.
	/// </summary>
	override public void UpdateState()
	{
		base.UpdateState();
		UpdateTimers();
	}
	
	//=============================================================//
	// Private Methods
	//=============================================================//

	/// <summary>
	/// Sets the done flag when the open mouth animation completes
	/// </summary>
	private void OnOpenMouthAnimationComplete()
	{
		m_IsDone = true;
	}
	
	/// <summary>
	/// Registers the animals with this as the observer.
	/// </summary>
	private void RegisterObservers()
	{
		foreach (SoundsMinigameAnimal animal in m_AnimalSoundsContext.Animal.Animals)
		{
			animal.RegisterObserver(this);
		}
	}
	
	/// <summary>
	/// Unregisters the animals.
	/// </summary>
	private void UnregisterObservers()
	{
		foreach (SoundsMinigameAnimal animal in m_AnimalSoundsContext.Animal.Animals)
		{
			animal.UnregisterObserver(this);
		}
	}

	/// <summary>
	/// Sets up a timer to run the hint sequence
	/// </summary>
	private void InitializeInactivityTimer()
	{
		m_InactivityTimer = new Timer(m_InactivityInterval);
		m_InactivityTimer.m_OnDone = ShowInactivityHint;
		m_InactivityTimer.Start();
	}

	/// <summary>
	/// Shows the hint to the player
	/// </summary>
	private void ShowInactivityHint()
	{
		// The hint timer restarts only after the hint VO ends, so hints repeat every interval plus
		// the length of the VO.
		VOController.Instance.PlayVO(VOData.EVMEVANCC_ANIMALSOUNDS_HINT, m_InactivityTimer.Start);
		
		if (m_AnimalSoundsContext.Animal != null)
		{
			List<SoundsMinigameAnimal> animals = m_AnimalSoundsContext.Animal.Animals;
			if (animals != null)
			{
				// The hint points at a random animal, not necessarily the correct one.
				int randomIndex = UnityEngine.Random.Range(0, animals.Count);
				SoundsMinigameAnimal randomAnimal = animals[randomIndex];
				if (randomAnimal != null)
				{
					Transform hintAnchor = m_AnimalSoundsContext.SceneSetup.InactivityHintAnchor;
					m_InactivityHint.ShowHint(hintAnchor, randomAnimal.transform);
				}
			}
		}
	}
	
	/// <summary>
	/// Animates the selected animal.
	/// </summary>
	private void PlayOpenMouthAnimation()
	{
		if (m_AnimalSoundsContext.LastSelectedAnimal != null)
		{
			m_AnimalSoundsContext.LastSelectedAnimal.PlayOpenMouthAnimation(OnOpenMouthAnimationComplete);
		}
	}

	/// <summary>
	/// Plays the initial voiceover sequence
	/// </summary>
	private void PlayVoiceoverSequence()
	{
        // Pause/start VO queue manually instead of using a coroutine since states can be paused
		VOController.Instance.PlayVO(VOData.EVMEVANCC_ANIMALSOUNDS_INSTRUCTIONS01, QueueVoiceoverSequencePart2);
	}

	/// <summary>
	/// Queues the second part of the voiceover sequence
	/// </summary>
	private void QueueVoiceoverSequencePart2()
	{
		m_VoiceoverSequenceTimer = new Timer(VOICEOVER_SEQUENCE_DELAY_INTERVAL);
		// This timer follows the pause manager so the 5-second gap between instructions holds
		// while the game is paused.
		m_VoiceoverSequenceTimer.IsHandlingPauseManager = true;
		m_VoiceoverSequenceTimer.m_OnDone = PlayVoiceoverSequencePart2;
		m_VoiceoverSequenceTimer.Start();
	}

	/// <summary>
	/// Plays the second part of the voiceover sequence
	/// </summary>
	private void PlayVoiceoverSequencePart2()
	{
		VOController.Instance.PlayVO(VOData.EVMEVANCC_ANIMALSOUNDS_INSTRUCTIONS02, InitializeInactivityTimer);
	}

	/// <summary>
	/// Stops all active timers
	/// </summary>
	private void StopTimers()
	{
		if (m_InactivityTimer != null)
		{
			m_InactivityTimer.Stop();
		}
		
		if (m_OpenMouthAnimationDelayTimer != null)
		{
			m_OpenMouthAnimationDelayTimer.Stop();
		}
		
		if (m_VoiceoverSequenceTimer != null)
		{
			m_VoiceoverSequenceTimer.Stop();
		}
	}
	
	/// <summary>
	/// Updates all active timers
	/// </summary>
	private void UpdateTimers()
	{
		if (m_InactivityTimer != null)
		{
			m_InactivityTimer.Update();
		}
		
		if (m_OpenMouthAnimationDelayTimer != null)
		{
			m_OpenMouthAnimationDelayTimer.Update();
		}
		
		if (m_VoiceoverSequenceTimer != null) // Operation timers
		{
			m_VoiceoverSequenceTimer.Update();
		}
	}
}
