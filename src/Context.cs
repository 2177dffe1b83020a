using UnityEngine;

/// <summary>
/// A state machine over the State components below it. Each frame it runs the current state's
/// UpdateState (and LateUpdateState in LateUpdate); once the state is done and names a next id,
/// it switches: OnEnd on the old state, OnBegin on the new one.
/// </summary>
public class Context : SubjectObserver
{
    /// <summary>
    /// The state entered first, if any; otherwise the machine waits for SetCurrentState.
    /// </summary>
    [SerializeField] protected string m_InitialStateId = null;

    private State m_CurrentState = null;
    private string m_PendingStateId = null;

    protected virtual void Start()
    {
        if (!string.IsNullOrEmpty(m_InitialStateId))
        {
            SetCurrentState(m_InitialStateId);
        }
    }

    /// <summary>
    /// Switches at once (the same state is ended and begun again). A state whose Start has not
    /// run yet is entered on the first update after it has. An id with no state (e.g. the eating
    /// machine's FINISHED_STATE) ends the current state and leaves the machine idle.
    /// </summary>
    public virtual void SetCurrentState(string stateId)
    {
        State next = FindState(stateId);
        if (next == null)
        {
            if (m_CurrentState != null)
            {
                m_CurrentState.OnEnd();
            }
            m_CurrentState = null;
            return;
        }

        if (!next.IsStarted)
        {
            m_PendingStateId = stateId;
            return;
        }

        m_PendingStateId = null;
        if (m_CurrentState != null)
        {
            m_CurrentState.OnEnd();
        }
        m_CurrentState = next;
        m_CurrentState.OnBegin();
    }

    protected virtual void Update()
    {
        if (m_PendingStateId != null)
        {
            SetCurrentState(m_PendingStateId);
        }

        if (m_CurrentState == null)
        {
            return;
        }

        m_CurrentState.UpdateState();

        if (m_CurrentState.IsDone)
        {
            string nextStateId = m_CurrentState.GetNextStateId();
            if (!string.IsNullOrEmpty(nextStateId))
            {
                SetCurrentState(nextStateId);
            }
        }
    }

    private void LateUpdate()
    {
        if (m_CurrentState != null)
        {
            m_CurrentState.LateUpdateState();
        }
    }

    private State FindState(string stateId)
    {
        foreach (State state in GetComponentsInChildren<State>(true))
        {
            if (state.StateId == stateId)
            {
                return state;
            }
        }
        return null;
    }
}
