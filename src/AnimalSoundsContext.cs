using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Context that holds the data needed to complete the minigame.
/// </summary>
public class AnimalSoundsContext : Context
{
	//=============================================================//
	// Member Variables
	//=============================================================//
	private SoundsAnimal m_Animal = null;
	private SoundsMinigameAnimal m_LastSelectedAnimal = null;
	private SoundsMinigameSceneSetup m_SceneSetup = null;
	private SoundsMinigameView m_View = null;
	private List<SoundsMinigameButton> m_Buttons = null;
	private int m_CorrectSelectionCount = 0;
	private int m_IncorrectSelectionCount = 0;
	private int m_LastCorrectAnimalIndex = 0;
	
	//=============================================================//
	// Public Members
	//=============================================================//
	public SoundsAnimal Animal { get { return m_Animal; } set { m_Animal = value; }}
	public SoundsMinigameSceneSetup SceneSetup { get { return m_SceneSetup; } set { m_SceneSetup = value; }}
	public SoundsMinigameView View { set { m_View = value; }}
	public List<SoundsMinigameButton> Buttons { get { return m_Buttons; } set { m_Buttons = value; }}
	public int CorrectSelectionCount { get { return m_CorrectSelectionCount; } set { SetCorrectSelectionCount(value); }}
	public int IncorrectSelectionCount { get { return m_IncorrectSelectionCount; } set { m_IncorrectSelectionCount = value; }}
	/// <summary>
	/// One correct selection is required per animal in the group.
	/// </summary>
	public int CorrectSelectionsRequired { get { return m_Animal.Animals.Count; }}
	public SoundsMinigameAnimal LastSelectedAnimal { get { return m_LastSelectedAnimal; } set { m_LastSelectedAnimal = value; }}
	
	//=============================================================//
	// Public Methods
	//=============================================================//
	/// <summary>
	/// Sets the active state for all buttons.
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void SetButtonsActive(bool isActive)
	{
		if (m_Animal.Animals == null)
		{
			Debug.LogError("Animals are null.", gameObject);
		}
		else
		{
			foreach (SoundsMinigameAnimal animal in m_Animal.Animals)
			{
				if (animal.Button != null)
				{
					animal.Button.m_IsEnabled = isActive;
				}
			}
		}
	}

	/// <summary>
	/// Shuffles the correct and incorrect sounds among the animals.
	/// </summary>
	public void ShuffleButtons()
	{
		InitializeCorrectAnimal();
		InitializeIncorrectAnimal();
	}
	
	/// <summary>
	/// Hides the buttons.
	/// </summary>
	public void HideButtons()
	{
		if (m_View != null)
		{
			m_View.HideButtons();
		}
	}

	/// <summary>
	/// Shows the buttons.
	/// </summary>
	public void ShowButtons()
	{
		if (m_View != null)
		{
			m_View.ShowButtons();
		}
	}

	//=============================================================//
	// Private Methods
	//=============================================================//
    /// <summary>
	/// Removes the correct SFX from the incorrect SFX list and assigns it to the correct animal.
	/// </summary>
	private void InitializeCorrectAnimal()
	{
		foreach(SoundsMinigameAnimal animal in m_Animal.Animals)
		{
			animal.IsCorrectAnimal = false;
		}

		// Randomize attempt to not repeat animal from previous round
		int correctAnimalSelectionIndex = UnityEngine.Random.Range(0, m_Animal.Animals.Count);
		// Only a direct repeat of the last index is avoided; the wraparound still stays within the
		// list.
		if(correctAnimalSelectionIndex == m_LastCorrectAnimalIndex)
		{
			// Example: with 3 animals and a last index of 2, a roll of 2 becomes (2 + 1) % 3 = 0.
			correctAnimalSelectionIndex = (correctAnimalSelectionIndex + 1) % m_Animal.Animals.Count;
		}
		m_LastCorrectAnimalIndex = correctAnimalSelectionIndex;
		
		SoundsMinigameAnimal correctAnimal = m_Animal.Animals[correctAnimalSelectionIndex];
		correctAnimal.AnimalVoiceSFX = m_Animal.CorrectSFX;
		correctAnimal.IsCorrectAnimal = true;
	}

	/// <summary>
	/// Shuffles the incorrect SFX and assigns them to the incorrect animals.
	/// </summary>
	private void InitializeIncorrectAnimal()
	{
		// A copy is used so removing picked clips leaves the asset's list untouched and no clip is
		// given to two animals; it must hold at least Count - 1 clips.
		List<AudioClip> incorrectSounds = new List<AudioClip>(m_Animal.IncorrectSFX);

		foreach (SoundsMinigameAnimal animal in m_Animal.Animals)
		{
			if (!animal.IsCorrectAnimal)
			{
				int randomIndex = UnityEngine.Random.Range(0, incorrectSounds.Count);
				AudioClip randomIncorrectSound = incorrectSounds[randomIndex];
				animal.AnimalVoiceSFX = randomIncorrectSound;
				incorrectSounds.Remove(randomIncorrectSound);
			}
		}
	}

	/// <summary>
	/// Sets the correct selection count and updates the view's tray text.
	/// </summary>
	/// <param name="value">Value.</param>
	private void SetCorrectSelectionCount(int value)
	{
		m_CorrectSelectionCount = value;
		
		if (m_View != null)
		{
			m_View.SetTrayCount(value);
		}
	}
}
