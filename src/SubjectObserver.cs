/// <summary>
/// A subject that is also an observer, e.g. a controller relaying what it hears to its own
/// observers.
/// </summary>
public class SubjectObserver : Subject, IObserver
{
    public virtual void OnNotify(ISubject subject, object args)
    {
    }
}
