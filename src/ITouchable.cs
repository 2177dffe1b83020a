/// <summary>
/// Receives the touches the TouchManager hands to its TouchHandler. Returning false from
/// OnTouchBegan declines the touch, which then goes on to the handlers further down.
/// </summary>
public interface ITouchable
{
    bool OnTouchBegan(TouchEvent evt);
    void OnTouchMoved(TouchEvent evt);
    void OnTouchEnded(TouchEvent evt);
}
