using System;
using UnityEngine;

/// <summary>
/// Base of the idle hints. StartHint keeps its onDone until the hint is stopped; StopHint then
/// runs that one and its own onDone.
/// </summary>
public class Hint : MonoBehaviour
{
    private Action m_OnDone;

    public virtual void StartHint(Action onDone = null)
    {
        m_OnDone = onDone;
    }

    public virtual void StopHint(Action onDone = null)
    {
        Action startOnDone = m_OnDone;
        m_OnDone = null;
        if (startOnDone != null)
        {
            startOnDone();
        }
        if (onDone != null)
        {
            onDone();
        }
    }
}
