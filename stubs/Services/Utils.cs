// Stand-in for the native device utilities: popups are logged, and the device answers come from
// environment variables NATIVE_SYSTEM_VERSION (default "10.0") and DEVICE_HAS_MICROPHONE
// (default true).
using System;
using UnityEngine;

public static class Utils
{
	private const string DEFAULT_SYSTEM_VERSION = "10.0";

	public static void ShowNativePopup(string title, string message, string button)
	{
		Debug.Log("Utils.ShowNativePopup " + title + " | " + message + " | " + button);
	}

	public static string GetNativeSystemVersion()
	{
		return Environment.GetEnvironmentVariable("NATIVE_SYSTEM_VERSION") ?? DEFAULT_SYSTEM_VERSION;
	}

	/// <summary>
	/// False only when DEVICE_HAS_MICROPHONE is "false" (any case).
	/// </summary>
	public static bool DeviceHasMicrophone()
	{
		return !string.Equals(Environment.GetEnvironmentVariable("DEVICE_HAS_MICROPHONE"), "false", StringComparison.OrdinalIgnoreCase);
	}
}
