using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Matching minigame view.
/// </summary>
public class MatchingMinigameView : CustomMinigameView
{
	#region Fields

	private const string LAST_PART_VO_KEY = "LAST_PART";

	[SerializeField]
	private MatchingController m_MatchingController;
	[SerializeField]
	private MatchingPathGenerator m_MatchingPathGenerator;

	#endregion

	#region Properties

	/// <summary>
	/// Gets the matching animal.
	/// </summary>
	/// <value>
	/// The matching animal.
	/// </value>
	private MatchingAnimal MatchingAnimal
	{
		get
		{
			return this.m_MinigameAnimal as MatchingAnimal;
		}
	}

	/// <summary>
	/// Gets the MatchingMinigameData.
	/// </summary>
	/// <value>
	/// The MatchingMinigameData.
	/// </value>
	private MatchingMinigameData MatchingData
	{
		get
		{
			return this.m_MinigameData as MatchingMinigameData;
		}
	}

	/// <summary>
	/// Gets the MatchingAnimal's MatchingMinigameSceneSetup.
	/// </summary>
	/// <value>
	/// The MatchingMinigameSceneSetup.
	/// </value>
	private MatchingMinigameSceneSetup MatchingSceneSetup
	{
		get
		{
			return this.SceneSetup as MatchingMinigameSceneSetup;
		}
	}

	#endregion

	#region Methods

	#region View Loading

	/// <summary>
	/// Load minigame assets.
	/// </summary>
	protected override void LoadAssets()
	{
		base.LoadAssets();

		// Init controller.
		this.m_MatchingController.Initialize(this.MatchingSceneSetup, this.MatchingAnimal, this.OnMiniGameCompleteWrapper);
	}

	#endregion

	#region Callbacks

	/// <summary>
	/// Called when [MiniGame Complete].
	/// </summary>
	protected override void OnMinigameComplete()
	{
		// Telemetry reads PartsUsed before the base completion, while the used list still reflects
		// the finished animal.
		this.OnMinigameCompleteTelemetry();

		// Forward to controller for VO etc.
		base.OnMinigameComplete();
	}

	/// <summary>
	/// Wraps the complete delegate, in order to stop the timers before calling what it wraps.
	/// </summary>
	protected override void OnMiniGameCompleteWrapper()
	{
		// Stop inactivity timers, if active.
		this.StopInactivityTimers();

		// Hide outlines
		this.MatchingAnimal.HideZoneOutlines();

		// Perform required method.
		base.OnMiniGameCompleteWrapper();

		// Hide zones
		this.MatchingAnimal.HideZones();
	}

	/// <summary>
	/// Restarts the inactivity timers.
	/// </summary>
	/// <param name="useInitialDelay">Determines whether or not regular timers will use their initial delay as the interval.</param>
	protected override void RestartInactivityTimers(bool useInitialDelay = false)
	{
		// Forward to base and check for null before continuing
		base.RestartInactivityTimers(useInitialDelay);

		if (this.m_MatchingController != null)
		{
			this.m_MatchingController.StartInactivityTimer();
		}
	}

	#endregion

	#region Audio

	/// <summary>
	/// Play prompt VO dialog.
	/// </summary>
	/// <param name="promptVOKey">Prompt VO key.</param>
	/// <returns><c>true</c>, if prompt VO was played, <c>false</c> otherwise.</returns>
	public override bool PlayPromptVO(string promptVOKey = null)
	{
		//check to see if it has no parts in the zone
		if (this.m_MatchingController.PartsUsed.Count == 0)
		{
			//play general vo
			return base.PlayPromptVO(promptVOKey);
		}
		else if (this.m_MatchingController.PartsUsed.Count == this.MatchingAnimal.Zones.Count - 1)
		{
			//play last part vo
			return base.PlayPromptVO(LAST_PART_VO_KEY);
		}
		else
		{
			return false;
		}
	}

	#endregion

	protected override void OnViewStarted()
	{
		base.OnViewStarted();
		this.m_MatchingPathGenerator.MovePartsOnScreen();
	}

	#region Support Methods

	/// <summary>
	/// Gets the used color names as an array of strings.
	/// </summary>
	/// <returns>The used color names.</returns>
	private string[] GetUsedColorNames()
	{
		List<string> usedColorNames = new List<string>();

		foreach (MatchingAnimalPart part in this.m_MatchingController.PartsUsed)
		{
			string colorName = part.ColorRamp.name;
			// Strips the animal name and "Ramp" from the ramp asset name; for a ramp named
			// "CatBlueRamp" on animal "Cat" this gives "Blue".
			colorName = colorName.Replace(this.m_MinigameAnimal.Name, string.Empty);
			colorName = colorName.Replace("Ramp", string.Empty);

			usedColorNames.Add(colorName);
		}

		return usedColorNames.ToArray();
	}

	private string[] GetUsedPartNames()
	{
		List<string> usedPartNames = new List<string>();

		foreach (MatchingAnimalPart part in this.m_MatchingController.PartsUsed)
		{
			usedPartNames.Add(part.Name);
		}

		return usedPartNames.ToArray();
	}

	private void OnMinigameCompleteTelemetry()
	{
		string miniGameType = this.m_MinigameData.MinigameType;
		string animalName = this.m_MinigameAnimal.Name;

		string[] colorsUsed = this.GetUsedColorNames();
		Telemetry.MiniGame_MiniGameType_AnimalName_ColorsUsed(miniGameType, animalName, colorsUsed);

		string[] partsUsed = this.GetUsedPartNames();
		// Part names are sent through the same telemetry call as colors.
		Telemetry.MiniGame_MiniGameType_AnimalName_ColorsUsed(miniGameType, animalName, partsUsed);
	}
	#endregion

	#endregion
}
