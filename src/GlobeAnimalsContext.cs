/*
 * Keeps the globe minigame's shared state, which each of its states reads. GetAnimalsForContext
 * orders the configured animals (completed first, then the default pack, then the rest) and picks
 * the first, current and next animals from that order. The marker properties look those animals up
 * through the marker manager. ShowChartboostOrStorePopup counts finished minigames in saved data
 * to choose between a store popup and an interstitial. State changes and per-frame updates are
 * dropped while the view has lost focus, touches on the globe's rotation component switch between
 * user-input and idle states, and a successful purchase recomputes the animals and opens the next
 * one if it is unlocked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Analytics;
using TelraTia.Application;
using TelraTia.Debug;
using TelraTia.Extensions;
using TelraTia.Extensions.System;
using TelraTia.Extensions.Unity;
using UnityEngine;

/// <summary>  
/// Overrides Context class
/// Determines Context for Minigame - 'Animals'
/// </summary>
public class GlobeAnimalsContext : Context
{
	/// <summary>
	/// Length in seconds of the punch-scale tween that the launch state runs on a newly playable
	/// animal sprite.
	/// </summary>
	public const float STICKER_PUNCH_TIME = 3.0f;
	/// <summary>
	/// Punch amount for that tween; z is zero, so the sprite only swells in x and y.
	/// </summary>
	public static readonly Vector3 STICKER_PUNCH_SCALE = new Vector3(1.5f, 1.5f, 0.0f);

	/// <summary>
	/// Saved counter of minigames finished since the last wrap; ShowChartboostOrStorePopup resets
	/// it to zero each time it reaches a multiple of the popup frequency.
	/// </summary>
	private const string MINIGAME_COMPLETED_KEY = "MiniGameCompleted";
    /// <summary>
    /// Saved flag set to true each time that counter wraps; this class never reads it.
    /// </summary>
    private const string LOOP_COMPLETED = "FREE_LOOP_COMPLETED";

    /// <summary>
    /// Used both as the configuration key for the popup frequency and as a registered encrypted
    /// save key.
    /// </summary>
    private const string STORE_POPUP_FREQUENCY_KEY = "StorePopupGameCompletionFrequency";
    /// <summary>
    /// Fallback frequency when the configuration has no value: every fifth finished minigame.
    /// </summary>
    private const int STORE_POPUP_FREQUENCY_VALUE = 5;
    /// <summary>
    /// Saved flag that picks the store-popup branch; it loads as true when absent, is cleared after
    /// the store popup opens, and is set again when the interstitial rules pass.
    /// </summary>
    private const string NEED_TO_SHOW_STORE_POPUP = "NeedToShowStorePopup";

    /// <summary>
    /// The last completed animal in the dynamic order, or the first animal when none is completed.
    /// </summary>
    [SerializeField] private GameEnums.eAnimal m_CurrentAnimal;
    [SerializeField] private GameEnums.eAnimal m_FirstAnimal;
    /// <summary>
    /// The animal after the current one in the dynamic order, wrapping to the start of the list.
    /// </summary>
    [SerializeField] private GameEnums.eAnimal m_NextAnimal;

    [SerializeField] private AnimalMarkerManager m_AnimalMarkerManager;
    [SerializeField] private GlobeCanvas m_GlobeCanvas;
    [SerializeField] private GlobeController m_GlobeController;
    [SerializeField] private Transform m_Globe;

    /// <summary>
    /// Held only in memory, unlike SeenFinalPayoff, so it starts false each time this object is
    /// created.
    /// </summary>
    private bool m_IsPostFinalPayoff = false;
    /// <summary>
    /// While true, SetCurrentState and Update do nothing.
    /// </summary>
    private bool m_ViewLostFocus;
    private bool m_SeenFinalPayoff;

    #region Getters and Setters

    public GameEnums.eAnimal CurrentAnimal
    {
        get { return m_CurrentAnimal; }
        set { m_CurrentAnimal = value; }
    }

    public GameEnums.eAnimal NextAnimal
    {
        get { return m_NextAnimal; }
    }

    public GameEnums.eAnimal FirstAnimal
    {
        get { return m_FirstAnimal; }
    }

    public GlobeController Globe
    {
        get { return m_GlobeController; }
    }

    public bool ViewLostFocus
    {
        set { m_ViewLostFocus = value; }
    }

    public GlobeCanvas Canvas
    {
        get { return m_GlobeCanvas; }
    }

    public bool SeenFinalPayoff
    {
        get
        {
            return m_SeenFinalPayoff;
        }
        set
        {
            m_SeenFinalPayoff = value;
            // Initialize registers this key as encrypted before loading it, and this setter saves
            // under the same key.
            SaveManager.Instance.Save("SeenFinalPayoff", value);
        }
    }

    public AnimalMarker CurrentAnimalMarker
    {
        get { return m_AnimalMarkerManager.GetAnimalMarker(m_CurrentAnimal); }
    }

    public AnimalMarker NextAnimalMarker
    {
        get { return m_AnimalMarkerManager.GetAnimalMarker(m_NextAnimal); }
    }

    public bool IsNextAnimalDiscovered
    {
        get
        {
            AnimalMarker nextAnimalMarker = m_AnimalMarkerManager.GetAnimalMarker(m_NextAnimal);
            return nextAnimalMarker.Data.IsDiscovered;
        }
    }

    public bool IsNextAnimalLocked
    {
        get
        {
            AnimalMarker nextAnimalMarker = m_AnimalMarkerManager.GetAnimalMarker(m_NextAnimal);
            return nextAnimalMarker.Data.IsLocked;
        }
    }

    /// <summary>
    /// The getter derives the answer from the next animal's data (discovered and not locked), while
    /// the setter delegates to AnimalMarker.SetPlayable.
    /// </summary>
    public bool IsNextAnimalPlayable
    {
        get
        {
            AnimalMarker nextAnimalMarker = m_AnimalMarkerManager.GetAnimalMarker(m_NextAnimal);
            return nextAnimalMarker.Data.IsDiscovered && !nextAnimalMarker.Data.IsLocked;
        }
        set
        {
            AnimalMarker nextAnimalMarker = m_AnimalMarkerManager.GetAnimalMarker(m_NextAnimal);
            nextAnimalMarker.SetPlayable(value);
        }
    }

    public BudgeSprite NextAnimalSprite
    {
        get
        {
            AnimalMarker nextAnimalMarker = m_AnimalMarkerManager.GetAnimalMarker(m_NextAnimal);
            return nextAnimalMarker.Sprite;
        }
    }

    /// <summary>
    /// Read by the idle state to decide whether to play the replay voiceover.
    /// </summary>
    public bool IsPostFinalPayoff
    {
        get
        {
            return m_IsPostFinalPayoff;
        }
        set
        {
            m_IsPostFinalPayoff = value;
        }
    }

    #endregion

    protected override void OnDestroy()
    {
        // Checks IsInstanceNull first so teardown does not touch InAppStore.Instance when no store
        // exists; this undoes the subscription made in Initialize.
        if(!InAppStore.IsInstanceNull)
        {
            InAppStore.Instance.m_PurchaseSucceeded -= OnPurchaseSucceeded;
        }
    }

    public void DrawCircleStart(Vector3 worldPosition, Action callback = null, bool immediately = false)
    {
        // When the canvas reference is missing nothing is drawn and the callback is never invoked.
        if (m_GlobeCanvas != null)
        {
            m_GlobeCanvas.DrawCircleStart(worldPosition, callback, immediately);
        }
    }

    public void DrawPathStart(BezierPath drawingPath, Action onComplete = null)
    {
        if (m_GlobeCanvas != null)
        {
            m_GlobeCanvas.DrawPathStart(drawingPath, onComplete);
        }
    }

    #region Context Implementation

    /// <summary>  
    /// Gets animals for currently discovered animals
    /// </summary>
    public void Initialize()
    {
        // Animal selection runs first, so current, next and first are set before the canvas is
        // initialized.
        GetAnimalsForContext();

        if (m_GlobeCanvas != null)
        {
            m_GlobeCanvas.Initialize();
        }

        SaveManager.Instance.AddEncryptedKey("SeenFinalPayoff");
        m_SeenFinalPayoff = SaveManager.Instance.Load("SeenFinalPayoff", false);
        // Paired with the unsubscribe in OnDestroy.
        InAppStore.Instance.m_PurchaseSucceeded += OnPurchaseSucceeded;
    }

    public override void SetCurrentState(string stateId)
    {
        // While focus is lost, the requested state is discarded rather than deferred.
        if(!m_ViewLostFocus)
        {
            base.SetCurrentState(stateId);
        }
        
    }

    public bool ShowChartboostOrStorePopup()
    {
        // True when the store popup opened or the interstitial display rules passed; the reveal
        // state's FinishState shows the rate-this-app popup only when this is false.
        bool storePopupLaunched = false;

        SaveManager.Instance.AddEncryptedKey(NEED_TO_SHOW_STORE_POPUP);
        SaveManager.Instance.AddEncryptedKey(STORE_POPUP_FREQUENCY_KEY);

        bool needToShowStorePopup = SaveManager.Instance.Load(NEED_TO_SHOW_STORE_POPUP, true);
        // Paid users always take the interstitial branch for this call, whatever the saved flag
        // says.
        if (GenericFunctions.IsPaid())
        {
            needToShowStorePopup = false;
        }
		
		int numberOfGamesCompleted = SaveManager.Instance.Load(MINIGAME_COMPLETED_KEY, 0);
		
        // Must be non-zero, because it is used as a modulus below.
        int popupFrequency = ConfigurationManager.Instance.GetIntValue(STORE_POPUP_FREQUENCY_KEY, STORE_POPUP_FREQUENCY_VALUE);
        // Counts the game just finished. Example with frequency 5: a saved 4 becomes 5, and 5 % 5
        // == 0, so the store popup opens if flagged, the loop flag is saved and the counter is
        // saved as 0; a saved 2 becomes 3 and is saved as 3 with no popup.
        numberOfGamesCompleted++;

        if(needToShowStorePopup)
        {
            if (numberOfGamesCompleted % popupFrequency == 0)
            {
                GenericFunctions.GoToStorePopup();
                SaveManager.Instance.Save(NEED_TO_SHOW_STORE_POPUP, false);
                storePopupLaunched = true;
            }
        }
        else
        {
            // The interstitial call runs on every non-store pass; only the display-rules check
            // decides the return value and re-arms the store popup flag.
            CBWrapper.ShowInterstitial("MainMenu");
			
			if(CBWrapper.DefaultInterstitialDisplayRules("MainMenu"))
			{
				SaveManager.Instance.Save(NEED_TO_SHOW_STORE_POPUP, true);
           	 	storePopupLaunched = true;	
			}
        }
		// The counter wraps whichever branch ran, so it cycles even when no store popup was shown.
		if(numberOfGamesCompleted % popupFrequency == 0)
		{
			SaveManager.Instance.Save(LOOP_COMPLETED, true);
			numberOfGamesCompleted = 0;
		}
        SaveManager.Instance.Save(MINIGAME_COMPLETED_KEY, numberOfGamesCompleted);
        return storePopupLaunched;
    }

	/// <summary>
	/// Example: sorted [A, B, C, D] with A and B completed gives current B and next C. With all
	/// four completed the last match is D, and next is index (3 + 1) % 4 = 0, so A. With none
	/// completed, current, next and first all stay sorted[0]. With an empty list the fields keep
	/// their previous values.
	/// </summary>
	public void GetAnimalsForContext()
    {
		List<AnimalData> unsortedAnimalDatas = GetAnimalDatasInDefaultUnlockOrder();
		List<AnimalData> sortedAnimalDatas = GetAnimalDatasInDynamicUnlockOrder(unsortedAnimalDatas);

        if (sortedAnimalDatas.Count >= 1)
        {
            AnimalData firstAnimalData = sortedAnimalDatas[0];
            m_CurrentAnimal = firstAnimalData.AnimalType;
            m_NextAnimal = firstAnimalData.AnimalType;

            m_FirstAnimal = firstAnimalData.AnimalType;
        }

        for(int animalIndex = 0; animalIndex < sortedAnimalDatas.Count; ++animalIndex)
        {
            AnimalData animalData = sortedAnimalDatas[animalIndex];
            // Later completed entries overwrite earlier ones, and since completed animals are
            // sorted to the front, the last of them wins.
            if (animalData.IsCompleted)
            {
                m_CurrentAnimal = animalData.AnimalType;
                int nextAnimalIndex = (animalIndex + 1) % sortedAnimalDatas.Count;
                AnimalData nextAnimalData = sortedAnimalDatas[nextAnimalIndex];
                m_NextAnimal = nextAnimalData.AnimalType;
            }
        }
    }

	protected override void Update()
	{
		// Skipping base.Update halts state updates while the view is out of focus.
		if (m_ViewLostFocus) { return; }

		base.Update();
	}

    private static bool IsAnimalCompleted(AnimalData animalData)
    {
        return animalData.IsCompleted;
    }

    private static bool IsAnimalInDefaultPack(AnimalData animalData)
    {
        List<string> defaultList = PackDefinition.Instance.GetPackItems(PackDefinitionData.DEFAULT_PACK);
        // Matches AnimalData.Name against the default pack's item names.
        bool isAnimalInDefaultPack = defaultList.Contains(animalData.Name);
        return isAnimalInDefaultPack;
    }

    /// <summary>
    /// Moves completed animals to the front, then default-pack animals, then the rest; FindAll
    /// keeps the configured order within each group. RemoveAll strips the first two groups out of
    /// the caller's list.
    /// </summary>
    private List<AnimalData> GetAnimalDatasInDynamicUnlockOrder(List<AnimalData> unsortedList)
    {
        List<AnimalData> listCompleted = unsortedList.FindAll(IsAnimalCompleted);
        unsortedList.RemoveAll(IsAnimalCompleted);
        List<AnimalData> listDefaultPack = unsortedList.FindAll(IsAnimalInDefaultPack);
        unsortedList.RemoveAll(IsAnimalInDefaultPack);

        List<AnimalData> sortedList = new List<AnimalData>();
        sortedList.AddRange(listCompleted);
        sortedList.AddRange(listDefaultPack);
        sortedList.AddRange(unsortedList);
        return sortedList;
    }

    private List<AnimalData> GetAnimalDatasInDefaultUnlockOrder()
    {
        // The order comes from configuration, with a built-in comma-separated list as the
        // fallback.
        ArrayList defaultUnlockOrderArray = ConfigurationManager.Instance.GetArrayListValue("AnimalsUnlockOrderString", "Elephant,Crocodile,Frog,Fox,Tiger,Panda,Wolf,Fish,Platypus,Octopus,Eagle,Salamander,Hare,Dolphin,Owl,Lion,Chameleon,Anteater,Flamingo,Cobra");
        List<AnimalData> animalDatasInOrder = new List<AnimalData>();
        foreach(object animalStringObj in defaultUnlockOrderArray)
        {
            string animalString = animalStringObj as string;
            // Non-string and empty entries are skipped.
            if(!string.IsNullOrEmpty(animalString))
            {
                // Enum.Parse throws ArgumentException when the converted name matches no eAnimal
                // member.
                GameEnums.eAnimal animalType = (GameEnums.eAnimal)Enum.Parse(typeof(GameEnums.eAnimal), animalString.AssetNameToEnum());
                AnimalData animalData = AnimalDataManager.Instance.GetAnimalData(animalType);
                animalDatasInOrder.Add(animalData);
            }
        }

        return animalDatasInOrder;
    }

    #endregion

    #region Events

    private void OnPurchaseSucceeded(string productName)
    {
        // Recomputes current and next from fresh data before checking the next animal's lock
        // state.
        GetAnimalsForContext();
        AnimalData upcomingAnimalData = AnimalDataManager.Instance.GetAnimalData(m_NextAnimal);
        if (!upcomingAnimalData.IsLocked)
        {
            AnimalMarker nextAnimalMarker = m_AnimalMarkerManager.GetAnimalMarker(m_NextAnimal);
            if (null != nextAnimalMarker && null != m_AnimalMarkerManager)
            {
                nextAnimalMarker.SetPlayable(true);
                DrawCircleStart(nextAnimalMarker.Sprite.transform.position, null, true);
                m_AnimalMarkerManager.Refresh();
            }
        }
    }

    #endregion

    #region Notification

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);
        
        // Only touch begin and touch end on the globe's rotation component change state; other
        // subjects and touch states reach only the base handler.
        if (subject is GlobeRotationTouchComponent && args is TouchableComponent.TouchableComponentState)
        {
            TouchableComponent.TouchableComponentState touchableState = (TouchableComponent.TouchableComponentState)args;
            if (touchableState == TouchableComponent.TouchableComponentState.TouchBegan)
            {
                // Goes through the overridden SetCurrentState, so it is ignored while focus is
                // lost.
                SetCurrentState(eGlobeAnimalsStateId.USER_INPUT_STATE);
            }
            else if (touchableState == TouchableComponent.TouchableComponentState.TouchEnded)
            {
                SetCurrentState(eGlobeAnimalsStateId.IDLE_STATE);
            }
        }
    }
    #endregion

}
