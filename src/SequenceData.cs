/*
 * Builds a sequence from an XML element. It reads the id, turns each Minigame child into a
 * MinigameData or a subclass chosen by name, keeps them in list order, and last reads the optional
 * sequenceType. All of this happens in the constructor and only when an id attribute is present;
 * otherwise the ID is null, the list is empty and the type is Empty.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Security;

public class SequenceData
{
    #region Const
    protected const string XML_TAG_MINIGAME = "Minigame";
    protected const string XML_ATTRIBUTE_ID = "id";
    protected const string XML_TAG_SEQUENCE_TYPE = "sequenceType";
    #endregion Const

    #region Variables
    private readonly string m_ID;
    protected eSequenceType m_SequenceType;

    private readonly List<MinigameData> m_Minigames = new List<MinigameData>();
    #endregion Variables

    #region Init
    public SequenceData(SecurityElement sequenceElement)
    {
        if (sequenceElement.Attributes != null && sequenceElement.Attributes.ContainsKey(XML_ATTRIBUTE_ID))
        {
            m_ID = sequenceElement.Attribute(XML_ATTRIBUTE_ID);
            ArrayList minigameElements = sequenceElement.GetElementsByTagName(XML_TAG_MINIGAME);

            if (minigameElements != null)
            {
                foreach (SecurityElement minigameElement in minigameElements)
                {
                    MinigameData minigameData;
                    Type classType = null;
                    if (minigameElement.Attributes.ContainsKey(MinigameData.XML_ATTRIBUTE_MINIGAME_TYPE))
                    {
                        // Type.GetType with a name that has no namespace or assembly finds only a
                        // global-namespace type in this assembly or mscorlib. Any other name
                        // yields null, which falls back to the base class.
                        string className = minigameElement.Attribute(MinigameData.XML_ATTRIBUTE_MINIGAME_TYPE) + MinigameData.MINIGAME_DATA_CLASS_SUFFIX;
                        classType = Type.GetType(className);
                    }

                    if (classType != null)
                    {
                        // The resolved type needs a public constructor taking a SecurityElement
                        // and must derive from MinigameData, since the as cast gives null for any
                        // other type.
                        minigameData = Activator.CreateInstance(classType, minigameElement) as MinigameData;
                    }
                    else
                    {
                        minigameData = new MinigameData(minigameElement);
                    }

                    m_Minigames.Add(minigameData);
                }
            }

            LoadCustomData(sequenceElement);
        }
    }
    #endregion Init

    #region Properties
    public string ID                        { get { return m_ID; } }
    /// <summary>
    /// Returns the live list, so changes made by callers affect this sequence.
    /// </summary>
    public List<MinigameData> Minigames     { get { return m_Minigames; } }
    public int NumberOfMinigames            { get { return m_Minigames.Count; } }
    public eSequenceType SequenceType       { get { return m_SequenceType; } }
    #endregion Properties

    private void LoadCustomData(SecurityElement sequenceElement)
    {
        if(sequenceElement.Attributes.ContainsKey(XML_TAG_SEQUENCE_TYPE))
        {
            // The parse is case-sensitive and throws on an unknown name; with no attribute, the
            // type stays Empty, the enum's zero value.
            m_SequenceType = (eSequenceType)Enum.Parse(typeof(eSequenceType), sequenceElement.Attribute(XML_TAG_SEQUENCE_TYPE));
        }
    }

    public enum eSequenceType
    {
        Empty,
        Camouflage,
        Coloring,
        Feeding,
        Matching,
        Sounds
    }
}
