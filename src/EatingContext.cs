/*
 * Shared data for the eating states: the animal, the targeted Food (null on a missed tap), the
 * food generator and tongue positions captured by Init. Init must run before any state reads
 * Animal or those positions.
 */
using UnityEngine;

public class EatingContext : Context
{
  public const float LINE_RENDERER_Z = -7.1f;

  [SerializeField] protected FoodGenerator m_FoodGenerator = null;

  public virtual void Init(FeedingAnimal animal)
  {
    Animal = animal;
    InitialTonguePosition = Animal.TongueBaseAnchor.position;
    MissedTapTongueDestination = Animal.MissedTapPosition;
  }

  public Vector3 InitialTonguePosition
  {
    get;
    set;
  }

  public FeedingAnimal Animal
  {
    get;
    protected set;
  }

  public Food Food
  {
    get;
    set;
  }

  public FoodGenerator FoodGenerator
  {
    get { return m_FoodGenerator; }
  }

  public bool IsHandlingTouches
  {
    // Forwards to the global TouchManager, so it switches all touch handling, not just this
    // context's.
    get { return TouchManager.Instance.IsHandlingTouches; }
    set { TouchManager.Instance.IsHandlingTouches = value; }
  }

  public bool IsEating
  {
    get;
    set;
  }

  public Vector3 MissedTapTongueDestination
  {
    get;
    set;
  }
}
