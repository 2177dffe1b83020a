/*
 * Makes an object draggable by touch and reports each stage of the drag to observers as an eState
 * value through NotifyObservers. Awake registers touch handling at m_TouchPriority, and Start
 * records the resting position. While a touch moves, the object follows it at a fixed z and is
 * tested against the target and wrong zones by checking whether each zone's 2D collider overlaps
 * its position. On release it either snaps to the first overlapped target zone's anchor with
 * iTween, or tweens back to the stored initial position. Protected virtual hooks let subclasses
 * change each response.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DraggableItem : Subject, ITouchable
{
  /// <summary>
  /// These values are the args passed to NotifyObservers; BACK_TO_INITAL is sent when the return
  /// tween starts, not when it ends.
  /// </summary>
  public enum eState
  {
    DRAG_START,
    DRAG_MOVED_INSIDE_ZONE,
    DRAG_MOVED_OUTSIDE_ZONE,
    DRAG_ENDED_INSIDE_ZONE,
    DRAG_ENDED_OUTSIDE_ZONE,
    DRAG_ENDED_INSIDE_OTHER_ZONE,
    DRAG_MOVED_INSIDE_OTHER_ZONE,
    SNAPPED_TO_ZONE_ANCHOR,
    BACK_TO_INITAL
  }
  public TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface6;
  public List<DraggableItemZone> m_TargetZones = new List<DraggableItemZone>();
  public List<DraggableItemZone> m_IncorrectTargetZone = new List<DraggableItemZone>();
  public bool m_AllowDragging = true;

  protected TouchableComponent m_TouchableComponent;
  protected Vector3 m_InitialPosition;
  /// <summary>
  /// Used as the z while dragging and as the z of the return tween's target, so a moving item keeps
  /// one depth whatever its resting z is.
  /// </summary>
  protected const float DRAG_Z_DEPTH = -20.0f;
  private const float FALL_ACCELERATION = 2500.0f;
  /// <summary>
  /// Grows each DropItem call while the item is above its initial y and is zeroed on landing.
  /// </summary>
  private float m_FallSpeed;
  protected float m_SnapToAnchorSpeed = 400;
  protected float m_MoveBackToStartPositionSpeed = 800;
  /// <summary>
  /// Method name that iTween calls on this gameObject when the snap move finishes.
  /// </summary>
  private const string SNAP_TO_ZONE_ANCHOR_COMPLETE_CALLBACK = "OnSnappedToZoneAnchor";

  public Vector3 InitialPosition
  {
    get { return m_InitialPosition; }
    set { m_InitialPosition = value; }
  }

  protected virtual void Awake()
  {
    m_TouchableComponent = new TouchableComponent(this, true);
    m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
    m_TouchableComponent.getTouchHandler().m_swallowsTouches = true;
    m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = true;
  }

  protected virtual void Start()
  {
    // Taken in Start rather than Awake, so a position set by other scripts' Awake is included.
    m_InitialPosition = transform.position;
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();
    // The null check covers Awake never having run, and clearing the field keeps a second
    // OnDestroy from unregistering again.
    if (m_TouchableComponent != null)
    {
      m_TouchableComponent.UnregisterTouchComponent();
      m_TouchableComponent = null;
    }
  }

  public virtual void MoveBackToStartPosition()
  {
    MoveBackToStartPosition(m_MoveBackToStartPositionSpeed);
  }

  public virtual void MoveBackToStartPosition(float speed)
  {
    // Stopping first clears a snap or earlier return tween, so that tween does not compete with
    // this one.
    iTween.Stop(gameObject);

    Hashtable ht = new Hashtable();
    // The target keeps the drag depth; the original z comes back only in OnBackToInitialPosition
    // when the tween completes.
    ht.Add("position", new Vector3(m_InitialPosition.x, m_InitialPosition.y, DRAG_Z_DEPTH));
    ht.Add("easetype", iTween.EaseType.easeOutQuad);
    ht.Add("speed", speed);
    // Zone checks run on every tween frame, so observers keep getting DRAG_MOVED_INSIDE or OUTSIDE
    // events while the item travels back.
    ht.Add("onupdate", "OnMovingBackToInitialPosition");
    ht.Add("onupdatetarget", gameObject);
    ht.Add("oncomplete", "OnBackToInitialPosition");
    ht.Add("oncompletetarget", gameObject);

    iTween.MoveTo(gameObject, ht);
    NotifyObservers(eState.BACK_TO_INITAL);
  }

  public virtual void ResetInitialPosition()
  {
    m_InitialPosition = transform.position;
  }

  /// <summary>
  /// Returns the first zone in list order whose collider contains the current position, or null
  /// when the list is null or empty or no zone overlaps.
  /// </summary>
  public DraggableItemZone GetInsideZoneCollider()
  {
    if(m_TargetZones != null &&
       m_TargetZones.Count > 0 )
    {
      foreach( DraggableItemZone zone in m_TargetZones )
      {
        if (zone.Collider.OverlapPoint(transform.position))
        {
          return zone;
        }
      }
    }

    return null;
  }

  protected virtual void OnItemDragInsideZone(DraggableItemZone zone)
  {
    NotifyObservers(eState.DRAG_MOVED_INSIDE_ZONE);
  }

  protected virtual void OnItemDragOutsideZone()
  {
    NotifyObservers(eState.DRAG_MOVED_OUTSIDE_ZONE);
  }

  /// <summary>
  /// The snap tween starts before observers hear DRAG_ENDED_INSIDE_ZONE; SNAPPED_TO_ZONE_ANCHOR
  /// arrives later from the tween callback.
  /// </summary>
  protected virtual void OnItemDropInsideZone(DraggableItemZone zone)
  {
    SnapToZoneAnchor(zone);
    NotifyObservers(eState.DRAG_ENDED_INSIDE_ZONE);
  }

  protected virtual void OnItemDropOutsideZone()
  {
    // Observers get DRAG_ENDED_OUTSIDE_ZONE first, then BACK_TO_INITAL from
    // MoveBackToStartPosition.
    NotifyObservers(eState.DRAG_ENDED_OUTSIDE_ZONE);
    MoveBackToStartPosition();
  }

  protected virtual void OnMovingBackToInitialPosition()
  {
    CheckIfInsideZone();
  }

  protected virtual void OnBackToInitialPosition()
  {
    // Sets the exact stored position, including its original z, after the tween has ended at drag
    // depth.
    transform.position = m_InitialPosition;
  }

  /// <summary>
  /// With a null or empty m_TargetZones nothing is reported, not even an outside-zone event.
  /// </summary>
  public void CheckIfInsideZone()
  {
    if( m_TargetZones != null &&
       m_TargetZones.Count > 0)
    {
      foreach( DraggableItemZone zone in m_TargetZones )
      {
        if(zone.Collider.OverlapPoint( transform.position ))
        {
          OnItemDragInsideZone(zone);
          return;
        }
      }

      OnItemDragOutsideZone();
    }
  }

  /// <summary>
  /// Only answers the question; observers are told nothing here.
  /// </summary>
  protected bool CheckIfInsideWrongZone()
  {
    if (m_IncorrectTargetZone != null &&
       m_IncorrectTargetZone.Count > 0)
    {
      foreach (DraggableItemZone zone in m_IncorrectTargetZone)
      {
        if (zone.Collider.OverlapPoint(transform.position))
        {
          return true;
        }
      }
    }

    return false;
  }

  protected virtual void OnItemDragInsideWrongZone()
  {
    NotifyObservers(eState.DRAG_MOVED_INSIDE_OTHER_ZONE);
  }

  protected virtual void OnItemDropInsideWrongZone()
  {
    NotifyObservers(eState.DRAG_ENDED_INSIDE_OTHER_ZONE);
    MoveBackToStartPosition();
  }

  /// <summary>
  /// At or below the initial y the item is clamped to that y, the landing point becomes the new
  /// initial position, and speed resets. Above it, speed grows by 2500 times deltaTime and y drops
  /// by deltaTime times speed. For example, with deltaTime 0.02 the first step gives speed 50 and a
  /// drop of 1 unit, and the next gives speed 100 and a drop of 2.
  /// </summary>
  protected virtual void DropItem()
  {
    if (transform.position.y <= m_InitialPosition.y)
    {
      if (transform.position.y <= m_InitialPosition.y)
      {
        transform.position = new Vector3(transform.position.x, m_InitialPosition.y, transform.position.z);
      }
      // After this, MoveBackToStartPosition returns the item to the spot where it landed.
      m_InitialPosition = transform.position;
      m_FallSpeed = 0;
    }
    else
    {
      m_FallSpeed += FALL_ACCELERATION * Time.deltaTime;
      transform.position = new Vector3(
          transform.position.x,
          transform.position.y - (Time.deltaTime * m_FallSpeed),
          transform.position.z);
    }
  }

  /// <summary>
  /// The rotation and move tweens run together at the same speed, and only the move carries the
  /// completion callback. With a null zone or anchor nothing moves and SNAPPED_TO_ZONE_ANCHOR is
  /// never sent.
  /// </summary>
  protected virtual void SnapToZoneAnchor(DraggableItemZone zone)
  {
    if (zone != null && zone.Anchor != null)
    {
      Hashtable ht_rot = new Hashtable();
      ht_rot.Add("rotation", zone.Anchor.eulerAngles);
      ht_rot.Add("easetype", iTween.EaseType.linear);
      ht_rot.Add("speed", m_SnapToAnchorSpeed);

      iTween.RotateTo(gameObject, ht_rot);

      Hashtable ht = new Hashtable();
      ht.Add("position", zone.Anchor.position);
      ht.Add("easetype", iTween.EaseType.linear);
      ht.Add("speed", m_SnapToAnchorSpeed);
      ht.Add("oncomplete", SNAP_TO_ZONE_ANCHOR_COMPLETE_CALLBACK);
      ht.Add("oncompletetarget", gameObject);

      iTween.MoveTo(gameObject, ht);
    }

  }

  protected virtual void OnSnappedToZoneAnchor()
  {
    NotifyObservers(eState.SNAPPED_TO_ZONE_ANCHOR);
  }


  /* TouchableComponent Interface Implementation */
  public virtual bool OnTouchBegan(TouchEvent evt)
  {
    // Returns true only when dragging is allowed. Stopping tweens lets the item be grabbed
    // mid-snap or mid-return.
    if (m_AllowDragging)
    {
      iTween.Stop(gameObject);
      NotifyObservers(eState.DRAG_START);
      return true;
    }

    return false;
  }

  public virtual void OnTouchMoved(TouchEvent evt)
  {
    if (m_AllowDragging)
    {
      // Converts the touch's screen point to world space; only x and y are kept, and z is replaced
      // by DRAG_Z_DEPTH.
      Vector3 newPos = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0));
      transform.position = new Vector3(newPos.x, newPos.y, DRAG_Z_DEPTH);

      // The target-zone report comes first, so one move can produce both a target-zone event and a
      // wrong-zone event when zones overlap.
      CheckIfInsideZone();

      if (CheckIfInsideWrongZone())
      {
        OnItemDragInsideWrongZone();
      }
    }
  }

  public virtual void OnTouchEnded(TouchEvent evt)
  {
    if (m_AllowDragging)
    {
      // Target zones take precedence: a point inside both a target zone and a wrong zone counts as
      // a correct drop.
      if (m_TargetZones != null &&
       m_TargetZones.Count > 0)
      {
        foreach (DraggableItemZone zone in m_TargetZones)
        {
          if (zone.Collider.OverlapPoint(transform.position))
          {
            OnItemDropInsideZone(zone);
            return;
          }
        }
      }
      // Any drop outside the target zones sends the item back to its start, through either the
      // wrong-zone path or the outside path.
      if (CheckIfInsideWrongZone())
      {
        OnItemDropInsideWrongZone();
      }
      else
      {
        OnItemDropOutsideZone();
      }
    }
  }
}
