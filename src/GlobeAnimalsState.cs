/*
 * Base for each globe minigame state. Awake copies the id chosen in the inspector into StateId,
 * and Start caches the current context as GlobeAnimalsContext, which is null if the context is
 * another type. While m_DisableTouches is set, touch handling is off from OnBegin until OnEnd.
 */
using TelraTia.Animation;
using TelraTia.Debug;

using UnityEngine;

/// <summary>  
/// Overrides State class
/// Base Minigame - 'Animals' state
/// </summary>  
public class GlobeAnimalsState : State
{
    [TypeSafeEnumAttribute(typeof(eGlobeAnimalsStateId))]
    public string m_GlobeAnimalsStateId;  

    protected GlobeAnimalsContext m_GlobeAnimalsContext;
    [SerializeField] protected bool m_DisableTouches = true;

    #region Monobehaviour Implementation

    protected virtual void Awake()
    {
        StateId = m_GlobeAnimalsStateId;
    }

    protected override void Start()
    {
        base.Start();
       
        m_GlobeAnimalsContext = m_CurrentContext as GlobeAnimalsContext;
    }

    #endregion

    #region State Implementation

    public override void OnBegin()
    {
        base.OnBegin();

        // disable touch    
        if (m_DisableTouches)
        {
            TouchManager.Instance.IsHandlingTouches = false;
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();
        
        // enable touch
        if (m_DisableTouches)
        {
            TouchManager.Instance.IsHandlingTouches = true;
        }
    }

    public override void UpdateState()
    {
        base.UpdateState();
    }

    public override string GetNextStateId()
    {
        // Null by default; subclasses return the id of the state that follows.
        return null;
    }

    #endregion

}
