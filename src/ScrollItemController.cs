using UnityEngine;

/// <summary>
/// Lays out the items of its ScrollData as children, m_ItemSpacing apart along its axis (right, or
/// down when vertical), and scrolls them along that axis through its MomentumScrollBehaviour.
/// </summary>
public class ScrollItemController : MonoBehaviour
{
    [SerializeField]
    protected bool m_IsVertical;
    [SerializeField]
    protected float m_ItemSpacing = 100.0f;

    private ScrollData m_ScrollData;
    private Transform m_Content;
    private MomentumScrollBehaviour m_ScrollBehaviour;

    public bool IsVertical { get { return m_IsVertical; } }

    /// <summary>
    /// Setting it replaces the items at once with new instances of the data's items.
    /// </summary>
    public ScrollData ScrollData
    {
        get { return m_ScrollData; }
        set
        {
            m_ScrollData = value;
            CreateItems();
        }
    }

    /// <summary>
    /// Drives the scrolling; the touch controller passes its drags to it.
    /// </summary>
    public MomentumScrollBehaviour ScrollBehaviour
    {
        get
        {
            if (m_ScrollBehaviour == null)
            {
                m_ScrollBehaviour = new MomentumScrollBehaviour(this);
            }
            return m_ScrollBehaviour;
        }
        set { m_ScrollBehaviour = value; }
    }

    /// <summary>
    /// Moves the items along the axis: positive is right, or up when vertical.
    /// </summary>
    public void ScrollBy(float distance)
    {
        if (m_Content != null)
        {
            m_Content.localPosition += m_IsVertical ? new Vector3(0.0f, distance, 0.0f) : new Vector3(distance, 0.0f, 0.0f);
        }
    }

    private void Update()
    {
        ScrollBehaviour.UpdateScrollItem();
    }

    private void CreateItems()
    {
        if (m_Content != null)
        {
            // Detached first: Destroy only takes effect at the end of the frame.
            m_Content.SetParent(null, false);
            Destroy(m_Content.gameObject);
        }
        m_Content = new GameObject("Items").transform;
        m_Content.SetParent(transform, false);
        if (m_ScrollData == null)
        {
            return;
        }
        for (int i = 0; i < m_ScrollData.m_Items.Count; i++)
        {
            GameObject item = Instantiate(m_ScrollData.m_Items[i]);
            item.transform.SetParent(m_Content, false);
            item.transform.localPosition = m_IsVertical ? new Vector3(0.0f, -i * m_ItemSpacing, 0.0f) : new Vector3(i * m_ItemSpacing, 0.0f, 0.0f);
            item.SetActive(true);
        }
    }
}
