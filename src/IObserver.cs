/// <summary>
/// Receives the notifications of the subjects it is registered on.
/// </summary>
public interface IObserver
{
    void OnNotify(ISubject subject, object args);
}
