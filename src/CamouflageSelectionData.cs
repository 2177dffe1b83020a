/*
 * Minigame data that also reads an optional camouflageType attribute from the minigame's XML
 * element and exposes it as a string.
 */
using System.Security;

public class CamouflageSelectionData : MinigameData
{
	protected const string XML_TAG_CAMOUFLAGE_TYPE = "camouflageType";

	protected readonly string m_CamouflageType;

	public CamouflageSelectionData(SecurityElement minigameElement) : base (minigameElement)
	{
		if (minigameElement.Attributes != null)
		{
			string camouflageType = minigameElement.Attribute(XML_TAG_CAMOUFLAGE_TYPE);
			// A missing or empty attribute leaves the field null.
			if (!string.IsNullOrEmpty(camouflageType))
			{
				m_CamouflageType = camouflageType;
			}
		}
	}

	public string CamouflageType
	{
		get { return m_CamouflageType; }
	}
}
