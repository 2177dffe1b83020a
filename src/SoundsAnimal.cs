/*
 * Holds inspector-set data for a sounds animal: its list of minigame animals, one clip for a
 * correct choice and a list of clips for incorrect ones, all exposed read-only.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundsAnimal : MinigameAnimal
{
	#region Member Variables
	[SerializeField] private List<SoundsMinigameAnimal> m_Animals = null;
	[SerializeField] private AudioClip m_CorrectSFX = null;
	[SerializeField] private List<AudioClip> m_IncorrectSFX = null;
	#endregion

	#region Accessors
	public List<SoundsMinigameAnimal> Animals
	{
		get { return m_Animals; }
	}

	public AudioClip CorrectSFX
	{
		get { return m_CorrectSFX; }
	}

	public List<AudioClip> IncorrectSFX
	{
		get { return m_IncorrectSFX; }
	}
	#endregion
}
