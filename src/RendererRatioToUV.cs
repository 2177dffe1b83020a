using UnityEngine;

/// <summary>
/// Maps world points to the UV space of the renderer on its object: (0, 0) at the bottom left of
/// the renderer's bounds and (1, 1) at the top right.
/// </summary>
public class RendererRatioToUV : MonoBehaviour
{
    /// <summary>
    /// The component on the renderer's object, added when missing.
    /// </summary>
    public static RendererRatioToUV Get(Renderer renderer)
    {
        RendererRatioToUV ratio = renderer.GetComponent<RendererRatioToUV>();
        return ratio != null ? ratio : renderer.gameObject.AddComponent<RendererRatioToUV>();
    }

    /// <summary>
    /// Not clamped: points outside the bounds give values outside 0..1. The z is ignored.
    /// </summary>
    public Vector2 WorldToUV(Vector3 worldPosition)
    {
        Bounds bounds = GetComponent<Renderer>().bounds;
        return new Vector2((worldPosition.x - bounds.min.x) / bounds.size.x, (worldPosition.y - bounds.min.y) / bounds.size.y);
    }
}
