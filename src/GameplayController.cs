using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a sequence: its minigames open one after another through the flow (view key
/// &lt;minigameType&gt;View, as a popup when the data says so), each view calling LoadNextMinigame
/// when it is done. After the last one the animal stands completed and the flow goes back to
/// MAIN_MENU, which plays the animal's reveal payoff.
/// </summary>
public class GameplayController : MonoBehaviour
{
    private const string MAIN_MENU_VIEW_KEY = "MAIN_MENU";
    private const string MINIGAME_VIEW_SUFFIX = "View";

    private static GameplayController m_Instance;

    private SequenceData m_CurrentSequence;
    private int m_MinigameIndex;
    private string m_CurrentScene;

    /// <summary>
    /// Created on first use, as a CustomGameplayController.
    /// </summary>
    public static GameplayController Instance
    {
        get
        {
            if (m_Instance == null)
            {
                new GameObject("GameplayController").AddComponent<CustomGameplayController>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Null when no minigame is playing.
    /// </summary>
    public MinigameData CurrentMinigameData
    {
        get { return m_CurrentSequence != null ? m_CurrentSequence.Minigames[m_MinigameIndex] : null; }
    }

    public string CurrentScene
    {
        get { return m_CurrentScene; }
    }

    protected virtual void Awake()
    {
        m_Instance = this;
    }

    /// <summary>
    /// Opens the sequence's first minigame.
    /// </summary>
    public void LoadMinigame(string sceneName, string sequenceId, bool fromStart)
    {
        SequenceData sequence = GameplayManager.Instance.GetSequenceData(sceneName, sequenceId);
        if (sequence == null || sequence.NumberOfMinigames == 0)
        {
            return;
        }

        m_MinigameIndex = 0;
        m_CurrentScene = sceneName;
        m_CurrentSequence = sequence;
        OpenCurrentMinigame();
    }

    /// <summary>
    /// Called by the minigame view when it is done.
    /// </summary>
    public void LoadNextMinigame()
    {
        if (m_CurrentSequence == null)
        {
            return;
        }

        if (m_MinigameIndex + 1 < m_CurrentSequence.NumberOfMinigames)
        {
            m_MinigameIndex++;
            OpenCurrentMinigame();
        }
        else
        {
            EndSequence();
        }
    }

    protected virtual void EndSequence()
    {
        GameEnums.eAnimal animal = CurrentMinigameData.AnimalType;
        AnimalDataManager.Instance.GetAnimalData(animal).IsCompleted = true;
        m_CurrentSequence = null;

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add(MainMenuView.PARAMETER_COMPLETED_ANIMAL, animal);
        FlowManager.Instance.OpenView(MAIN_MENU_VIEW_KEY, false, parameters);
    }

    private void OpenCurrentMinigame()
    {
        MinigameData minigameData = CurrentMinigameData;
        FlowManager.Instance.OpenView(minigameData.MinigameType + MINIGAME_VIEW_SUFFIX, minigameData.IsPopup);
    }
}
