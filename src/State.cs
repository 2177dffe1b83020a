using UnityEngine;

/// <summary>
/// One state of a Context's machine, on a child object of the context. Subclasses set StateId in
/// Awake from their inspector string; the context is found in Start, so the machine never begins
/// a state before its Start has run.
/// </summary>
public class State : Observer
{
    protected bool m_IsDone = false;
    protected string m_NextStateID = null;
    protected Context m_CurrentContext = null;

    private bool m_IsStarted = false;

    public string StateId { get; protected set; }

    public bool IsDone
    {
        get { return m_IsDone; }
        set { m_IsDone = value; }
    }

    /// <summary>
    /// For the context only: whether Start has run, so OnBegin may be called.
    /// </summary>
    internal bool IsStarted { get { return m_IsStarted; } }

    protected override void Start()
    {
        base.Start();
        m_CurrentContext = GetComponentInParent<Context>();
        m_IsStarted = true;
    }

    /// <summary>
    /// Clears IsDone, since states are entered again.
    /// </summary>
    public virtual void OnBegin()
    {
        m_IsDone = false;
    }

    public virtual void OnEnd()
    {
    }

    public virtual void UpdateState()
    {
    }

    public virtual void LateUpdateState()
    {
    }

    /// <summary>
    /// Asked once the state is done; null or empty keeps the machine in this state.
    /// </summary>
    public virtual string GetNextStateId()
    {
        return m_NextStateID;
    }
}
