/*
 * Sounds minigame data, built entirely by MinigameData from a SecurityElement.
 */
using System.Security;

public class SoundsMinigameData : MinigameData
{
	public SoundsMinigameData(SecurityElement minigameElement) : base(minigameElement)
	{
	}
}
