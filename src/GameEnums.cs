using System.Text;

/// <summary>
/// The game's enums. Enum names map to asset names with EnumToAssetName.
/// </summary>
public static class GameEnums
{
    /// <summary>
    /// Every value is distinct, since AnimalDataManager adds each one to a dictionary. NONE is 0,
    /// the value of an unset animal.
    /// </summary>
    public enum eAnimal
    {
        NONE = 0,
        ANTEATER,
        CHAMELEON,
        COBRA,
        CROCODILE,
        DOLPHIN,
        EAGLE,
        ELEPHANT,
        FISH,
        FLAMINGO,
        FOX,
        FROG,
        HARE,
        LION,
        OCTOPUS,
        OWL,
        PANDA,
        PLATYPUS,
        SALAMANDER,
        TIGER,
        WOLF,
        Default
    }

    /// <summary>
    /// Where the narrator sits during a minigame (the XML voAnchor attribute).
    /// </summary>
    public enum VOAnchorPositions
    {
        BOTTOM_LEFT = 0
    }

    public enum eCamouflageType
    {
        Fur,
        Skin
    }

    /// <summary>
    /// "ANTEATER" gives "Anteater", "DARK_PURPLE" gives "DarkPurple", "Default" stays "Default".
    /// </summary>
    public static string EnumToAssetName(string enumName)
    {
        StringBuilder assetName = new StringBuilder();
        foreach (string word in enumName.Split('_'))
        {
            if (word.Length > 0)
            {
                assetName.Append(char.ToUpperInvariant(word[0]));
                assetName.Append(word.Substring(1).ToLowerInvariant());
            }
        }
        return assetName.ToString();
    }
}
