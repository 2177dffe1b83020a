using UnityEngine;

/// <summary>
/// This button will change the color a the main crayon tool when picked.
/// </summary>
public class CrayonTrayButton : UIButton
{
	private const string RAMP_TEXTURE_PROPERTY_NAME = "_RampTex";

	[SerializeField]
	private CrayonColor.eColorId m_ColorId;
	[SerializeField]
	private CrayonColorPalette m_ColorPalette;
	[SerializeField]
	private Renderer m_CrayonRenderer; // Renderer for the visual .crayon in the scene
	[SerializeField]
	private Renderer m_WrapperRenderer; // Renderer for the visual .crayonwrapper in the scene
	[SerializeField]
	private Shader m_ColorRampShader; // Shader needed to support a Color Ramp texture.

	private CrayonColor m_Color;
	/// <summary>
	/// Kept so Alpha can return the last value set without reading the material.
	/// </summary>
	private float m_Alpha; // We should keep track of the alpha since the user might modify it while the object is not enabled

	#region Accessors

	public float Alpha { get { return m_Alpha; } set { SetAlpha(value); } }
	public CrayonColor Color { get { return m_Color; } }

	#endregion

	#region Unity API

	protected override void Awake()
	{
		// Set before base.Awake so the base setup can take the multi-touch setting into account.
		m_UseMultiTouches = true;
		base.Awake();

		InitializeColor();
	}

	#endregion

	#region UIButton Implementation



	public override void OnButtonFire()
	{
		base.OnButtonFire();
		// Notifies with the color as args. CrayonTray reacts to IsDown, not to this notification.
		NotifyObservers(m_Color);
	}

	#endregion

	private void InitializeColor()
	{
		if (m_ColorPalette != null)
		{
			CrayonColor color = m_ColorPalette.GetColor(m_ColorId);
			if (color != null)
			{
				SetColor(color);
			}
		}
	}

	private void SetAlpha(float alpha)
	{
		m_Alpha = alpha;
		SetRendererAlpha(m_CrayonRenderer, alpha);
		SetRendererAlpha(m_WrapperRenderer, alpha);
	}

	private void SetColor(CrayonColor color)
	{
		if (color != null)
		{
			m_Color = color;
			SetColorRampTexture(m_CrayonRenderer, color.RampTexture);
			SetColorRampTexture(m_WrapperRenderer, color.RampTexture);
		}
	}

	// Apply the ramp texture to a material. If the material has no RAMP_TEXTURE_PROPERTY_NAME property, the ColorRamp shader is applied on it
	// But that shouldn't be the case since standard diffuse shader supports the RAMP_TEXTURE_PROPERTY_NAME texture property
	private void SetColorRampTexture(Renderer rampRenderer, Texture rampTexture)
	{
		if (rampRenderer != null && rampTexture != null)
		{
			Material material = rampRenderer.material;

			if (material != null)
			{
				if (!material.HasProperty(RAMP_TEXTURE_PROPERTY_NAME) && m_ColorRampShader != null)
				{
					material.shader = m_ColorRampShader;
				}

				material.SetTexture(RAMP_TEXTURE_PROPERTY_NAME, rampTexture);
			}
		}
	}


	private void SetRendererAlpha(Renderer renderer, float alpha)
	{
		// Throws if either renderer is null, unlike SetColorRampTexture, which skips null
		// renderers.
		Color finalColor = renderer.material.color;
		finalColor.a = alpha;
		renderer.material.color = finalColor;
	}
}
