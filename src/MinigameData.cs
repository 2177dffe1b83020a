/*
 * Builds one minigame's settings from an XML element. The base type receives the element's
 * VoiceOvers child, the constructor reads the index, type, item and popup attributes, and
 * LoadCustomData then fills the optional asset and audio attributes. Parsing happens only inside
 * the constructor and only when an index attribute exists; otherwise every value keeps its
 * default. SequenceData joins the type attribute with the Data suffix to pick a subclass of this
 * type, and that subclass receives the same element. The animal enum is worked out again from the
 * item text on each read of AnimalType.
 */
using System;
using System.Collections.Generic;
using System.Security;
using UnityEngine;

public class MinigameData : VoiceOverData
{
    #region Const
    /// <summary>
    /// SequenceData appends this to the minigameType attribute to form a class name, so a type of
    /// "Feeding" looks up the class "FeedingData".
    /// </summary>
    public const string MINIGAME_DATA_CLASS_SUFFIX = "Data";

    public const string XML_ATTRIBUTE_MINIGAME_TYPE = "minigameType";
    public const string XML_ATTRIBUTE_ITEM = "item";

    protected const string XML_ATTRIBUTE_INDEX = "index";
    protected const string XML_ATTRIBUTE_POPUP = "isPopup";
    protected const string XML_ATTRIBUTE_BACKGROUND = "background";
    protected const string XML_ATTRIBUTE_SCROLL_DATA = "scrollData";
    protected const string XML_ATTRIBUTE_SCENE_SETUP = "sceneSetup";
    protected const string XML_ATTRIBUTE_ANIMAL_PREFAB = "animalPrefab";
    protected const string XML_ATTRIBUTE_VO_ANCHOR = "voAnchor";
    protected const string XML_ATTRIBUTE_MINIGAME_MUSIC_TYPE = "MiniGameMusicType";
    protected const string XML_ATTRIBUTE_MINIGAME_PAYOFF_MUSIC_TYPE = "MiniGamePayOffMusicType";
    protected const string XML_ATTRIBUTE_MINIGAME_AMBIENT_SFX = "MiniGameAmbientSFX";
    protected const string XML_ATTRIBUTE_MINIGAME_PAYOFF_SFX = "MiniGamePayOffSFX";
    #endregion Const

    #region Variables
    /// <summary>
    /// Set only in the constructor, and only when the element has an index attribute; otherwise
    /// these stay 0, null, false and null.
    /// </summary>
    protected readonly int      m_Index;
    protected readonly string   m_MinigameType;
    protected readonly bool     m_IsPopup;
    protected readonly string   m_Item;
    /// <summary>
    /// Optional values start as empty strings, so an attribute missing from the XML reads back as
    /// empty, not null.
    /// </summary>
    protected string m_Background = string.Empty;
    protected string m_ScrollData = string.Empty;
    protected string m_SceneSetup = string.Empty;
    protected string m_AnimalPrefab = string.Empty;
    /// <summary>
    /// Keeps the enum's zero value when the voAnchor attribute is absent.
    /// </summary>
    protected GameEnums.VOAnchorPositions m_VoAnchor;
    protected string m_MiniGameMusicPath = string.Empty;
    protected string m_PayOffminiGameMusicPath = string.Empty;
    protected string m_MiniGameAmbientSFX = string.Empty;
    protected string m_MiniGamePayOffSFX = string.Empty;

    #endregion Variables

    #region Init
    /// <summary>
    /// SearchForChildByTag gives null when there is no VoiceOvers child, and the base constructor
    /// receives that null as it is.
    /// </summary>
    public MinigameData(SecurityElement minigameElement) : base(minigameElement.SearchForChildByTag("VoiceOvers"))
    {
        // An element with no attributes or no index counts as empty: nothing below runs, including
        // LoadCustomData, which relies on Attributes being non-null.
        if (minigameElement.Attributes != null && minigameElement.Attributes.ContainsKey(XML_ATTRIBUTE_INDEX))
        {
            // int.Parse throws on a non-numeric index. SecurityElement.Attribute returns null for
            // an absent attribute, so a missing isPopup makes bool.Parse throw, while a missing
            // minigameType or item just stores null.
            m_Index = int.Parse(minigameElement.Attribute(XML_ATTRIBUTE_INDEX));
            m_MinigameType = minigameElement.Attribute(XML_ATTRIBUTE_MINIGAME_TYPE);
            m_Item = minigameElement.Attribute(XML_ATTRIBUTE_ITEM);
            m_IsPopup = bool.Parse(minigameElement.Attribute(XML_ATTRIBUTE_POPUP));
            LoadCustomData(minigameElement);
        }
    }
    #endregion Init

    #region Properties
    public int Index { get { return m_Index; } }
    public string MinigameType { get { return m_MinigameType; } }
    public bool IsPopup         { get { return m_IsPopup; } }
    public string Item { get { return m_Item; } }
    public string Background { get { return m_Background; } }
    public string ScrollData { get { return m_ScrollData; } }
    public string SceneSetup { get { return m_SceneSetup; } }
    public string AnimalPrefab { get { return m_AnimalPrefab; } }
    /// <summary>
    /// Computed on each access from Item; see GetAnimalType for the cases that throw.
    /// </summary>
    public GameEnums.eAnimal AnimalType { get { return GetAnimalType(m_Item); } }
    public GameEnums.VOAnchorPositions VOAnchor { get { return m_VoAnchor; } }
    public string MiniGameMusicPath { get { return m_MiniGameMusicPath; } }
    public string PayOffMiniGameMusicPath { get { return m_PayOffminiGameMusicPath; } }
    public string MiniGameAmbientSFX { get { return m_MiniGameAmbientSFX; } }
    public string MiniGamePayOffSFX { get { return m_MiniGamePayOffSFX; } }

