using UnityEngine;

/// <summary>
/// One finger's touch as handed to the touch handlers: a new event is made for each phase.
/// </summary>
public class TouchEvent
{
    /// <summary>
    /// Screen position in pixels, from the bottom left.
    /// </summary>
    public Vector2 position;

    /// <summary>
    /// Seconds since the previous event of the same touch; 0 when it begins.
    /// </summary>
    public float deltaTime;

    public TouchEvent(Vector2 position, float deltaTime)
    {
        this.position = position;
        this.deltaTime = deltaTime;
    }
}
