using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The globe screen. On load it loads the animal data and initializes its GlobeAnimalsContext (a
/// child, when the view has one); opened with COMPLETED_ANIMAL after a sequence, the globe plays
/// that animal's reveal payoff. It holds the microphone permission component the markers use, and
/// freezes the globe's states while a popup has the focus.
/// </summary>
public class MainMenuView : View
{
    public const string PARAMETER_COMPLETED_ANIMAL = "COMPLETED_ANIMAL";
    private const string DRUM_ROLL_SFX = "DrumRoll";

    [SerializeField] private GlobeAnimalsContext m_GlobeAnimalsContext;

    protected virtual void Awake()
    {
        if (GetComponent<MicrophonePermissionViewComponent>() == null)
        {
            gameObject.AddComponent<MicrophonePermissionViewComponent>();
        }
        if (m_GlobeAnimalsContext == null)
        {
            m_GlobeAnimalsContext = GetComponentInChildren<GlobeAnimalsContext>(true);
        }
    }

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        AnimalDataManager.Instance.LoadAnimalData();
        if (m_GlobeAnimalsContext == null)
        {
            return;
        }

        m_GlobeAnimalsContext.Initialize();
        // The context hears the globe's drag (USER_INPUT_STATE, then IDLE_STATE on release).
        foreach (GlobeRotationTouchComponent globeTouch in GetComponentsInChildren<GlobeRotationTouchComponent>(true))
        {
            globeTouch.RegisterObserver(m_GlobeAnimalsContext);
        }
        object completedAnimal = GetParameter(PARAMETER_COMPLETED_ANIMAL);
        if (completedAnimal != null)
        {
            // The payoff state stops the drum roll when the reveal starts.
            m_GlobeAnimalsContext.CurrentAnimal = (GameEnums.eAnimal)completedAnimal;
            AudioManager.Instance.PlaySFX(DRUM_ROLL_SFX, true);
            m_GlobeAnimalsContext.SetCurrentState(eGlobeAnimalsStateId.INITIAL_PAYOFF_STATE);
        }
        else
        {
            // Opened without a completed animal only at launch (GameStart).
            m_GlobeAnimalsContext.SetCurrentState(eGlobeAnimalsStateId.LAUNCH_INITIAL_STATE);
        }
    }

    /// <summary>
    /// OK on a reset popup clears the progress and opens the globe again as a new game; this
    /// globe's states stay frozen until it is gone.
    /// </summary>
    protected override void OnFocusGain()
    {
        base.OnFocusGain();
        if (GenericFunctions.IsResetPopupConfirmed())
        {
            GenericFunctions.ResetProgression();
            FlowManager.Instance.OpenView(Key, false);
        }
        else if (m_GlobeAnimalsContext != null)
        {
            m_GlobeAnimalsContext.ViewLostFocus = false;
        }
    }

    protected override void OnFocusLost()
    {
        base.OnFocusLost();
        if (m_GlobeAnimalsContext != null)
        {
            m_GlobeAnimalsContext.ViewLostFocus = true;
        }
    }

    /// <summary>
    /// The animal data is read again on the next load, so a minigame's changes (a recorded sound)
    /// are seen when the globe comes back.
    /// </summary>
    protected override void OnViewClosed()
    {
        base.OnViewClosed();
        AnimalDataManager.Instance.UnloadAnimalData();
    }
}
