/*
 * Collects the food prefab names listed under a minigame's XML element, on top of what the base
 * minigame data reads from the same element. Names keep document order and duplicates. FoodPrefab
 * entries with no name attribute are skipped, and an element with none of them leaves the list
 * empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;

public class FeedingMinigameData : MinigameData
{
	protected const string XML_TAG_FOOD_PREFAB = "FoodPrefab";

	protected const string XML_ATTRIBUTE_NAME = "name";

	protected List<string> m_FoodPrefabs = new List<string>();

	public List<string> FoodPrefabs
	{
		get
		{
			return m_FoodPrefabs;
		}
	}

	public FeedingMinigameData(SecurityElement minigameElement)
		: base(minigameElement)
	{
		ArrayList foodPrefabElements = minigameElement.GetElementsByTagName(XML_TAG_FOOD_PREFAB);
		if (foodPrefabElements != null && foodPrefabElements.Count > 0)
		{
			foreach (SecurityElement foodPrefabElement in foodPrefabElements)
			{
				if (foodPrefabElement.Attributes != null && foodPrefabElement.Attributes.ContainsKey(XML_ATTRIBUTE_NAME))
				{
					m_FoodPrefabs.Add(foodPrefabElement.Attribute(XML_ATTRIBUTE_NAME));
				}
			}
		}
	}
}
