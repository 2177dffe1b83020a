/*
 * Extends momentum scrolling so that code can start a scroll at a chosen speed and so that
 * dragging keeps a running speed, readable through CurrentVelocity.
 */
using UnityEngine;

public class CustomScrollMomentumBehavior : MomentumScrollBehaviour
{
	public float CurrentVelocity
	{ get { return m_CurrentVelocity; } }

	public CustomScrollMomentumBehavior(ScrollItemController scrollItemController) : base(scrollItemController)
	{
	}
	
	public void ScrollAtSpeed(float velocity, float direction)
	{
		m_StartVelocity = velocity;
		m_CurrentVelocity = m_StartVelocity;
		// Any direction not above zero, including zero, scrolls in the negative direction.
		if (direction > 0)
		{
			m_ScrollDirectionModifier = 1;
		}
		else
		{
			m_ScrollDirectionModifier = -1;
		}
		m_IsScrollingMomentum = true;
		// Needed so UpdateScrollItem() isn't exited prematurely
		m_IsScrolling = true;
	}

	public override void OnScrollTouchMoved(ScrollTouchController scrollTouchCtrl)
	{
		base.OnScrollTouchMoved(scrollTouchCtrl);
		float displacement = m_ScrollItemController.IsVertical ? scrollTouchCtrl.DragPositionOffSet.y - m_ScrollStartPosition.y : scrollTouchCtrl.DragPositionOffSet.x - m_ScrollStartPosition.x;
		float timeDiff = Time.time - m_ScrollStartTime;
		if (displacement == 0 || timeDiff == 0)
		{
			return;
		}
		// Average speed since the scroll started: 300 units in 0.5 s gives 600. A zero
		// displacement or zero elapsed time returns earlier, keeping the previous value and
		// avoiding a division by zero.
		m_CurrentVelocity = Mathf.Abs(displacement / timeDiff);
	}
}
