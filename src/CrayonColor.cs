using UnityEngine;

/// <summary>
/// Data class defining a unique crayon color.
/// </summary>
[System.Serializable]
public class CrayonColor
{
	/// <summary>
	/// Enum used to clearly identify a specific color.
	/// </summary>
	public enum eColorId
	{
		/// <summary>
		/// Explicit numbering starts at 0, and the view turns ColorId.ToString() into asset names,
		/// so renaming or reordering members changes serialized data and telemetry.
		/// </summary>
		BLACK = 0,
		BLUE,
		BROWN,
		DARK_PURPLE,
		GREEN,
		ORANGE,
		PINK,
		PURPLE,
		RED,
		WHITE,
		YELLOW,
		LIGHT_BROWN,
		TEAL,
		GREY,
		LIGHT_PINK,
		DARK_RED,
		AQUA_GREEN,
		LIME_GREEN
	}

	[SerializeField]
	private eColorId m_ColorId;
	[SerializeField]
	private Color m_BrushColor;
	[SerializeField]
	private Texture m_RampTexture;

	public eColorId ColorId
	{
		get { return m_ColorId; }
	}

	public Color BrushColor
	{
		get { return m_BrushColor; }
	}

	public Texture RampTexture
	{
		get { return m_RampTexture; }
	}
}
