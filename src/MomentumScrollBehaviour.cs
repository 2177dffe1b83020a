using UnityEngine;

/// <summary>
/// Scrolls a ScrollItemController with the drag, then lets it coast: on release it keeps the drag's
/// speed and slows to a stop over MOMENTUM_DURATION seconds. UpdateScrollItem runs the coasting
/// each frame.
/// </summary>
public class MomentumScrollBehaviour
{
    private const float MOMENTUM_DURATION = 1.0f;

    protected ScrollItemController m_ScrollItemController;
    /// <summary>
    /// Speed along the axis, in world units per second, never negative.
    /// </summary>
    protected float m_CurrentVelocity;
    protected float m_StartVelocity;
    /// <summary>
    /// +1 scrolls forward (right, or up when vertical), -1 backward.
    /// </summary>
    protected float m_ScrollDirectionModifier = 1.0f;
    protected bool m_IsScrollingMomentum;
    protected bool m_IsScrolling;
    /// <summary>
    /// The drag offset and time when the drag began.
    /// </summary>
    protected Vector2 m_ScrollStartPosition;
    protected float m_ScrollStartTime;

    private float m_LastDragPosition;

    public MomentumScrollBehaviour(ScrollItemController scrollItemController)
    {
        m_ScrollItemController = scrollItemController;
    }

    public virtual void OnScrollTouchBegan(ScrollTouchController scrollTouchCtrl)
    {
        m_ScrollStartPosition = scrollTouchCtrl.DragPositionOffSet;
        m_ScrollStartTime = Time.time;
        m_LastDragPosition = AlongAxis(scrollTouchCtrl.DragPositionOffSet);
        m_CurrentVelocity = 0.0f;
        m_IsScrollingMomentum = false;
        m_IsScrolling = true;
    }

    /// <summary>
    /// Moves the items with the drag and takes the speed of this move.
    /// </summary>
    public virtual void OnScrollTouchMoved(ScrollTouchController scrollTouchCtrl)
    {
        float position = AlongAxis(scrollTouchCtrl.DragPositionOffSet);
        float distance = position - m_LastDragPosition;
        m_LastDragPosition = position;
        m_ScrollItemController.ScrollBy(distance);
        if (distance != 0.0f)
        {
            m_ScrollDirectionModifier = Mathf.Sign(distance);
        }
        if (Time.deltaTime > 0.0f)
        {
            m_CurrentVelocity = Mathf.Abs(distance) / Time.deltaTime;
        }
    }

    public virtual void OnScrollTouchEnded(ScrollTouchController scrollTouchCtrl)
    {
        m_StartVelocity = m_CurrentVelocity;
        m_IsScrollingMomentum = m_CurrentVelocity > 0.0f;
        m_IsScrolling = m_IsScrollingMomentum;
    }

    /// <summary>
    /// Does nothing unless scrolling; while coasting, moves the items and slows down.
    /// </summary>
    public virtual void UpdateScrollItem()
    {
        if (!m_IsScrolling || !m_IsScrollingMomentum)
        {
            return;
        }
        m_ScrollItemController.ScrollBy(m_CurrentVelocity * m_ScrollDirectionModifier * Time.deltaTime);
        m_CurrentVelocity = Mathf.Max(0.0f, m_CurrentVelocity - m_StartVelocity * Time.deltaTime / MOMENTUM_DURATION);
        if (m_CurrentVelocity <= 0.0f)
        {
            m_IsScrollingMomentum = false;
            m_IsScrolling = false;
        }
    }

    private float AlongAxis(Vector2 position)
    {
        return m_ScrollItemController.IsVertical ? position.y : position.x;
    }
}
