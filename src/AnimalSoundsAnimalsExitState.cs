using UnityEngine;

/// <summary>
/// Empty state. 
/// </summary>
public class AnimalSoundsAnimalsExitState : AnimalSoundsState
{
}
