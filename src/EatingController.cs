/*
 * Runs the tap-to-eat flow. It observes the FoodGenerator, every active Food and a miss-tap
 * button. A tap stores the food, or null for a miss, in the EatingContext and sets the pre-extend
 * state, then sends FOOD_TAPPED to observers. Init must run first: it enables the miss zone,
 * parents and places the animal, sets the tongue line's endpoints and creates the inactivity timer
 * that Update ticks. Goal-colored food also shows a copy in a thought bubble, advances the tray
 * icon and sends GOAL_FOOD_ADDED.
 */
using System.Collections.Generic;
using UnityEngine;

public class EatingController : SubjectObserver
{
  public const string FOOD_TAPPED = "FoodTapped";
  public const string GOAL_FOOD_ADDED = "GoalFoodAdded";

  [SerializeField]
  protected EatingContext m_EatingContext;
  [SerializeField]
  protected FoodGenerator m_FoodGenerator;
  [SerializeField]
  protected FeedingAnimal m_Animal;
  [SerializeField]
  protected MoveToTargetHint m_InactivityHint;
  [SerializeField]
  protected UIButton m_TappableMissZone;

  [SerializeField]
  protected float m_InactivityInterval = 5.0f;

  protected FeedingTray m_FeedingTray;
  private Timer m_InactivityTimer;

  private List<Food> m_ActiveFoodItems = new List<Food>();

  public EatingContext EatingContext { get { return m_EatingContext; } }
  public FeedingAnimal Animal { get { return m_Animal; } }
  public UIButton TappableMissZone { get { return m_TappableMissZone; } }

  #region Unity Events
  void Update()
  {
    UpdateInactivityTimer();
  }
  #endregion

  public override void OnNotify(ISubject subject, object args)
  {
    base.OnNotify(subject, args);

    // Checks run in order Food, generator, then miss zone, and only the first matching branch
    // handles the notification.
    if (subject is Food)
    {
      if ((subject as Food).IsDown(subject, args))
      {
        OnFoodTapped(subject as Food);
      }
    }
    else if (subject is FoodGenerator)
    {
      // The generator passes the newly created Food as args.
      AddFood(args as Food);
    }
    else if(m_TappableMissZone.IsFired(subject,args))
    {
      OnMissTapped();
    }
  }

  public void Init(FeedingAnimal animal, Transform animalAnchor, FeedingTray tray)
  {
    m_TappableMissZone.SetEnabled(true);
    m_TappableMissZone.RegisterObserver(this);

    m_Animal = animal;
    m_Animal.transform.parent = transform;
    m_Animal.transform.position = animalAnchor.position;
    m_Animal.transform.localRotation = animalAnchor.localRotation;
    m_FeedingTray = tray;

    InitTongueRendererPositions();
    InitializeInactivityTimer();
  }

  public void AddFood(Food food)
  {
    food.RegisterObserver(this);
    m_ActiveFoodItems.Add(food);

    if(m_FoodGenerator.IsGoalColor(food))
    {
      ShowThoughtBubble(food);
      m_FeedingTray.ShowNextIcon();
      NotifyObservers(GOAL_FOOD_ADDED);
    }
  }

  /// <summary>
  /// Init must have run first, because the timer is created there.
  /// </summary>
  public void StartInactivityTimer()
  {
    m_InactivityTimer.Start();
  }

  protected void OnFoodTapped(Food food)
  {
    m_InactivityHint.StopHint();
    m_InactivityHint.FadeOut();

    food.StopMovement();

    m_EatingContext.Food = food;
    m_EatingContext.SetCurrentState(eEatingStateId.PREEXTEND_STATE.Value);

    // The food is unregistered and later removed from the active list, so it cannot be tapped
    // again or chosen by the inactivity hint.
    food.UnregisterObserver(this);
    NotifyObservers(FOOD_TAPPED);

    m_ActiveFoodItems.Remove(food);
  }

  protected void OnMissTapped()
  {
    m_InactivityHint.StopHint();
    m_InactivityHint.FadeOut();

    // A null food tells the eating states that the tap missed.
    m_EatingContext.Food = null;
    m_EatingContext.SetCurrentState(eEatingStateId.PREEXTEND_STATE.Value);

    NotifyObservers(FOOD_TAPPED);
  }

  protected void InitTongueRendererPositions()
  {
    Vector3 pos = m_Animal.TongueBaseAnchor.position;
    // Both line endpoints are forced to LINE_RENDERER_Z, so the tongue draws at one depth whatever
    // the anchors' z.
    pos.z = EatingContext.LINE_RENDERER_Z;

    m_Animal.TongueLineRenderer.SetPosition(0, pos);

    pos = m_Animal.LineRendererTipTransform.position;
    pos.z = EatingContext.LINE_RENDERER_Z;

    m_Animal.TongueLineRenderer.SetPosition(1, pos);
  }

  private void InitializeInactivityTimer()
  {
    m_InactivityTimer = new Timer(m_InactivityInterval);
    m_InactivityTimer.m_OnDone = ShowInactivityHint;
  }

  private void UpdateInactivityTimer()
  {
    if (m_InactivityTimer != null)
    {
      m_InactivityTimer.Update();
    }
  }

  private void ShowInactivityHint()
  {
    // With no food active there is nothing to hint at this time.
    if (m_ActiveFoodItems.Count > 0)
    {
      // Random.Range with ints excludes the upper bound, so any active food can be picked.
      Food target = m_ActiveFoodItems[Random.Range(0, m_ActiveFoodItems.Count)];

      m_InactivityHint.ShowHint(m_Animal.transform, target.transform);
    }

    // The timer restarts whether or not a hint was shown, so the hint repeats every
    // m_InactivityInterval seconds.
    m_InactivityTimer.Start();
  }

  private void ShowThoughtBubble(Food food)
  {
    // The bubble shows a copy; its tweens are stopped so it stays still, and it is given the
    // original's color ramp.
    Food foodCopy = Instantiate(food);
    iTween.Stop(foodCopy.gameObject);
    foodCopy.gameObject.SetActive(true);
    foodCopy.SetColorRamp(food.CurrentColorRamp);
    m_EatingContext.Animal.ThoughtBubble.Show(foodCopy.gameObject);
  }

}
