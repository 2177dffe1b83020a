/// <summary>
/// The state ids of the globe's state machine (GlobeAnimalsContext).
/// </summary>
public class eGlobeAnimalsStateId : TypeSafeEnum
{
    public static readonly eGlobeAnimalsStateId USER_INPUT_STATE = new eGlobeAnimalsStateId();
    public static readonly eGlobeAnimalsStateId IDLE_STATE = new eGlobeAnimalsStateId();
    public static readonly eGlobeAnimalsStateId FINAL_PAYOFF_STATE = new eGlobeAnimalsStateId();
    /// <summary>
    /// Served by GlobeAnimalsInitialState: it turns to the next animal and makes it playable.
    /// </summary>
    public static readonly eGlobeAnimalsStateId ROTATE_TO_NEXT_ANIMAL_PAYOFF_STATE = new eGlobeAnimalsStateId();
    public static readonly eGlobeAnimalsStateId INITIAL_PAYOFF_STATE = new eGlobeAnimalsStateId();
    public static readonly eGlobeAnimalsStateId LAUNCH_INITIAL_STATE = new eGlobeAnimalsStateId();
}
