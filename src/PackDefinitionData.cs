/// <summary>
/// Pack identifiers for PackDefinition.
/// </summary>
public static class PackDefinitionData
{
	/// <summary>
	/// The animals playable without a purchase.
	/// </summary>
	public const string DEFAULT_PACK = "DefaultPack";
}
