using System;
using UnityEngine;

/// <summary>
/// Class that handles the correct user input state. Animates the other animals and plays a voice over.
/// </summary>
public class AnimalSoundsAnimalsUserInputCorrectState : AnimalSoundsState
{
	//=============================================================//
	// Static
	//=============================================================//
	private const float END_STATE_DELAY_DURATION = 1.25f; // seconds

	//=============================================================//
	// Member Variables
	//=============================================================//
	private int m_FeedbackAnimationsCompletedCount = 0;
	private Timer m_StateEndDelayTimer = null;
	
	//=============================================================//
	// Public Methods
	//=============================================================//
	/// <summary>
	/// Method called when the state machine is beginning
	/// </summary>
	override public void OnBegin()
	{
		base.OnBegin();
		// The count is incremented on entry, so GetNextStateId sees the updated value for this
		// round.
		m_AnimalSoundsContext.CorrectSelectionCount++;
		PlayFeedbackAnimations();
	}
	
	/// <summary>
	/// Returns the ID of the next state in the state machine
	/// </summary>
	/// <returns>State ID string</returns>
	override public string GetNextStateId()
	{
		// One correct pick is needed per animal; until then play returns to the enter state for a
		// new shuffle.
		if (m_AnimalSoundsContext.CorrectSelectionCount < m_AnimalSoundsContext.CorrectSelectionsRequired)
		{
			return eAnimalSoundsStateId.ANIMALS_ENTER_STATE;
		}

		return eAnimalSoundsStateId.COMPLETE_STATE;
	}

	/// <summary>
	/// Updates the state delay timer.
	/// </summary>
	override public void UpdateState()
	{
		base.UpdateState();

		if (m_StateEndDelayTimer != null)
		{
			m_StateEndDelayTimer.Update();
		}
	}
	
	//=============================================================//
	// Private Methods
	//=============================================================//
	/// <summary>
	/// Counts the number of finishing deflation animations.
	/// </summary>
	private void OnFeedbackAnimationCompleted()
	{
		m_FeedbackAnimationsCompletedCount++;

		// Every animal except the selected one animates, so completion fires after Count - 1
		// callbacks.
		if (m_FeedbackAnimationsCompletedCount >= m_AnimalSoundsContext.Animal.Animals.Count - 1)
		{
			PlayNextRoundVO(m_AnimalSoundsContext.CorrectSelectionCount, OnVoiceoverComplete);
		}
	}
	
	/// <summary>
	/// Hides the buttons and starts a state end delay timer.
	/// </summary>
	private void OnVoiceoverComplete()
	{
		m_AnimalSoundsContext.HideButtons();
		ExitStateAfterDelay();
	}
	
	/// <summary>
	/// Deflate the incorrect animals
	/// </summary>
	private void PlayFeedbackAnimations()
	{
		if (m_AnimalSoundsContext.LastSelectedAnimal == null)
		{
			Debug.LogError("LastSelectedAnimal is null.", gameObject);
		}
		else
		{
			m_FeedbackAnimationsCompletedCount = 0;
			
			foreach (SoundsMinigameAnimal animal in m_AnimalSoundsContext.Animal.Animals)
			{
				if (animal != m_AnimalSoundsContext.LastSelectedAnimal)
				{
					animal.PlayCorrectAnimation(OnFeedbackAnimationCompleted);
				}
			}
		}
	}

	/// <summary>
	/// Plays the nex round VO, depending on number of correct selections
	/// </summary>
	/// <param name="correctSelectionCount">Correct selection count.</param>
	/// <param name="onComplete">OnComplete</param>
	private void PlayNextRoundVO(int correctSelectionCount, VOController.OnQueuedVOEnded onComplete)
	{
		if (correctSelectionCount >= 0 && correctSelectionCount <= VOData.SOUNDS_NEXT_ROUND.Count)
		{
			// Index is count - 1, so the first correct pick plays entry 0; a count of 0 would
			// index -1.
			VOController.sVOInfo voInfo = VOData.SOUNDS_NEXT_ROUND[correctSelectionCount - 1];
			VOController.Instance.PlayVO(voInfo, onComplete);
		}
		else if (onComplete != null)
		{
			onComplete();
		}
	}

	/// <summary>
	/// Starts the state end delay timer
	/// </summary>
	private void ExitStateAfterDelay()
	{
		// The timer is created with 0 and given its real duration in Start; it follows the pause
		// manager so the delay freezes while paused.
		m_StateEndDelayTimer = new Timer(0);
		m_StateEndDelayTimer.IsHandlingPauseManager = true;
		m_StateEndDelayTimer.m_OnDone = SetDoneFlag;
		m_StateEndDelayTimer.Start(END_STATE_DELAY_DURATION);
	}
	
	/// <summary>
	/// Sets the done flag on state end delay timer completion.
	/// </summary>
	private void SetDoneFlag()
	{
		m_IsDone = true;
	}
}
