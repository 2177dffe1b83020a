/// <summary>
/// A handle on a coroutine that can be stopped; the game only declares a field of this type.
/// </summary>
public class StoppableCoroutine
{
}
