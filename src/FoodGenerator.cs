/*
 * Spawns, moves, removes and tracks the foods of the feeding minigame, and reports each spawn to
 * observers. Init builds one pool per food type, the spawn anchors and the optional Bezier paths.
 * SpawnInitialFood then turns spawning on and starts three timers, which Update advances only
 * while CanSpawnFood is true. The spawn timer restarts itself, the escape timer sends one ordinary
 * food off screen, and the goal-colour timer spawns the goal colour ramps in list order. Spawn
 * slots are drawn at random from an available list and returned when a food is destroyed; with
 * paths, foods follow them instead of walking to a random x between the scene bounds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FoodGenerator : Subject
{
  protected const float OFFSCREEN_X_POSITION = 750.0f;
  protected const float MIN_SPAWN_TIME = 0.0f;

  [SerializeField] protected EatingContext m_EatingContext = null;
  [SerializeField] protected int m_InitialFoodOnScreen = 3;

  protected int m_MaxFoodOnScreen = 6;
  protected float m_MinSpawnTime = 0.0f;
  protected float m_MaxSpawnTime = 5.0f;
  protected Timer m_SpawnTimer = null;
  protected bool m_CanSpawnFood = false;

  protected List<Transform> m_SpawnTransforms = new List<Transform>();
  protected float m_MinPositionX = 0.0f;
  protected float m_MaxPositionX = 0.0f;
  /// <summary>
  /// Free slot indices: path indices when paths exist, else spawn transform indices.
  /// </summary>
  protected List<int> m_AvailableSpawnTransformIndices = new List<int>();
  /// <summary>
  /// Slot held by each live food; DestroyFood hands it back to the available list.
  /// </summary>
  protected Dictionary<Food, int> m_UsedSpawnTransformIndices = new Dictionary<Food, int>();
  protected Dictionary<Food.eFoodType, ResourcePool> m_FoodPools = new Dictionary<Food.eFoodType, ResourcePool>();
  /// <summary>
  /// Slot picked by the latest SetNextSpawnPositionIndex, read right after by SpawnFood and
  /// OnGoalColorPathDone.
  /// </summary>
  protected int m_NextSpawnTransformIndex = -1;
  protected List<Food> m_FoodList = new List<Food>();

  protected int m_MaxInstancesOfSameColor = 1;

  protected Timer m_FoodEscapeTimer = new Timer(0.0f);
  protected float m_MinFoodEscapeTime = 3.0f;
  protected float m_MaxFoodEscapeTime = 8.0f;

  protected List<Texture2D> m_GoalColorRamps = new List<Texture2D>();
  /// <summary>
  /// Index of the last goal colour spawned; -1 means none yet, so NumberOfColorsFound starts at 0.
  /// </summary>
  protected int m_CurrentGoalColorIndex = -1;
  protected float m_GoalColorInitialSpawnDelay = 5.0f;
  protected float m_GoalColorSpawnDelay = 7.0f;
  protected Timer m_GoalColorTimer = null;
  /// <summary>
  /// False from a goal-colour spawn until the goal timer next expires; ResumeGoalColorTimer spawns
  /// at once if that delay has already passed, otherwise it lets the timer run out.
  /// </summary>
  protected bool m_CanSpawnNextGoalColor = true;
  protected BezierPath[] m_Paths = null;

  public bool CanSpawnFood
  {
    get { return m_CanSpawnFood; }
    set { m_CanSpawnFood = value; }
  }

  public bool HasSpawnedAllGoalColors
  {
    // With an empty ramp list this is true from the start, since -1 >= -1.
    get { return m_CurrentGoalColorIndex >= m_GoalColorRamps.Count - 1; }
  }

  public List<Texture2D> GoalColorRamps
  {
    get { return m_GoalColorRamps; }
  }

  public Texture2D CurrentGoalColorRamp
  {
    get { return (m_GoalColorRamps.Count > 0) ? m_GoalColorRamps[m_CurrentGoalColorIndex] : null; }
  }

  public int NumberOfColorsFound
  {
    get { return m_CurrentGoalColorIndex + 1; }
  }

  protected void Awake()
  {
    // Each setting passes the field's current value as the default for a missing configuration
    // entry.
    m_MaxFoodOnScreen = ConfigurationManager.Instance.GetIntValue("FeedingMinigameMaxFoodOnScreen", m_MaxFoodOnScreen);
    m_InitialFoodOnScreen = ConfigurationManager.Instance.GetIntValue("FeedingMinigameInitialFoodOnScreen", m_InitialFoodOnScreen);
    m_MinSpawnTime = MIN_SPAWN_TIME;
    m_MaxSpawnTime = ConfigurationManager.Instance.GetFloatValue("FeedingMinigameMaxSpawnTime", m_MaxSpawnTime);
    m_MaxInstancesOfSameColor = ConfigurationManager.Instance.GetIntValue("FeedingMinigameMaxInstancesOfSameColor", m_MaxInstancesOfSameColor);

    m_GoalColorInitialSpawnDelay = ConfigurationManager.Instance.GetFloatValue("FeedingMinigameGoalColorInitialSpawnDelay", m_GoalColorInitialSpawnDelay);
    m_GoalColorSpawnDelay = ConfigurationManager.Instance.GetFloatValue("FeedingMinigameGoalColorSpawnDelay", m_GoalColorSpawnDelay);

    m_SpawnTimer = new Timer(m_MinSpawnTime);
    m_SpawnTimer.IsHandlingPauseManager = true;
    // The spawn timer spawns and then restarts itself, so food keeps coming; SpawnFood retunes the
    // interval through StartTime.
    m_SpawnTimer.m_OnDone += delegate { SpawnFood(); };
    m_SpawnTimer.m_OnDone += m_SpawnTimer.Start;

    m_FoodEscapeTimer.IsHandlingPauseManager = true;
    m_FoodEscapeTimer.m_OnDone = OnFoodEscapeTimerDone;

    m_GoalColorTimer = new Timer(m_GoalColorInitialSpawnDelay);
    m_GoalColorTimer.IsHandlingPauseManager = true;
    m_GoalColorTimer.m_OnDone = OnGoalColorTimeDone;
  }

  protected void Update()
  {
    if (CanSpawnFood)
    {
      m_SpawnTimer.Update();
      m_GoalColorTimer.Update();

      // Food Escape logic doesn't count for goal color paths: only food on anchors escapes
      if (m_Paths == null || m_Paths.Length == 0)
      {
        m_FoodEscapeTimer.Update();
      }
    }
  }

  public void Init(List<GameObject> foodPrefabs, FeedingMinigameSceneSetup sceneSetup, List<Texture2D> goalColorRamps)
  {
    m_MinPositionX = sceneSetup.MinPositionX.position.x;
    m_MaxPositionX = sceneSetup.MaxPositionX.position.x;
    CreateResourcePools(foodPrefabs);
    SetSpawnTransforms(sceneSetup.FoodAnchors);
    m_Paths = sceneSetup.Paths;
    // Path points are precomputed here, before any food follows a path.
    foreach (BezierPath path in m_Paths)
    {
      path.PreCalculatePoints();
    }
    m_GoalColorRamps.AddRange(goalColorRamps);

    // This runs after m_Paths is set, so the slot count is the path count whenever paths exist.
    ResetAvailableSpawnPositionIndices();
  }

  public void SpawnInitialFood()
  {
    // With no pools, SpawnFood would pick from an empty collection, so spawning stays off, the
    // initial loop below included.
    CanSpawnFood = m_FoodPools.Count > 0;

    for (int i = 0; CanSpawnFood && i < m_InitialFoodOnScreen; ++i)
    {
      SpawnFood();
    }
    m_SpawnTimer.Start();
    RestartFoodEscapeTimer();
    // The first goal colour waits the initial delay; later ones use m_GoalColorSpawnDelay through
    // RestartGoalColorTimer.
    m_GoalColorTimer.Start(m_GoalColorInitialSpawnDelay);
  }

  public void DestroyFood(Food food)
  {
    food.StopMovement();
    // The food must have been registered by SpawnFood, because the dictionary indexer throws for
    // an unknown key.
    m_AvailableSpawnTransformIndices.Add(m_UsedSpawnTransformIndices[food]);
    m_UsedSpawnTransformIndices.Remove(food);
    m_FoodList.Remove(food);
    m_FoodPools[food.FoodType].RecycleResource(food.gameObject);
  }

  public void PauseEscapeTimer()
  {
    m_FoodEscapeTimer.Pause();
  }

  public void ResumeEscapeTimer()
  {
    m_FoodEscapeTimer.Resume();
  }

  public bool IsGoalColor(Food food)
  {
    return m_GoalColorRamps.Contains(food.CurrentColorRamp);
  }

  public void RestartGoalColorTimer()
  {
    m_GoalColorTimer.Start(m_GoalColorSpawnDelay);
  }

  /// <summary>
  /// Called to let goal colours continue; the flag tells whether the delay already elapsed.
  /// </summary>
  public void ResumeGoalColorTimer()
  {
    if (m_CanSpawnNextGoalColor)
    {
      OnGoalColorTimeDone();
    }
    else
    {
      m_CanSpawnNextGoalColor = true;
      m_GoalColorTimer.Resume();
    }
  }

  public void DisableAllFoodButtons()
  {
    foreach (Food food in m_FoodList)
    {
      food.m_IsEnabled = false;
    }
  }

  /// <summary>
  /// After a spawn, the interval becomes Lerp(min, max, count / cap), so a fuller screen spawns
  /// more slowly; with 0 to 5 s and a cap of 6, the third food sets 2.5 s. At the cap nothing
  /// happens, but the spawn timer still restarts.
  /// </summary>
  protected void SpawnFood(bool useNextGoalColor = false)
  {
    if (m_FoodList.Count < m_MaxFoodOnScreen)
    {
      // Set Food spawn position
      SetNextSpawnPositionIndex(true);

      // Create Food
      ResourcePool foodPool = m_FoodPools.Values.ElementAt(Random.Range(0, m_FoodPools.Count));
      Food food = foodPool.GetResource(true).GetComponent<Food>();

      // Initialize Food
      if (useNextGoalColor)
      {
        // Goal-colour food takes the next ramp in order and advances m_CurrentGoalColorIndex.
        food.Init(m_GoalColorRamps[++m_CurrentGoalColorIndex]);
      }
      else
      {
        // Regular food gets the live list, the per-colour cap and the goal ramps to choose its
        // colour from.
        food.Init(m_FoodList, m_MaxInstancesOfSameColor, m_GoalColorRamps);
      }

      // Move Food
      if (m_Paths != null && m_Paths.Length > 0)
      {
        // Goal-colour food loops from path to path, while regular food is destroyed at its path
        // end unless the eating states are targeting it.
        System.Action onMovementCompleted = null;
        if (useNextGoalColor)
        {
          onMovementCompleted += () => { OnGoalColorPathDone(food); };
        }
        else
        {
          onMovementCompleted += () =>
          {
            if (!food.Equals(m_EatingContext.Food))
            {
              DestroyFood(food);
            }
          };
        }
        // The slot index doubles as the path index, so each slot maps to one path.
        food.FollowPath(m_Paths[m_NextSpawnTransformIndex], onMovementCompleted);
      }
      else
      {
        // Without paths, the food appears at its anchor and moves horizontally to a random x
        // between the scene bounds, keeping the anchor's y and z.
        Vector3 foodPosition = m_SpawnTransforms[m_NextSpawnTransformIndex].position;
        float foodPositionX = Random.Range(m_MinPositionX, m_MaxPositionX);
        food.transform.position = foodPosition;
        foodPosition.x = foodPositionX;
        food.GoToPoint(foodPosition);
      }

      // Update Food spawn position
      m_AvailableSpawnTransformIndices.Remove(m_NextSpawnTransformIndex);
      m_UsedSpawnTransformIndices.Add(food, m_NextSpawnTransformIndex);

      // Update Food List
      m_FoodList.Add(food);

      // Notify Observers of a new Food spawn
      NotifyObservers(food);

      // Update Spawn Timer
      m_SpawnTimer.StartTime = Mathf.Lerp(m_MinSpawnTime, m_MaxSpawnTime, (float)m_FoodList.Count / (float)m_MaxFoodOnScreen);
    }
  }

  protected void SetSpawnTransforms(Transform[] transforms)
  {
    m_SpawnTransforms.Clear();
    m_SpawnTransforms.AddRange(transforms);
  }

  /// <summary>
  /// Random mode draws a free slot and removes it from the list. Sequential mode steps and wraps,
  /// so with 4 paths index 3 goes to 0.
  /// </summary>
  protected void SetNextSpawnPositionIndex(bool random = false)
  {
    if (random)
    {
      int index = 0;
      if (m_AvailableSpawnTransformIndices.Count <= 0)
      {
        // When no slot is free, the list is refilled with every index, including ones held by live
        // foods.
        ResetAvailableSpawnPositionIndices();
      }
      int randomIndex = Random.Range(0, m_AvailableSpawnTransformIndices.Count);
      index = m_AvailableSpawnTransformIndices[randomIndex];
      m_AvailableSpawnTransformIndices.RemoveAt(randomIndex);
      m_NextSpawnTransformIndex = index;
    }
    else
    {
      m_NextSpawnTransformIndex++;
      m_NextSpawnTransformIndex %= (m_Paths != null && m_Paths.Length > 0) ? m_Paths.Length : m_SpawnTransforms.Count;
    }
  }

  /// <summary>
  /// Appends 0 to count-1 without clearing the list.
  /// </summary>
  protected void ResetAvailableSpawnPositionIndices()
  {
    int count = (m_Paths != null && m_Paths.Length > 0) ? m_Paths.Length : m_SpawnTransforms.Count;
    for (int i = 0; i < count; ++i)
    {
      m_AvailableSpawnTransformIndices.Add(i);
    }
  }

  /// <summary>
  /// One pool per food type, keyed by the prefab's FoodType; Dictionary.Add throws if two prefabs
  /// share a type.
  /// </summary>
  protected void CreateResourcePools(List<GameObject> foodPrefabs)
  {
    foreach (GameObject foodPrefab in foodPrefabs)
    {
      ResourcePool foodPool = new GameObject(foodPrefab.name + "ResourcePool").AddComponent<ResourcePool>();
      m_FoodPools.Add(foodPrefab.GetComponent<Food>().FoodType, foodPool);
      foodPool.transform.parent = transform;
      foodPool.m_Prefab = foodPrefab;
      foodPool.m_Prefab.SetActive(false);
    }
  }

  protected void LetFoodEscape(Food food)
  {
    food.m_IsEnabled = false;
    // The escaping food leaves its path and stops counting as on screen at once, so a goal colour
    // due now finds room.
    food.StopPath();
    m_FoodList.Remove(food);
    // The escape target mirrors the food's spawn anchor across x = 0 and keeps the food's own z;
    // an anchor at x 750 sends it to -750.
    Vector3 offscreenPosition = m_SpawnTransforms[m_UsedSpawnTransformIndices[food]].position;
    offscreenPosition.x *= -1;
    offscreenPosition.z = food.transform.position.z;

    // After the one-second tween, iTween calls DestroyFood by name with the food, which frees its
    // slot and recycles it.
    iTween.MoveTo(food.gameObject, iTween.Hash("position", offscreenPosition,
                                               "time", 1.0f,
                                               "easetype", iTween.EaseType.easeInOutQuad,
                                               "oncompletetarget", gameObject,
                                               "oncomplete", "DestroyFood",
                                               "oncompleteparams", food));
  }

  protected void RestartFoodEscapeTimer()
  {
    // Each escape check waits a random 3 to 8 s with the default fields.
    m_FoodEscapeTimer.Start(Random.Range(m_MinFoodEscapeTime, m_MaxFoodEscapeTime));
  }

  protected void OnFoodEscapeTimerDone()
  {
    // A food escapes only when at least two are on screen, and then just one: the first that is
    // neither targeted nor a goal colour.
    if (m_FoodList.Count > 1)
    {
      for (int i = 0; i < m_FoodList.Count; ++i)
      {
        Food food = m_FoodList[i];
        if (!food.Equals(m_EatingContext.Food) && !m_GoalColorRamps.Contains(food.CurrentColorRamp))
        {
          LetFoodEscape(food);
          break;
        }
      }
    }
    // The timer restarts even when nothing escaped, so the check keeps repeating.
    RestartFoodEscapeTimer();
  }

  protected void OnGoalColorTimeDone()
  {
    if (m_CanSpawnNextGoalColor)
    {
      SpawnNextGoalColor();
    }
    else
    {
      m_CanSpawnNextGoalColor = true;
    }
  }

  protected void SpawnNextGoalColor()
  {
    // Stops once the last ramp is spawned. On a full screen it first tries to make a food escape,
    // which also restarts the escape timer, so that SpawnFood passes its cap check.
    if (m_CurrentGoalColorIndex < m_GoalColorRamps.Count - 1)
    {
      if (m_FoodList.Count >= m_MaxFoodOnScreen)
      {
        OnFoodEscapeTimerDone();
      }
      SpawnFood(true);
      RestartGoalColorTimer();
      m_CanSpawnNextGoalColor = false;
    }
  }

  protected void OnGoalColorPathDone(Food food)
  {
    // Each lap takes a fresh random slot's path and chains this method again, so goal-colour food
    // never leaves by itself.
    SetNextSpawnPositionIndex(true);
    food.FollowPath(m_Paths[m_NextSpawnTransformIndex], () => { OnGoalColorPathDone(food); });
  }
}
