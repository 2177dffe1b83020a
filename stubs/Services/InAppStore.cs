// Stand-in for the in-app billing service: nothing is bought until a test calls SimulatePurchase.
using System;
using System.Collections.Generic;
using UnityEngine;

public class InAppStore : MonoBehaviour
{
	/// <summary>
	/// Raised with the product id after a purchase succeeds.
	/// </summary>
	public Action<string> m_PurchaseSucceeded;

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public static InAppStore Instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject obj = new GameObject("InAppStore");
				obj.AddComponent<InAppStore>();
			}
			return m_Instance;
		}
	}

	protected void Awake()
	{
		m_Instance = this;
	}

	public bool IsProductUnlocked(string productId)
	{
		return m_PurchasedProducts.Contains(productId);
	}

	/// <summary>
	/// Test-only: marks the product as bought and raises m_PurchaseSucceeded, as a completed store
	/// purchase would.
	/// </summary>
	public void SimulatePurchase(string productId)
	{
		m_PurchasedProducts.Add(productId);
		if (m_PurchaseSucceeded != null)
		{
			m_PurchaseSucceeded(productId);
		}
	}

	static InAppStore m_Instance;

	private HashSet<string> m_PurchasedProducts = new HashSet<string>();
}
