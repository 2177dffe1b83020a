/*
 * A singleton component that keeps key/value pairs in memory and mirrors them to one XML file:
 * Awake loads the file and each Save rewrites all of it. Values are turned to text and back with
 * the invariant culture. A key must be passed to AddEncryptedKey before it is saved to be stored
 * encoded. Load decodes by the flag kept on each entry, so values saved before the key was
 * registered stay readable.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Keeps saved values by key in an XML file under the application's data folder. Every save
/// writes the file, so the values survive a new run. Keys registered with AddEncryptedKey are
/// stored XOR-encoded then Base64, and each entry remembers how it was stored.
/// </summary>
public class SaveManager : MonoBehaviour
{
	private const string SAVE_FILE_NAME = "SaveData.xml";
	private static readonly byte[] ENCRYPTION_KEY = Encoding.UTF8.GetBytes("k3y-f0r-s4ved-v4lues");

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public static SaveManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// AddComponent runs Awake at once, and Awake sets m_Instance, so the getter
				// returns the new component.
				new GameObject("SaveManager").AddComponent<SaveManager>();
			}
			return m_Instance;
		}
	}

	private static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, SAVE_FILE_NAME); }
	}

	protected void Awake()
	{
		// A second SaveManager replaces the earlier one here.
		m_Instance = this;
		ReadFile();
	}

	#region Public Methods
	public void AddEncryptedKey(string key)
	{
		m_EncryptedKeys.Add(key);
	}

	public T Load<T>(string key, T defaultValue) where T : IConvertible
	{
		Entry entry;
		if (!m_Entries.TryGetValue(key, out entry))
		{
			return defaultValue;
		}
		string value = entry.m_IsEncrypted ? Decrypt(entry.m_Value) : entry.m_Value;
		// Pairs with the invariant ToString in Save, so a float saved as "1.5" reads back the same
		// in any locale.
		return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
	}

	public void Save<T>(string key, T value) where T : IConvertible
	{
		string text = value.ToString(CultureInfo.InvariantCulture);
		bool isEncrypted = m_EncryptedKeys.Contains(key);
		// The flag is fixed when the value is saved; registering a key later does not re-encode
		// values already stored.
		m_Entries[key] = new Entry(isEncrypted ? Encrypt(text) : text, isEncrypted);
		WriteFile();
	}
	#endregion

	#region Private Methods
	private void ReadFile()
	{
		// Cleared first, so reading again replaces the values; a later duplicate key overwrites an
		// earlier one.
		m_Entries.Clear();
		if (!File.Exists(FilePath))
		{
			return;
		}
		foreach (XElement element in XDocument.Load(FilePath).Root.Elements("Entry"))
		{
			m_Entries[(string)element.Attribute("key")] = new Entry(element.Value, (bool)element.Attribute("encrypted"));
		}
	}

	private void WriteFile()
	{
		XElement root = new XElement("Save");
		foreach (KeyValuePair<string, Entry> kvp in m_Entries)
		{
			root.Add(new XElement("Entry",
				new XAttribute("key", kvp.Key),
				new XAttribute("encrypted", kvp.Value.m_IsEncrypted),
				kvp.Value.m_Value));
		}
		Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
		root.Save(FilePath);
	}

	private static string Encrypt(string text)
	{
		// Base64 turns the XOR output into text that the XML can hold.
		return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text)));
	}

	private static string Decrypt(string text)
	{
		return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(text)));
	}

	// XOR with the fixed key; applying it twice gives the original bytes back.
	private static byte[] Xor(byte[] bytes)
	{
		for (int i = 0; i < bytes.Length; i++)
		{
			// The key repeats over longer input; the bytes are changed in place.
			bytes[i] ^= ENCRYPTION_KEY[i % ENCRYPTION_KEY.Length];
		}
		return bytes;
	}
	#endregion

	private struct Entry
	{
		public string m_Value;
		public bool m_IsEncrypted;

		public Entry(string value, bool isEncrypted)
		{
			m_Value = value;
			m_IsEncrypted = isEncrypted;
		}
	}

	#region Members -- do not reference directly
	static SaveManager m_Instance;

	private Dictionary<string, Entry> m_Entries = new Dictionary<string, Entry>();
	private HashSet<string> m_EncryptedKeys = new HashSet<string>();
	#endregion
}
