/*
 * Base for all eating states: copies the inspector-set ids into State, takes the EatingContext in
 * Start, and turns touch handling off while a state runs and back on when it ends.
 */
using UnityEngine;

public class EatingState : State
{
  [TypeSafeEnum(typeof(eEatingStateId))]
  public string m_EatingStateId;
  [TypeSafeEnum(typeof(eEatingStateId))]
  public string m_NextState;

  protected EatingContext m_EatingContext = null;

  protected virtual void Awake()
  {
    StateId = m_EatingStateId;
    m_NextStateID = m_NextState;
  }

  protected override void Start()
  {
    base.Start();
    // The as-cast leaves m_EatingContext null if the current context is not an EatingContext.
    m_EatingContext = m_CurrentContext as EatingContext;
  }

  public override void OnBegin()
  {
    m_EatingContext.IsHandlingTouches = false;
    base.OnBegin();
  }

  public override void OnEnd()
  {
    base.OnEnd();
    m_EatingContext.IsHandlingTouches = true;
  }
}
