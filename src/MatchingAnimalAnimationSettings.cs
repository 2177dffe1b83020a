/*
 * Maps placed parts to payoff-animation sprite names through a list of settings entries; the base
 * GetPartSettings returns null, so subclasses must supply the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchingAnimalAnimationSettings : MonoBehaviour
{
	public virtual List<MatchingAnimalAnimationSettings.sMatchingPartSettings> GetPartSettings()
	{
		return null;
	}

	public struct sMatchingPartSettings
	{
		/// <summary>
		/// isGreyscale defaults to false, which leaves the sprite untinted.
		/// </summary>
		public sMatchingPartSettings(MatchingAnimal.eAnimalPartType type, int partId, string spriteName, bool isGreyscale = false)
		{
			this.m_Type = type;
			this.m_PartId = partId;
			this.m_SpriteName = spriteName;
			this.m_IsGreyscale = isGreyscale;
		}

		public MatchingAnimal.eAnimalPartType m_Type;

		public bool m_IsGreyscale;

		public int m_PartId;

		public string m_SpriteName;
	}
}
