// Stand-in for the interstitial ads service: requests are logged, and every third request at a
// location counts as an interstitial that passed the display rules.
using System.Collections.Generic;
using UnityEngine;

public static class CBWrapper
{
	private const int DISPLAY_EVERY_NTH_REQUEST = 3;

	public static void ShowInterstitial(string location)
	{
		int count;
		m_RequestCounts.TryGetValue(location, out count);
		m_RequestCounts[location] = count + 1;
		Debug.Log("CBWrapper.ShowInterstitial " + location);
	}

	/// <summary>
	/// True when the last request at the location was the 3rd, 6th, and so on.
	/// </summary>
	public static bool DefaultInterstitialDisplayRules(string location)
	{
		int count;
		m_RequestCounts.TryGetValue(location, out count);
		return count > 0 && count % DISPLAY_EVERY_NTH_REQUEST == 0;
	}

	private static Dictionary<string, int> m_RequestCounts = new Dictionary<string, int>();
}
