using UnityEngine;

/// <summary>
/// An atlas sprite: shows one named frame of its atlas data, and is tinted through its renderer's
/// material colour.
/// </summary>
public class BudgeSprite : MonoBehaviour
{
    [SerializeField]
    private SpriteAtlasData m_AtlasData = new SpriteAtlasData();
    [SerializeField]
    private int m_SpriteId;
    [SerializeField]
    private Color m_Color = Color.white;

    public SpriteAtlasData AtlasData { get { return m_AtlasData; } }

    /// <summary>
    /// The index of the current frame in the atlas data.
    /// </summary>
    public int SpriteId { get { return m_SpriteId; } }

    public Color color
    {
        get { return m_Color; }
        set
        {
            m_Color = value;
            Renderer spriteRenderer = GetComponent<Renderer>();
            if (spriteRenderer != null)
            {
                spriteRenderer.material.color = value;
            }
        }
    }

    /// <summary>
    /// The alpha of the tint colour.
    /// </summary>
    public float Alpha
    {
        get { return m_Color.a; }
        set { color = new Color(m_Color.r, m_Color.g, m_Color.b, value); }
    }

    /// <summary>
    /// Shows the frame of that name; an unknown name keeps the current frame.
    /// </summary>
    public void SwitchSprite(string spriteName)
    {
        int spriteId = GetSpriteIdFromName(spriteName);
        if (spriteId >= 0)
        {
            m_SpriteId = spriteId;
        }
    }

    /// <summary>
    /// -1 when the atlas data has no frame of that name.
    /// </summary>
    public int GetSpriteIdFromName(string spriteName)
    {
        return m_AtlasData.SpriteDataList.FindIndex(data => data.name == spriteName);
    }
}
