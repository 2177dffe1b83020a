/*
 * Scales an object for tablet or phone, then shifts it so a chosen edge or corner stays where it
 * was. Awake records the starting scale, local position and renderer size, then calls
 * ScaleAndPosition, which applies the scale and computes the offset from those recorded values.
 */
using UnityEngine;

public class ScaleToDeviceType : MonoBehaviour
{
    public enum eAnchorPosition
    {
        /// <summary>
        /// Each value ORs one vertical bit and one horizontal bit, e.g. TopLeft is 1 | 16 = 17, so
        /// ScaleAndPosition can test each axis with a mask.
        /// </summary>
        TopLeft = TOP_ANCHOR | LEFT_ANCHOR,
        TopCenter = TOP_ANCHOR | CENTER_ANCHOR,
        TopRight = TOP_ANCHOR | RIGHT_ANCHOR,

        Left = MID_ANCHOR | LEFT_ANCHOR,
        Center = MID_ANCHOR | CENTER_ANCHOR,
        Right = MID_ANCHOR | RIGHT_ANCHOR,

        BotLeft = BOT_ANCHOR | LEFT_ANCHOR,
        BotCenter = BOT_ANCHOR | CENTER_ANCHOR,
        BotRight = BOT_ANCHOR | RIGHT_ANCHOR,
    }

    private const int TOP_ANCHOR = 1;
    private const int MID_ANCHOR = 2;
    private const int BOT_ANCHOR = 4;
    private const int LEFT_ANCHOR = 16;
    private const int CENTER_ANCHOR = 32;
    private const int RIGHT_ANCHOR = 64;

    [SerializeField] protected Renderer                 m_Renderer;
    protected Vector3                                   m_StartingPosition;
    protected Vector3                                   m_StartingScale;
    protected Vector3                                   m_StartingRenderBounds;

    [SerializeField][Header("Scaling Values")]
    protected float                                     m_PhoneScale = 1.0f;

    [SerializeField]
    protected float                                     m_TabletScale = 0.6f;

    [SerializeField][Header("Repositioning Values")]
    protected eAnchorPosition                           m_AnchorPosition = eAnchorPosition.Center;
    [SerializeField]
    protected bool                                      m_AnchorUsingScaleOne = true;

    protected virtual void Awake()
    {
        m_StartingScale = transform.localScale;

        if(m_Renderer == null)
        {
            // If no renderer is found, only the scale changes and the position is never adjusted.
            m_Renderer = GetComponentInChildren<Renderer>();
        }

        if(m_Renderer != null)
        {
            m_StartingPosition = transform.localPosition;
            m_StartingRenderBounds = m_Renderer.bounds.size;

            // Dividing by the renderer's world scale gives its x and y size at scale one; z keeps
            // the world size.
            if(m_AnchorUsingScaleOne)
            {
                Vector2 renderScale = m_Renderer.transform.lossyScale;
                m_StartingRenderBounds.x /= renderScale.x;
                m_StartingRenderBounds.y /= renderScale.y;
            }
        }

        ScaleAndPosition();
    }

    public void ScaleAndPosition()
    {
        // Each call multiplies the current scale again, so a second call on a tablet gives 0.36 of
        // the start, while the position is always recomputed from the starting position.
        if (HardwareManager.Instance.IsTablet())
        {
            transform.localScale *= m_TabletScale;
        }

        else
        {
            transform.localScale *= m_PhoneScale;
        }

        if(m_Renderer != null)
        {
            //Get the delta in scale
            Vector3 deltaScale = m_StartingScale - transform.localScale;

            //Get the delta in bounds
            Vector2 deltaBounds = new Vector2(m_StartingRenderBounds.x * deltaScale.x, m_StartingRenderBounds.y * deltaScale.y);
            // The shift is half the size lost: start scale 1, tablet scale 0.6 and height 10 give
            // deltaScale 0.4 and deltaBounds.y 2, so a top anchor adds 2 and the top edge of a
            // centred object under an unscaled parent stays at the same height.
            deltaBounds *= 0.5f;
            
            //Determine the new position
            Vector3 newPosition = m_StartingPosition;
            // Only the top, bottom, left and right bits are tested, so MID and CENTER move nothing
            // and Center keeps the starting position; a scale larger than the start makes the
            // delta negative and shifts the object the other way.
            int anchorRef = (int)m_AnchorPosition;
            int posRef = anchorRef & TOP_ANCHOR;
            if(posRef == TOP_ANCHOR)
            {
                newPosition.y += deltaBounds.y;
            }

            else
            {
                posRef = anchorRef & BOT_ANCHOR;
                if(posRef == BOT_ANCHOR)
                {
                    newPosition.y -= deltaBounds.y;
                }
            }

            posRef = anchorRef & RIGHT_ANCHOR;
            if(posRef == RIGHT_ANCHOR)
            {
                newPosition.x += deltaBounds.x;
            }

            else
            {
                posRef = anchorRef & LEFT_ANCHOR;
                if(posRef == LEFT_ANCHOR)
                {
                    newPosition.x -= deltaBounds.x;
                }
            }

            transform.localPosition = newPosition;
        }
    }
}
