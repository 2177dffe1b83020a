// Stand-in for the OS permission service. The device status is the environment variable
// MICROPHONE_PERMISSION (GRANTED, DENIED, UNKNOWN or UNRESTRICTED; UNKNOWN when unset). A request
// answers with MICROPHONE_PERMISSION_ANSWER (GRANTED when unset), which then becomes the device
// status. The in-app prompt ("budge") answer is kept in memory.
using System;
using UnityEngine;

public static class Permissions
{
	public enum eMediaType
	{
		MIC,
	}

	public enum eStatusType
	{
		UNKNOWN,
		DENIED,
		GRANTED,
		UNRESTRICTED,
	}

	private const string DEVICE_STATUS_VARIABLE = "MICROPHONE_PERMISSION";
	private const string REQUEST_ANSWER_VARIABLE = "MICROPHONE_PERMISSION_ANSWER";

	public static eStatusType GetDeviceStatus(eMediaType mediaType)
	{
		return ReadStatus(DEVICE_STATUS_VARIABLE, eStatusType.UNKNOWN);
	}

	public static eStatusType GetBudgeStatus(eMediaType mediaType)
	{
		return m_BudgeStatus;
	}

	public static void SetBudgeStatus(eMediaType mediaType, eStatusType status)
	{
		m_BudgeStatus = status;
	}

	/// <summary>
	/// Answers the native request at once, then calls callbackMethod on the named GameObject.
	/// </summary>
	public static void RequestPermission(eMediaType mediaType, string gameObjectName, string callbackMethod)
	{
		eStatusType answer = ReadStatus(REQUEST_ANSWER_VARIABLE, eStatusType.GRANTED);
		Debug.Log("Permissions.RequestPermission " + mediaType + " " + answer);
		Environment.SetEnvironmentVariable(DEVICE_STATUS_VARIABLE, answer.ToString());
		GameObject.Find(gameObjectName).SendMessage(callbackMethod);
	}

	public static void GoToPrivacySettings()
	{
		Debug.Log("Permissions.GoToPrivacySettings");
	}

	private static eStatusType ReadStatus(string variable, eStatusType defaultStatus)
	{
		string value = Environment.GetEnvironmentVariable(variable);
		return string.IsNullOrEmpty(value) ? defaultStatus : (eStatusType)Enum.Parse(typeof(eStatusType), value, true);
	}

	private static eStatusType m_BudgeStatus = eStatusType.UNKNOWN;
}
