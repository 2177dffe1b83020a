/*
 * Describes the dolphin's matchable parts as fixed data for the shared animal animation settings:
 * three body variants, three head variants with their eye and mouth sub-parts, and three tail
 * variants. Each part is built once as a static entry. All entries are gathered into one list,
 * which the GetPartSettings override returns.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// イルカのアニメーション設定情報.
/// </summary>
public class DolphinAnimationSettings : MatchingAnimalAnimationSettings
{
	/// <summary>
	/// Each entry passes a part type, a variant number from 1 to 3, a part name and a flag; all
	/// three body variants pass true.
	/// </summary>
	private static readonly sMatchingPartSettings BODY01 = new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.BODY, 1, "Body01", true );
	private static readonly sMatchingPartSettings BODY02 = new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.BODY, 2, "Body02", true );
	private static readonly sMatchingPartSettings BODY03 = new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.BODY, 3, "Body03", true );

	/// <summary>
	/// Head sub-parts reuse the head type and their head's variant number, so Head01's eyes and
	/// mouth share number 1 with it.
	/// </summary>
	private static readonly sMatchingPartSettings HEAD01			= new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.HEAD, 1, "Head01", true );
	/// <summary>
	/// Eye entries are the only ones in this class that pass false for the flag.
	/// </summary>
	private static readonly sMatchingPartSettings HEAD01EYES1		= new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.HEAD, 1, "Head01Eyes1", false );
	private static readonly sMatchingPartSettings HEAD01EYES2		= new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.HEAD, 1, "Head01Eyes2", false );
	private static readonly sMatchingPartSettings HEAD01MOUTH1		= new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.HEAD, 1, "Head01Mouth1", true );

	private static readonly sMatchingPartSettings HEAD02			= new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.HEAD, 2, "Head02", true );
	private static readonly sMatchingPartSettings HEAD02EYES1		= new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.HEAD, 2, "Head02Eyes1", false );
	private static readonly sMatchingPartSettings HEAD02EYES2		= new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.HEAD, 2, "Head02Eyes2", false );
	private static readonly sMatchingPartSettings HEAD02MOUTH1		= new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.HEAD, 2, "Head02Mouth1", true );
	/// <summary>
	/// Heads 2 and 3 each carry a second mouth entry that head 1 does not have.
	/// </summary>
	private static readonly sMatchingPartSettings HEAD02MOUTH2		= new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.HEAD, 2, "Head02Mouth2", true );

	private static readonly sMatchingPartSettings HEAD03			= new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.HEAD, 3, "Head03", true );
	private static readonly sMatchingPartSettings HEAD03EYES1		= new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.HEAD, 3, "Head03Eyes1", false );
	private static readonly sMatchingPartSettings HEAD03EYES2		= new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.HEAD, 3, "Head03Eyes2", false );
	private static readonly sMatchingPartSettings HEAD03MOUTH1		= new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.HEAD, 3, "Head03Mouth1", true );
	private static readonly sMatchingPartSettings HEAD03MOUTH2		= new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.HEAD, 3, "Head03Mouth2", true );

	private static readonly sMatchingPartSettings TAIL01 = new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.TAIL, 1, "Tail01", true );
	private static readonly sMatchingPartSettings TAIL02 = new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.TAIL, 2, "Tail02", true );
	private static readonly sMatchingPartSettings TAIL03 = new sMatchingPartSettings( MatchingAnimal.eAnimalPartType.TAIL, 3, "Tail03", true );

	/// <summary>
	/// Holds all 20 entries, ordered body, head, tail, with each head listed just before its own
	/// eyes and mouths. A part defined above but left out of this list is not returned.
	/// </summary>
	private static readonly List<sMatchingPartSettings> PART_SETTINGS = new List<sMatchingPartSettings>()
	{
		BODY01, BODY02, BODY03,
		HEAD01, HEAD01EYES1, HEAD01EYES2, HEAD01MOUTH1,
		HEAD02, HEAD02EYES1, HEAD02EYES2, HEAD02MOUTH1, HEAD02MOUTH2,
		HEAD03, HEAD03EYES1, HEAD03EYES2, HEAD03MOUTH1, HEAD03MOUTH2,
		TAIL01, TAIL02, TAIL03
	};

	public override List<sMatchingPartSettings> GetPartSettings()
	{
		// Returns the same static list instance on every call, so any change a caller makes to it
		// is seen by every later caller.
		return PART_SETTINGS;
	}
}
