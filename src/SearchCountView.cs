/*
 * Base view for search-and-count minigames. LoadAssets keeps the items whose IDs match the current
 * minigame data, observes them and deactivates the rest. Each touch-began or ITEM_FOUND
 * notification from a kept item then raises the found count. Subclasses override
 * RepositionItemsContainer, OnItemFound and OnAllItemsFound. OnDestroy stops observing the kept
 * items.
 */
using System.Collections.Generic;
using UnityEngine;

public class SearchCountView : CustomMinigameView
{
	public const string ITEMS_PREFAB = "Items";

	[SerializeField]
	protected float m_ItemTouchDistance;
	[SerializeField]
	protected float m_ItemTouchTime;

	// prefab containing all items;
	protected GameObject m_ItemsContainer;

	protected int m_NbItemsFound;
	protected List<SearchCountItem> m_Items = new List<SearchCountItem>();

	public int NbItemsFound{get{return m_NbItemsFound;}}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// unregister subject observers
		m_Items.ForEach(item => { item.UnregisterObserver(this); });
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (subject is SearchCountItem)
		{
			// check if the touch began

			if (args.Equals(TouchableComponent.TouchableComponentState.TouchBegan) ||
			    args.Equals(SearchCountItem.ITEM_FOUND))
			{
				// Both notification kinds lead here; in this class OnItemFound only increments the
				// count.
				OnItemFound(subject as SearchCountItem);
			}
		}
	}

	protected override void LoadAssets()
	{
		base.LoadAssets();
		// Repositioning runs before the item list is built.
		RepositionItemsContainer();
		InitItemList(m_GameplayController.CurrentMinigameData.Item);
	}

	protected virtual void RepositionItemsContainer(){}

	protected virtual void OnItemFound(SearchCountItem item = null)
	{
		m_NbItemsFound++;
	}

	protected virtual void OnAllItemsFound()
	{
		OnMinigameComplete();
	}

	protected virtual void InitItemList(params string[] itemID)
	{
		// Passing true includes inactive children, so items that are already disabled are still
		// matched.
		SearchCountItem[] itemComponents = m_ItemsContainer.GetComponentsInChildren<SearchCountItem>(true);

		foreach (var item in itemComponents)
		{
			// An item is wrong unless its ID exactly equals one of the wanted IDs. The comparison
			// is ordinal and case-sensitive.
			bool isWrongItem = true;

			foreach (var id in itemID)
			{
				if (item.ItemID.Equals(id))
				{
					isWrongItem = false;
					break;
				}
			}

			// if the item is in the list add the subject
			if (!isWrongItem)
			{
				item.RegisterObserver(this);
				m_Items.Add(item);
			}
			// else deactivate the object
			else
			{
				item.gameObject.SetActive(false);
			}
		}
	}
}
