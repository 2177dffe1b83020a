/*
 * Prepares the globe on entry. It snaps straight to the next animal's billboard, or to the first
 * animal's when the next is locked, sets the camera to the zoomed-out level, and marks itself done
 * within the same call before heading to idle. On leaving, an unlocked next animal is made
 * playable and its circle is drawn immediately.
 */
using TelraTia.Debug;

using UnityEngine;

/// <summary>  
/// Overrides GlobeAnimalsState class
/// Determines Initial State for Minigame - 'Animals'
/// </summary>  
public class GlobeAnimalsInitialState : GlobeAnimalsState
{
    #region GlobeAnimalsState

    public override void OnBegin()
    {
        base.OnBegin();
        
        SnapToNextAnimal();

        GlobeCameraManager.Instance.ChangeCameraZoomLevel(GlobeCameraManager.eZoomLevel.ZOOMED_OUT, true, GameEnums.eAnimal.NONE);

        // Done is set inside OnBegin, so the state waits on no animation.
        m_IsDone = true;
    }

    public override void OnEnd()
    {
        base.OnEnd();
        
        // Runs in OnEnd, after the snap and zoom requested in OnBegin.
        DrawCircle();
    }

    public override string GetNextStateId()
    {
        return eGlobeAnimalsStateId.IDLE_STATE;
    }

    #endregion

    #region Private Helpers

    private void SnapToNextAnimal()
    {
        if (null != m_GlobeAnimalsContext.Globe)
        {
            GlobeBillboard nextBillboard;
            if (m_GlobeAnimalsContext.IsNextAnimalLocked)
            {
                // go to first animal
                nextBillboard = m_GlobeAnimalsContext.Globe.GetBillboard(m_GlobeAnimalsContext.FirstAnimal);
            }
            else
            {
                // go to next animal
                nextBillboard = m_GlobeAnimalsContext.Globe.GetBillboard(m_GlobeAnimalsContext.NextAnimal);
            }

            if(null != nextBillboard)
            {
                m_GlobeAnimalsContext.Globe.SnapToBillboard(nextBillboard);
            }
        }

    }

    private void DrawCircle()
    {
        if (!m_GlobeAnimalsContext.IsNextAnimalLocked)
        {
            // If the animal is unlocked, allow it to be tapped (and draw the circle).
            m_GlobeAnimalsContext.IsNextAnimalPlayable = true;
            m_GlobeAnimalsContext.DrawCircleStart(m_GlobeAnimalsContext.NextAnimalSprite.transform.position, null, true);
        }
    }

    #endregion
}
