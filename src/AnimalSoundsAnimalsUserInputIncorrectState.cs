using UnityEngine;

/// <summary>
/// Class that handles the incorrect user input state, which animates the other animals.
/// </summary>
public class AnimalSoundsAnimalsUserInputIncorrectState : AnimalSoundsState
{
	//=============================================================//
	// Static
	//=============================================================//
	private const string BAD_BUZZER_SFX = "EVMEVANCC_IG_BadBuzzer";

	//=============================================================//
	// Member Variables
	//=============================================================//
	private int m_FeedbackAnimationsCompletedCount = 0;

	//=============================================================//
	// Public Methods
	//=============================================================//
	/// <summary>
	/// Method called when the state machine begins
	/// </summary>
	override public void OnBegin()
	{
		base.OnBegin();
		m_AnimalSoundsContext.IncorrectSelectionCount++;
		PlayFeedbackAnimations();
	}
	
	/// <summary>
	/// Returns the ID of the next state in the state machine
	/// </summary>
	/// <returns>State ID string</returns>
	override public string GetNextStateId()
	{
		return eAnimalSoundsStateId.ANIMALS_USER_INPUT_STATE;
	}
	
	//=============================================================//
	// Private Methods
	//=============================================================//

	/// <summary>
	/// Animates the incorrectly selected animal and the other animals.
	/// </summary>
	private void PlayFeedbackAnimations()
	{
		// Play error SFX
		AudioManager.Instance.PlaySFX(BAD_BUZZER_SFX, false, 0f);
		
		m_FeedbackAnimationsCompletedCount = 0;

		foreach (SoundsMinigameAnimal animal in m_AnimalSoundsContext.Animal.Animals)
		{
			if (animal != m_AnimalSoundsContext.LastSelectedAnimal)
			{
				animal.PlayIncorrectAnimation(OnFeedbackAnimationCompleted);
			}
		}
	}
	
	/// <summary>
	/// Counts the number of finishing deflation animations and updates the done flag on completion.
	/// </summary>
	private void OnFeedbackAnimationCompleted()
	{
		m_FeedbackAnimationsCompletedCount++;
		// Done once all animals other than the wrong pick have finished their animation, which is
		// Count - 1 of them.
		m_IsDone = m_FeedbackAnimationsCompletedCount >= m_AnimalSoundsContext.Animal.Animals.Count - 1;
	}
}
