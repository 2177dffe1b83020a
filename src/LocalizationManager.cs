using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Localized strings by key, read once from the Resources text asset Data/Localization: an XML
/// root whose language attribute names the language, holding &lt;String key="..."&gt; elements.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
	private const string LOCALIZATION_RESOURCE_PATH = "Data/Localization";
	private const string DEFAULT_LANGUAGE = "EN";

	public static LocalizationManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("LocalizationManager").AddComponent<LocalizationManager>();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// The language code used as a texture suffix, e.g. "EN".
	/// </summary>
	public string Language
	{
		get { return m_Language; }
	}

	protected void Awake()
	{
		m_Instance = this;
		TextAsset asset = Resources.Load<TextAsset>(LOCALIZATION_RESOURCE_PATH);
		if (asset != null)
		{
			XElement root = XDocument.Parse(asset.text).Root;
			m_Language = (string)root.Attribute("language") ?? DEFAULT_LANGUAGE;
			foreach (XElement element in root.Elements("String"))
			{
				m_Strings[(string)element.Attribute("key")] = element.Value;
			}
		}
	}

	/// <summary>
	/// Empty for an unknown key, so callers can fall back to the key itself.
	/// </summary>
	public string GetLocalizedString(string key)
	{
		string value;
		return m_Strings.TryGetValue(key, out value) ? value : string.Empty;
	}

	#region Members -- do not reference directly
	static LocalizationManager m_Instance;

	private string m_Language = DEFAULT_LANGUAGE;
	private Dictionary<string, string> m_Strings = new Dictionary<string, string>();
	#endregion
}
