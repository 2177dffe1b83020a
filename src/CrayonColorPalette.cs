using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data class defining all possible crayon colors and their ramp textures.
/// </summary>
public class CrayonColorPalette : MonoBehaviour
{
	[SerializeField]
	private List<CrayonColor> m_Colors;

	/// <summary>
	/// Gets the CrayonColor for a specific color.
	/// </summary>
	/// <returns>The color.</returns>
	/// <param name="colorId">Color identier.</param>
	public CrayonColor GetColor(CrayonColor.eColorId colorId)
	{
		foreach (CrayonColor color in m_Colors)
		{
			if (color.ColorId == colorId)
			{
				return color;
			}
		}

		return null;
	}
}
