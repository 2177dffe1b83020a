/*
 * Runs the sounds minigame view by handing most work to an AnimalSoundsContext state machine. On
 * load it disables the buttons and gives the context the animal, buttons, scene setup and this
 * view, entering the initialization state; when the intro VOs end the context moves to the
 * animals-enter state. The opening sequence places the tray and sizes it to the animal's Animals
 * list. OnMinigameCompleteWrapper logs taps, slides the buttons away and plays a VO. A timer
 * ticked in Update then calls OnMinigameComplete, which keeps the animal persistent and hides the
 * tray.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundsMinigameView : CustomMinigameView
{
	const float BUTTONS_TRANSITION_DURATION = 0.5f;
	const string TRAY_ICON_SPRITE_NAME_SUFFIX = "Icon";

	private CustomGameplayController CustomGameplayController
	{
		get { return this.m_GameplayController as CustomGameplayController; }
	}

	SoundsAnimal SoundsAnimal
	{
		get { return m_MinigameAnimal as SoundsAnimal; }
	}

	SoundsMinigameData SoundsData
	{
		get
		{
			return m_MinigameData as SoundsMinigameData;
		}
	}

	SoundsMinigameSceneSetup CustomSceneSetup
	{
		get
		{
			return SceneSetup as SoundsMinigameSceneSetup;
		}
	}

	[SerializeField] AnimalSoundsContext m_AnimalSoundsContext;
	[SerializeField] SoundsMinigameTray m_Tray;
	[SerializeField] List<SoundsMinigameButton> m_Buttons;
	[SerializeField] Transform m_ButtonsContainer;
	[SerializeField] Transform m_ButtonsHiddenAnchor;
	[SerializeField] Transform m_ButtonsVisibleAnchor;

	/// <summary>
	/// Starts at zero; PlayRecordYourVersionVO sets its duration and done callback before starting
	/// it.
	/// </summary>
	Timer m_OnCompleteVOTimer = new Timer(0.0f);

	protected override void Update()
	{
		base.Update();

		// Update timer(s)
		m_OnCompleteVOTimer.Update();
	}

	#region AnimalMinigameView Overrides
	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);

		// Runs before InitializeStateContext, so the buttons are already off when the
		// initialization state begins.
		DisableButtons();
		InitializeStateContext();
	}

	public void OnMinigameCompleteWrapper()
	{
		OnMinigameCompleteTelemetry();
		HideButtons();
		PlayRecordYourVersionVO();
	}
	#endregion

	public void HideButtons()
	{
		SetButtonsActive(false);
	}

	public void ShowButtons()
	{
		SetButtonsActive(true);
	}

	public void SetTrayCount(int value)
	{
		if (m_Tray != null)
		{
			m_Tray.CorrectSelectionCount = value;
		}
	}

	protected override void StartOpeningSequence()
	{
		base.StartOpeningSequence();
		InitializeTray();
	}

	protected override void OnIntroVOsEnded()
	{
		// The context changes state before the base handler runs.
		m_AnimalSoundsContext.SetCurrentState(eAnimalSoundsStateId.ANIMALS_ENTER_STATE);

		base.OnIntroVOsEnded();
	}

	protected override void OnMinigameComplete()
	{
		// Registers the animal object with the gameplay controller under PersistentAnimal before
		// the tray hides and the base completion runs.
		this.CustomGameplayController.AddPersistentObject("PersistentAnimal", this.SoundsAnimal.gameObject);

		HideTray();

		base.OnMinigameComplete();
	}

	void DisableButtons()
	{
		// Disable each button to prevent the user from prematurely playing notes (before animal grows).
		foreach (SoundsMinigameButton button in m_Buttons)
		{
			// With m_IsEnabled false, OnButtonCancel also leaves the button's look unchanged.
			button.m_IsEnabled = false;
		}
	}

	void HideTray()
	{
		if (m_Tray != null)
		{
			m_Tray.HideTray();
		}
	}

	void InitializeStateContext()
	{
		if (m_AnimalSoundsContext == null)
		{
			Debug.LogError("AnimalSoundsContext is null.", this.gameObject);
			return;
		}

		// Set animal
		m_AnimalSoundsContext.Animal = this.SoundsAnimal;

		// Set buttons
		m_AnimalSoundsContext.Buttons = m_Buttons;

		// Set scene setup
		m_AnimalSoundsContext.SceneSetup = this.SceneSetup as SoundsMinigameSceneSetup;

		// Set view
		m_AnimalSoundsContext.View = this;

		// Transition to initialization state
		m_AnimalSoundsContext.SetCurrentState(eAnimalSoundsStateId.INITIALIZATION_STATE);
	}

	void InitializeTray()
	{
		if (m_Tray == null) return;

		// Position tray.
		m_Tray.transform.position = CustomSceneSetup.TrayAnchor.position;

		// The icon name is the animal name followed by Icon, so animal N gives NIcon.
		string itemSpriteName = string.Format("{0}{1}", m_MinigameAnimal.Name, TRAY_ICON_SPRITE_NAME_SUFFIX);
		// Read through the context, which InitializeStateContext fills with the animal.
		int maxItems = m_AnimalSoundsContext.Animal.Animals.Count;
		m_Tray.SetItem(itemSpriteName, maxItems, 1.0f, m_GameplayController.CurrentScene);
	}

	void OnMinigameCompleteTelemetry()
	{
		// Track Number of Taps With Animal Name
		if(m_GameplayController.CurrentMinigameData != null)
		{
			string minigameAnimalName = m_MinigameAnimal.Name;
			string minigameType = m_GameplayController.CurrentMinigameData.MinigameType;

			// Calculate the total animal taps.
			int totalAnimalTaps = m_AnimalSoundsContext.CorrectSelectionCount + m_AnimalSoundsContext.IncorrectSelectionCount;

			Telemetry.MiniGame_MiniGameType_AnimalName_TotalAnimalTap(minigameType, minigameAnimalName, totalAnimalTaps.ToString());
		}					
	}

	void PlayRecordYourVersionVO()
	{
		// Initialize and run the on complete timer.
		m_OnCompleteVOTimer.StartTime = AudioManager.Instance.FindVOLength(VOData.EVMEVANCC_ANIMALSOUNDS_YOURVERSION.m_VOPath);
		m_OnCompleteVOTimer.m_OnDone = OnMinigameComplete;
		m_OnCompleteVOTimer.Start();

		// Play record your version vo
		VOController.Instance.PlayVO(VOData.EVMEVANCC_ANIMALSOUNDS_YOURVERSION, null, true);
	}

	void SetButtonsActive(bool show)
	{
		// Tweens the container linearly to the chosen anchor's position over
		// BUTTONS_TRANSITION_DURATION seconds.
		Transform newTransform = show ? m_ButtonsVisibleAnchor : m_ButtonsHiddenAnchor;

		Hashtable transitionHashTable = new Hashtable();
		transitionHashTable.Add("position", newTransform);
		transitionHashTable.Add("time", BUTTONS_TRANSITION_DURATION);
		transitionHashTable.Add("easetype", iTween.EaseType.linear);

		iTween.MoveTo(m_ButtonsContainer.gameObject, transitionHashTable);
	}
}
