using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Game settings by key, read once from the Resources text asset Data/Configuration: an XML list
/// of &lt;Value key="..."&gt; elements. A value is text, or child elements for a list (nested
/// lists for GetObjectValue). An absent key gives the caller's default.
/// </summary>
public class ConfigurationManager : MonoBehaviour
{
	private const string CONFIGURATION_RESOURCE_PATH = "Data/Configuration";

	public static ConfigurationManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("ConfigurationManager").AddComponent<ConfigurationManager>();
			}
			return m_Instance;
		}
	}

	protected void Awake()
	{
		m_Instance = this;
		TextAsset asset = Resources.Load<TextAsset>(CONFIGURATION_RESOURCE_PATH);
		if (asset != null)
		{
			foreach (XElement element in XDocument.Parse(asset.text).Root.Elements("Value"))
			{
				m_Values[(string)element.Attribute("key")] = element;
			}
		}
	}

	#region Public Methods
	public float GetFloatValue(string key, float defaultValue)
	{
		XElement element;
		return m_Values.TryGetValue(key, out element) ? float.Parse(element.Value, CultureInfo.InvariantCulture) : defaultValue;
	}

	public int GetIntValue(string key, int defaultValue)
	{
		XElement element;
		return m_Values.TryGetValue(key, out element) ? int.Parse(element.Value, CultureInfo.InvariantCulture) : defaultValue;
	}

	/// <summary>
	/// The comma-separated value split into strings; empty entries are kept.
	/// </summary>
	public ArrayList GetArrayListValue(string key, string defaultCommaList)
	{
		XElement element;
		string commaList = m_Values.TryGetValue(key, out element) ? element.Value : defaultCommaList;
		return new ArrayList(commaList.Split(','));
	}

	/// <summary>
	/// An element with children becomes an ArrayList of its converted children, a leaf its text.
	/// </summary>
	public object GetObjectValue(string key, object defaultValue)
	{
		XElement element;
		return m_Values.TryGetValue(key, out element) ? ToObject(element) : defaultValue;
	}
	#endregion

	private static object ToObject(XElement element)
	{
		if (!element.HasElements)
		{
			return element.Value;
		}
		ArrayList list = new ArrayList();
		foreach (XElement child in element.Elements())
		{
			list.Add(ToObject(child));
		}
		return list;
	}

	#region Members -- do not reference directly
	static ConfigurationManager m_Instance;

	private Dictionary<string, XElement> m_Values = new Dictionary<string, XElement>();
	#endregion
}
