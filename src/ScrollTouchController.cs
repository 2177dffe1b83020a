/*
 * Turns drags on this object into world-space offsets from where the drag began and hands each
 * phase to the scroll controller's behaviour, which reads DragPositionOffSet back from this
 * component.
 */
using UnityEngine;

/// <summary>
/// Takes drags on its object's collider and passes them to the ScrollItemController's scroll
/// behaviour. DragPositionOffSet is how far the drag has gone from where it began, in world units.
/// </summary>
public class ScrollTouchController : MonoBehaviour, ITouchable
{
    [SerializeField]
    protected ScrollItemController m_ScrollItemController;
    [SerializeField]
    protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Medium;

    private TouchableComponent m_TouchableComponent;
    private Vector2 m_DragStart;
    private Vector2 m_DragPositionOffSet;

    public Vector2 DragPositionOffSet { get { return m_DragPositionOffSet; } }

    private void Start()
    {
        // Registered as swallowing, so a drag taken here is hidden from lower-priority handlers.
        m_TouchableComponent = new TouchableComponent(this, true);
        m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
    }

    private void OnDestroy()
    {
        // Null when Start never ran, so there is nothing to unregister.
        if (m_TouchableComponent != null)
        {
            m_TouchableComponent.UnregisterTouchComponent();
        }
    }

    public bool OnTouchBegan(TouchEvent evt)
    {
        m_DragStart = ToWorld(evt);
        // Reset before the behaviour is told, so it never sees the previous drag's offset.
        m_DragPositionOffSet = Vector2.zero;
        m_ScrollItemController.ScrollBehaviour.OnScrollTouchBegan(this);
        // Claims every touch that reaches this handler.
        return true;
    }

    public void OnTouchMoved(TouchEvent evt)
    {
        // The total drag since the touch began, not the step since the last move.
        m_DragPositionOffSet = ToWorld(evt) - m_DragStart;
        m_ScrollItemController.ScrollBehaviour.OnScrollTouchMoved(this);
    }

    public void OnTouchEnded(TouchEvent evt)
    {
        m_DragPositionOffSet = ToWorld(evt) - m_DragStart;
        m_ScrollItemController.ScrollBehaviour.OnScrollTouchEnded(this);
    }

    private Vector2 ToWorld(TouchEvent evt)
    {
        return CameraManager.Instance.MainCamera.ScreenToWorldPoint(evt.position);
    }
}
