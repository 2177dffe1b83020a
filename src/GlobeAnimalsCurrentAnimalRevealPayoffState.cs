/*
 * Runs the reveal when an animal is finished. A one-second, pause-aware timer starts
 * PlayRewardAnimation, which marks the current marker completed, plays its particles and sounds,
 * and pulses its hint. When the particles finish, music and voiceover start and the camera zooms
 * out. AttemptToDrawPath waits until both the voiceover and the zoom report done, then draws the
 * animal's path if it has not been drawn yet and calls FinishState, which records the path, runs
 * the marketing popups and ends the state. GetNextStateId chooses the final payoff, the rotation
 * to the next animal, or idle.
 */
using TelraTia.Debug;
using UnityEngine;

/// <summary>  
/// Overrides GlobeAnimalsState class
/// Determines CurrentAnimalRevealPayoff State for Minigame - 'Animals'
/// Displays payoff dialog
/// </summary>
public class GlobeAnimalsCurrentAnimalRevealPayoffState : GlobeAnimalsState
{
    /// <summary>
    /// Created once per instance; OnBegin reassigns its callback and restarts it each time the
    /// state begins.
    /// </summary>
    private Timer m_PreAnimationTimer = new Timer(1.0f);

    private const string AUDIO_PAYOFF_PATH = "JINGLE_NewColoredAnimal";
    private const string AUDIO_PAYOFF_SFX = "EVMEVANCC_MM_ColoredAnimal";

    [SerializeField] private AudioClip m_ExplosionSoundEffect;

    bool m_IsVoiceoverDone = false;
    bool m_IsZoomOutDone = false;

    public override void OnBegin()
    {
        base.OnBegin();

 		// Cleared on each begin so that a previous reveal's completion flags cannot let
 		// AttemptToDrawPath run early.
 		m_IsVoiceoverDone = false;
        m_IsZoomOutDone = false;

        m_PreAnimationTimer.m_OnDone = PlayRewardAnimation;
		m_PreAnimationTimer.IsHandlingPauseManager = true;
        m_PreAnimationTimer.Start();
    }

    public override void OnEnd()
    {
        base.OnEnd();

        // Removes the static zoom handler in case the state ends before the zoom finishes.
        GlobeCameraManager.m_OnZoomFinished -= OnZoomOutCompleted;
    }

    public override string GetNextStateId()
    {
        // The final payoff is chosen only once: after SeenFinalPayoff is saved true, a full set of
        // completed animals falls through to the lock check.
        if(AnimalData.AllAnimalsCompleted && !m_GlobeAnimalsContext.SeenFinalPayoff)
        {
            return eGlobeAnimalsStateId.FINAL_PAYOFF_STATE;
        }
        if (!m_GlobeAnimalsContext.IsNextAnimalLocked)
        {
            return eGlobeAnimalsStateId.ROTATE_TO_NEXT_ANIMAL_PAYOFF_STATE;
        }
        return eGlobeAnimalsStateId.IDLE_STATE;
    }

    public override void UpdateState()
    {
        base.UpdateState();

        m_PreAnimationTimer.Update();
    }

    private void OnRewardAnimationComplete()
    {
        if (GetNextStateId() == eGlobeAnimalsStateId.FINAL_PAYOFF_STATE)
        {
            m_GlobeAnimalsContext.Globe.RealignToCenter(1.0f); // Need to resnap prior to final payoff zoom in.
        }
        VOController.Instance.PlayRandomVO(VOData.MINIGAME_COMPLETED_CONGRATULATIONS);

        AudioManager.Instance.PlayMusic("EVMEVANCC_Music_MM_Music", true);
        AudioManager.Instance.SetMusicAsLooping(true);

        m_GlobeAnimalsContext.Globe.RealignToCenter(1.0f);
        // The voiceover starts before ZoomOut subscribes, so a voiceover that finishes at once
        // only sets its flag and returns early in AttemptToDrawPath; the zoom handler then
        // finishes the work.
        PlayVoiceover();
        ZoomOut();
    }

    private void OnZoomOutCompleted()
    {
        GlobeCameraManager.m_OnZoomFinished -= OnZoomOutCompleted;
        m_IsZoomOutDone = true;
        AttemptToDrawPath();
    }

