/*
 * Wraps a configurations container. SetItem loads the layout for the number of items to find.
 * OnItemFound plays a reveal sound and animates the tray slot at the found count, and observers
 * receive ITEM_ANIMATION_COMPLETE when that animation ends.
 */
using UnityEngine;

public class SearchCountTray : Subject
{
	public const string ITEM_ANIMATION_COMPLETE = "ITEM_ANIMATION_COMPLETE";

	[SerializeField]
	protected SearchAndCountTrayConfigurationsContainer m_Configs;

	protected int m_NbItemsToFind;
	protected int m_NbItemsFound;

	[SerializeField]
	private AudioClip m_ItemRevealedSFX;

	public void OnItemFound(SearchCountItem item, int nbItemsFound)
	{
		m_NbItemsFound = nbItemsFound;

		//play SFX
		AudioManager.Instance.PlaySFX(m_ItemRevealedSFX);

		// The found count is used directly as the zero-based slot index. An index past the
		// layout's items only logs a warning.
		m_Configs.ActivateItem(nbItemsFound, new SearchAndCountTrayConfiguration.OnAnimationComplete(OnRevealAnimationComplete));
	}

	public void SetItem(string spriteID, int nbItemsToFind, float firstTransitionTime, string currentScene)
	{
		m_Configs.FirstTransitionTime = firstTransitionTime;
		// Layouts are zero-based, so three items to find loads layout 2.
		m_Configs.LoadConfiguration(nbItemsToFind - 1, spriteID, currentScene);

		m_NbItemsToFind = nbItemsToFind;
	}

	public void HideTray()
	{
		m_Configs.Hide();
	}

	public GameObject GetFirstAnchor(bool itemsBelong, int index = 0)
	{
		return m_Configs.GetFirstAnchor();
	}

	public BudgeSprite[] GetItemSprites(int nbItemsToFind, bool itemsBelong = true)
	{

		// The array length comes from the layout for nbItemsToFind. When itemsBelong is false, the
		// array is returned with every entry null.
		BudgeSprite[] itemSprites = new BudgeSprite[m_Configs.Configurations[nbItemsToFind - 1].Items.Count];

		if (itemsBelong == true)
		{
			for(var i = 0; i < m_Configs.Configurations[nbItemsToFind - 1].Items.Count; i++)
			{
				itemSprites[i] = m_Configs.Configurations[nbItemsToFind - 1].Items[i].m_Item;
			}
		}

		return itemSprites;
	}

	protected void OnRevealAnimationComplete()
	{
		NotifyObservers(ITEM_ANIMATION_COMPLETE);
	}
}
