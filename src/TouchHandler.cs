using UnityEngine;

/// <summary>
/// A touchable's entry in the TouchManager, made by TouchableComponent: its priority, whether a
/// touch it claims is hidden from lower handlers and whether it takes more than one finger.
/// </summary>
public class TouchHandler
{
    /// <summary>
    /// Handlers are offered a new touch from the highest value down.
    /// </summary>
    public enum Priority
    {
        Lowest,
        Medium,
        Interface6
    }

    public bool m_swallowsTouches;
    public bool m_HandleMultipleTouch;

    private readonly ITouchable m_Touchable;
    private Priority m_Priority;

    internal TouchHandler(ITouchable touchable, bool swallowsTouches)
    {
        m_Touchable = touchable;
        m_swallowsTouches = swallowsTouches;
    }

    internal ITouchable Touchable { get { return m_Touchable; } }

    internal Priority HandlerPriority { get { return m_Priority; } set { m_Priority = value; } }

    /// <summary>
    /// False once the touchable's object is destroyed.
    /// </summary>
    internal bool IsAlive
    {
        get { return !(m_Touchable is Component) || (m_Touchable as Component) != null; }
    }

    internal bool HitTest(Vector2 screenPosition)
    {
        float distance;
        return HitTest(screenPosition, out distance);
    }

    /// <summary>
    /// Whether a touch at the screen position reaches the touchable's object: its Collider must be
    /// met by the main camera's ray through the point, or its Collider2D must contain the world
    /// point. An object without a collider takes touches anywhere, at an infinite distance.
    /// </summary>
    internal bool HitTest(Vector2 screenPosition, out float distance)
    {
        distance = float.PositiveInfinity;
        Component component = m_Touchable as Component;
        if (component == null)
        {
            return IsAlive;
        }
        if (!component.gameObject.activeInHierarchy)
        {
            return false;
        }

        Collider collider = component.GetComponent<Collider>();
        if (collider != null)
        {
            RaycastHit hit;
            Ray ray = CameraManager.Instance.MainCamera.ScreenPointToRay(screenPosition);
            if (!collider.enabled || !collider.Raycast(ray, out hit, float.PositiveInfinity))
            {
                return false;
            }
            distance = hit.distance;
            return true;
        }

        Collider2D collider2D = component.GetComponent<Collider2D>();
        if (collider2D != null)
        {
            Camera camera = CameraManager.Instance.MainCamera;
            distance = camera.WorldToScreenPoint(collider2D.transform.position).z;
            return collider2D.OverlapPoint(camera.ScreenToWorldPoint(screenPosition));
        }
        return true;
    }
}
