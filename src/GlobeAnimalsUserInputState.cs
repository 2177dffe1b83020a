using TelraTia.Debug;
using UnityEngine;

/// <summary>  
/// Overrides GlobeAnimalsState class
/// Determines User Input State for Minigame - 'Animals'
/// </summary>
public class GlobeAnimalsUserInputState : GlobeAnimalsState
{
    #region GlobeAnimalsState
    
    /// <summary>
    /// Returns to idle once the state machine decides this state is done; the context also switches
    /// to idle on touch release.
    /// </summary>
    public override string GetNextStateId()
    {
        return eGlobeAnimalsStateId.IDLE_STATE;
    }
	
    #endregion
}
