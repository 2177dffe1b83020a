using UnityEngine;

/// <summary>
/// Class that handles the first minigame state, which animates the animals' mouth
/// and plays their signature sound.
/// </summary>
public class AnimalSoundsAnimalsEnterState : AnimalSoundsState
{
	// Member Variables
	[SerializeField] float m_InterButtonDelayDuration = 0; // Seconds

	private Timer m_InterButtonDelayTimer = null;
	private int m_CurrentButtonIndex = 0;
		
	//=============================================================//
	// Public Methods
	//=============================================================//
	/// <summary>
	/// Method called when the state machine enters the state
	/// </summary>
	override public void OnBegin()
	{
		base.OnBegin();
		PlayIntroSequence();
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
	// Protected Methods
	//=============================================================//
	/// <summary>
	/// Updates the timers.
	/// </summary>
	override public void UpdateState()
	{
		base.UpdateState();
		UpdateInterButtonDelayTimer();
	}

	//=============================================================//
	// Private Methods
	//=============================================================//
	/// <summary>
	/// Build the button-anchor list and plays the intro sequence.
	/// </summary>
	private void PlayIntroSequence()
	{
		m_CurrentButtonIndex = 0;
		m_AnimalSoundsContext.ShuffleButtons();
		PlayNextButtonIntro();
	}
			
	/// <summary>
	/// Animates the next animal's mouth and starts the inter-button delay timer on animation complete.
	/// </summary>
	private void PlayNextButtonIntro()
	{
		// Done once every animal has played, counting from the index reset in PlayIntroSequence.
		m_IsDone = m_CurrentButtonIndex >= m_AnimalSoundsContext.Animal.Animals.Count;

		if (!m_IsDone)
		{
			SoundsMinigameAnimal animal = m_AnimalSoundsContext.Animal.Animals[m_CurrentButtonIndex];
			m_CurrentButtonIndex++;
			// The index advances before the animation, so the next timer callback moves on to the
			// following animal.
			animal.PlayOpenMouthAnimation(StartInterButtonDelayTimer);
		}
	}
		
	/// <summary>
	/// Starts the inter-button delay timer.
	/// </summary>
	private void StartInterButtonDelayTimer()
	{
		// A new timer is made per animal, so only the latest delay is updated each frame.
		m_InterButtonDelayTimer = new Timer(m_InterButtonDelayDuration);
		m_InterButtonDelayTimer.m_OnDone = PlayNextButtonIntro;
		m_InterButtonDelayTimer.Start();
	}
	
	/// <summary>
	/// Updates the inter-button delay timer.
	/// </summary>
	private void UpdateInterButtonDelayTimer()
	{
		if (m_InterButtonDelayTimer != null)
		{
			m_InterButtonDelayTimer.Update();
		}
	}
}