    #endregion Properties

    #region LoadData

    //Must be called in constructor
    private void LoadCustomData(SecurityElement minigameElement)
    {
        // Each optional attribute is copied only if present, so an absent one keeps its starting
        // default.
        if(minigameElement.Attributes.ContainsKey(XML_ATTRIBUTE_BACKGROUND))
        {
            m_Background = minigameElement.Attribute(XML_ATTRIBUTE_BACKGROUND);
        }

        if(minigameElement.Attributes.ContainsKey(XML_ATTRIBUTE_SCROLL_DATA))
        {
            m_ScrollData = minigameElement.Attribute(XML_ATTRIBUTE_SCROLL_DATA);
        }

        if(minigameElement.Attributes.ContainsKey(XML_ATTRIBUTE_SCENE_SETUP))
        {
            m_SceneSetup = minigameElement.Attribute(XML_ATTRIBUTE_SCENE_SETUP);
        }

        if(minigameElement.Attributes.ContainsKey(XML_ATTRIBUTE_ANIMAL_PREFAB))
        {
            m_AnimalPrefab = minigameElement.Attribute(XML_ATTRIBUTE_ANIMAL_PREFAB);
        }

        if (minigameElement.Attributes.ContainsKey(XML_ATTRIBUTE_VO_ANCHOR))
        {
            // Enum.Parse matches member names case-sensitively and throws ArgumentException for a
            // name that VOAnchorPositions does not contain.
            m_VoAnchor = (GameEnums.VOAnchorPositions)Enum.Parse(typeof(GameEnums.VOAnchorPositions),
                minigameElement.Attribute(XML_ATTRIBUTE_VO_ANCHOR));
        }

        if (minigameElement.Attributes.ContainsKey(XML_ATTRIBUTE_MINIGAME_MUSIC_TYPE))
        {
            m_MiniGameMusicPath = minigameElement.Attribute(XML_ATTRIBUTE_MINIGAME_MUSIC_TYPE);
        }

        if (minigameElement.Attributes.ContainsKey(XML_ATTRIBUTE_MINIGAME_PAYOFF_MUSIC_TYPE))
        {
            m_PayOffminiGameMusicPath = minigameElement.Attribute(XML_ATTRIBUTE_MINIGAME_PAYOFF_MUSIC_TYPE);
        }

        if (minigameElement.Attributes.ContainsKey(XML_ATTRIBUTE_MINIGAME_AMBIENT_SFX))
        {
            m_MiniGameAmbientSFX = minigameElement.Attribute(XML_ATTRIBUTE_MINIGAME_AMBIENT_SFX);
        }

        if (minigameElement.Attributes.ContainsKey(XML_ATTRIBUTE_MINIGAME_PAYOFF_SFX))
        {
            m_MiniGamePayOffSFX = minigameElement.Attribute(XML_ATTRIBUTE_MINIGAME_PAYOFF_SFX);
        }
    }

    /// <summary>
    /// Maps an item name to its animal by exact, case-sensitive key over the twenty names below,
    /// rebuilding the dictionary on every call. For example, "Owl" returns OWL. "owl" or an
    /// unlisted name throws KeyNotFoundException, and a null item throws ArgumentNullException.
    /// </summary>
    private GameEnums.eAnimal GetAnimalType(string animalName)
    {
        Dictionary<string, GameEnums.eAnimal> dict = new Dictionary<string, GameEnums.eAnimal>();
        dict.Add("Anteater", GameEnums.eAnimal.ANTEATER);
        dict.Add("Chameleon", GameEnums.eAnimal.CHAMELEON);
        dict.Add("Cobra", GameEnums.eAnimal.COBRA);
        dict.Add("Crocodile", GameEnums.eAnimal.CROCODILE);
        dict.Add("Dolphin", GameEnums.eAnimal.DOLPHIN);
        dict.Add("Eagle", GameEnums.eAnimal.EAGLE);
        dict.Add("Elephant", GameEnums.eAnimal.ELEPHANT);
        dict.Add("Fish", GameEnums.eAnimal.FISH);
        dict.Add("Flamingo", GameEnums.eAnimal.FLAMINGO);
        dict.Add("Fox", GameEnums.eAnimal.FOX);
        dict.Add("Frog", GameEnums.eAnimal.FROG);
        dict.Add("Hare", GameEnums.eAnimal.HARE);
        dict.Add("Lion", GameEnums.eAnimal.LION);
        dict.Add("Octopus", GameEnums.eAnimal.OCTOPUS);
        dict.Add("Owl", GameEnums.eAnimal.OWL);
        dict.Add("Panda", GameEnums.eAnimal.PANDA);
        dict.Add("Platypus", GameEnums.eAnimal.PLATYPUS);
        dict.Add("Salamander", GameEnums.eAnimal.SALAMANDER);
        dict.Add("Tiger", GameEnums.eAnimal.TIGER);
        dict.Add("Wolf", GameEnums.eAnimal.WOLF);

        return dict[animalName];
    }
    #endregion LoadData
}
