using UnityEngine;

/// <summary>
/// The game's painting canvas (not the engine's UI canvas): a texture in memory shown on m_Renderer,
/// painted by stamping BrushTexture, scaled by BrushScale and tinted by BrushColor.
/// </summary>
public class Canvas : SubjectObserver
{
    /// <summary>
    /// Shows the canvas texture as its main texture.
    /// </summary>
    public Renderer m_Renderer;

    /// <summary>
    /// When set, a stamp's alpha is multiplied by this mask's alpha at the same place, so nothing is
    /// painted where the mask is transparent.
    /// </summary>
    protected Texture2D m_PaintMask;

    private Texture2D m_CanvasTexture;

    public Texture2D CanvasTexture
    {
        get { return m_CanvasTexture; }
        set
        {
            m_CanvasTexture = value;
            if (m_Renderer != null)
            {
                m_Renderer.material.mainTexture = value;
            }
        }
    }

    public Color BrushColor { get; set; } = Color.white;

    /// <summary>
    /// The brush texture is stamped at its size times this scale, in canvas pixels.
    /// </summary>
    public float BrushScale { get; set; } = 1.0f;

    public Texture2D BrushTexture { get; set; }

    public static Texture2D CreateCanvasTexture(int width, int height, bool mipChain = false)
    {
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, mipChain);
        texture.wrapMode = TextureWrapMode.Clamp;
        return texture;
    }

    public void Clear()
    {
        Clear(Color.clear);
    }

    public void Clear(Color color)
    {
        Color[] pixels = new Color[m_CanvasTexture.width * m_CanvasTexture.height];
        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i] = color;
        }
        m_CanvasTexture.SetPixels(pixels);
        m_CanvasTexture.Apply();
    }

    /// <summary>
    /// Stamps the brush along the segment, in canvas pixels, every quarter of the brush size; a
    /// segment from a point to itself stamps a single dot.
    /// </summary>
    public void RenderLine(Vector2 from, Vector2 to)
    {
        int width = System.Math.Max(1, Mathf.RoundToInt(BrushTexture.width * BrushScale));
        int height = System.Math.Max(1, Mathf.RoundToInt(BrushTexture.height * BrushScale));
        float spacing = Mathf.Max(1.0f, Mathf.Min(width, height) * 0.25f);
        int steps = Mathf.CeilToInt(Vector2.Distance(from, to) / spacing);
        for (int i = 0; i <= steps; i++)
        {
            Stamp(steps == 0 ? from : from + (to - from) * ((float)i / steps), width, height);
        }
        m_CanvasTexture.Apply();
    }

    private void Stamp(Vector2 center, int width, int height)
    {
        int left = Mathf.RoundToInt(center.x - width * 0.5f);
        int bottom = Mathf.RoundToInt(center.y - height * 0.5f);
        for (int y = 0; y < height; y++)
        {
            int canvasY = bottom + y;
            if (canvasY < 0 || canvasY >= m_CanvasTexture.height)
            {
                continue;
            }
            for (int x = 0; x < width; x++)
            {
                int canvasX = left + x;
                if (canvasX < 0 || canvasX >= m_CanvasTexture.width)
                {
                    continue;
                }
                Color brush = BrushTexture.GetPixel(x * BrushTexture.width / width, y * BrushTexture.height / height);
                float alpha = brush.a * BrushColor.a * MaskAlpha(canvasX, canvasY);
                if (alpha > 0.0f)
                {
                    Color paint = new Color(BrushColor.r * brush.r, BrushColor.g * brush.g, BrushColor.b * brush.b, alpha);
                    m_CanvasTexture.SetPixel(canvasX, canvasY, Blend(paint, m_CanvasTexture.GetPixel(canvasX, canvasY)));
                }
            }
        }
    }

    private float MaskAlpha(int canvasX, int canvasY)
    {
        if (m_PaintMask == null)
        {
            return 1.0f;
        }
        return m_PaintMask.GetPixel(canvasX * m_PaintMask.width / m_CanvasTexture.width, canvasY * m_PaintMask.height / m_CanvasTexture.height).a;
    }

    // Paint laid over the existing pixel by its alpha.
    private static Color Blend(Color paint, Color under)
    {
        float alpha = paint.a + under.a * (1.0f - paint.a);
        if (alpha <= 0.0f)
        {
            return Color.clear;
        }
        float underWeight = under.a * (1.0f - paint.a);
        return new Color((paint.r * paint.a + under.r * underWeight) / alpha,
                         (paint.g * paint.a + under.g * underWeight) / alpha,
                         (paint.b * paint.a + under.b * underWeight) / alpha,
                         alpha);
    }
}
