using UnityEngine;

/// <summary>  
/// Overrides GlobeAnimalsState class
/// Determines FinalPayoff State for Minigame - 'Animals'
/// Once every animal is completed: the world map fades out, the globe turns a full circle and the
/// payoff reset popup asks whether to start again.
/// </summary>
public class GlobeAnimalsFinalPayoffState : GlobeAnimalsState
{
    [SerializeField] private float m_FullRotationTime = 5.0f;

    public override void OnBegin()
    {
        base.OnBegin();

        // Saved at once, so the final payoff is shown only once; the idle state then plays the
        // replay line.
        m_GlobeAnimalsContext.SeenFinalPayoff = true;
        m_GlobeAnimalsContext.IsPostFinalPayoff = true;

        m_GlobeAnimalsContext.Canvas.SetAlpha(0.0f);
        m_GlobeAnimalsContext.Globe.DoFullRotation(m_FullRotationTime, OnFullRotationEnded);
    }

    public override string GetNextStateId()
    {
        return eGlobeAnimalsStateId.IDLE_STATE;
    }

    private void OnFullRotationEnded()
    {
        GenericFunctions.ShowResetPopup(false);
        m_IsDone = true;
    }
}
