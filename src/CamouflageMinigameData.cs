using System.Security;

/// <summary>
/// Data of the camouflage search-and-count minigame (minigameType "CamouflageMinigame").
/// </summary>
public class CamouflageMinigameData : MinigameData
{
    protected const string XML_ATTRIBUTE_ITEM_QUANTITY = "itemQuantity";

    protected readonly int m_ItemQuantity = 1;

    /// <summary>
    /// itemQuantity is the number of items to find (1 to 10: the tray has a layout, and the
    /// narrator a number line, per count); without it there is one item to find.
    /// </summary>
    public CamouflageMinigameData(SecurityElement minigameElement) : base(minigameElement)
    {
        string itemQuantity = minigameElement.Attribute(XML_ATTRIBUTE_ITEM_QUANTITY);
        if (itemQuantity != null)
        {
            m_ItemQuantity = int.Parse(itemQuantity);
        }
    }

    public int ItemQuantity
    {
        get { return m_ItemQuantity; }
    }
}
