/*
 * Touchable item that disables its collider when found. OnItemFound sends ITEM_FOUND only on the
 * call that first marks it found. A tap sets the flag beforehand, so observers hear about a tap
 * through the base TouchBegan notification instead. Moves and touch ends are ignored.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class SearchCountItem : TouchableObject
{
	public const string ITEM_FOUND = "ItemFound";

	[SerializeField]
	protected string m_ItemID;
	protected bool m_IsFound;

	public string ItemID
	{
		get { return m_ItemID; }
		set { m_ItemID = value; }
	}

	public bool IsFound
	{
		get { return m_IsFound; }
	}

	public virtual void OnItemFound(bool foundOnTap = true)
	{
		//disable the collider
		GetComponent<Collider>().enabled = false;

		//notify the listeners
		if(!m_IsFound)
		{
			m_IsFound = true;
			NotifyObservers(ITEM_FOUND);
		}
	}

	public override bool OnTouchBegan(TouchEvent evt)
	{
		// Setting the flag first means OnItemFound disables the collider but sends no ITEM_FOUND
		// here.
		m_IsFound = true;
		OnItemFound(true);
		return base.OnTouchBegan(evt);
	}

	public override void OnTouchMoved(TouchEvent evt)
	{
	}

	public override void OnTouchEnded(TouchEvent evt)
	{
	}
}
