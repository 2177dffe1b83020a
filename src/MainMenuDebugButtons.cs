/*
 * Main menu debug helpers: button label strings, flow action names, and references to the animal
 * marker manager and the globe animals context. TestRevealSequence starts the reveal by switching
 * the context to its initial payoff state.
 */
using UnityEngine;

public class MainMenuDebugButtons : MonoBehaviour
{
    #region Constants
    private const string BUTTON_TEXT_DISCOVER_ALL = "Discover All";
    private const string BUTTON_TEXT_LOCK_ALL = "Lock All";
    private const string BUTTON_TEXT_REVEAL_SEQUENCE = "Reveal Sequence";
    private const string BUTTON_TEXT_FINAL_PAYOFF_SEQUENCE = "Final Payoff";
    private const string BUTTON_TEXT_UNDISCOVER_ALL = "Undiscover All";
    private const string BUTTON_TEXT_UNLOCK_ALL = "Unlock All";
    private const string BUTTON_TEXT_AGE_GATE = "Age Gate";
    private const string BUTTON_TEXT_MESSAGE_BOX = "Message Box";
    private const string BUTTON_TEXT_RATE_THIS_APP = "Rate This App";

    private const string FLOW_ACTION_GO_TO_AGE_GATE_POPUP = "GO_TO_AGE_GATE_POPUP";
    private const string FLOW_ACTION_GO_TO_MESSAGE_BOX_POPUP = "GO_TO_MESSAGE_BOX_POPUP";
    private const string FLOW_ACTION_GO_TO_RATE_THIS_APP_POPUP = "GO_TO_RATE_THIS_APP";
    #endregion

    #region Inspector members
    [SerializeField] private AnimalMarkerManager m_AnimalMarkerManager = null;
    [SerializeField] private GlobeAnimalsContext m_GlobeAnimalsContext = null;
    #endregion

    #region Private members
    private bool m_AllAnimalsDiscovered = false;
    #endregion

    #region Debug methods
    private void TestRevealSequence()
    {
        // With no context assigned there is no state to change, so the method logs an error tagged
        // with this object and returns without doing anything.
        if (m_GlobeAnimalsContext == null)
        {
            Debug.LogError("GlobeAnimalsContext is null.", gameObject);
            return;
        }
        m_GlobeAnimalsContext.SetCurrentState(eGlobeAnimalsStateId.INITIAL_PAYOFF_STATE);
    }
    #endregion
}
