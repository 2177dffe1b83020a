using UnityEngine;

/// <summary>
/// Class that handles the completion state
/// </summary>
public class AnimalSoundsCompleteState : AnimalSoundsState
{
	//=============================================================//
	// Member Variables
	//=============================================================//
	[SerializeField] SoundsMinigameView m_MinigameView = null;

	//=============================================================//
	// Public Methods
	//=============================================================//
	/// <summary>
	/// Method called when the state machine is beginning
	/// </summary>
	override public void OnBegin()
	{
		base.OnBegin();
		PlayFeedbackVoiceover();
	}
	
	//=============================================================//
	// Private Methods
	//=============================================================//
	/// <summary>
	/// Flags the state done
	/// </summary>
	private void OnFeedbackVoiceoverComplete()
	{
		// The flag is set before notifying the view, so the state is finished when the view's
		// completion runs.
		m_IsDone = true;
		m_MinigameView.OnMinigameCompleteWrapper();
	}
	
	/// <summary>
	/// Wrapper method for the VOController to play the feedback voiceover for the animal
	/// </summary>
	private void PlayFeedbackVoiceover()
	{
		// NULL_VO is used when this animal type has no feedback line, and the completion callback
		// still fires.
		VOController.sVOInfo feedbackVOInfo = VOData.NULL_VO;

		if (VOData.SOUNDS_CORRECT_ANIMAL.ContainsKey(m_AnimalSoundsContext.Animal.Type))
		{
			feedbackVOInfo = VOData.SOUNDS_CORRECT_ANIMAL[m_AnimalSoundsContext.Animal.Type];
		}

		VOController.Instance.PlayVO(feedbackVOInfo, OnFeedbackVoiceoverComplete);
	}
}