    private void AttemptToDrawPath()
    {
        // Both asynchronous steps must be done, and whichever finishes second carries on.
        if(!m_IsVoiceoverDone || !m_IsZoomOutDone) { return; }

        AnimalMarker currentAnimalMarker = m_GlobeAnimalsContext.CurrentAnimalMarker;
        if (!currentAnimalMarker.Data.DrawPathCompleted)
        {
            GlobeBillboard currentBillboard = m_GlobeAnimalsContext.Globe.GetBillboard(m_GlobeAnimalsContext.CurrentAnimal);
            // FinishState is the path's completion callback, so the state ends only after the
            // drawing.
            m_GlobeAnimalsContext.DrawPathStart(currentBillboard.DrawingPath, FinishState);
        }
        else
        {
            FinishState();
        }

    }

    #region Private Helpers

    private void PlayRewardAnimation()
    {
        if (null != m_GlobeAnimalsContext.Globe)
        {
            GlobeBillboard currentBillboard = m_GlobeAnimalsContext.Globe.GetBillboard(m_GlobeAnimalsContext.CurrentAnimal);
            if (null != currentBillboard)
            {
                AnimalMarker currentAnimalMarker = m_GlobeAnimalsContext.CurrentAnimalMarker;
                currentAnimalMarker.SetCompleted(true);
                currentAnimalMarker.Particles.Play(OnRewardAnimationComplete);
                
                PlayPayoffSFX(currentAnimalMarker);

                currentBillboard.Hint.StartPulsing(true, false);
            }
        }
    }

    private void PlayPayoffSFX(AnimalMarker currentAnimalMarker)
    {
        // Stops the looping drum roll before the payoff jingles.
        AudioManager.Instance.StopLoopingSFX("DrumRoll");
        AudioManager.Instance.PlaySFX(AUDIO_PAYOFF_PATH);
        AudioManager.Instance.PlaySFX(AUDIO_PAYOFF_SFX);

        AnimalData animalData = AnimalDataManager.Instance.GetAnimalData(m_GlobeAnimalsContext.CurrentAnimal);
        // Without a recorded sound the default per-animal clip from GameConstants plays; otherwise
        // the marker's recorded clip plays.
        if (!animalData.IsSoundEffectRecorded)
        {
            AudioManager.Instance.PlaySFX(GameConstants.AnimalAppearsMainMenuSFX[m_GlobeAnimalsContext.CurrentAnimal]);
        }
        else
        {
            AudioManager.Instance.PlaySFX(currentAnimalMarker.Data.SoundEffect);
        }

        AudioManager.Instance.PlaySFX(m_ExplosionSoundEffect);
    }

    private void PlayVoiceover()
    {
        // Example: the first completed animal gets the first hint clip and the second gets the
        // alternate; from the third on no clip plays and the flag is set at once.
        int numberOfAnimalsCompleted = AnimalData.NumberOfAnimalsCompleted();
        if(1 == numberOfAnimalsCompleted)
        {
            VOController.Instance.PlayVO(VOData.EVMEVANCC_HINT_GLOVEREVEALCOLORS, OnVoiceoverCompleted, true);
        }
        else if(2 == numberOfAnimalsCompleted)
        {
            VOController.Instance.PlayVO(VOData.EVMEVANCC_HINT_GLOVEREVEALCOLORS_ALT, OnVoiceoverCompleted, true);
        }
        else
        {
            OnVoiceoverCompleted();
        }
    }

    private void OnVoiceoverCompleted()
    {
        m_IsVoiceoverDone = true;
        AttemptToDrawPath();
    }

    private void FinishState()
	{
        AnimalMarker currentAnimalMarker = m_GlobeAnimalsContext.CurrentAnimalMarker;
        // Marked before the popups so the path is not redrawn on a later reveal of this animal.
        currentAnimalMarker.Data.DrawPathCompleted = true;

        // marketing
		if(!m_GlobeAnimalsContext.ShowChartboostOrStorePopup())
		{
            // Rate this app
            RateThisAppManager.Instance.TriggerPopup();
		}
		
        m_IsDone = true;
	}

    private void ZoomOut()
    {
        GlobeCameraManager.eZoomLevel nextZoomLevel = GlobeCameraManager.eZoomLevel.ZOOMED_OUT;
        // The final payoff uses its own zoom level instead of the plain zoomed-out one.
        if (GetNextStateId() == eGlobeAnimalsStateId.FINAL_PAYOFF_STATE)
        {
            nextZoomLevel = GlobeCameraManager.eZoomLevel.FINAL_PAYOFF;
        }

        // Subscribing before the request lets a zoom that finishes during the call still reach the
        // handler.
        GlobeCameraManager.m_OnZoomFinished += OnZoomOutCompleted;
        GlobeCameraManager.Instance.ChangeCameraZoomLevel(nextZoomLevel, false, GameEnums.eAnimal.NONE);
    }
    #endregion
}
