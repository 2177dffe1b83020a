/*
 * Holds the draggable parts and drop zones of one animal in a matching minigame, and tracks which
 * part sits in which zone. On Awake it builds the playable part set. It clones authored parts
 * until each type has as many parts as there are color ramps, then gives the parts of each type
 * distinct ramps. Zone occupancy is written through SetPartInZone and read by the part class and
 * the completion checks. When the payoff plays, the loose parts are hidden and an animated rig is
 * shown with only the sprites that match the placed parts, tinted with their ramps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MatchingAnimal : MinigameAnimal
{
	public List<MatchingAnimalPart> Parts
	{
		get
		{
			return this.m_AnimalParts;
		}
	}

	public List<MatchingAnimalPartZone> Zones
	{
		get
		{
			return this.m_AnimalPartZones;
		}
	}

	/// <summary>
	/// Returns a fresh empty list on every read; subclasses can override it.
	/// </summary>
	protected virtual List<string> GreyscaleAnimationSpriteNames
	{
		get
		{
			return new List<string>();
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// The dictionary is created here, so occupancy queries made before Awake would hit a null
		// dictionary.
		this.m_ZoneOccupancyDict = new Dictionary<MatchingAnimalPartZone, MatchingAnimalPart>();
		// Reads the quantity from configuration under QUANTITY_PER_PART_TYPE_KEY, passing the
		// current serialized value (3 by default) as the fallback argument.
		this.m_QuantityPerPartType = ConfigurationManager.Instance.GetIntValue(MatchingAnimal.QUANTITY_PER_PART_TYPE_KEY, this.m_QuantityPerPartType);
		// Runs last, after the base setup and the dictionary, so Parts already holds the full set
		// of clones once Awake returns.
		this.InitPartsLists();
	}

	/// <summary>
	/// Runs after every Update, so the z values written here override any depth an animation set
	/// this frame: the head target is pinned at z = -1 and the tail target at z = 1. Both zones
	/// must exist, because SetAnimatedPartDepth dereferences the GetZone result.
	/// </summary>
	private void LateUpdate()
	{
		this.SetAnimatedPartDepth(MatchingAnimal.eAnimalPartType.HEAD, MatchingAnimal.HEAD_ANIMATION_DEPTH);
		this.SetAnimatedPartDepth(MatchingAnimal.eAnimalPartType.TAIL, MatchingAnimal.TAIL_ANIMATION_DEPTH);
	}

	public void HideZoneOutlines()
	{
		if (this.m_Outlines != null && this.m_Outlines.Length > 0)
		{
			foreach (Transform outline in this.m_Outlines)
			{
				outline.gameObject.SetActive(false);
			}
		}
	}

	public void HideZones()
	{
		if (this.m_AnimalPartZones != null && this.m_AnimalPartZones.Count > 0)
		{
			foreach (MatchingAnimalPartZone matchingAnimalPartZone in this.m_AnimalPartZones)
			{
				matchingAnimalPartZone.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Linear search that returns the first zone of the given type, or null when none matches.
	/// </summary>
	public MatchingAnimalPartZone GetZone(MatchingAnimal.eAnimalPartType type)
	{
		foreach (MatchingAnimalPartZone matchingAnimalPartZone in this.m_AnimalPartZones)
		{
			if (matchingAnimalPartZone.Type == type)
			{
				return matchingAnimalPartZone;
			}
		}
		return null;
	}

	public MatchingAnimalPart GetPartInZone(MatchingAnimalPartZone zone)
	{
		// Returns null both when the zone was never set and when it was set to null.
		if (this.m_ZoneOccupancyDict.ContainsKey(zone))
		{
			return this.m_ZoneOccupancyDict[zone];
		}
		return null;
	}

	public void SetPartInZone(MatchingAnimalPartZone zone, MatchingAnimalPart part)
	{
		// Adds or overwrites the entry. Passing null empties the zone but keeps its key, which
		// GetPartInZone and both counts treat as unoccupied.
		this.m_ZoneOccupancyDict[zone] = part;
	}

	public bool AllZonesOccupied()
	{
		// Example: three zones with entries HEAD→part, BODY→null and TAIL→part give a key count of
		// 3, which matches the zone count, but the null value makes the result false.
		bool hasEntryForEveryZone = this.m_ZoneOccupancyDict.Keys.Count == this.m_AnimalPartZones.Count;
		bool allEntriesHaveParts = true;
		foreach (KeyValuePair<MatchingAnimalPartZone, MatchingAnimalPart> keyValuePair in this.m_ZoneOccupancyDict)
		{
			allEntriesHaveParts &= (keyValuePair.Value != null);
		}
		return hasEntryForEveryZone && allEntriesHaveParts;
	}

	/// <summary>
	/// Counts only non-null entries, so an emptied zone whose key remains is not counted.
	/// </summary>
	public int GetNumZonesOccupied()
	{
		int occupiedCount = 0;
		foreach (KeyValuePair<MatchingAnimalPartZone, MatchingAnimalPart> keyValuePair in this.m_ZoneOccupancyDict)
		{
			if (keyValuePair.Value != null)
			{
				occupiedCount++;
			}
		}
		return occupiedCount;
	}

	public override void PlayPayoffAnimation(Timer.OnDone onComplete = null)
	{
		// Swaps in the animated rig before the base class plays it, so the payoff shows the placed
		// parts rather than the loose ones.
		this.InitializePayoffAnimation();
		base.PlayPayoffAnimation(onComplete);
	}

	/// <summary>
	/// Works in two passes over the settings. First every listed sprite is hidden. Then, for each
	/// part in the occupancy dictionary, the entries whose part id and type match it are shown;
	/// greyscale entries are also tinted when the part has a ramp. Because every hide happens
	/// before any show, a sprite name shared by several entries ends up visible if any placed part
	/// matches one of them.
	/// </summary>
	private void FilterAnimationParts()
	{
		// Includes inactive children, so sprites under disabled objects are found too.
		BudgeSprite[] animationSprites = this.m_Animation.GetComponentsInChildren<BudgeSprite>(true);
		// The base settings class returns null here, so the assigned settings must be a subclass
		// that supplies a list.
		List<MatchingAnimalAnimationSettings.sMatchingPartSettings> partSettings = this.m_AnimationSettings.GetPartSettings();
		foreach (MatchingAnimalAnimationSettings.sMatchingPartSettings settings in partSettings)
		{
			this.SetAnimationSpriteActive(animationSprites, settings.m_SpriteName, false);
		}
		foreach (MatchingAnimalPart matchingAnimalPart in this.m_ZoneOccupancyDict.Values)
		{
			foreach (MatchingAnimalAnimationSettings.sMatchingPartSettings settings in partSettings)
			{
				if (matchingAnimalPart.PartId == settings.m_PartId && matchingAnimalPart.Type == settings.m_Type)
				{
					this.SetAnimationSpriteActive(animationSprites, settings.m_SpriteName, true);
					if (settings.m_IsGreyscale && matchingAnimalPart.ColorRamp != null)
					{
						this.SetAnimationSpriteColorRamp(animationSprites, settings.m_SpriteName, matchingAnimalPart.ColorRamp);
					}
				}
			}
		}
	}

	/// <summary>
	/// Each sprite resolves the name to an id itself, and every sprite whose current id equals that
	/// id is switched: alpha goes to 0 or 1 and the renderer's enabled flag is set to match.
	/// </summary>
	private void SetAnimationSpriteActive(BudgeSprite[] animationSprites, string spriteName, bool isEnabled)
	{
		foreach (BudgeSprite budgeSprite in animationSprites)
		{
			int spriteIdFromName = budgeSprite.GetSpriteIdFromName(spriteName);
			if (budgeSprite.SpriteId == spriteIdFromName)
			{
				Renderer spriteRenderer = budgeSprite.GetComponent<Renderer>();
				budgeSprite.Alpha = ((!isEnabled) ? 0 : 1);
				spriteRenderer.enabled = ((!isEnabled) ? false : true);
			}
		}
	}

	private void SetAnimationSpriteColorRamp(BudgeSprite[] animationSprites, string spriteName, Texture2D colorRampTexture)
	{
		foreach (BudgeSprite budgeSprite in animationSprites)
		{
			int spriteIdFromName = budgeSprite.GetSpriteIdFromName(spriteName);
			if (budgeSprite.SpriteId == spriteIdFromName)
			{
				Renderer spriteRenderer = budgeSprite.GetComponent<Renderer>();
				// Reading Renderer.material gives this renderer its own material instance, so the
				// shader and ramp change affect only this sprite.
				spriteRenderer.material.shader = GameConstants.COLOR_RAMP_SHADER;
				spriteRenderer.material.SetTexture("_RampTex", colorRampTexture);
			}
		}
	}

	private void InitializePayoffAnimation()
	{
		// Without an animated rig, the loose parts stay visible and nothing is filtered.
		if (this.m_Animation == null)
		{
			return;
		}
		if (this.m_PartsRoot != null)
		{
			this.m_PartsRoot.gameObject.SetActive(false);
		}
		if (this.m_Animation != null)
		{
			this.m_Animation.gameObject.SetActive(true);
		}
		this.FilterAnimationParts();
	}

	/// <summary>
	/// Only the z of the local position changes; x and y stay where the animation left them.
	/// </summary>
	private void SetAnimatedPartDepth(MatchingAnimal.eAnimalPartType partType, float depth)
	{
		MatchingAnimalPartZone zone = this.GetZone(partType);
		if (zone.AnimationTarget != null)
		{
			Transform target = zone.AnimationTarget.transform;
			Vector3 localPosition = target.localPosition;
			localPosition.z = depth;
			target.localPosition = localPosition;
		}
	}

	/// <summary>
	/// Groups the parts by type and takes baseCount as the number of authored BODY parts. Each type
	/// then receives (ramp count − baseCount) clones of parts picked at random from its first
	/// baseCount parts. With 5 ramps and 3 bodies, every type gets 2 clones and ends with 5 parts.
	/// Each type needs at least baseCount authored parts for GetRange, and at least as many parts
	/// as ramps for the ramp loop.
	/// </summary>
	private void InitPartsLists()
	{
		Dictionary<MatchingAnimal.eAnimalPartType, List<MatchingAnimalPart>> partsByType = new Dictionary<MatchingAnimal.eAnimalPartType, List<MatchingAnimalPart>>();
		Dictionary<MatchingAnimal.eAnimalPartType, List<MatchingAnimalPart>> cloneSourcesByType = new Dictionary<MatchingAnimal.eAnimalPartType, List<MatchingAnimalPart>>();
		// Every enum value gets a list, so a type with no authored parts still has an entry.
		foreach (object value in Enum.GetValues(typeof(MatchingAnimal.eAnimalPartType)))
		{
			MatchingAnimal.eAnimalPartType partType = (MatchingAnimal.eAnimalPartType)value;
			partsByType.Add(partType, new List<MatchingAnimalPart>());
			cloneSourcesByType.Add(partType, new List<MatchingAnimalPart>());
		}
		foreach (MatchingAnimalPart matchingAnimalPart in this.m_AnimalParts)
		{
			partsByType[matchingAnimalPart.Type].Add(matchingAnimalPart);
		}
		int baseCount = partsByType[MatchingAnimal.eAnimalPartType.BODY].Count;
		foreach (object value in Enum.GetValues(typeof(MatchingAnimal.eAnimalPartType)))
		{
			MatchingAnimal.eAnimalPartType partType = (MatchingAnimal.eAnimalPartType)value;
			for (int i = 0; i < this.m_ColorRamps.Length - baseCount; i++)
			{
				// The source pool is filled on the first pass and never shrinks, so the same
				// source can be cloned more than once.
				if (cloneSourcesByType[partType].Count <= 0)
				{
					cloneSourcesByType[partType].AddRange(partsByType[partType].GetRange(0, baseCount));
				}
				int index = UnityEngine.Random.Range(0, cloneSourcesByType[partType].Count);
				MatchingAnimalPart clone = UnityEngine.Object.Instantiate<GameObject>(cloneSourcesByType[partType][index].gameObject).GetComponent<MatchingAnimalPart>();
				// Instantiate appends CLONE_SUFFIX to the name. Stripping it keeps the clone's
				// name equal to its source's, and MatchingAnimalPart derives Name and
				// SilhouetteSpriteName from that name.
				clone.gameObject.name = clone.gameObject.name.Replace(MatchingAnimal.CLONE_SUFFIX, string.Empty);
				clone.transform.parent = this.m_PartsRoot;
				partsByType[partType].Add(clone);
			}
		}
		// Builds a random permutation of the ramp indices by drawing without replacement; with 3
		// ramps it could yield [2, 0, 1].
		List<int> rampIndices = new List<int>();
		for (int j = 0; j < this.m_ColorRamps.Length; j++)
		{
			rampIndices.Add(j);
		}
		List<int> shuffledRampIndices = new List<int>();
		for (int k = 0; k < this.m_ColorRamps.Length; k++)
		{
			int index = UnityEngine.Random.Range(0, rampIndices.Count);
			shuffledRampIndices.Add(rampIndices[index]);
			rampIndices.RemoveAt(index);
		}
		// For each type, the first (ramp count) parts each draw one index without replacement from
		// a copy of the permutation, so no two of them share a ramp. Setting ColorRamp applies the
		// shader immediately.
		foreach (List<MatchingAnimalPart> typeParts in partsByType.Values)
		{
			List<int> unusedRampIndices = new List<int>();
			unusedRampIndices.AddRange(shuffledRampIndices);
			for (int l = 0; l < this.m_ColorRamps.Length; l++)
			{
				int index = UnityEngine.Random.Range(0, unusedRampIndices.Count);
				typeParts[l].ColorRamp = this.m_ColorRamps[unusedRampIndices[index]];
				unusedRampIndices.RemoveAt(index);
			}
		}
		this.m_AnimalParts.Clear();
		// Rebuilt from the hierarchy, including inactive objects, so the list holds every part
		// under m_PartsRoot in hierarchy order, clones included.
		this.m_AnimalParts.AddRange(this.m_PartsRoot.GetComponentsInChildren<MatchingAnimalPart>(true));
	}

	private const float HEAD_ANIMATION_DEPTH = -1f;

	private const float TAIL_ANIMATION_DEPTH = 1f;

	private const string QUANTITY_PER_PART_TYPE_KEY = "MatchingPartQuantityPerPartType";

	private const string CLONE_SUFFIX = "(Clone)";

	[SerializeField]
	private List<MatchingAnimalPart> m_AnimalParts;

	[SerializeField]
	private List<MatchingAnimalPartZone> m_AnimalPartZones;

	[SerializeField]
	private MatchingAnimalAnimationSettings m_AnimationSettings;

	[SerializeField]
	private Transform[] m_Outlines;

	[SerializeField]
	private Transform m_PartsRoot;

	/// <summary>
	/// Its length sets how many parts each type ends up with and how many distinct ramps each type
	/// receives.
	/// </summary>
	[SerializeField]
	private Texture2D[] m_ColorRamps;

	/// <summary>
	/// Maps each zone to its placed part; a value is null after SetPartInZone is called with null.
	/// </summary>
	private Dictionary<MatchingAnimalPartZone, MatchingAnimalPart> m_ZoneOccupancyDict;

	private int m_QuantityPerPartType = 3;

	/// <summary>
	/// InitPartsLists iterates every value, so each added type needs at least as many authored
	/// parts as there are BODY parts.
	/// </summary>
	public enum eAnimalPartType
	{
		HEAD,
		BODY,
		TAIL
	}
}
