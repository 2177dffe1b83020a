/*
 * Lists the cobra's body sprite names so the base animal's color ramp setup tints exactly these
 * parts.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cobra : SoundsMinigameAnimal
{
	private static readonly List<string> COLOR_RAMP_TARGETS = new List<string>()
	{
		"CobraBody",
		"CobraHead",
		"CobraHeadCollar",
		"CobraHeadEyesArea",
		"CobraMidBody",
		"CobraNeck",
		"CobraTail"
	};

	protected override List<string> GetColorRampTargets() { return COLOR_RAMP_TARGETS; }
}
