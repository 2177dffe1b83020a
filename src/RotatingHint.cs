/*
 * Hint that shows its visuals and plays a rotation animation on start, then hides them and stops
 * the animation on stop, before deferring to the base hint in each case.
 */
using System;
using UnityEngine;

public class RotatingHint : Hint
{
	[SerializeField]
	protected GameObject m_HintVisuals;
	[SerializeField]
	protected Animation m_RotationAnimation;

	public override void StartHint(Action onDone = null)
	{
		m_HintVisuals.SetActive(true);
		m_RotationAnimation.Play();
	
		base.StartHint(onDone);
	}

	public override  void StopHint(Action onDone = null)
	{
		m_HintVisuals.SetActive(false);
		m_RotationAnimation.Stop();
	
		base.StopHint(onDone);
	}
}
