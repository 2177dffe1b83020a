using UnityEngine;

/// <summary>
/// Manages the visuals for the tool that will allow the user to paint on the canvas.
/// </summary>
public class CrayonTool : MonoBehaviour, ITouchable
{
	/// <summary>
	/// Same property name as in CrayonTrayButton, so the tool and tray crayons share ramp
	/// materials.
	/// </summary>
	private const string RAMP_TEXTURE_PROPERTY_NAME = "_RampTex";

	[SerializeField]
	private Renderer m_CrayonRenderer; // Renderer for the visual .crayon in the scene
	[SerializeField]
	private Renderer m_WrapperRenderer; // Renderer for the visual .crayonwrapper in the scene
	[SerializeField]
	private Shader m_ColorRampShader; // Shader needed to support a Color Ramp texture.
	[SerializeField]
	private Transform m_ToolVisual; // Parent of the visual components. 
	[SerializeField]
	private bool m_AlwaysVisible; // Should the tool always be visible or should it disappear when not being used
	[SerializeField]
	private bool m_SwallowsTouches;
	[SerializeField]
	private TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Lowest;
	[SerializeField]
	private ScrilbbleOnTargetHint m_InactivityHint; // Show hand to use the tool if idle
	[SerializeField]
	private Transform m_OffscreenAnchor; // Anchor when tool disappear when not being used
	[SerializeField]
	private ColoringTouchController m_Controller; // Controller use the tool

	private CrayonColor m_Color;
	private TouchableComponent m_TouchableComponent;

	private BudgeSprite[] m_ToolVisualSprites;
	private bool m_IsEnabled = false;

	#region Accessors

	public CrayonColor Color { get { return m_Color; } set { SetColor(value); } }
	public float Alpha { set { SetAlpha(value); } }
	public Transform Visual { get { return m_ToolVisual; } }
	public ScrilbbleOnTargetHint InactivityHint { get { return m_InactivityHint; } }
	public bool IsEnabled { get { return m_IsEnabled; } set { m_IsEnabled = value; } }

	#endregion

	#region Unity API

	private void Awake()
	{
		if (m_ToolVisual != null)
		{
			m_ToolVisualSprites = m_ToolVisual.GetComponentsInChildren<BudgeSprite>(true);
		}

		if (m_Controller == null)
		{
			// Fallback lookup by scene object name. It throws if no object has that name, and it
			// links the controller back to this tool.
			m_Controller = GameObject.Find("ColoringTouchController").GetComponent<ColoringTouchController>();
			if (m_Controller != null)
			{
				m_Controller.m_DrawingTool = this;
			}
		}

		// Show the tool at first
		if (m_AlwaysVisible)
		{
			SetAlpha(1f);
		}
	}


	private void Start()
	{
		InitializeTouchableComponent();
	}

	private void OnDestroy()
	{
		UnregisterTouchableComponent();
	}
	#endregion

	#region ITouchable implementation

	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		if (m_IsEnabled)
		{
			if (m_InactivityHint != null)
			{
				m_InactivityHint.StopHint();
			}
			if (!m_AlwaysVisible)
			{
				m_ToolVisual.gameObject.SetActive(true);
				SetAlpha(1f);
			}

			// Reapplies the current color on each touch, so the renderers always show the selected
			// ramp.
			SetColor(m_Color);
			SetToolPosition(evt);
		}

		// Returns false while disabled, so the touch system knows the touch was not handled.
		return m_IsEnabled;
	}

	public virtual void OnTouchMoved(TouchEvent evt)
	{
		if (m_IsEnabled)
		{
			if (m_InactivityHint != null)
			{
				m_InactivityHint.StopHint();
			}
			SetToolPosition(evt);
		}
	}

	public virtual void OnTouchEnded(TouchEvent evt)
	{
		if (m_IsEnabled && !m_AlwaysVisible)
		{
			MoveOffscreen();
		}
	}
	#endregion

	public void MoveOffscreen()
	{
		Vector3 newPosition = m_OffscreenAnchor.position;
		// Only x and y come from the anchor. z is kept to preserve draw order.
		newPosition.z = m_ToolVisual.transform.position.z;
		m_ToolVisual.transform.position = newPosition;
	}

	public void SetToolPosition(TouchEvent evt)
	{
		Vector3 worldPos = CameraManager.Instance.MainCamera.ScreenToWorldPoint(evt.position);
		// Keeps the tool's depth. Otherwise ScreenToWorldPoint's z would put it at the camera's
		// depth.
		worldPos.z = m_ToolVisual.transform.position.z;
		m_ToolVisual.transform.position = worldPos;
	}

	private void InitializeTouchableComponent()
	{
		m_TouchableComponent = new TouchableComponent(this, m_SwallowsTouches);
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
		m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = true;
	}

	private void UnregisterTouchableComponent()
	{
		if (m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
		}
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
			// Renderer.material returns a per-renderer instance, so changing it does not affect
			// other renderers that share the asset.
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

	private void SetAlpha(float alpha)
	{
		if (m_AlwaysVisible)
		{
			alpha = 1;
		}
		if (m_ToolVisualSprites != null)
		{
			foreach (BudgeSprite sprite in m_ToolVisualSprites)
			{
				sprite.Alpha = alpha;
			}
		}
	}
}
