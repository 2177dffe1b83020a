using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the minigame views. The order of a minigame:
/// OnViewLoaded takes the current MinigameData, loads the scene setup and background, then
/// LoadAssets (which loads the animal through LoadMinigameAnimal). The first focus starts the
/// opening sequence; when it is done the view starts (OnViewStarted) and plays the minigame's intro
/// voice-overs, then OnIntroVOsEnded starts the inactivity timers: the prompt timer plays a prompt
/// VO (PlayPromptVO) and the hint timer calls OnHintTimerDone, each after its initial delay and then
/// after its regular delay. Completion (OnMiniGameCompleteWrapper stops the timers, then
/// OnMinigameComplete) saves the animal's picture, plays the payoff music and the animal's payoff
/// animation, runs the view's OutroController if it has one and the closing sequence, then hands
/// back to the GameplayController.
/// Scene setups load from Resources Minigames/SceneSetups/&lt;sceneSetup&gt;; the background and the
/// animal from the Resources paths the data gives. A missing scene setup is a new object with the
/// SceneSetup component of that name, a missing background an empty object, and a missing animal an
/// object with a plain MinigameAnimal.
/// </summary>
public class CustomMinigameView : View
{
    private const string SCENE_SETUP_PATH = "Minigames/SceneSetups/";
    private const string PICTURE_TAKER_PATH = "Prefabs/PictureTaker";

    [SerializeField] private float m_PromptInitialDelay = 5f;
    [SerializeField] private float m_PromptDelay = 10f;
    [SerializeField] private float m_HintInitialDelay = 8f;
    [SerializeField] private float m_HintDelay = 10f;

    protected GameplayController m_GameplayController;
    protected MinigameAnimal m_MinigameAnimal;
    protected MinigameData m_MinigameData;
    protected bool m_MinigameCompleted;
    protected Timer m_HintTimer = new Timer(0f);
    /// <summary>
    /// The view's own pause: set while a popup has the focus.
    /// </summary>
    protected bool m_IsPaused;

    private Timer m_PromptTimer = new Timer(0f);
    private SceneSetup m_SceneSetup;
    private bool m_IsOpened;
    private bool m_IsPictureTaken;

    protected SceneSetup SceneSetup
    {
        get { return m_SceneSetup; }
    }

    #region View
    protected virtual void Start()
    {
        m_GameplayController = GameplayController.Instance;
        m_HintTimer.IsHandlingPauseManager = true;
        m_HintTimer.m_OnDone = OnHintTimerDone;
        m_PromptTimer.IsHandlingPauseManager = true;
        m_PromptTimer.m_OnDone = OnPromptTimerDone;
    }

    protected virtual void Update()
    {
        if (!m_IsPaused)
        {
            m_PromptTimer.Update();
            m_HintTimer.Update();
        }
    }

