using UnityEngine;

/// <summary>
/// Enumerated type for the, AnimalSounds state IDs.
/// </summary>
public class eAnimalSoundsStateId : TypeSafeEnum
{
	/// <summary>
	/// Enter state: animal animations and sound.
	/// </summary>
	public static readonly eAnimalSoundsStateId ANIMALS_ENTER_STATE = new eAnimalSoundsStateId();

    /// <summary>
	/// Exit state: cleanup.
	/// </summary>
	public static readonly eAnimalSoundsStateId ANIMALS_EXIT_STATE = new eAnimalSoundsStateId();

	/// <summary>
	/// Super State for tracking user input.
	/// </summary>
	public static readonly eAnimalSoundsStateId ANIMALS_USER_INPUT_STATE = new eAnimalSoundsStateId();

	/// <summary>
	/// Correct User Input.
	/// </summary>
	public static readonly eAnimalSoundsStateId ANIMALS_USER_INPUT_CORRECT_STATE = new eAnimalSoundsStateId();

	/// <summary>
	/// Incorrect User Input.
	/// </summary>
	public static readonly eAnimalSoundsStateId ANIMALS_USER_INPUT_INCORRECT_STATE = new eAnimalSoundsStateId();

	/// <summary>
	/// Completion State.
	/// </summary>
	public static readonly eAnimalSoundsStateId COMPLETE_STATE = new eAnimalSoundsStateId();

	/// <summary>
	/// Initial setup state.
	/// </summary>
	public static readonly eAnimalSoundsStateId INITIALIZATION_STATE = new eAnimalSoundsStateId();
		
	/// <summary>
	/// Implicitly converts a <see cref="string"/> to a <see cref="eAnimalSoundsStateId"/>.
	/// </summary>
	/// <param name="value">Input string.</param>
	public static implicit operator eAnimalSoundsStateId(string value)
	{
		// Maps a serialized string back to its static instance; an unknown string gives null.
		return TypeSafeEnum.ImplicitOperator(value) as eAnimalSoundsStateId;
	}
}
