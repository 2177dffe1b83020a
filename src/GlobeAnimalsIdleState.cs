/*
 * In idle, the globe turns by itself toward the animal to play next. Each begin plays that
 * animal's hint and restarts an inactivity timer that advances only while the globe is still; when
 * the timer expires, the globe rotates to the billboard at 1.5 times its auto speed. The first
 * arrival plays a voiceover naming the next animal, or a tap-again reminder when all are
 * completed, and restarts the timer after it; later arrivals just restart it. After the final
 * payoff a replay voiceover plays once, followed after m_ResetVODelay by a reset voiceover.
 */
using TelraTia.Debug;
using UnityEngine;

/// <summary>  
/// Overrides GlobeAnimalsState class
/// Determines Idle State for Minigame - 'Animals'
/// Rotates to next Animal in global after inactivity
/// </summary>
public class GlobeAnimalsIdleState : GlobeAnimalsState
{
    private const float ROTATE_TO_BILLBOARD_SPEED_MULTIPLIER = 1.5f;

	[SerializeField] private float m_InactivityInterval = 5.0f;
	[SerializeField] private float m_ResetVODelay = 10.0f;

	private Timer m_InactivityTimer;
	private Timer m_ResetVOTimer;

	private bool m_HasPlayedReplayVO;
    private bool m_IsVOPlayed;

    #region Monobehaviour Implementation
    private void Update()
    {
        // Driven from the MonoBehaviour Update rather than UpdateState.
        if (null != m_ResetVOTimer)
        {
            m_ResetVOTimer.Update();
        }
    }
    #endregion

    #region GlobeAnimalsState
    public override void OnBegin()
    {
        base.OnBegin();

		// m_HasPlayedReplayVO is never cleared here, so the replay voiceover plays at most once
		// per instance.
		if(m_GlobeAnimalsContext.IsPostFinalPayoff && !m_HasPlayedReplayVO)
		{
			m_HasPlayedReplayVO = true;
			VOController.Instance.PlayVO(VOData.EVMEVANCC_REPLAY, OnReplayVOComplete, true);
		}
		
        m_GlobeAnimalsContext.Globe.GetBillboard(GetNextAnimal()).PlayHint(true);

        InitializeInactivityTimer();
    }

    public override void UpdateState()
    {
        base.UpdateState();

        // Requiring zero speed means time spent spinning the globe does not count toward
        // inactivity.
        if (null != m_InactivityTimer && m_GlobeAnimalsContext.Globe.CurrentSpeed == Vector2.zero)
        {
            m_InactivityTimer.Update();
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();
		
		if (null != m_InactivityTimer)
        {
            m_InactivityTimer.Stop();
        }
    }

    public override string GetNextStateId()
    {
        // Returns null, so idle is left only through an explicit SetCurrentState, such as the
        // context's touch handling.
        return null; // explicitly return null
    }
    #endregion

    #region Inactivity

    private void InitializeInactivityTimer()
    {
        if (null == m_InactivityTimer)
        {
            // Built on first use with the interval read at that moment; later begins only restart
            // it.
            m_InactivityTimer = new Timer(m_InactivityInterval);
            m_InactivityTimer.m_OnDone = OnInactivityTimerDone;
        }

        m_InactivityTimer.Start();
    }

    private void OnInactivityTimerDone()
    {
        RotateToNextAnimal();
    }

    #endregion
    #region Events

    private void OnRotatedToNextAnimal(GlobeBillboard billboard)
    {
        // m_IsVOPlayed stays true once set, so the next-animal voiceover plays only after the
        // first successful rotation.
        if(null != billboard && !m_IsVOPlayed)
        { 
            GameEnums.eAnimal animal = GetNextAnimal();
            VOController.sVOInfo vo = VOData.NEXT_ANIMALS[animal];

            if(AnimalData.AllAnimalsCompleted)
            {
                vo = VOData.EVMEVANCC_TAPAGAINREMINDER;
            }

            VOController.Instance.PlayVO(vo, OnVoiceoverComplete, true);
        }
        else
        {
            // Restarting the timer makes the automatic rotation repeat after another idle
            // interval.
            m_InactivityTimer.Start();
        }
    }

    #endregion
    #region Private Helpers

    private void RotateToNextAnimal()
    {
        GameEnums.eAnimal nextAnimal = GetNextAnimal();
        GlobeBillboard nextBillboard = m_GlobeAnimalsContext.Globe.GetBillboard(nextAnimal);
        if (null != nextBillboard)
        {
            float rotationSpeed = m_GlobeAnimalsContext.Globe.AutoRotationSpeed * ROTATE_TO_BILLBOARD_SPEED_MULTIPLIER;
            m_GlobeAnimalsContext.Globe.RotateToBillboard(nextBillboard, rotationSpeed, OnRotatedToNextAnimal);
        }
    }

    private GameEnums.eAnimal GetNextAnimal()
    {
        // Falls back to FirstAnimal when there is no next animal or it is locked.
        if (GameEnums.eAnimal.NONE == m_GlobeAnimalsContext.NextAnimal || m_GlobeAnimalsContext.IsNextAnimalLocked)
        {
            // go to first animal
            return m_GlobeAnimalsContext.FirstAnimal;
        }
        else
        {
            // go to next animal
            return m_GlobeAnimalsContext.NextAnimal;
        }
    }

    private void OnVoiceoverComplete()
    {
        m_IsVOPlayed = true;
        m_InactivityTimer.Start();
    }

	private void OnReplayVOComplete()
	{
		// Only the first replay completion creates and starts the delay timer.
		if(null == m_ResetVOTimer)
		{
			m_ResetVOTimer = new Timer(m_ResetVODelay);
			m_ResetVOTimer.IsHandlingPauseManager = true;
			m_ResetVOTimer.m_OnDone = OnReplayVODelayTimerComplete;
			m_ResetVOTimer.Start();
		}
	}
	
	private void OnReplayVODelayTimerComplete()
	{
		// The inactivity timer starts again only after the reset voiceover ends.
		VOController.Instance.PlayVO(VOData.EVMEVANCC_RESET, InitializeInactivityTimer, true);
	}
    #endregion
}
