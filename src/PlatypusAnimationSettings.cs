/// <summary>
/// Supplies the payoff sprite table for the platypus rig: 37 entries that tie each head, body and
/// tail part id to the sprite names FilterAnimationParts switches on when that part is placed. Each
/// of the three heads brings extra non-greyscale sprites that appear with it. Each body brings its
/// own sprite plus four names shared by all bodies, and each tail brings one sprite. Greyscale
/// entries are tinted with the placed part's color ramp; the others keep their own colors.
/// </summary>
public class PlatypusAnimationSettings : MatchingAnimalAnimationSettings
{
	/// <summary>
	/// Returns the same static list on every call, so a caller that edited it would change the
	/// table for every instance.
	/// </summary>
	public override System.Collections.Generic.List<MatchingAnimalAnimationSettings.sMatchingPartSettings> GetPartSettings()
	{
		return PART_SETTINGS;
	}

	/// <summary>
	/// Body 1's main sprite. The part id must equal the partId serialized on the body part for
	/// FilterAnimationParts to show it, and the greyscale flag lets that part's ramp tint it.
	/// </summary>
	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings BODY01 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 1, "Body01", true);

	/// <summary>
	/// Same as BODY01, for the body whose part id is 2.
	/// </summary>
	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings BODY02 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 2, "Body02", true);

	/// <summary>
	/// Same again, for the body with part id 3.
	/// </summary>
	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings BODY03 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 3, "Body03", true);

	/// <summary>
	/// Head 1's main sprite is greyscale and takes the head's ramp, while the five Head01 extras
	/// below are not tinted.
	/// </summary>
	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings HEAD01 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 1, "Head01", true);

	/// <summary>
	/// Shares part id 1 with HEAD01, so it is shown whenever head 1 is placed and hidden otherwise,
	/// like every other Head01 entry.
	/// </summary>
	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings HEAD01BEAKBOTTOM1 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 1, "Head01BeakBottom1", false);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings HEAD01BEAKBOTTOM2 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 1, "Head01BeakBottom2", false);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings HEAD01BEAKTOP = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 1, "Head01Beaktop", false);

	/// <summary>
	/// The two blink names are separate entries under the same id, so both sprites are switched on
	/// together when head 1 is placed.
	/// </summary>
	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings HEAD01BLINK1 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 1, "Head01Blink1", false);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings HEAD01BLINK2 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 1, "Head01Blink2", false);

	/// <summary>
	/// Head 2 follows the same pattern: one greyscale main sprite and five untinted extras that
	/// share id 2.
	/// </summary>
	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings HEAD02 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 2, "Head02", true);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings HEAD02BEAKBOTTOM1 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 2, "Head02BeakBottom1", false);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings HEAD02BEAKBOTTOM2 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 2, "Head02BeakBottom2", false);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings HEAD02BEAKTOP = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 2, "Head02Beaktop", false);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings HEAD02BLINK1 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 2, "Head02Blink1", false);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings HEAD02BLINK2 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 2, "Head02Blink2", false);

	/// <summary>
	/// Head 3 has six extras instead of five: the tongue entry at the end of its group is enabled
	/// only with this head.
	/// </summary>
	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings HEAD03 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 3, "Head03", true);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings HEAD03BEAKBOTTOM1 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 3, "Head03BeakBottom1", false);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings HEAD03BEAKBOTTOM2 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 3, "Head03BeakBottom2", false);

	/// <summary>
	/// Sprite names are resolved through GetSpriteIdFromName, and only sprites whose current id
	/// equals the resolved id are switched, so a name that matches no sprite's id changes nothing.
	/// </summary>
	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings HEAD03BEAKTOP = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 3, "Head03BeakTop", false);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings HEAD03BLINK1 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 3, "Head03Blink1", false);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings HEAD03BLINK2 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 3, "Head03Blink2", false);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings HEAD03TONGUE = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.HEAD, 3, "Head03Tongue", false);

	/// <summary>
	/// The four names PatteAr1, PatteAr2, PatteAv1 and PatteAv2 each appear under body ids 1, 2 and
	/// 3. The hide pass turns each one off three times. The show pass turns them back on through
	/// whichever entries match the placed body and tints them with that body's ramp, so they show
	/// with any of the three bodies.
	/// </summary>
	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings PATTEAR101 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 1, "PatteAr1", true);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings PATTEAR201 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 1, "PatteAr2", true);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings PATTEAV101 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 1, "PatteAv1", true);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings PATTEAV201 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 1, "PatteAv2", true);

	/// <summary>
	/// A separate field from PATTEAR101 with the same sprite name, differing only in its part id of
	/// 2.
	/// </summary>
	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings PATTEAR102 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 2, "PatteAr1", true);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings PATTEAR202 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 2, "PatteAr2", true);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings PATTEAV102 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 2, "PatteAv1", true);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings PATTEAV202 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 2, "PatteAv2", true);

	/// <summary>
	/// Part id 3 copies of the four shared names; removing one of them would leave that sprite
	/// hidden whenever body 3 is placed.
	/// </summary>
	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings PATTEAR103 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 3, "PatteAr1", true);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings PATTEAR203 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 3, "PatteAr2", true);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings PATTEAV103 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 3, "PatteAv1", true);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings PATTEAV203 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.BODY, 3, "PatteAv2", true);

	/// <summary>
	/// One greyscale sprite per tail id, tinted with the placed tail's ramp.
	/// </summary>
	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings TAIL01 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 1, "Tail01", true);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings TAIL02 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 2, "Tail02", true);

	private static readonly MatchingAnimalAnimationSettings.sMatchingPartSettings TAIL03 = new MatchingAnimalAnimationSettings.sMatchingPartSettings(MatchingAnimal.eAnimalPartType.TAIL, 3, "Tail03", true);

	/// <summary>
	/// Declared after the entries because static initializers run in textual order; placed above
	/// them, the list would store default structs (HEAD, id 0, null name). The structs are copied
	/// into the list. Example: with head 2, body 3 and tail 1 placed, Head02 and its five extras,
	/// Body03, the four shared body sprites and Tail01 end up visible. Of these, Head02, Body03,
	/// the shared four and Tail01 are tinted with their part's ramp, and every other listed sprite
	/// gets alpha 0 and a disabled renderer.
	/// </summary>
	private static readonly System.Collections.Generic.List<MatchingAnimalAnimationSettings.sMatchingPartSettings> PART_SETTINGS = new System.Collections.Generic.List<MatchingAnimalAnimationSettings.sMatchingPartSettings>
	{
		PlatypusAnimationSettings.BODY01,
		PlatypusAnimationSettings.BODY02,
		PlatypusAnimationSettings.BODY03,
		PlatypusAnimationSettings.HEAD01,
		PlatypusAnimationSettings.HEAD01BEAKBOTTOM1,
		PlatypusAnimationSettings.HEAD01BEAKBOTTOM2,
		PlatypusAnimationSettings.HEAD01BEAKTOP,
		PlatypusAnimationSettings.HEAD01BLINK1,
		PlatypusAnimationSettings.HEAD01BLINK2,
		PlatypusAnimationSettings.HEAD02,
		PlatypusAnimationSettings.HEAD02BEAKBOTTOM1,
		PlatypusAnimationSettings.HEAD02BEAKBOTTOM2,
		PlatypusAnimationSettings.HEAD02BEAKTOP,
		PlatypusAnimationSettings.HEAD02BLINK1,
		PlatypusAnimationSettings.HEAD02BLINK2,
		PlatypusAnimationSettings.HEAD03,
		PlatypusAnimationSettings.HEAD03BEAKBOTTOM1,
		PlatypusAnimationSettings.HEAD03BEAKBOTTOM2,
		PlatypusAnimationSettings.HEAD03BEAKTOP,
		PlatypusAnimationSettings.HEAD03BLINK1,
		PlatypusAnimationSettings.HEAD03BLINK2,
		PlatypusAnimationSettings.HEAD03TONGUE,
		PlatypusAnimationSettings.PATTEAR101,
		PlatypusAnimationSettings.PATTEAR201,
		PlatypusAnimationSettings.PATTEAV101,
		PlatypusAnimationSettings.PATTEAV201,
		PlatypusAnimationSettings.PATTEAR102,
		PlatypusAnimationSettings.PATTEAR202,
		PlatypusAnimationSettings.PATTEAV102,
		PlatypusAnimationSettings.PATTEAV202,
		PlatypusAnimationSettings.PATTEAR103,
		PlatypusAnimationSettings.PATTEAR203,
		PlatypusAnimationSettings.PATTEAV103,
		PlatypusAnimationSettings.PATTEAV203,
		PlatypusAnimationSettings.TAIL01,
		PlatypusAnimationSettings.TAIL02,
		PlatypusAnimationSettings.TAIL03
	};
}
