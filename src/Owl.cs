/*
 * Supplies the owl's sprite names that InitializeColorRamp in the base animal matches and retints
 * with the multi color ramp shader.
 */
using UnityEngine;
using System.Collections.Generic;

public class Owl : SoundsMinigameAnimal
{
	/// <summary>
	/// Names must match atlas sprite names exactly, so alternate parts such as both eyelash sets
	/// and open and closed wings are listed to be tinted alike.
	/// </summary>
	private static readonly List<string> COLOR_RAMP_TARGETS = new List<string>()
	{
		"OwlBeakBottom",
		"OwlBeakTop",
		"OwlBeard",
		"OwlBody",
		"OwlBodyFeathers",
		"OwlCrown01",
		"OwlCrown02",
		"OwlEyeLashesFemale",
		"OwlEyeLashesMale",
		"OwlEyesBlink",
		"OwlFootLeft",
		"OwlFootRight",
		"OwlWingClosedLeft",
		"OwlWingClosedRight",
		"OwlWingOpenedLeft",
		"OwlWingOpenedRight"
	};

	protected override List<string> GetColorRampTargets() { return COLOR_RAMP_TARGETS; }
}
