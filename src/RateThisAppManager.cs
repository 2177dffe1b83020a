/*
 * A lazily created singleton: the first TriggerPopup sends the flow action and sets a flag on the
 * instance, so later calls return early.
 */
using UnityEngine;

/// <summary>
/// Opens the rate-this-app popup through the flow, at most once per run.
/// </summary>
public class RateThisAppManager : MonoBehaviour
{
	private const string FLOW_ACTION_GO_TO_RATE_THIS_APP = "GO_TO_RATE_THIS_APP";

	public static RateThisAppManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// AddComponent runs Awake, which sets m_Instance before the getter returns it.
				new GameObject("RateThisAppManager").AddComponent<RateThisAppManager>();
			}
			return m_Instance;
		}
	}

	protected void Awake()
	{
		m_Instance = this;
	}

	public void TriggerPopup()
	{
		if (m_HasTriggeredPopup)
		{
			return;
		}
		// Set before the action fires, so a call made while the flow handles it returns early.
		m_HasTriggeredPopup = true;
		FlowManager.Instance.TriggerAction(FLOW_ACTION_GO_TO_RATE_THIS_APP);
	}

	#region Members -- do not reference directly
	static RateThisAppManager m_Instance;

	private bool m_HasTriggeredPopup;
	#endregion
}
