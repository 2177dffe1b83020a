using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The animal names in each pack. The default pack is the first DEFAULT_PACK_SIZE animals of the
/// configured unlock order, as many as one store popup cycle (StorePopupGameCompletionFrequency).
/// </summary>
public class PackDefinition
{
	private const int DEFAULT_PACK_SIZE = 5;
	private const string UNLOCK_ORDER_CONFIGURATION_KEY = "AnimalsUnlockOrderString";
	private const string DEFAULT_UNLOCK_ORDER = "Elephant,Crocodile,Frog,Fox,Tiger,Panda,Wolf,Fish,Platypus,Octopus,Eagle,Salamander,Hare,Dolphin,Owl,Lion,Chameleon,Anteater,Flamingo,Cobra";

	public static PackDefinition Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new PackDefinition();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// The animal names of the pack; empty for an unknown pack.
	/// </summary>
	public List<string> GetPackItems(string packId)
	{
		List<string> items = new List<string>();
		if (packId == PackDefinitionData.DEFAULT_PACK)
		{
			ArrayList unlockOrder = ConfigurationManager.Instance.GetArrayListValue(UNLOCK_ORDER_CONFIGURATION_KEY, DEFAULT_UNLOCK_ORDER);
			foreach (object name in unlockOrder)
			{
				if (items.Count < DEFAULT_PACK_SIZE && !string.IsNullOrEmpty(name as string))
				{
					items.Add((string)name);
				}
			}
		}
		return items;
	}

	#region Members -- do not reference directly
	static PackDefinition m_Instance;
	#endregion
}
