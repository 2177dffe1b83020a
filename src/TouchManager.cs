using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads the engine's touches, and the mouse as one more finger, every frame and hands them to the
/// registered touch handlers. A new touch is offered from the highest priority down (nearer hits
/// first within one priority); each handler that accepts it gets its moves and its end, and a
/// swallowing handler hides it from the handlers below.
/// </summary>
public class TouchManager : MonoBehaviour
{
    private const int MOUSE_FINGER_ID = -1;

    private class TrackedTouch
    {
        public readonly List<TouchHandler> m_Owners = new List<TouchHandler>();
        public Vector2 m_Position;
        public float m_LastTime;
    }

    private static TouchManager m_Instance;

    private readonly List<TouchHandler> m_Handlers = new List<TouchHandler>();
    private readonly Dictionary<int, TrackedTouch> m_Touches = new Dictionary<int, TrackedTouch>();
    // The touch being offered right now; CancelAllTouches leaves it alone.
    private TrackedTouch m_OfferedTouch;

    /// <summary>
    /// Created on first use.
    /// </summary>
    public static TouchManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GameObject("TouchManager").AddComponent<TouchManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// While false, new touches are ignored; touches already owned still get their moves and end.
    /// </summary>
    public bool IsHandlingTouches { get; set; } = true;

    internal void AddHandler(TouchHandler handler)
    {
        if (!m_Handlers.Contains(handler))
        {
            m_Handlers.Add(handler);
        }
    }

    /// <summary>
    /// Does nothing once the manager is gone, so objects destroyed after it do not create a new one.
    /// </summary>
    internal static void RemoveHandler(TouchHandler handler)
    {
        if (m_Instance != null)
        {
            m_Instance.m_Handlers.Remove(handler);
            foreach (TrackedTouch touch in m_Instance.m_Touches.Values)
            {
                touch.m_Owners.Remove(handler);
            }
        }
    }

    /// <summary>
    /// Ends every touch but the one being offered: their handlers get no more events, and a
    /// UIButton holding one gets OnButtonCancel.
    /// </summary>
    public void CancelAllTouches()
    {
        foreach (TrackedTouch touch in m_Touches.Values.ToArray())
        {
            if (touch == m_OfferedTouch)
            {
                continue;
            }
            TouchHandler[] owners = touch.m_Owners.ToArray();
            touch.m_Owners.Clear();
            foreach (TouchHandler owner in owners)
            {
                UIButton button = owner.Touchable as UIButton;
                if (button != null)
                {
                    button.OnButtonCancel();
                }
            }
        }
    }

    private void Update()
    {
        foreach (Touch touch in Input.touches)
        {
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    BeginTouch(touch.fingerId, touch.position);
                    break;
                case TouchPhase.Moved:
                    MoveTouch(touch.fingerId, touch.position);
                    break;
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    EndTouch(touch.fingerId, touch.position);
                    break;
            }
        }

        Vector2 mousePosition = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            BeginTouch(MOUSE_FINGER_ID, mousePosition);
        }
        else if (Input.GetMouseButton(0))
        {
            MoveTouch(MOUSE_FINGER_ID, mousePosition);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            EndTouch(MOUSE_FINGER_ID, mousePosition);
        }
    }

    private void BeginTouch(int fingerId, Vector2 position)
    {
        // A finger already down is not begun again.
        if (m_Touches.ContainsKey(fingerId) || !IsHandlingTouches)
        {
            return;
        }

        TrackedTouch touch = new TrackedTouch();
        touch.m_Position = position;
        touch.m_LastTime = Time.time;
        m_Touches[fingerId] = touch;
        TouchEvent evt = new TouchEvent(position, 0f);

        m_OfferedTouch = touch;
        foreach (TouchHandler handler in GetHandlersHit(position))
        {
            // A handler may be removed by an earlier one, and a single-touch handler that already
            // owns a finger is skipped.
            if (!m_Handlers.Contains(handler) || (!handler.m_HandleMultipleTouch && IsOwningTouch(handler)))
            {
                continue;
            }
            if (handler.Touchable.OnTouchBegan(evt))
            {
                touch.m_Owners.Add(handler);
                // Read after OnTouchBegan, which may change it.
                if (handler.m_swallowsTouches)
                {
                    break;
                }
            }
        }
        m_OfferedTouch = null;
    }

    private void MoveTouch(int fingerId, Vector2 position)
    {
        TrackedTouch touch;
        if (m_Touches.TryGetValue(fingerId, out touch) && touch.m_Position != position)
        {
            TouchEvent evt = NextEvent(touch, position);
            foreach (TouchHandler owner in touch.m_Owners.ToArray())
            {
                owner.Touchable.OnTouchMoved(evt);
            }
        }
    }

    private void EndTouch(int fingerId, Vector2 position)
    {
        TrackedTouch touch;
        if (m_Touches.TryGetValue(fingerId, out touch))
        {
            m_Touches.Remove(fingerId);
            TouchEvent evt = NextEvent(touch, position);
            foreach (TouchHandler owner in touch.m_Owners.ToArray())
            {
                owner.Touchable.OnTouchEnded(evt);
            }
        }
    }

    private TouchEvent NextEvent(TrackedTouch touch, Vector2 position)
    {
        TouchEvent evt = new TouchEvent(position, Time.time - touch.m_LastTime);
        touch.m_Position = position;
        touch.m_LastTime = Time.time;
        return evt;
    }

    private bool IsOwningTouch(TouchHandler handler)
    {
        foreach (TrackedTouch touch in m_Touches.Values)
        {
            if (touch.m_Owners.Contains(handler))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The live handlers whose hit test passes, highest priority first, then nearest hit, then
    /// registration order.
    /// </summary>
    private List<TouchHandler> GetHandlersHit(Vector2 position)
    {
        m_Handlers.RemoveAll(handler => !handler.IsAlive);
        List<KeyValuePair<TouchHandler, float>> hits = new List<KeyValuePair<TouchHandler, float>>();
        foreach (TouchHandler handler in m_Handlers)
        {
            float distance;
            if (handler.HitTest(position, out distance))
            {
                hits.Add(new KeyValuePair<TouchHandler, float>(handler, distance));
            }
        }
        return hits.OrderByDescending(hit => hit.Key.HandlerPriority).ThenBy(hit => hit.Value).Select(hit => hit.Key).ToList();
    }
}
