using UnityEngine;

/// <summary>
/// A component that observes subjects; subclasses override OnNotify.
/// </summary>
public class Observer : MonoBehaviour, IObserver
{
    protected virtual void Start()
    {
    }

    public virtual void OnNotify(ISubject subject, object args)
    {
    }
}
