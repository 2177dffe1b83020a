/*
 * Lists the tray's crayon buttons and listens to them. On a press it stores the selection, hides
 * that button and raises OnColorSelected with its color. Initialize must run first: it keeps the
 * tool, takes the buttons from the scroll controller's children when scroll data is given, and
 * registers as their observer. SetButtonTrayPosition(true) shows every button again, and
 * ChooseRandomTrayItem selects one as if it had been pressed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages the 'tray' of buttons the user can pick from. These buttons will change the color of the crayon tool.
/// </summary>
public class CrayonTray : SubjectObserver, IObserver
{
	public delegate void TrayEventDelegate(CrayonColor color);
	private event TrayEventDelegate m_OnColorSelected;

	/// <summary>
	/// Exposes the event's delegate through get and set, so a += on this property reads the
	/// delegate, combines it and writes it back.
	/// </summary>
	public TrayEventDelegate OnColorSelected
	{
		get { return m_OnColorSelected; }
		set { m_OnColorSelected = value; }
	}

	private const float DEFAULT_BUTTON_ALPHA = 1f;
	private const float SELECTED_BUTTON_OFFSET_X = -100;

	[SerializeField]
	private List<CrayonTrayButton> m_Buttons;
	[SerializeField]
	private ScrollItemController m_ScrollItemController;
	[SerializeField]
	private Transform m_CrayonToolAnchor;

	private CrayonTrayButton m_CurrentCrayonButtonSelected;
	private CrayonTool m_CrayonTool;

	public CrayonTrayButton CurrentButtonSelected
	{
		get { return m_CurrentCrayonButtonSelected; }
	}

	public Transform CrayonToolAnchor
	{
		get { return m_CrayonToolAnchor; }
	}


	protected override void OnDestroy()
	{
		base.OnDestroy();
		UnregisterButtons();
	}

	public override void OnNotify(ISubject subject, System.Object args)
	{
		base.OnNotify(subject, args);

		CrayonTrayButton trayButton = subject as CrayonTrayButton;
		// Only the press-down state changes the selection.
		if( trayButton.IsDown(subject, args) ) 
		{
			SetSelection(trayButton);
		}
	}

	public void SetButtonTrayPosition(bool NoneSelected = false)
	{
		foreach(CrayonTrayButton button in m_Buttons)
		{					
			// Only the current selection is hidden; with NoneSelected every button is shown.
			bool isSelected = NoneSelected ? false : button == m_CurrentCrayonButtonSelected;
			button.gameObject.SetActive(!isSelected);
		}
	}

	public void ChooseRandomTrayItem()
	{
		// The int overload excludes the max, so any button index can be drawn.
		int randomButton = Random.Range(0, m_Buttons.Count);
		SetSelection(m_Buttons[randomButton]);
	}

	public void Initialize(ColoringScrollData scrollData, CrayonTool crayonTool)
	{
		m_CrayonTool = crayonTool;
		SetScrollData(scrollData);
		RegisterButtons();
	}

	#region Observer Registration

	private void RegisterButtons()
	{
		if (m_Buttons != null)
		{
			foreach (CrayonTrayButton button in m_Buttons)
			{
				button.RegisterObserver(this);
			}
		}
	}

	private void UnregisterButtons()
	{
		if (m_Buttons != null)
		{
			foreach (CrayonTrayButton button in m_Buttons)
			{
				button.UnregisterObserver(this);
			}
		}
	}
	#endregion

	#region Tray Selection
	private void SetSelection(CrayonTrayButton button)
	{
		if (button == null)
		{
			Debug.LogError("CrayonTrayButton is null.", this.gameObject);
			return;
		}

		m_CurrentCrayonButtonSelected = button;

		SetButtonTrayPosition();
		
		// With no handler, the selection is stored silently.
		if (m_OnColorSelected != null)
		{
			m_OnColorSelected(button.Color);
		}
	}
	#endregion

	private void SetScrollData(ColoringScrollData scrollData)
	{
		// When either is null, the serialized button list stays as it is.
		if (m_ScrollItemController != null && scrollData != null)
		{
			m_ScrollItemController.ScrollData = scrollData;
			CrayonTrayButton[] buttons = m_ScrollItemController.GetComponentsInChildren<CrayonTrayButton>();
			m_Buttons = new List<CrayonTrayButton>(buttons);
		}
	}
}
