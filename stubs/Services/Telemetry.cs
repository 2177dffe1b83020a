// Stand-in for the analytics service: each event is logged with its name and values.
using UnityEngine;

public static class Telemetry
{
	public static void Game_Reset()
	{
		Log("Game_Reset");
	}

	public static void MiniGame_MiniGameType_AnimalName_ColorsUsed(string miniGameType, string animalName, string[] colorsUsed)
	{
		Log("MiniGame_MiniGameType_AnimalName_ColorsUsed", miniGameType, animalName, string.Join(",", colorsUsed));
	}

	public static void MiniGame_MiniGameType_AnimalName_FlyCaught(string miniGameType, string animalName, string result)
	{
		Log("MiniGame_MiniGameType_AnimalName_FlyCaught", miniGameType, animalName, result);
	}

	public static void MiniGame_MiniGameType_AnimalName_SeasonUsed(string miniGameType, string animalName, string season)
	{
		Log("MiniGame_MiniGameType_AnimalName_SeasonUsed", miniGameType, animalName, season);
	}

	public static void MiniGame_MiniGameType_AnimalName_TotalAnimalTap(string miniGameType, string animalName, string totalTaps)
	{
		Log("MiniGame_MiniGameType_AnimalName_TotalAnimalTap", miniGameType, animalName, totalTaps);
	}

	public static void Permission_Microphone_BudgeInitial(string answer)
	{
		Log("Permission_Microphone_BudgeInitial", answer);
	}

	public static void Permission_Microphone_Apple(string answer)
	{
		Log("Permission_Microphone_Apple", answer);
	}

	public static void Permission_Microphone_BudgeRepeat()
	{
		Log("Permission_Microphone_BudgeRepeat");
	}

	// For example "Telemetry Permission_Microphone_Apple Allow".
	private static void Log(string eventName, params string[] values)
	{
		Debug.Log("Telemetry " + eventName + (values.Length > 0 ? " " + string.Join(" ", values) : string.Empty));
	}
}
