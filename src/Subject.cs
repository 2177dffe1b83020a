using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A component that observers register on. NotifyObservers calls OnNotify(this, args) on each of
/// them; the args (boxed enums, strings, objects) are passed on unchanged.
/// </summary>
public class Subject : MonoBehaviour, ISubject
{
    private readonly List<IObserver> m_Observers = new List<IObserver>();

    /// <summary>
    /// A null or already registered observer is ignored.
    /// </summary>
    public void RegisterObserver(IObserver observer)
    {
        if (observer != null && !m_Observers.Contains(observer))
        {
            m_Observers.Add(observer);
        }
    }

    public void UnregisterObserver(IObserver observer)
    {
        m_Observers.Remove(observer);
    }

    /// <summary>
    /// Works on a copy of the list, so observers may unregister (or register) while being
    /// notified.
    /// </summary>
    public void NotifyObservers(object args)
    {
        foreach (IObserver observer in m_Observers.ToArray())
        {
            observer.OnNotify(this, args);
        }
    }

    public void NotifyObservers()
    {
        NotifyObservers(null);
    }

    protected virtual void OnDestroy()
    {
        m_Observers.Clear();
    }
}
