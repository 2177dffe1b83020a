using UnityEngine;

/// <summary>
/// A canvas painted by touch: a touch paints a dot where it begins and a stroke as it moves, in
/// BrushColor, and observers get TouchBegan, TouchMoved and TouchEnded. The mask texture of the
/// renderer's material (_SrcTex) limits the paint to its opaque part.
/// </summary>
public class TouchableCanvas : Canvas, ITouchable
{
    private const string MASK_TEXTURE_PROPERTY_NAME = "_SrcTex";

    public TextAsset m_FragmentShaderSource;
    public TextAsset m_VertexShaderSource;
    public bool m_SwallowsTouches;
    /// <summary>
    /// Width and height of the canvas texture made by CreateCanvasTexture.
    /// </summary>
    public int m_CanvasSize = 512;

    [SerializeField]
    protected bool m_CreateCanvasTexture = true;
    /// <summary>
    /// Converts touches to canvas positions; the main camera when none is set.
    /// </summary>
    [SerializeField]
    protected Camera m_Camera;
    [SerializeField]
    protected string m_CameraKey;
    [SerializeField]
    protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Medium;

    /// <summary>
    /// The last painted canvas position; zero starts a new stroke.
    /// </summary>
    protected Vector2 m_LastCanvasPosition = Vector2.zero;
    protected TouchableComponent m_TouchableComponent;

    public bool IsEnabled { get; set; } = true;

    private Camera TouchCamera
    {
        get { return m_Camera != null ? m_Camera : CameraManager.Instance.MainCamera; }
    }

    protected virtual void Awake()
    {
        if (m_CreateCanvasTexture)
        {
            CanvasTexture = CreateCanvasTexture(m_CanvasSize, m_CanvasSize);
        }
        InitializeOpenGL();
        if (m_CreateCanvasTexture)
        {
            Clear(Color.clear);
        }
    }

    /// <summary>
    /// The canvas takes touches itself only when its object has a collider to hit; a canvas without
    /// one is driven by its observers through the ITouchable methods.
    /// </summary>
    protected virtual void Start()
    {
        m_TouchableComponent = new TouchableComponent(this, m_SwallowsTouches);
        if (GetComponent<Collider>() != null)
        {
            m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (m_TouchableComponent != null)
        {
            m_TouchableComponent.UnregisterTouchComponent();
        }
    }

    /// <summary>
    /// Prepares the painting: shows the canvas texture on the renderer and takes the mask that
    /// limits the paint from the renderer's material.
    /// </summary>
    protected void InitializeOpenGL()
    {
        if (m_Renderer != null)
        {
            m_Renderer.material.mainTexture = CanvasTexture;
            m_PaintMask = m_Renderer.material.GetTexture(MASK_TEXTURE_PROPERTY_NAME) as Texture2D;
        }
    }

    /// <summary>
    /// The canvas pixel under a screen position; hit tells whether it lies on the renderer.
    /// </summary>
    protected Vector2 ToTexturePosition(Vector3 screenPosition, Camera camera, ref bool hit)
    {
        Vector2 uv = RendererRatioToUV.Get(m_Renderer).WorldToUV(camera.ScreenToWorldPoint(screenPosition));
        hit = uv.x >= 0.0f && uv.x <= 1.0f && uv.y >= 0.0f && uv.y <= 1.0f;
        return new Vector2(uv.x * CanvasTexture.width, uv.y * CanvasTexture.height);
    }

    public virtual bool OnTouchBegan(TouchEvent evt)
    {
        if (!IsEnabled)
        {
            return false;
        }
        bool hit = false;
        m_LastCanvasPosition = ToTexturePosition(evt.position, TouchCamera, ref hit);
        RenderLine(m_LastCanvasPosition, m_LastCanvasPosition);
        NotifyObservers(TouchableComponent.TouchableComponentState.TouchBegan);
        return true;
    }

    public virtual void OnTouchMoved(TouchEvent evt)
    {
        if (!IsEnabled)
        {
            return;
        }
        bool hit = false;
        Vector2 position = ToTexturePosition(evt.position, TouchCamera, ref hit);
        RenderLine(m_LastCanvasPosition == Vector2.zero ? position : m_LastCanvasPosition, position);
        m_LastCanvasPosition = position;
        NotifyObservers(TouchableComponent.TouchableComponentState.TouchMoved);
    }

    public virtual void OnTouchEnded(TouchEvent evt)
    {
        m_LastCanvasPosition = Vector2.zero;
        NotifyObservers(TouchableComponent.TouchableComponentState.TouchEnded);
    }
}
