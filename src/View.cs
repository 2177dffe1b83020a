using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A screen or popup of the flow. FlowManager creates it, gives it its key and parameters, calls
/// OnViewLoaded once the view's Start has run, then gives it focus. A view loses focus while a
/// popup is open above it and gains it again when that popup closes, with the parameters FROM (the
/// popup's key) and ACTION (the action that closed it).
/// </summary>
public class View : MonoBehaviour, IObserver
{
    public const string PARAMETER_FROM = "FROM";
    public const string PARAMETER_ACTION = "ACTION";

    private string m_Key;
    private Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

    /// <summary>
    /// The view's flow key, e.g. "MAIN_MENU".
    /// </summary>
    public string Key
    {
        get { return m_Key; }
    }

    /// <summary>
    /// Null when the parameter is missing.
    /// </summary>
    public object GetParameter(string key)
    {
        object value;
        m_Parameters.TryGetValue(key, out value);
        return value;
    }

    public void SetParameter(string key, object value)
    {
        m_Parameters[key] = value;
    }

    /// <summary>
    /// For the flow: called right after the view is created.
    /// </summary>
    public void Initialize(string key, Dictionary<string, object> parameters)
    {
        m_Key = key;
        m_Parameters = parameters;
    }

    public virtual void OnViewLoaded(Dictionary<string, object> parameters)
    {
        m_Parameters = parameters;
    }

    /// <summary>
    /// For the flow: gives or takes the focus.
    /// </summary>
    public void SetFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            OnFocusGain();
        }
        else
        {
            OnFocusLost();
        }
    }

    /// <summary>
    /// For the flow: ends the view and destroys its object.
    /// </summary>
    public void Close()
    {
        OnViewClosed();
        Destroy(gameObject);
    }

    /// <summary>
    /// Passes the focus on to the view's components.
    /// </summary>
    protected virtual void OnFocusGain()
    {
        foreach (ViewComponent component in GetComponents<ViewComponent>())
        {
            component.OnFocusGain();
        }
    }

    protected virtual void OnFocusLost()
    {
    }

    protected virtual void OnViewClosed()
    {
    }

    public virtual void OnNotify(ISubject subject, object args)
    {
    }
}
