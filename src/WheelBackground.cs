/*
 * Wheel background that picks the color ramps the wheel offers when it wakes. For fur, every ramp
 * is used in serialized order. For skin, each part to color gets a distinct random ramp applied
 * through the color-ramp shader, and the chosen ramps are listed in part order.
 */
using System.Collections.Generic;
using UnityEngine;

public class WheelBackground : MonoBehaviour
{
	[SerializeField]
	protected BudgeSprite[] m_PartsToColor;
	[SerializeField]
	protected Texture2D[] m_ColorRamps;
	[SerializeField]
	protected GameEnums.eCamouflageType m_CamouflageType;

	protected List<Texture2D> m_ChosenColorRamps = new List<Texture2D>();

	public List<Texture2D> ChosenColorRamps{ get { return m_ChosenColorRamps; } }

	protected void Awake()
	{
		Init();
	}

	protected void Init()
	{
		List<int> possibleValues = new List<int>();

		for (int i = 0; i < m_ColorRamps.Length; i++)
		{
			possibleValues.Add(i);
		}

		// Any other camouflage type leaves ChosenColorRamps empty.
		switch (m_CamouflageType)	
		{
			case GameEnums.eCamouflageType.Fur:
				m_ChosenColorRamps.AddRange(m_ColorRamps);
				break;

			case GameEnums.eCamouflageType.Skin:
				for (int i = 0; i < m_PartsToColor.Length; i++)
				{
					// Each drawn index is removed from possibleValues, so no two parts share a
					// ramp. With 4 ramps and 3 parts, one ramp goes unused. There must be at least
					// as many ramps as parts.
					int randVal = Random.Range(0, possibleValues.Count);
					Texture2D ramp = m_ColorRamps[possibleValues[randVal]];

					m_PartsToColor[i].GetComponent<Renderer>().material.shader = GameConstants.COLOR_RAMP_SHADER;
					m_PartsToColor[i].GetComponent<Renderer>().material.SetTexture("_RampTex", ramp);
					m_ChosenColorRamps.Add(ramp);

					possibleValues.RemoveAt(randVal);
				}

				break;
		}
	}
}
