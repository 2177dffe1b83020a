/// <summary>
/// Something observers can watch. Observers receive it as the first argument of OnNotify.
/// </summary>
public interface ISubject
{
    void RegisterObserver(IObserver observer);
    void UnregisterObserver(IObserver observer);
    void NotifyObservers(object args);
}
