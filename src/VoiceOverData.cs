using System.Collections.Generic;
using System.Security;

/// <summary>
/// The voice-over lines of a minigame, read from its optional VoiceOvers element:
/// <code>
/// &lt;VoiceOvers&gt;
///   &lt;Intro path="..."/&gt;                      played in order when the minigame starts
///   &lt;Prompt key="HINT_INITIAL" path="..."/&gt;  a prompt played by key
///   &lt;Prompt path="..."/&gt;                     a prompt without key, for the random pick
/// &lt;/VoiceOvers&gt;
/// </code>
/// Paths are VO paths as in VOData.
/// </summary>
public class VoiceOverData
{
    protected const string XML_TAG_INTRO = "Intro";
    protected const string XML_TAG_PROMPT = "Prompt";
    protected const string XML_ATTRIBUTE_PATH = "path";
    protected const string XML_ATTRIBUTE_KEY = "key";

    private readonly List<string> m_IntroVOs = new List<string>();
    /// <summary>
    /// Prompt paths by key; prompts without a key are under the empty string.
    /// </summary>
    private readonly Dictionary<string, List<string>> m_PromptVOs = new Dictionary<string, List<string>>();

    /// <summary>
    /// A null element (no VoiceOvers child) gives no lines. Entries without a path are skipped.
    /// </summary>
    public VoiceOverData(SecurityElement voiceOversElement)
    {
        if (voiceOversElement == null || voiceOversElement.Children == null)
        {
            return;
        }

        foreach (SecurityElement element in voiceOversElement.Children)
        {
            string path = element.Attribute(XML_ATTRIBUTE_PATH);
            if (string.IsNullOrEmpty(path))
            {
                continue;
            }

            if (element.Tag == XML_TAG_INTRO)
            {
                m_IntroVOs.Add(path);
            }
            else if (element.Tag == XML_TAG_PROMPT)
            {
                string key = element.Attribute(XML_ATTRIBUTE_KEY) ?? string.Empty;
                if (!m_PromptVOs.ContainsKey(key))
                {
                    m_PromptVOs.Add(key, new List<string>());
                }
                m_PromptVOs[key].Add(path);
            }
        }
    }

    public List<string> IntroVOs
    {
        get { return m_IntroVOs; }
    }

    /// <summary>
    /// A random prompt path for the key (HINT_INITIAL, HINT_REPEAT, HINT_NEXT, CHANGE_CRAYON,
    /// HINT_DONE, LAST_PART, ...), or for a null key a random prompt without key. Null when there
    /// is none.
    /// </summary>
    public string GetPromptVO(string key)
    {
        List<string> paths;
        if (!m_PromptVOs.TryGetValue(key ?? string.Empty, out paths))
        {
            return null;
        }
        return paths[UnityEngine.Random.Range(0, paths.Count)];
    }
}
