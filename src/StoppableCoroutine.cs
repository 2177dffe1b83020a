using System.Collections;
using UnityEngine;

/// <summary>
/// A coroutine started on an owner that can be stopped through this handle.
/// </summary>
public class StoppableCoroutine
{
    private readonly MonoBehaviour m_Owner;
    private readonly IEnumerator m_Routine;

    public StoppableCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        m_Owner = owner;
        m_Routine = routine;
        m_Owner.StartCoroutine(m_Routine);
    }

    public void Stop()
    {
        m_Owner.StopCoroutine(m_Routine);
    }
}
