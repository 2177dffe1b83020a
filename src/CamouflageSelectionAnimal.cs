/*
 * Minigame animal whose listed renderers can be retinted by swapping a color ramp texture;
 * InitColorRamp applies the serialized default ramp.
 */
using UnityEngine;

public class CamouflageSelectionAnimal : MinigameAnimal
{
	protected const float FADE_TIME = 1.0f;

	[SerializeField]
	protected Renderer[] m_RenderersToTint;
	[SerializeField]
	protected GameEnums.eCamouflageType m_CamouflageType;
	[SerializeField]
	protected Texture2D m_DefaultColorRamp;
	
	public Texture2D ColorRamp
	{
		set 
		{
			foreach(Renderer rend in m_RenderersToTint)
			{
				// The shader is switched before the texture is set, so the ramp applies whatever
				// shader the material started with.
				rend.material.shader = GameConstants.COLOR_RAMP_SHADER;
				rend.material.SetTexture("_RampTex", value);
			}
		}
	}
	public GameEnums.eCamouflageType CamouflageType
	{
		get { return m_CamouflageType; }
	}

	public void InitColorRamp()
	{
		ColorRamp = m_DefaultColorRamp;
	}
}
