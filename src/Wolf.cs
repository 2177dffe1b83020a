/*
 * Lists the wolf's sprite names for the base animal's color ramp setup, which retints each
 * matching child sprite renderer with the multi color ramp shader and the initial hue.
 */
using UnityEngine;
using System.Collections.Generic;

public class Wolf : SoundsMinigameAnimal
{
	/// <summary>
	/// Covers the howling head and mouth variants as well as the normal pose, so both poses take
	/// the same hue.
	/// </summary>
	private static readonly List<string> COLOR_RAMP_TARGETS = new List<string>()
	{
		"WolfBackLegLeft",
		"WolfBackLegRight",
		"WolfBackPawLeft",
		"WolfBackPawRight",
		"WolfBody",
		"WolfBodyLine",
		"WolfEarLeft",
		"WolfEarLeftChild",
		"WolfEarRight",
		"WolfEarRightChild",
		"WolfHair",
		"WolfHead",
		"WolfHeadHowl",
		"WolfHeadHowlLine",
		"WolfHeadHowlWhiteArea",
		"WolfHeadLine",
		"WolfHeadWhiteArea",
		"WolfMouth",
		"WolfMouthHowl",
		"WolfMouthInt",
		"WolfNose",
		"WolfPawFrontLeft",
		"WolfPawFrontRight",
		"WolfTail",
		"WolfTummy"
	};

	protected override List<string> GetColorRampTargets() { return COLOR_RAMP_TARGETS; }
}
