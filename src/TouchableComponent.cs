/// <summary>
/// Connects an ITouchable to the TouchManager through its TouchHandler: registering adds the handler
/// at the given priority, unregistering removes it again.
/// </summary>
public class TouchableComponent
{
    /// <summary>
    /// Touch phases, also sent by touchables as notification args (some observers cast them
    /// through int).
    /// </summary>
    public enum TouchableComponentState : int
    {
        None,
        TouchBegan,
        TouchMoved,
        TouchEnded,
        TouchCancel
    }

    private readonly TouchHandler m_TouchHandler;

    /// <summary>
    /// The handler is made at once, so its flags can be set before or after registration.
    /// </summary>
    public TouchableComponent(ITouchable owner, bool swallowsTouches = false)
    {
        m_TouchHandler = new TouchHandler(owner, swallowsTouches);
    }

    public void RegisterTouchComponent(TouchHandler.Priority priority)
    {
        m_TouchHandler.HandlerPriority = priority;
        TouchManager.Instance.AddHandler(m_TouchHandler);
    }

    public void UnregisterTouchComponent()
    {
        TouchManager.RemoveHandler(m_TouchHandler);
    }

    public TouchHandler getTouchHandler()
    {
        return m_TouchHandler;
    }
}
