using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Measures how much of a canvas has been painted: checkpoints are laid on the opaque part of the
/// mask texture, and a stroke hits those within the brush radius of its segment. Observers are
/// notified whenever the hit count grows.
/// </summary>
public class CanvasEvaluation : Subject
{
    /// <summary>
    /// Checkpoints along the longer side of the mask; the spacing is the same on both axes.
    /// </summary>
    private const int CHECKPOINTS_PER_SIDE = 32;

    protected Canvas m_Canvas;
    /// <summary>
    /// The renderer whose material holds the mask, under m_TextureName.
    /// </summary>
    protected Renderer m_TextureRenderer;
    protected string m_TextureName;
    /// <summary>
    /// The fraction of checkpoints to hit for completion.
    /// </summary>
    protected float m_CompleteRatio = 1.0f;
    /// <summary>
    /// The fraction of checkpoints hit.
    /// </summary>
    protected float m_Percentage;
    protected bool m_IsCompleted;

    // Checkpoints in the renderer's UV space, whether each was hit, and the point value of the last
    // stroke over it.
    private readonly List<Vector2> m_CheckPoints = new List<Vector2>();
    private readonly List<bool> m_Hits = new List<bool>();
    private readonly List<object> m_PointValues = new List<object>();
    private int m_HitCount;

    public bool IsCompleted { get { return m_IsCompleted; } }

    public int CheckPointCount { get { return m_CheckPoints.Count; } }

    public int HitCount { get { return m_HitCount; } }

    /// <summary>
    /// Lays a grid of checkpoints where the mask is fully opaque, the same pixels the
    /// coloring canvas treats as paintable. No mask gives no checkpoints.
    /// </summary>
    public void GenerateReadableTextureCheckpoints()
    {
        m_CheckPoints.Clear();
        m_Hits.Clear();
        m_PointValues.Clear();
        m_HitCount = 0;
        m_Percentage = 0.0f;

        Texture2D mask = m_TextureRenderer.material.GetTexture(m_TextureName) as Texture2D;
        if (mask == null)
        {
            return;
        }
        int spacing = System.Math.Max(1, System.Math.Max(mask.width, mask.height) / CHECKPOINTS_PER_SIDE);
        for (int y = spacing / 2; y < mask.height; y += spacing)
        {
            for (int x = spacing / 2; x < mask.width; x += spacing)
            {
                if (mask.GetPixel(x, y).a == 1.0f)
                {
                    m_CheckPoints.Add(new Vector2((x + 0.5f) / mask.width, (y + 0.5f) / mask.height));
                    m_Hits.Add(false);
                    m_PointValues.Add(null);
                }
            }
        }
    }

    /// <summary>
    /// Marks the checkpoints within the canvas brush's radius of the segment between the two world
    /// positions, giving them the point value.
    /// </summary>
    public void TestHits(Vector2 worldPosition, Vector2 lastWorldPosition, object pointId)
    {
        float radius = m_Canvas.BrushTexture.width * m_Canvas.BrushScale * 0.5f;
        RendererRatioToUV ratio = RendererRatioToUV.Get(m_TextureRenderer);
        Vector2 from = ToCanvasPixels(ratio.WorldToUV(lastWorldPosition));
        Vector2 to = ToCanvasPixels(ratio.WorldToUV(worldPosition));

        int previousHitCount = m_HitCount;
        for (int i = 0; i < m_CheckPoints.Count; i++)
        {
            if (DistanceToSegment(ToCanvasPixels(m_CheckPoints[i]), from, to) <= radius)
            {
                if (!m_Hits[i])
                {
                    m_Hits[i] = true;
                    m_HitCount++;
                }
                m_PointValues[i] = pointId;
            }
        }

        if (m_CheckPoints.Count > 0)
        {
            m_Percentage = (float)m_HitCount / m_CheckPoints.Count;
        }
        if (m_HitCount != previousHitCount)
        {
            NotifyObservers(m_HitCount);
        }
    }

    /// <summary>
    /// The point value held by the most checkpoints (the first found on a tie); null when no
    /// checkpoint holds one.
    /// </summary>
    public object GetHighestPointValue()
    {
        object highest = null;
        int highestCount = 0;
        foreach (KeyValuePair<object, int> pair in CountPointValues())
        {
            if (pair.Value > highestCount)
            {
                highest = pair.Key;
                highestCount = pair.Value;
            }
        }
        return highest;
    }

    /// <summary>
    /// The fraction of all checkpoints holding the highest point value.
    /// </summary>
    public float GetHighestPointValuePercent()
    {
        object highest = GetHighestPointValue();
        if (highest == null)
        {
            return 0.0f;
        }
        return (float)CountPointValues()[highest] / m_CheckPoints.Count;
    }

    private Dictionary<object, int> CountPointValues()
    {
        Dictionary<object, int> counts = new Dictionary<object, int>();
        foreach (object value in m_PointValues)
        {
            if (value != null)
            {
                int count;
                counts.TryGetValue(value, out count);
                counts[value] = count + 1;
            }
        }
        return counts;
    }

    private Vector2 ToCanvasPixels(Vector2 uv)
    {
        return new Vector2(uv.x * m_Canvas.CanvasTexture.width, uv.y * m_Canvas.CanvasTexture.height);
    }

    private static float DistanceToSegment(Vector2 point, Vector2 from, Vector2 to)
    {
        Vector2 segment = to - from;
        float lengthSquared = segment.sqrMagnitude;
        float t = lengthSquared > 0.0f ? Mathf.Clamp01(Vector2.Dot(point - from, segment) / lengthSquared) : 0.0f;
        return Vector2.Distance(point, from + segment * t);
    }
}
