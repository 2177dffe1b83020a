/// <summary>
/// The per-animal lock: the default pack's animals are always unlocked, the others only once the
/// store reports the "UnlockAll" product as bought.
/// </summary>
public static class ColorfulCreaturesLockableItem
{
	private const string UNLOCK_ALL_PRODUCT_ID = "UnlockAll";

	public static bool IsItemUnlocked(string itemName)
	{
		return PackDefinition.Instance.GetPackItems(PackDefinitionData.DEFAULT_PACK).Contains(itemName)
			|| InAppStore.Instance.IsProductUnlocked(UNLOCK_ALL_PRODUCT_ID);
	}
}
