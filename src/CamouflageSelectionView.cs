/*
 * Minigame view where the player spins a wheel of color ramps to retint the animal, then presses a
 * check button to finish. LoadAssets loads the wheel, parents it under the wheel panel, places the
 * animal, wheel and check button at scene setup anchors, and registers this view with the wheel
 * and the button. Opening shows the panel and waits for its animation before running the base
 * opening sequence, using the callback stored in m_OnOpeningOrClosingSequenceDone. Wheel events
 * reach OnNotify, and m_PreviousWheelEvent filters repeated snapped and stopped events and decides
 * when the check button may pulse.
 */
using UnityEngine;

public class CamouflageSelectionView : CustomMinigameView
{
	private const string ASSET_PATH = "Minigames/CamouflageSelection/";
	private const string WHEEL_ASSET_NAME = "CircularWheel";
	private const string MAIN_TEXTURE_PROPERTY_NAME = "_MainTex";
	private const string MASK_TEXTURE_PROPERTY_NAME = "_SrcTex";
	private const string VO_KEY_HINT_INITIAL = "HINT_INITIAL";
	private const string VO_KEY_HINT_REPEAT = "HINT_REPEAT";
	private const string VO_KEY_HINT_NEXT = "HINT_NEXT";

	[SerializeField]
	protected UIPanel m_WheelPanel;
	[SerializeField]
	protected UIButton m_CheckButton;
	[SerializeField]
	protected Hint m_RotatingHint;
	
	protected PulseHint m_CheckButtonPulseHint;
	protected CircularWheel m_CircularWheel;
	protected Transform m_PictureTakingTransform;
	/// <summary>
	/// Set by the opening or closing sequence so OnWheelPanelAnimationComplete can pass it on to
	/// the base sequence after the panel animation.
	/// </summary>
	protected System.Action m_OnOpeningOrClosingSequenceDone;
	protected bool m_HasHintRepeatVOPlayed;

	/// <summary>
	/// Becomes true on a spin event that follows a different wheel event. The check button pulses
	/// on a snap only once this is set.
	/// </summary>
	private bool m_UseCheckmarkHint;

	/// <summary>
	/// Because this starts as WHEEL_SPUN, the first spin does not set m_UseCheckmarkHint. Trace:
	/// snap (recorded, no pulse), then spin (differs from SNAPPED, so the hint is set), then snap
	/// (pulses).
	/// </summary>
	protected CircularWheel.eEvent m_PreviousWheelEvent = CircularWheel.eEvent.WHEEL_SPUN;

	protected CamouflageSelectionAnimal CamouflageSelectionAnimal
	{
		get { return m_MinigameAnimal as CamouflageSelectionAnimal; }
	}

	private CamouflageSelectionSceneSetup CustomSceneSetup
	{
		get { return SceneSetup as CamouflageSelectionSceneSetup; }
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		// The button is disabled before the minigame is completed.
		if(m_CheckButton.IsFired(subject, args))
		{
			m_CheckButton.m_IsEnabled = false;
			OnMiniGameCompleteWrapper();
		}
		else if(subject is CircularWheel)
		{
			// if the wheel was spun
			if(args.Equals(CircularWheel.eEvent.WHEEL_SPUN))
			{
				OnWheelSpun(args);
			}
			// if the wheel selector changed positions
			else if(args.Equals(CircularWheel.eEvent.WHEEL_SELECTION_CHANGED))
			{
				OnWheelSelectionChanged(args);
			}
			// if the wheel has snapped
			else if(args.Equals(CircularWheel.eEvent.WHEEL_SNAPPED) && !args.Equals(m_PreviousWheelEvent))
			{
				OnWheelSnapped(args);
			}
			// if the wheel has stopped
			else if(args.Equals(CircularWheel.eEvent.WHEEL_STOPPED) && !args.Equals(m_PreviousWheelEvent))
			{
				// A stop is only recorded, so a snap that follows it counts as new.
				m_PreviousWheelEvent = (CircularWheel.eEvent)args;
			}
		}
	}

	protected override void OnOpeningSequence(System.Action onDone)
	{
		m_OnOpeningOrClosingSequenceDone = onDone;

		m_WheelPanel.Show();
		// base.OnOpeningSequence runs later, from OnWheelPanelAnimationComplete once the panel has
		// finished showing.
		m_CircularWheel.AutoScrollWheel(true);

		// Cached for the spin, snap and completion handlers.
		m_CheckButtonPulseHint = m_CheckButton.GetComponent<PulseHint>();
	}

	protected override void OnClosingSequence(System.Action onDone)
	{
		m_OnOpeningOrClosingSequenceDone = onDone;

		// Unlike opening, closing does not hide the wheel panel here; the stored callback goes
		// straight to the base sequence.
		base.OnClosingSequence(m_OnOpeningOrClosingSequenceDone);
	}

