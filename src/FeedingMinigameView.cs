/*
 * Runs the feeding minigame: food spawns, is tapped and eaten, and eating three goal-coloured
 * foods completes the game. FoodGenerator notifies EatingController, which notifies this view
 * along with the EatingContext. OnNotify routes those messages to the tray, thought-bubble,
 * voice-over and telemetry handlers. LoadAssets loads the food prefabs and initializes the
 * generator, eating controller and tray in order, while a configured timer moves the background
 * from day to night.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[RequireComponent(typeof(FoodGenerator))]
[RequireComponent(typeof(EatingController))]
public class FeedingMinigameView : CustomMinigameView
{
	/// <summary>
	/// Number of distinct goal colours picked per game, and also the count of found colours that
	/// completes it.
	/// </summary>
	public const int GOAL_COLOR_QUANTITY = 3;

	private const string FEEDING_MINIGAME_PATH = "Minigames/Feeding";

	private const string FOOD_PREFAB_PATH = "Food";

	private const string AMBIENT_FOOD_SFX_TAG = "AmbientFood";

	[SerializeField]
	private EatingContext m_EatingContext;

	[SerializeField]
	private bool m_ShowTimerGUI;

	[SerializeField]
	private AudioClip m_AmbientAntsSFX;

	[SerializeField]
	private AudioClip m_AmbientFliesSFX;

	[SerializeField]
	private ParticleSystem m_ColorChangedParticleSystem;

	private FeedingTray m_FeedingTray;

	private EatingController m_EatingController;

	private FoodGenerator m_FoodGenerator;

	private FeedingAnimal FeedingAnimal
	{
		get
		{
			return m_MinigameAnimal as FeedingAnimal;
		}
	}

	private FeedingMinigameSceneSetup FeedingSceneSetup
	{
		get
		{
			return SceneSetup as FeedingMinigameSceneSetup;
		}
	}

	private float m_MinigameDuration;

	private FeedingMinigameData m_Data;

	private FeedingMinigameBackground m_Background;

	private bool m_IsPromptVODisabled;

	private Timer m_MinigameTimer = new Timer(0f);

	protected override void Start()
	{
		base.Start();
		m_EatingController = GetComponent<EatingController>();
		m_EatingController.RegisterObserver(this);
		m_FoodGenerator = GetComponent<FoodGenerator>();
		m_FoodGenerator.RegisterObserver(m_EatingController);
		m_MinigameTimer.IsHandlingPauseManager = true;
		m_MinigameTimer.m_OnUpdate += OnMinigameTimerUpdate;
		// Falls back to 45 seconds when the configuration has no FeedingMinigameDuration value.
		m_MinigameDuration = ConfigurationManager.Instance.GetFloatValue("FeedingMinigameDuration", 45f);
	}

	protected override void Update()
	{
		base.Update();
		// Both the global pause and this view's own pause flag hold the timer, so the background
		// stops changing while either one is set.
		if (!PauseManager.Instance.IsPaused && !m_IsPaused)
		{
			m_MinigameTimer.Update();
		}
	}

	protected override void OnViewClosed()
	{
		// OnMiniGameCompleteWrapper switches touches off, so closing the view turns them back on.
		TouchManager.Instance.IsHandlingTouches = true;
		AudioManager.Instance.StopLoopingSFX(AMBIENT_FOOD_SFX_TAG);
		base.OnViewClosed();
	}

	protected override void OnViewStarted()
	{
		base.OnViewStarted();
		m_MinigameTimer.Start(m_MinigameDuration);
		m_FoodGenerator.SpawnInitialFood();
		if (FeedingAnimal.Type == GameEnums.eAnimal.ANTEATER)
		{
			AudioManager.Instance.PlayLoopingSFX(AMBIENT_FOOD_SFX_TAG, m_AmbientAntsSFX);
		}
		else
		{
			AudioManager.Instance.PlayLoopingSFX(AMBIENT_FOOD_SFX_TAG, m_AmbientFliesSFX);
		}
	}

	public override bool PlayPromptVO(string promptVOKey = null)
	{
		// The first food tap sets this flag, and this class never clears it, so prompts stay
		// silent for the rest of the view.
		if (!m_IsPromptVODisabled)
		{
			return base.PlayPromptVO(promptVOKey);
		}
		return false;
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		if (subject is EatingContext)
		{
			Food food = args as Food;
			if (food != null)
			{
				OnFoodEaten(food);
			}
		}
		// An EatingContext notification also reaches this check and returns here; only
		// EatingController sends the string messages below.
		if (!(subject is EatingController))
		{
			return;
		}
		string message = args as string;
		if (message == null || message.Length == 0)
		{
			return;
		}
		switch (message)
		{
		case EatingController.FOOD_TAPPED:
			OnFoodTapped();
			break;
		case EatingController.GOAL_FOOD_ADDED:
			OnGoalFoodAdded();
			break;
		}
	}

	protected override void RestartInactivityTimers(bool useInitialDelay = false)
	{
		base.RestartInactivityTimers(useInitialDelay);
		// m_EatingController is assigned in Start after base.Start runs, so a call that reaches
		// here before then skips the eating timer.
		if (m_EatingController != null)
		{
			m_EatingController.StartInactivityTimer();
		}
	}

	protected override void LoadAssets()
	{
		base.LoadAssets();
		m_Data = m_GameplayController.CurrentMinigameData as FeedingMinigameData;
		m_EatingContext.RegisterObserver(this);
		List<string> foodPrefabNames = null;
		// If the data lists no food prefabs, foodPrefabNames stays null and the loop below fails, so
		// at least one FoodPrefab entry is required.
		if (m_Data.FoodPrefabs.Count > 0)
		{
			foodPrefabNames = m_Data.FoodPrefabs;
		}
		List<GameObject> foodPrefabs = new List<GameObject>();
		foreach (string foodPrefabName in foodPrefabNames)
		{
			// Each name is loaded from the Minigames/Feeding/Food folder, joined with
			// Path.Combine, and parented under the food generator. The first loaded prefab later
			// supplies both the goal ramps and the tray icon.
			GameObject foodPrefab = GameAssetLoader.LoadAsset(foodPrefabName, null, Path.Combine(FEEDING_MINIGAME_PATH, FOOD_PREFAB_PATH)) as GameObject;
			foodPrefab.transform.parent = m_FoodGenerator.transform;
			foodPrefabs.Add(foodPrefab);
		}
		m_FeedingTray = FeedingSceneSetup.Tray;
		m_EatingController.Init(FeedingAnimal, FeedingSceneSetup.AnimalAnchor, m_FeedingTray);
		m_EatingContext.Init(FeedingAnimal);
		m_FoodGenerator.Init(foodPrefabs, FeedingSceneSetup, GetGoalColorRamps(foodPrefabs[0].GetComponent<Food>()));
		m_FeedingTray.gameObject.SetActive(true);
		// Comes after m_FoodGenerator.Init, which was handed the goal ramps, and reads them back
		// from the generator for the tray icons.
		m_FeedingTray.Init(foodPrefabs[0], m_FoodGenerator.GoalColorRamps);
		m_Background = FeedingSceneSetup.Background.GetComponent<FeedingMinigameBackground>();
	}

	protected override MinigameAnimal LoadMinigameAnimal(MinigameData minigameData)
	{
		MinigameAnimal minigameAnimal = base.LoadMinigameAnimal(minigameData);
		FeedingAnimal feedingAnimal = minigameAnimal as FeedingAnimal;
		// The particle system is assigned before InitColors runs, and the idle animation plays
		// only when the animal names one.
		feedingAnimal.ColorChangedParticleSystem = m_ColorChangedParticleSystem;
		feedingAnimal.InitColors();
		if (!string.IsNullOrEmpty(feedingAnimal.IdleAnimation))
		{
			feedingAnimal.Animation.Play(feedingAnimal.IdleAnimation);
		}
		return minigameAnimal;
	}

	protected virtual void OnMinigameTimerUpdate()
	{
		float ratio = m_MinigameTimer.Ratio;
		if (m_Background != null)
		{
			m_Background.DayToNightRatio = ratio;
		}
	}

	protected override void OnMiniGameCompleteWrapper()
	{
		// Input, food buttons, the miss zone, the timer and spawning are all shut off before the
		// base completion runs, so nothing can add food or move the background afterwards.
		TouchManager.Instance.IsHandlingTouches = false;
		m_FoodGenerator.DisableAllFoodButtons();
		m_EatingController.TappableMissZone.m_IsEnabled = false;
		m_MinigameTimer.Stop();
		m_FoodGenerator.CanSpawnFood = false;
		List<string> ignoreLayers = new List<string> { "IgnoreRenderCamera" };
		GenericFunctions.ChangeLayersRecursively(FeedingAnimal.ThoughtBubble.gameObject, "IgnoreRenderCamera", ignoreLayers);
		base.OnMiniGameCompleteWrapper();
	}

	private void OnFoodEaten(Food food)
	{
		// Every eaten food logs telemetry tagged Matched or Unmatched; only a goal colour advances
		// the tray and may end the game.
		if (m_FoodGenerator.IsGoalColor(food))
		{
			Telemetry.MiniGame_MiniGameType_AnimalName_FlyCaught(m_MinigameData.MinigameType, m_MinigameAnimal.Name, "Matched");
			OnGoalFoodEaten();
		}
		else
		{
			Telemetry.MiniGame_MiniGameType_AnimalName_FlyCaught(m_MinigameData.MinigameType, m_MinigameAnimal.Name, "Unmatched");
		}
	}

	private void OnFoodTapped()
	{
		m_IsPromptVODisabled = true;
		RestartInactivityTimers();
	}

	private void OnGoalFoodAdded()
	{
		// The index is the found-colour count minus one, floored at 0. For example, with two
		// colours found, the second coloured-insect voice-over plays.
		int index = Mathf.Clamp(m_FoodGenerator.NumberOfColorsFound - 1, 0, VOData.FEEDING_COLORED_INSECTS.Count);
		VOController.sVOInfo voInfo = VOData.FEEDING_COLORED_INSECTS[index];
		VOController.Instance.PlayVO(voInfo);
		FeedingAnimal.ThoughtBubble.PulseFood();
	}

	private void OnGoalFoodEaten()
	{
		m_FeedingTray.OnColorFound();
		FeedingAnimal.ThoughtBubble.Hide(m_FoodGenerator.ResumeGoalColorTimer);
		if (m_FoodGenerator.NumberOfColorsFound >= GOAL_COLOR_QUANTITY)
		{
			OnMiniGameCompleteWrapper();
		}
	}

	private List<Texture2D> GetGoalColorRamps(Food food)
	{
		List<Texture2D> rampPool = new List<Texture2D>();
		List<Texture2D> goalColorRamps = new List<Texture2D>();
		rampPool.AddRange(food.ColorRamps);
		// Draws without replacement, so the three ramps differ as long as the food's ramps do, and
		// the food needs at least three. Example: from pool A,B,C,D index 2 picks C, then from
		// A,B,D index 0 picks A, and so on.
		for (int i = 0; i < GOAL_COLOR_QUANTITY; i++)
		{
			int index = Random.Range(0, rampPool.Count);
			goalColorRamps.Add(rampPool[index]);
			rampPool.RemoveAt(index);
		}
		return goalColorRamps;
	}
}
