/*
 * Turns touch drags into globe spin by feeding a GlobeController the finger's world-space
 * velocity. Start registers a TouchableComponent with the configured priority and swallow setting.
 * OnTouchBegan records the starting point and time and claims the touch when active. Each move and
 * the final release measure the change since the previous event and send it as linear velocity.
 * The controller converts that into a damped angular velocity, so a release carries on as a fling.
 */
using UnityEngine;

public class GlobeRotationTouchComponent : BaseTouchable, ITouchable
{
    [SerializeField]
    private GlobeController m_GlobeController;
    [SerializeField]
    private bool m_HandleMutipleTouch = false;
    [SerializeField]
    private TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Medium;
    [SerializeField, Range(0, 2f)]
    private float m_Sensitivity = 1f;
    [SerializeField]
    private bool m_SwallowTouches;

    private TouchableComponent m_TouchableComponent;
    private Vector3 m_LastWorldPosition;
    /// <summary>
    /// Position and time of the previous touch event; each handled event overwrites them, so deltas
    /// are measured per event.
    /// </summary>
    private float m_PreviousTime;

    void Start()
    {
        RegisterTouchComponent();
        // Forces multiple-touch handling on after registration, overriding the
        // m_HandleMutipleTouch value applied there.
        m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = true;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_GlobeController = null;
        UnregisterTouchComponent();
    }

    //--------------------------------------------------------------------------
    //!	\brief	Called when finger touch begins.
    //--------------------------------------------------------------------------
    public bool OnTouchBegan(TouchEvent evt)
    {
        // Recorded even when inactive, so the first move measures from where the finger landed.
        m_PreviousTime = Time.time;
        m_LastWorldPosition = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0));

        if (IsActive())
        {
            // Cancels all other touches in progress before taking this one; returning true claims
            // it.
            TouchManager.Instance.CancelAllTouches();

            // Inform observers that the object was pressed
            NotifyObservers(TouchableComponent.TouchableComponentState.TouchBegan);
            return true;
        }

        return false;
    }

    //--------------------------------------------------------------------------
    //!	\brief	Called when finger touch moves.
    //--------------------------------------------------------------------------
    public void OnTouchMoved(TouchEvent evt)
    {
        UpdateGlobeController(evt);
    }

    //--------------------------------------------------------------------------
    //!	\brief	Called when finger touch ends.
    //--------------------------------------------------------------------------
    public void OnTouchEnded(TouchEvent evt)
    {
        // The release segment is applied too, so the last drag velocity stays on the globe as
        // momentum.
        UpdateGlobeController(evt);

        // Notify end of touch event
        NotifyObservers(TouchableComponent.TouchableComponentState.TouchEnded);
    }

    //--------------------------------------------------------------------------
    //!	\brief	Registers the touch component.
    //--------------------------------------------------------------------------
    private void RegisterTouchComponent()
    {
        m_TouchableComponent = new TouchableComponent(this, m_SwallowTouches);
        m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
        m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = m_HandleMutipleTouch;
    }

    //--------------------------------------------------------------------------
    //!	\brief	Unregisters the touch component.
    //--------------------------------------------------------------------------
    private void UnregisterTouchComponent()
    {
        if (m_TouchableComponent != null)
        {
            m_TouchableComponent.UnregisterTouchComponent();
            m_TouchableComponent = null;
        }
    }

    //--------------------------------------------------------------------------
    //!	\brief	Updates the globe controller.
    //--------------------------------------------------------------------------
    private void UpdateGlobeController(TouchEvent evt)
    {
        Vector3 worldPosition = CameraManager.Instance.MainCamera.ScreenToWorldPoint(
                                new Vector3(evt.position.x, evt.position.y, 0)
                                );
        // Two events in one frame share Time.time; the zero check below skips them, which avoids
        // dividing by zero.
        float deltaTime = Time.time - m_PreviousTime;
        // The Vector3 difference converts to Vector2 by dropping Z.
        Vector2 deltaPosition = worldPosition - m_LastWorldPosition;

        // Check for delta changes before calling RotateBy!
        if (m_GlobeController != null && deltaPosition != Vector2.zero && deltaTime != 0f)
        {
            // Units per second, scaled by sensitivity: a 2-unit move in 0.1 s at sensitivity 1
            // gives 20.
            Vector2 linearVelocity = (deltaPosition / deltaTime) * m_Sensitivity;
            m_GlobeController.SetLinearVelocity(linearVelocity);
        }

        // Updated even when the event was skipped, so the next delta starts from here.
        m_LastWorldPosition = worldPosition;
        m_PreviousTime = Time.time;
    }
}
