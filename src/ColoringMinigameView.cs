/*
 * Runs the coloring minigame: Start reads the fill ratio, and LoadAssets builds the crayon tool,
 * tray and canvases and leaves the canvases disabled until a tray color is picked through
 * SetToolColor. Canvases and the Next button notify this view through OnNotify. Touch begins log
 * the crayon color for telemetry, and touch ends reveal the Next button once enough canvas groups
 * have been touched. An idle hint timer selects a random crayon and scribbles over up to two
 * untouched canvases before HintDone turns drawing off. Pressing Next auto-fills every group,
 * praises the player, sends telemetry and hands over to the base completion.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColoringMinigameView : CustomMinigameView
{
	/// <summary>
	/// Fallback for the share of canvas groups that must be touched; with 4 groups, 0.5 means 2
	/// touched groups reveal the Next button.
	/// </summary>
	private const float DEFAULT_COMPLETION_FILL_RATIO = 0.5f;
	private const float Y_OFFSET = 50f; // Offset between tool anchor and button tray
	private const string TOOL_PREFAB_PATH = "Minigames/Coloring/";
	private const string TOOL_PREFAB_NAME = "CrayonTool";
	private const string TRAY_PREFAB_PATH = "Minigames/Coloring/";
	private const string TRAY_PREFAB_NAME = "CrayonTray";

	private const string HINT_DONE_VO_KEY = "HINT_DONE";
	private const string CHANGE_COLOR_KEY = "CHANGE_CRAYON";
	private const string CONFIG_KEY_COMPLETION_FILL_RATIO = "ColoringTotalCompletionFillRatio";
	/// <summary>
	/// Number of untouched canvases a single hint run scribbles over before HintDone stops drawing.
	/// </summary>
	private const int NB_OF_CANVAS_FOR_HINT = 2;


	[SerializeField]
	private ColoringCanvasConstructor m_ColoringCanvasConstructor;
	[SerializeField]
	private CrayonColorPalette m_CrayonColorPalette;
	[SerializeField]
	private UIButton m_NextButton;
	[SerializeField]
	private AudioClip m_CrayonOutSound;
	[SerializeField]
	private RevealNextButton m_RevealNextButton;

	/// <summary>
	/// Asset names of each crayon color that began a canvas touch, kept without duplicates and sent
	/// in the completion telemetry.
	/// </summary>
	private List<string> m_ColorsUsed = new List<string>();

	//Data
	private ColoringAnimal ColoringAnimal
	{
		get { return m_MinigameAnimal as ColoringAnimal; }
	}

	private ColoringMinigameData ColoringData
	{
		get { return m_MinigameData as ColoringMinigameData; }
	}

	//Scene
	private ColoringMinigameSceneSetup ColoringSceneSetup
	{
		get { return SceneSetup as ColoringMinigameSceneSetup; }
	}

	private List<ColoringAnimalCanvas> m_Canvases;

	//Tools
	private CrayonTool m_CrayonTool;
	private CrayonTray m_CrayonTray;
	private Timer m_ShowCrayonToolAfterHideTimer;

	// Prompt vo force : Prevent theses VO to play if user as already touch the canvas
	private bool m_IsCanvasBeingTouched = false;
	/// <summary>
	/// Set on the first canvas touch and never cleared; from then on PlayPromptVO no longer plays
	/// the requested key.
	/// </summary>
	private bool m_IsPromptVOCanvasWasTouched = false;
	/// <summary>
	/// Set when the color changes after a canvas touch, or when the Next button finishes showing;
	/// once set, the change-color prompt no longer plays.
	/// </summary>
	private bool m_IsPromptVODisabledOnColorChange = false;

	//Coloring Completion
	private float m_CompletionRatio;

	//Minigame completion
	private bool m_IsRevealButtonDone = false;

	//Post Completion Hint
	private int m_HintCanvasCount = 0;

	/// <summary>
	/// Stays true until LoadAssets has initialized the tray, so a selection made before that skips
	/// the crayon sound in SetToolColor.
	/// </summary>
	private bool m_IsInitialColorButton = true;

	protected override void Start()
	{
		// The configured value is read before base.Start runs, with 0.5 passed as the default.
		m_CompletionRatio = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_COMPLETION_FILL_RATIO, DEFAULT_COMPLETION_FILL_RATIO);
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_CrayonTray != null)
		{
			// Removing a freshly built delegate works because delegate equality compares target
			// and method, which match the one added in LoadCrayonTray.
			m_CrayonTray.OnColorSelected -= new CrayonTray.TrayEventDelegate(SetToolColor);
		}
		// m_Canvases is only assigned in LoadAssets; a view destroyed before that has none.
		if (m_Canvases != null)
		{
			UnregisterObservers(m_Canvases);
		}
		UnregisterButton(m_NextButton);
	}

	#region Asset Loading

	protected override void LoadAssets()
	{
		base.LoadAssets();

		// Order matters: the tool must exist before the tray, which is handed it in Initialize,
		// and the canvases are taken from the constructor only after it is initialized with the
		// animal.
		m_CrayonTool = LoadCrayonTool(TOOL_PREFAB_NAME);
		m_CrayonTray = LoadCrayonTray(TRAY_PREFAB_NAME);

		m_ColoringCanvasConstructor.Initialize(ColoringAnimal);
		m_Canvases = m_ColoringCanvasConstructor.Canvases;
		RegisterObservers(m_Canvases);

		RegisterButton(m_NextButton);

		// Create new instance so we dont modify the original asset
		ColoringScrollData trayScrollData = Instantiate(ColoringAnimal.ScrollData);
		// Parented under this view with its local values kept (worldPositionStays false).
		trayScrollData.transform.SetParent(this.transform, false);
		m_CrayonTray.Initialize(trayScrollData, m_CrayonTool);

		m_IsInitialColorButton = false;

		m_CrayonTool.MoveOffscreen();

		// Drawing stays off until the first tray selection calls SetToolColor, which enables the
		// canvases.
		EnableCanvases(false);
	}

	/// <summary>
	/// Play a Prompt VO or congrats
	/// </summary>
	/// <param name="promptVOKey"> Vo key to play. If null will play random vo from config data</param>
	/// <returns>True if Vo radio emitter played</returns>
	public override bool PlayPromptVO(string promptVOKey = null)
	{
		// Priority chain: the requested key plays only while no canvas has ever been touched.
		// After a touch, the change-color prompt plays until a color change or the reveal sets the
		// disable flag. After that, only the done hint plays, and only once the Next button is
		// shown and no finger is on a canvas. Otherwise nothing plays and false is returned.
		if (!m_IsPromptVOCanvasWasTouched && !m_IsCanvasBeingTouched)
		{
			return base.PlayPromptVO(promptVOKey);
		}

		if (!m_IsPromptVODisabledOnColorChange)
		{
			return base.PlayPromptVO(CHANGE_COLOR_KEY);
		}

		if (m_IsRevealButtonDone && !m_IsCanvasBeingTouched)
		{
			return base.PlayPromptVO(HINT_DONE_VO_KEY);
		}
		return false;
	}


	// UIButton default clik
	public override void OnNotify(ISubject subject, System.Object args)
	{
		base.OnNotify(subject, args);

		UIButton button = subject as UIButton;
		// Canvas events carry a TouchableComponentState; any other subject is checked as a
		// possible button press.
		if (subject is ColoringAnimalCanvas && args is TouchableComponent.TouchableComponentState)
		{
			TouchableComponent.TouchableComponentState state = (TouchableComponent.TouchableComponentState)args;
			if (state == TouchableComponent.TouchableComponentState.TouchBegan)
			{
				// We add a each new color used to the list for telemetry
				string newColor = GameEnums.EnumToAssetName(m_CrayonTool.Color.ColorId.ToString());
				if (!m_ColorsUsed.Contains(newColor))
				{
					m_ColorsUsed.Add(newColor);
				}

				m_IsPromptVOCanvasWasTouched = true;
				m_IsCanvasBeingTouched = true;
			}
			if (state == TouchableComponent.TouchableComponentState.TouchEnded)
			{
				// Checked on every touch end, so the reveal runs again each time the ratio is
				// still met.
				if (AreEnoughGroupTouched(m_CompletionRatio))
				{
					ActivateRevealNextButtonSequence();
				}
				m_IsCanvasBeingTouched = false;
			}
			// Any canvas touch event restarts the idle hint countdown.
			RestartHintTimer(false);
		}
		else if (button != null && button.IsFired(subject, args))
		{
			OnNextButtonClicked();
		}
	}

	#endregion

	//Post Timer Complete
	protected override void OnHintTimerDone()
	{
		// A hint runs only when some canvas group is still untouched. The random tray pick enables
		// the canvases and the tool through SetToolColor, and the counter is reset so the chain
		// gets its full two canvases.
		List<ColoringAnimalCanvas> remainingCanvases = GetIncompleteCanvases();
		if (remainingCanvases != null && remainingCanvases.Count > 0)
		{
			m_CrayonTray.ChooseRandomTrayItem();
			m_HintCanvasCount = 0;
			ShowHintOnIncompleteCanvas();
		}
	}

	protected virtual void ShowHintOnIncompleteCanvas()
	{
		List<ColoringAnimalCanvas> remainingCanvases = GetIncompleteCanvases();
		if (remainingCanvases != null && remainingCanvases.Count > 0)
		{
			if (m_HintCanvasCount < NB_OF_CANVAS_FOR_HINT)
			{
				// Random.Range with ints excludes the max, so any index from 0 to Count-1 can be
				// picked, and the same canvas may be hinted twice.
				int canvasToHint = UnityEngine.Random.Range(0, remainingCanvases.Count);
				ColoringAnimalCanvas canvas = remainingCanvases[canvasToHint];

				if (canvas != null && m_CrayonTool != null && m_CrayonTool.InactivityHint != null)
				{
					// Passes itself as the hint's callback to chain runs: when ShowHint calls
					// back, the count goes from 0 to 1, then 2, and the call after that reaches
					// HintDone. If the canvas, tool or hint is null, the count is not advanced and
					// no hint is started, so the chain ends there.
					m_CrayonTool.InactivityHint.ShowHint(m_CrayonTool.Visual, canvas.HintAnchor, ShowHintOnIncompleteCanvas);
					m_HintCanvasCount++;
				}
			}
			else
			{
				HintDone();
			}
		}
	}

	protected virtual void HintDone()
	{
		// Turns drawing off and shows every tray button again (SetButtonTrayPosition(true)), so
		// the player must pick a crayon to resume.
		EnableCanvases(false);
		m_CrayonTool.IsEnabled = false;
		m_CrayonTool.MoveOffscreen();
		m_CrayonTray.SetButtonTrayPosition(true);
		RestartHintTimer(false);
	}


	#region Minigame Completion
	protected override void OnMiniGameCompleteWrapper()
	{
		// Auto-fill runs before telemetry and before the base completion; each group takes its
		// most used color and is disabled before filling.
		AutoFillCanvasWithMostUsedColor();
		m_CrayonTool.InactivityHint.StopHint();
		m_CrayonTool.MoveOffscreen();

		//Play VO praising player
		VOController.Instance.PlayRandomVO(VOData.MINIGAME_COMPLETED_CONGRATULATIONS);
		List<string> excludeLayerList = new List<string> { "IgnoreRenderCamera" };
		// Moves the animal's objects to the UI layer, passing IgnoreRenderCamera as the exclusion
		// list.
		GenericFunctions.ChangeLayersRecursively(m_MinigameAnimal.gameObject, "UI", excludeLayerList);

		OnMinigameCompleteTelemetry();
		base.OnMiniGameCompleteWrapper();
	}
	#endregion




	private void ActivateRevealNextButtonSequence()
	{
		m_RevealNextButton.ShowNextButton(true, OnNextButtonShowDone);
	}

	#region Asset Loading
	private CrayonTool LoadCrayonTool(string toolName)
	{
		CrayonTool crayonTool = GameAssetLoader.LoadAsset<CrayonTool>(toolName, TOOL_PREFAB_PATH, false);
		crayonTool.transform.SetParent(ColoringSceneSetup.ToolAnchor, false);
		// The tool starts red; if the palette has no red it returns null, and the tool's setter
		// ignores null and keeps its current color.
		crayonTool.Color = m_CrayonColorPalette.GetColor(CrayonColor.eColorId.RED);
		return crayonTool;
	}


	private CrayonTray LoadCrayonTray(string trayName)
	{
		CrayonTray crayonTray = GameAssetLoader.LoadAsset<CrayonTray>(trayName, TRAY_PREFAB_PATH, false);
		crayonTray.transform.SetParent(ColoringSceneSetup.TrayAnchor, false);
		// Removed again in OnDestroy; this subscription is how tray selections reach the view.
		crayonTray.OnColorSelected += new CrayonTray.TrayEventDelegate(SetToolColor);
		return crayonTray;
	}
	#endregion

	#region Coloring Tool
	private void SetToolColor(CrayonColor color)
	{
		if (!m_IsInitialColorButton)
		{
			AudioManager.Instance.PlaySFX(m_CrayonOutSound);
		}

		// The tool is placed beside the newly selected button, which SetSelection has already
		// stored before raising the event.
		SetNewOnSelectedPosition();
		EnableCanvases(true);
		// The hint timer is stopped while colors are applied and restarted at the end, so each
		// selection begins a fresh idle countdown.
		StopHintTimer(false);

		m_CrayonTool.IsEnabled = true;

		// Canvas was touched but player change color                    
		if (m_IsPromptVOCanvasWasTouched)
		{
			m_IsPromptVODisabledOnColorChange = true;
		}

		foreach (var canvas in m_Canvases)
		{
			canvas.BrushColor = color.BrushColor;
			// Each canvas gets the brush color and a point id built from the Color's string form.
			canvas.PointID = color.BrushColor.ToString();
		}

		if (m_CrayonTool != null && color != null)
		{
			m_CrayonTool.Color = color;
		}

		RestartHintTimer(false);
	}

	#endregion

	#region Observer Registration

	private void RegisterObservers(List<ColoringAnimalCanvas> canvases)
	{
		foreach (ColoringAnimalCanvas canvas in canvases)
		{
			canvas.RegisterObserver(this);
		}
	}

	private void UnregisterObservers(List<ColoringAnimalCanvas> canvases)
	{
		foreach (ColoringAnimalCanvas canvas in canvases)
		{
			canvas.UnregisterObserver(this);
		}
	}

	private void RegisterButton(UIButton button)
	{
		button.RegisterObserver(this);
	}

	private void UnregisterButton(UIButton button)
	{
		button.UnregisterObserver(this);
	}

	#endregion

	private bool AllCanvasesCompleted()
	{
		bool allCompleted = true;
		foreach (ColoringAnimalCanvas canvas in m_Canvases)
		{
			// Uses &= without an early exit, so every canvas is evaluated; an empty list gives
			// true.
			allCompleted &= canvas.Evaluation.IsCompleted;
		}
		return allCompleted;
	}

	private List<ColoringAnimalCanvas> GetIncompleteCanvases()
	{
		List<ColoringAnimalCanvas> incompleteCanvases = new List<ColoringAnimalCanvas>();
		foreach (ColoringAnimalCanvas canvas in m_Canvases)
		{
			// Canvases without a group are left out here, whereas AllCanvasGroupColored treats
			// them as failures.
			if (canvas.Group != null && !canvas.Group.IsGroupCanvasTouched)
			{
				incompleteCanvases.Add(canvas);
			}
		}
		return incompleteCanvases;
	}

	private void OnNextButtonClicked()
	{
		m_NextButton.m_IsEnabled = false;
		OnMiniGameCompleteWrapper();
	}

	private void AutoFillCanvasWithMostUsedColor()
	{
		foreach (ColoringCanvasGroup group in m_ColoringCanvasConstructor.GroupedCanvas)
		{
			group.SetMostUsedColorPerGroup();
			group.SetCanvasesEnabled(false);
			group.AutoFillGroupCanavs();
		}
	}

	#region Utilities

	/// <param name="isEnabled">If <c>true</c> is enabled.</param>
	private void EnableCanvases(bool isEnabled = false)
	{
		foreach (ColoringCanvasGroup group in m_ColoringCanvasConstructor.GroupedCanvas)
		{
			group.SetCanvasesEnabled(isEnabled);
		}
	}

	private bool AllCanvasGroupColored()
	{
		foreach (ColoringAnimalCanvas canvas in m_Canvases)
		{
			if (canvas.Group != null)
			{
				if (!canvas.Group.IsGroupCanvasTouched)
				{
					return false;
				}
			}
			else
			{
				Debug.LogError(canvas.name + " has no group");
				return false;
			}
		}
		return true;
	}

	private bool AreEnoughGroupTouched(float percent)
	{
		float nbGroupTouch = 0;
		foreach (ColoringCanvasGroup group in m_ColoringCanvasConstructor.GroupedCanvas)
		{
			if (group.IsGroupCanvasTouched)
			{
				nbGroupTouch++;
			}
		}

		// nbGroupTouch is a float, so the division is not truncated: 3 touched out of 5 groups
		// gives 0.6, which meets a 0.5 ratio.
		return (nbGroupTouch / m_ColoringCanvasConstructor.GroupedCanvas.Count) >= percent;
	}

	private bool AllCanvasGroupFilled()
	{
		foreach (ColoringAnimalCanvas canvas in m_Canvases)
		{
			if (canvas.Group != null)
			{
				// Needs a fill strictly above the ratio: with 0.5, a group at exactly 0.5 fails.
				if (canvas.Group.GetFillRatio() <= m_CompletionRatio)
				{
					return false;
				}
			}
			else
			{
				Debug.LogError(canvas.name + " has no group");
				return false;
			}
		}
		return true;
	}

	private void SetNewOnSelectedPosition()
	{
		// x comes from the tray's tool anchor, y sits Y_OFFSET below the selected button (a button
		// at y 300 gives 250), and z is kept.
		m_CrayonTool.Visual.gameObject.transform.position = new Vector3(m_CrayonTray.CrayonToolAnchor.position.x,
			m_CrayonTray.CurrentButtonSelected.transform.position.y - Y_OFFSET,
			m_CrayonTool.Visual.gameObject.transform.position.z);
	}
	#endregion

	#region Telemetry
	private void OnMinigameCompleteTelemetry()
	{
		//Telemetry
		string minigameType = m_MinigameData.MinigameType;
		string animalName = m_MinigameAnimal.Name;
		string[] colorsUsed = m_ColorsUsed.ToArray();
		Telemetry.MiniGame_MiniGameType_AnimalName_ColorsUsed(minigameType, animalName, colorsUsed);
	}
	#endregion

	private void OnNextButtonShowDone()
	{
		m_IsRevealButtonDone = true;
		// Setting this flag moves PlayPromptVO past the change-color prompt, towards the done
		// hint.
		m_IsPromptVODisabledOnColorChange = true;

		PlayPromptVO();
	}
}
