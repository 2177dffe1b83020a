using System.Security;

/// <summary>
/// Minigame data specific to Matching Minigames.
/// This class currently does not have any specific data, and only gets the base minigame data.
/// </summary>
public class MatchingMinigameData : MinigameData
{
	/// <summary>
	/// Passes the element straight to the base; no matching-specific fields are read here.
	/// </summary>
	public MatchingMinigameData(SecurityElement minigameElement) : base(minigameElement) {}
}
