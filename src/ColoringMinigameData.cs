using System.Security;

/// <summary>
/// ColoringMinigameData is the minigame specific
/// implementation of the MinigameData.
/// </summary>
public class ColoringMinigameData : MinigameData
{
	/// <summary>
	/// Create the MinigameData from an xml string
	/// </summary>
	/// <param name="minigameElement">The data from the minigame.</param>
	public ColoringMinigameData(SecurityElement minigameElement) : base(minigameElement)
	{
	}
}
