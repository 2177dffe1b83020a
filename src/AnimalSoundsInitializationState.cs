using UnityEngine;

/// <summary>
/// Class that handles the initialization of the minigame objects.
/// </summary>
public class AnimalSoundsInitializationState : AnimalSoundsState
{
	//=============================================================//
	// Public Methods
	//=============================================================//
	/// <summary>
	/// Method called when the state machine begins
	/// </summary>
	override public void OnBegin()
	{
		base.OnBegin();
		InitializeButtons();
		m_IsDone = true;
	}
	
	//=============================================================//
	// Private Methods
	//=============================================================//
    /// <summary>
	/// Sets up the anchors, buttons, color ramps and places the buttons randomly on their designated anchors.
	/// </summary>
	private void InitializeButtons()
	{
		// With no incorrect clips, setup is skipped, yet the state still reports done.
		if (m_AnimalSoundsContext.Animal.IncorrectSFX == null || m_AnimalSoundsContext.Animal.IncorrectSFX.Count == 0)
		{
			Debug.LogWarning("No incorrect SFX assigned to SoundsAnimal.", gameObject);
		}
		else
		{
			MapButtonsToAnchors();
			InitializeColorRamps();
			m_AnimalSoundsContext.SetButtonsActive(false);
			m_AnimalSoundsContext.ShuffleButtons();
		}
	}
	
	/// <summary>
	/// Maps the SoundsMinigameAnimals to the buttons.
	/// </summary>
	private void MapButtonsToAnchors()
	{
		// Only anchors are counted; Buttons must also hold one entry per animal.
		if (m_AnimalSoundsContext.SceneSetup.SoundButtonAnchors.Count < m_AnimalSoundsContext.Animal.Animals.Count)
		{
			Debug.LogError("Not enough anchors.", gameObject);
		}
		else
		{
			for (int i = 0; i < m_AnimalSoundsContext.Animal.Animals.Count; ++i)
			{
				SoundsMinigameAnimal animal = m_AnimalSoundsContext.Animal.Animals[i];
				animal.Button = m_AnimalSoundsContext.Buttons[i];
				Transform anchor = m_AnimalSoundsContext.SceneSetup.SoundButtonAnchors[i];
				// Passing false keeps the animal's local transform, so it takes its place relative
				// to the anchor.
				animal.transform.SetParent(anchor, false);
			}
		}
	}
	
	/// <summary>
	/// Initializes the color ramps.
	/// </summary>
	private void InitializeColorRamps()
	{
		foreach (SoundsMinigameAnimal animal in m_AnimalSoundsContext.Animal.Animals)
		{
			animal.InitializeColorRamp();
		}
	}
}
