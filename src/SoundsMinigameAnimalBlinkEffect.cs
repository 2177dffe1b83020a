/*
 * Makes an animal blink by swapping the alpha of an eyes sprite and a closed-eyes sprite.
 * StartBlinking waits a random delay, then one timer alternates between BeginBlink and EndBlink
 * for the rest of the cycle. StopBlinking halts both timers and leaves the eyes open. The timers
 * advance in Update, and LateUpdate keeps the closed-eyes sprite opaque during a blink.
 */
using UnityEngine;

public class SoundsMinigameAnimalBlinkEffect : MonoBehaviour
{
	#region Member Variables (To be set in the Inspector)
	[SerializeField] private BudgeSprite m_BlinkSprite = null;
	[SerializeField] private BudgeSprite m_EyesSprite = null;
	[SerializeField] private float m_BlinkDuration = 0.1f;
	[SerializeField] private float m_BlinkInterval = 10.0f;
	#endregion
	
	private const float MAX_ALPHA = 1.0f;
	private const float MIN_ALPHA = 0.0f;

	/// <summary>
	/// Shared by the blink itself and the wait until the next blink; its OnDone is reassigned at
	/// each step.
	/// </summary>
	private Timer m_BlinkTimer = new Timer(0.0f);
	private Timer m_StartTimer = new Timer(0.0f);
	private bool isMidBlink = false;

	#region MonoBehaviour Methods
	private void Awake()
	{
		InitializeTimers();
	}
	
	private void Update()
	{
		UpdateTimers();
	}

	void LateUpdate()
	{
		if(m_BlinkSprite != null)
		{
			if(isMidBlink == true)
			{
				// Reapplied late in the frame so the closed-eyes sprite stays fully visible for
				// the whole blink, even if its alpha was changed earlier in the frame.
				m_BlinkSprite.Alpha = MAX_ALPHA;
			}
		}
	}
	#endregion

	#region Public Interface ("Client" should call these methods)
	public void StartBlinking()
	{
		SetEyesOpen(true);
		// The first blink comes anywhere between zero and the full interval after start, so
		// animals started together do not blink in step.
		float startTime = Random.Range(0.0f, m_BlinkInterval);

		m_StartTimer.m_OnDone = BeginBlink;
		m_StartTimer.Start(startTime);
	}

	public void StopBlinking()
	{
		StopTimers();
		isMidBlink = false;
		SetEyesOpen(true);
	}
	#endregion

	#region Private Helper Methods
	private void BeginBlink()
	{
		SetEyesOpen(false);
		m_BlinkTimer.m_OnDone = EndBlink;
		m_BlinkTimer.Start(m_BlinkDuration);
		isMidBlink = true;
	}
	
	private void EndBlink()
	{
		isMidBlink = false;
		SetEyesOpen(true);
		m_BlinkTimer.m_OnDone = BeginBlink;
		// With the default 10 second interval, the next blink comes 5 to 10 seconds after this one
		// ends.
		float timeToNextBlink = Random.Range(m_BlinkInterval * 0.5f, m_BlinkInterval);
		m_BlinkTimer.Start(timeToNextBlink);
	}

	void InitializeTimers()
	{
		if(m_BlinkTimer != null)
		{
			// Both timers are flagged to handle the pause manager, unlike the animal's own timer,
			// which is frozen by skipping Update.
			m_BlinkTimer.IsHandlingPauseManager = true;
		}

		if(m_StartTimer != null)
		{
			m_StartTimer.IsHandlingPauseManager = true;
		}
	}

	private void SetEyesOpen(bool areEyesOpen)
	{
		if(m_BlinkSprite != null && m_EyesSprite != null)
		{
			m_BlinkSprite.Alpha = (areEyesOpen == true ? MIN_ALPHA : MAX_ALPHA);
			m_EyesSprite.Alpha = (areEyesOpen == true ? MAX_ALPHA : MIN_ALPHA);
		}
	}

	private void StopTimers()
	{
		if(m_BlinkTimer != null)
		{
			m_BlinkTimer.Stop();
		}

		if(m_StartTimer != null)
		{
			m_StartTimer.Stop();
		}
	}

	private void UpdateTimers()
	{
		if(m_BlinkTimer != null)
		{
			m_BlinkTimer.Update();
		}

		if(m_StartTimer != null)
		{
			m_StartTimer.Update();
		}
	}
	#endregion
}
