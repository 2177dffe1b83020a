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
		// Only direct children tagged FoodPrefab that carry a name attribute are kept; others are
		// skipped without error, so the list can end up empty.
		ArrayList elementsByTagName = minigameElement.GetElementsByTagName("FoodPrefab");
		if (elementsByTagName != null && elementsByTagName.Count > 0)
		{
			foreach (SecurityElement item in elementsByTagName)
			{
				if (item.Attributes != null && item.Attributes.ContainsKey("name"))
				{
					m_FoodPrefabs.Add(item.Attribute("name"));
				}
			}
		}
	}
}