    protected virtual void OnDestroy()
    {
        StopInactivityTimers();
    }

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        m_MinigameData = m_GameplayController.CurrentMinigameData;
        LoadSceneSetup();
        LoadAssets();
    }

    /// <summary>
    /// The first focus starts the opening sequence.
    /// </summary>
    protected override void OnFocusGain()
    {
        base.OnFocusGain();

        m_IsPaused = false;
        if (!m_IsOpened)
        {
            m_IsOpened = true;
            StartOpeningSequence();
        }
    }

    protected override void OnFocusLost()
    {
        base.OnFocusLost();
        m_IsPaused = true;
    }

    /// <summary>
    /// Runs when the opening sequence is done: the minigame music and ambient sound start.
    /// </summary>
    protected virtual void OnViewStarted()
    {
        if (!string.IsNullOrEmpty(m_MinigameData.MiniGameMusicPath))
        {
            AudioManager.Instance.PlayMusic(m_MinigameData.MiniGameMusicPath, true);
        }
        if (!string.IsNullOrEmpty(m_MinigameData.MiniGameAmbientSFX))
        {
            AudioManager.Instance.PlaySFX(m_MinigameData.MiniGameAmbientSFX, true);
        }
    }

    protected override void OnViewClosed()
    {
        base.OnViewClosed();

        // A view replaced before it loaded has no data.
        StopInactivityTimers();
        if (m_MinigameData != null && !string.IsNullOrEmpty(m_MinigameData.MiniGameAmbientSFX))
        {
            AudioManager.Instance.StopLoopingSFX(m_MinigameData.MiniGameAmbientSFX);
        }
    }
    #endregion

    #region Loading
    protected virtual void LoadAssets()
    {
        m_MinigameAnimal = LoadMinigameAnimal(m_MinigameData);
    }

    /// <summary>
    /// A new instance of the data's animal prefab, under the scene setup's animal anchor.
    /// </summary>
    protected virtual MinigameAnimal LoadMinigameAnimal(MinigameData minigameData)
    {
        GameObject animal = LoadPrefab(minigameData.AnimalPrefab);
        if (animal == null)
        {
            animal = new GameObject(minigameData.Item);
            animal.AddComponent<MinigameAnimal>();
        }
        animal.transform.SetParent(SceneSetup.AnimalAnchor, false);
        return animal.GetComponent<MinigameAnimal>();
    }

    private void LoadSceneSetup()
    {
        GameObject sceneSetup = LoadPrefab(SCENE_SETUP_PATH + m_MinigameData.SceneSetup);
        if (sceneSetup == null)
        {
            Type sceneSetupType = string.IsNullOrEmpty(m_MinigameData.SceneSetup) ? null : Type.GetType(m_MinigameData.SceneSetup);
            sceneSetup = new GameObject("SceneSetup");
            sceneSetup.AddComponent(sceneSetupType != null ? sceneSetupType : typeof(SceneSetup));
        }
        sceneSetup.transform.SetParent(transform, false);
        m_SceneSetup = sceneSetup.GetComponent<SceneSetup>();
        if (m_SceneSetup.AnimalAnchor == null)
        {
            GameObject anchor = new GameObject("AnimalAnchor");
            anchor.transform.SetParent(sceneSetup.transform, false);
            m_SceneSetup.AnimalAnchor = anchor.transform;
        }

        GameObject background = LoadPrefab(m_MinigameData.Background);
        if (background == null)
        {
            background = new GameObject("Background");
        }
        background.transform.SetParent(sceneSetup.transform, false);
        m_SceneSetup.Background = background;
    }

    /// <summary>
    /// Null for an empty path or a missing prefab.
    /// </summary>
    private static GameObject LoadPrefab(string path)
    {
        GameObject prefab = string.IsNullOrEmpty(path) ? null : Resources.Load(path) as GameObject;
        return prefab != null ? Instantiate(prefab) : null;
    }
    #endregion

    #region Opening and closing
    protected virtual void StartOpeningSequence()
    {
        OnOpeningSequence(OnOpeningSequenceDone);
    }

    protected virtual void OnOpeningSequence(Action onDone)
    {
        if (onDone != null)
        {
            onDone();
        }
    }

    protected virtual void OnClosingSequence(Action onDone)
    {
        if (onDone != null)
        {
            onDone();
        }
    }

    private void OnOpeningSequenceDone()
    {
        OnViewStarted();
        PlayIntroVO(0);
    }

    /// <summary>
    /// Plays the intro lines one after the other from the given one; OnIntroVOsEnded runs once the
    /// last one has played.
    /// </summary>
    private void PlayIntroVO(int index)
    {
        if (index >= m_MinigameData.IntroVOs.Count)
        {
            OnIntroVOsEnded();
            return;
        }
        VOController.Instance.PlayVO(new VOController.sVOInfo(m_MinigameData.IntroVOs[index]), delegate { PlayIntroVO(index + 1); });
    }

    protected virtual void OnIntroVOsEnded()
    {
        InitInactivityTimers();
    }
    #endregion

    #region Inactivity timers
    /// <summary>
    /// Starts the inactivity timers with their initial delays.
    /// </summary>
    protected void InitInactivityTimers()
    {
        RestartInactivityTimers(true);
    }

    protected void RestartInactivityTimers()
    {
        RestartInactivityTimers(false);
    }

    /// <param name="useInitialDelay">Determines whether or not regular timers will use their initial delay as the interval.</param>
    protected virtual void RestartInactivityTimers(bool useInitialDelay = false)
    {
        RestartPromptTimer(useInitialDelay);
        RestartHintTimer(useInitialDelay);
    }

    protected void StopInactivityTimers()
    {
        m_PromptTimer.Stop();
        m_HintTimer.Stop();
    }

    /// <summary>
    /// Timers are not restarted once the minigame is complete.
    /// </summary>
    protected void RestartPromptTimer(bool useInitialDelay = false)
    {
        if (!m_MinigameCompleted)
        {
            m_PromptTimer.Start(useInitialDelay ? m_PromptInitialDelay : m_PromptDelay);
        }
    }

    protected void RestartHintTimer(bool useInitialDelay)
    {
        if (!m_MinigameCompleted)
        {
            m_HintTimer.Start(useInitialDelay ? m_HintInitialDelay : m_HintDelay);
        }
    }

    protected void StopHintTimer(bool stopPromptTimer)
    {
        m_HintTimer.Stop();
    }

    /// <summary>
    /// By default the hint comes back after the regular delay.
    /// </summary>
    protected virtual void OnHintTimerDone()
    {
        RestartHintTimer(false);
    }

    private void OnPromptTimerDone()
    {
        PlayPromptVO();
        RestartPromptTimer();
    }

    /// <summary>
    /// Play a Prompt VO
    /// </summary>
    /// <param name="promptVOKey">Vo key to play. If null will play random vo from config data</param>
    /// <returns>True if Vo radio emitter played</returns>
    public virtual bool PlayPromptVO(string promptVOKey = null)
    {
        string voPath = m_MinigameData.GetPromptVO(promptVOKey);
        if (voPath == null || !VOController.Instance.CanPlayVO)
        {
            return false;
        }
        VOController.Instance.PlayVO(new VOController.sVOInfo(voPath, false, false));
        return true;
    }
    #endregion

    #region Completion
    /// <summary>
    /// Stops the timers before completing.
    /// </summary>
    protected virtual void OnMiniGameCompleteWrapper()
    {
        StopInactivityTimers();
        OnMinigameComplete();
    }

    /// <summary>
    /// The first minigame of a sequence saves the animal's picture, unless the view took one.
    /// </summary>
    protected virtual void OnMinigameComplete()
    {
        StopInactivityTimers();
        if (!m_IsPictureTaken && m_MinigameData.Index == 0)
        {
            SaveAnimalData();
        }
        PlayPayoffMusic();
        PlayPayoffAnimation();
    }

    /// <summary>
    /// Saves a picture of the minigame's animal as it looks now.
    /// </summary>
    protected void SaveAnimalData()
    {
        TakePicture(m_MinigameAnimal.gameObject);
    }

    /// <summary>
    /// Renders the target through the PictureTaker prefab (Resources Prefabs/PictureTaker) at the end
    /// of the frame and saves the result as the animal's UserTexture. Without the prefab no picture
    /// is taken.
    /// </summary>
    protected void TakePicture(GameObject target)
    {
        m_IsPictureTaken = true;
        GameObject prefab = Resources.Load(PICTURE_TAKER_PATH) as GameObject;
        if (prefab == null)
        {
            Debug.LogWarning("No PictureTaker at " + PICTURE_TAKER_PATH + "; no picture taken.");
            return;
        }

        PictureTaker pictureTaker = Instantiate(prefab).GetComponent<PictureTaker>();
        pictureTaker.StartCoroutine(SavePicture(pictureTaker, target, m_MinigameData.AnimalType));
    }

    /// <summary>
    /// Runs on the PictureTaker, so it finishes even if the view goes first.
    /// </summary>
    private static IEnumerator SavePicture(PictureTaker pictureTaker, GameObject target, GameEnums.eAnimal animal)
    {
        yield return pictureTaker.TakePicture(animal.ToString(), target);
        if (pictureTaker.TextureReceived)
        {
            AnimalDataManager.Instance.GetAnimalData(animal).UserTexture = pictureTaker.ReturnTexture;
        }
        Destroy(pictureTaker.gameObject);
    }

    protected void PlayPayoffMusic()
    {
        if (!string.IsNullOrEmpty(m_MinigameData.PayOffMiniGameMusicPath))
        {
            AudioManager.Instance.PlayMusic(m_MinigameData.PayOffMiniGameMusicPath, false);
        }
        if (!string.IsNullOrEmpty(m_MinigameData.MiniGamePayOffSFX))
        {
            AudioManager.Instance.PlaySFX(m_MinigameData.MiniGamePayOffSFX);
        }
    }

    /// <summary>
    /// Plays the animal's payoff animation, then ends the minigame.
    /// </summary>
    protected void PlayPayoffAnimation()
    {
        m_MinigameCompleted = true;
        m_MinigameAnimal.PlayPayoffAnimation(OnPayoffAnimationDone);
    }

    private void OnPayoffAnimationDone()
    {
        OutroController outroController = GetComponent<OutroController>();
        if (outroController != null)
        {
            outroController.PlayOutro(OnOutroDone);
        }
        else
        {
            OnOutroDone();
        }
    }

    private void OnOutroDone()
    {
        OnClosingSequence(m_GameplayController.LoadNextMinigame);
    }
    #endregion
}
