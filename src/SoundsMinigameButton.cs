/*
 * Button for the sounds minigame that swaps three sprites between push and release names and tints
 * the inside sprite as touches go down, up, fire or cancel. Start builds the two name maps, keyed
 * by the three sprite references, and then shows the released look. Firing restores the released
 * look, runs the base fire, and then invokes the handler set through OnButtonFireAction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SoundsMinigameButton : UIButton
{
	private const string BUTTON_SPRITE_NAME				= "SoundButton";
	private const string BUTTON_PUSH_SPRITE_NAME		= "SoundButtonPush";
	private const string BUTTON_INSIDE_SPRITE_NAME		= "SoundButtonInside";
	private const string BUTTON_INSIDE_PUSH_SPRITE_NAME	= "SoundButtonInsidePush";
	private const string BUTTON_ICON_SPRITE_NAME		= "SoundIcon";
	private const string BUTTON_ICON_PUSH_SPRITE_NAME	= "SoundIconPush";

	/// <summary>
	/// Setting this property replaces every handler on the event instead of adding one.
	/// </summary>
	public Action OnButtonFireAction
	{
		get { return m_OnButtonFire; }
		set { m_OnButtonFire = value; }
	}

	event Action m_OnButtonFire;

	[SerializeField] Color m_ButtonUpColor;
	[SerializeField] Color m_ButtonDownColor;
	[SerializeField] BudgeSprite m_ButtonSprite;
	[SerializeField] BudgeSprite m_ButtonInsideSprite;
	[SerializeField] BudgeSprite m_ButtonIconSprite;

	Dictionary<BudgeSprite, string> m_ButtonDownSpriteNames = new Dictionary<BudgeSprite, string>();
	Dictionary<BudgeSprite, string> m_ButtonUpSpriteNames = new Dictionary<BudgeSprite, string>();

	/// <summary>
	/// Dictionary.Add throws on a null or repeated key, so all three sprite fields must be assigned
	/// and distinct before Start runs.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		// Initialize sprites for down states.
		m_ButtonDownSpriteNames.Add(m_ButtonSprite, BUTTON_PUSH_SPRITE_NAME);
		m_ButtonDownSpriteNames.Add(m_ButtonInsideSprite, BUTTON_INSIDE_PUSH_SPRITE_NAME);
		m_ButtonDownSpriteNames.Add(m_ButtonIconSprite, BUTTON_ICON_PUSH_SPRITE_NAME);
				
		// Initialize sprites for up states.
		m_ButtonUpSpriteNames.Add(m_ButtonSprite, BUTTON_SPRITE_NAME);
		m_ButtonUpSpriteNames.Add(m_ButtonInsideSprite, BUTTON_INSIDE_SPRITE_NAME);
		m_ButtonUpSpriteNames.Add(m_ButtonIconSprite, BUTTON_ICON_SPRITE_NAME);		
		
		// Initialize button to released appearance.
		SetReleasedAppearance();
	}

	public override bool OnButtonDown()
	{
		bool touchDown = base.OnButtonDown();

		// The pushed look is shown only when the base accepted the touch.
		if(touchDown)
		{
			SetPushedAppearance();
		}

		return touchDown;
	}

	public override void OnButtonUp()
	{
		base.OnButtonUp();
		SetReleasedAppearance();
	}

	public override void OnButtonFire()
	{
		SetReleasedAppearance();

		base.OnButtonFire();

		if(m_OnButtonFire != null)
		{
			m_OnButtonFire();
		}
	}

	public override void OnButtonCancel()
	{
		base.OnButtonCancel();

		// A disabled button keeps its current look on cancel.
		if(m_IsEnabled)
		{
			SetReleasedAppearance();
		}
	}

	void SetPushedAppearance()
	{
		SetColor(m_ButtonDownColor);
		SwitchSprites(m_ButtonDownSpriteNames);
	}

	void SetReleasedAppearance()
	{
		SetColor(m_ButtonUpColor);
		SwitchSprites(m_ButtonUpSpriteNames);
	}

	void SetColor(Color color)
	{
		// Only the inside sprite is tinted; the frame and icon keep their colors.
		if (m_ButtonInsideSprite != null)
		{
			m_ButtonInsideSprite.color = color;
		}
	}

	void SwitchSprites(Dictionary<BudgeSprite, string> spriteDict)
	{
		foreach (KeyValuePair<BudgeSprite, string> pair in spriteDict)
		{
			BudgeSprite budgeSprite = pair.Key;
			string spriteName = pair.Value;

			// Null sprites and empty names are skipped.
			if (budgeSprite != null && !string.IsNullOrEmpty(spriteName))
			{
				budgeSprite.SwitchSprite(spriteName);
			}
		}
	}
}