	protected override void LoadAssets()
	{
		base.LoadAssets();

		// load the wheel component
		m_CircularWheel = GameAssetLoader.LoadAsset<CircularWheel>(WHEEL_ASSET_NAME, ASSET_PATH, false);
		// move the wheel to the animal panel
		m_CircularWheel.transform.parent = m_WheelPanel.transform;
		// registers this view with the wheel subject
		m_CircularWheel.RegisterObserver(this);
		// sets the wheel
		m_CircularWheel.SetParts(SceneSetup.Background);

		// repositions the animal
		m_MinigameAnimal.transform.position = SceneSetup.AnimalAnchor.position;
		// repositions the wheel
		m_CircularWheel.transform.position = CustomSceneSetup.WheelAnchor.position;
		// repositions the checkmark
		m_CheckButton.transform.position = CustomSceneSetup.CheckmarkAnchor.position;
		// Registered so OnNotify receives the button's fired event.
		m_CheckButton.RegisterObserver(this);
		// sets the wheel panel to hidden
		m_WheelPanel.Hide(0.0f, false);
		// Show and hide completions continue the opening or closing sequence through
		// OnWheelPanelAnimationComplete.
		m_WheelPanel.PanelAnimationComplete = OnWheelPanelAnimationComplete;

		// Starts the animal on its default ramp; each wheel selection change then replaces it.
		CamouflageSelectionAnimal.InitColorRamp();
	}

	protected override MinigameAnimal LoadMinigameAnimal(MinigameData minigameData)
	{
		MinigameAnimal animal = base.LoadMinigameAnimal(minigameData);
		// The animal is parented under the wheel panel, as the wheel is in LoadAssets.
		animal.transform.parent = m_WheelPanel.transform;
		return animal;
	}

	/// <summary>
	/// Telemetry and the picture come first; base completion runs only as the payoff animation's
	/// callback.
	/// </summary>
	protected override void OnMinigameComplete()
	{
		// telemetry
		OnMinigameCompleteTelemetry();
		// take a picture
		TakePicture(m_MinigameAnimal.gameObject);
		// play the animal payoff animation
		m_MinigameAnimal.PlayPayoffAnimation(onComplete: base.OnMinigameComplete);
	}

	protected override void OnHintTimerDone()
	{
		// Shows the rotating hint before the base hint behavior runs.
		m_RotatingHint.StartHint();

		base.OnHintTimerDone();
	}

	protected virtual void OnWheelPanelAnimationComplete(bool isHidden)
	{
		// if the animal panel was hidden
		if(isHidden)
		{
			// Panel finished hiding: continue the closing sequence with the stored callback.
			base.OnClosingSequence(m_OnOpeningOrClosingSequenceDone);
			return;
		}

		base.OnOpeningSequence(m_OnOpeningOrClosingSequenceDone);
	}

	protected override void OnMiniGameCompleteWrapper()
	{
		m_CheckButtonPulseHint.StopPulsing();
		base.OnMiniGameCompleteWrapper();
	}

	/// <summary>
	/// The requested key is not used. An untouched wheel plays HINT_INITIAL, the first prompt after
	/// a touch plays HINT_REPEAT, and every later prompt plays HINT_NEXT.
	/// </summary>
	public override bool PlayPromptVO(string promptVOKey)
	{
		if(!m_CircularWheel.HasBeenTouched)
		{
			return base.PlayPromptVO(VO_KEY_HINT_INITIAL);
		}

		if(!m_HasHintRepeatVOPlayed)
		{
			m_HasHintRepeatVOPlayed = true;
			return base.PlayPromptVO(VO_KEY_HINT_REPEAT);
		}

		return base.PlayPromptVO(VO_KEY_HINT_NEXT);
	}

	#region Telemetry

	private void OnMinigameCompleteTelemetry()
	{
		// The season is the selected ramp's asset name with "Ramp" removed, so a texture named
		// "WinterRamp" reports "Winter".
		string season = m_CircularWheel.SelectedColorRamp.name;
		season = season.Replace("Ramp", string.Empty);

		Telemetry.MiniGame_MiniGameType_AnimalName_SeasonUsed(m_MinigameData.MinigameType,
															  m_MinigameAnimal.Name,
		                                                      season);
	}

	#endregion

	#region Notify Wheel Events

	private void OnWheelSpun(object args)
	{
		if (!args.Equals (m_PreviousWheelEvent)) 
		{
			m_UseCheckmarkHint = true;
			m_PreviousWheelEvent = (CircularWheel.eEvent)args;	
		}

		// Every spin, repeated or not, stops the pulse, the rotating hint and the hint timer, and
		// restarts the prompt timer.
		m_CheckButtonPulseHint.StopPulsing();
		m_RotatingHint.StopHint();
		m_HintTimer.Stop();
		RestartPromptTimer();
	}

	private void OnWheelSelectionChanged(object args)
	{
		// Retints the animal as the selector moves.
		CamouflageSelectionAnimal.ColorRamp = m_CircularWheel.SelectedColorRamp;
	}

	private void OnWheelSnapped(object args)
	{
		m_PreviousWheelEvent = (CircularWheel.eEvent)args;
		// Unity's bool conversion on the component skips pulsing if the PulseHint is missing or
		// destroyed.
		if (m_CheckButtonPulseHint && m_UseCheckmarkHint)
		{
			m_CheckButtonPulseHint.StartPulsing();	
		}	
	}
	#endregion
}
