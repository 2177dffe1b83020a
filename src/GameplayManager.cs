using System.Collections.Generic;
using System.Security;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// The minigame sequences of each scene, read once from Resources Data/Sequences:
/// <code>
/// &lt;Sequences&gt;
///   &lt;Scene name="MainScene"&gt;
///     &lt;Sequence id="Anteater" sequenceType="Feeding"&gt;
///       &lt;Minigame index="0" minigameType="FeedingMinigame" item="Anteater" isPopup="false" .../&gt;
///     &lt;/Sequence&gt;
///   &lt;/Scene&gt;
/// &lt;/Sequences&gt;
/// </code>
/// Each Sequence element becomes a SequenceData, keyed by its id (an animal's asset name).
/// </summary>
public class GameplayManager
{
    private const string SEQUENCES_DATA_PATH = "Data/Sequences";

    private static GameplayManager m_Instance;

    private readonly Dictionary<string, Dictionary<string, SequenceData>> m_Sequences = new Dictionary<string, Dictionary<string, SequenceData>>();

    public static GameplayManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GameplayManager();
            }
            return m_Instance;
        }
    }

    private GameplayManager()
    {
        TextAsset asset = Resources.Load<TextAsset>(SEQUENCES_DATA_PATH);
        foreach (XElement scene in XDocument.Parse(asset.text).Root.Elements("Scene"))
        {
            Dictionary<string, SequenceData> sequences = new Dictionary<string, SequenceData>();
            foreach (XElement sequence in scene.Elements("Sequence"))
            {
                SequenceData sequenceData = new SequenceData(ToSecurityElement(sequence));
                sequences.Add(sequenceData.ID, sequenceData);
            }
            m_Sequences.Add((string)scene.Attribute("name"), sequences);
        }
    }

    /// <summary>
    /// Null, with an error in the log, for an unknown scene or sequence.
    /// </summary>
    public SequenceData GetSequenceData(string sceneName, string sequenceId)
    {
        Dictionary<string, SequenceData> sequences;
        SequenceData sequenceData;
        if (m_Sequences.TryGetValue(sceneName, out sequences) && sequences.TryGetValue(sequenceId, out sequenceData))
        {
            return sequenceData;
        }
        Debug.LogError("GameplayManager: no sequence " + sequenceId + " in scene " + sceneName + ".");
        return null;
    }

    /// <summary>
    /// SequenceData reads SecurityElements; the whole subtree is copied.
    /// </summary>
    private static SecurityElement ToSecurityElement(XElement element)
    {
        SecurityElement securityElement = new SecurityElement(element.Name.LocalName);
        foreach (XAttribute attribute in element.Attributes())
        {
            securityElement.AddAttribute(attribute.Name.LocalName, SecurityElement.Escape(attribute.Value));
        }
        foreach (XElement child in element.Elements())
        {
            securityElement.AddChild(ToSecurityElement(child));
        }
        return securityElement;
    }
}
