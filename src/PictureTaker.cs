/*
 * Renders a target GameObject into a Texture2D with a camera framed to the target's visible
 * bounds. TakePicture runs as a coroutine: it moves the target's hierarchy onto the render camera
 * layer, collects the renderers on that layer, merges their bounds, fits the camera, renders,
 * shows the result on ResultRenderer and then restores the layers. Callers poll TextureReceived,
 * which is false while a capture runs and true once ReturnTexture holds the new image.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Controls all the rendering aspects of producing a texture graphic of an animal.
/// </summary>
public class PictureTaker : MonoBehaviour
{
    public const string RENDER_CAMERA_LAYER = "RenderCamera";
    public const string IGNORE_RENDER_CAMERA_LAYER = "IgnoreRenderCamera";
    private const string FILE_EXTENSION = "RenderCamera";
    
    /// <summary>
    /// A renderer fainter than this alpha, e.g. 0.01, does not enlarge the framing bounds.
    /// </summary>
    private const float MIN_ALPHA_FOR_BOUNDS_ENCAPSULATION = 0.02f;

    public Camera RenderCamera
    {
        get
        {
            return m_RenderCamera;
        }
    }

    public Renderer ResultRenderer
    {
        get
        {
            return m_ResultRenderer;
        }
    }

    public Texture2D ReturnTexture
    {
        get
        {
            return m_ReturnTexture;
        }
    }

    public bool TextureReceived
    {
        get
        {
            return m_TextureReceived;
        }

        set
        {
            m_TextureReceived = value;
        }
    }

    [SerializeField] protected Camera                   m_RenderCamera;
    [SerializeField] protected Renderer                 m_ResultRenderer;

    private Texture2D                                   m_ReturnTexture;
    private bool                                        m_TextureReceived;

    public System.Collections.IEnumerator TakePicture(string filename, GameObject target)
    {
        m_TextureReceived = false;
        yield return new WaitForEndOfFrame();
        MinigameAnimal animal = target.GetComponent<MinigameAnimal>();
        if(animal != null)
        {
            animal.SetIgnoreRenderCameraLayers(true);
        }
        // Only the root's layer is saved, and the restore below applies it to every non-ignored
        // descendant, so children that started on other layers end up on the root's former layer.
        string prevLayer = LayerMask.LayerToName(target.layer);
        List<string> ignoredLayers = new List<string> { IGNORE_RENDER_CAMERA_LAYER };
        // Descendants already on IgnoreRenderCameraLayer stay there, and the layer filter below
        // leaves them out of the bounds.
        GenericFunctions.ChangeLayersRecursively(target, RENDER_CAMERA_LAYER, ignoredLayers);
        var renderers = GetRenderersInLayer(target.transform, RENDER_CAMERA_LAYER);
        var bounds = GetCombinedRendererBounds(renderers);

        gameObject.transform.position = bounds.center;
        // Aspect is width over height and orthographicSize is half the height, so bounds of 300 by
        // 150 give aspect 2 and size 75; the world size is also truncated straight to pixels,
        // giving a 300 by 150 texture.
        m_RenderCamera.aspect = bounds.size.x / bounds.size.y;
        m_RenderCamera.orthographicSize = bounds.extents.y;

        m_ReturnTexture = ImageManager.RenderToTexture(
            m_RenderCamera,
            (int)bounds.size.x,
            (int)bounds.size.y,
            TextureFormat.ARGB32,
            RenderTextureFormat.ARGB32,
            null);

        m_ResultRenderer.material.mainTexture = m_ReturnTexture;

        GenericFunctions.ChangeLayersRecursively(target, prevLayer, ignoredLayers);

        if(animal != null)
        {
            animal.SetIgnoreRenderCameraLayers(false);
        }

        m_TextureReceived = true;
    }

    public Texture2D LoadPicture(string filename)
    {
        return ImageManager.LoadTextureFromDisk(GameConstants.ANIMAL_IMAGES_PATH, filename);
    }

    private List<Renderer> GetRenderersInLayer(Transform target, string layerName)
    {
        List<Renderer> renderers = new List<Renderer>();
        int layerId = LayerMask.NameToLayer(layerName);

        // GetComponentsInChildren includes the target itself and, by default, only active objects.
        Renderer[] rendererChildren = target.GetComponentsInChildren<Renderer>();
        foreach (var child in rendererChildren)
        {
            if (child.gameObject.layer == layerId)
            {
                renderers.Add(child);
            }
        }

        return renderers;
    }

    private Bounds GetCombinedRendererBounds(List<Renderer> renderers)
    {
        // The first renderer seeds the bounds, so the list must not be empty; a renderer with a
        // BudgeSprite is judged by that sprite's Alpha, and any other renderer by its material
        // color alpha.
        Bounds combinedBounds = renderers[0].bounds;
        foreach (var rend in renderers)
        {
            var sprite = rend.GetComponent<BudgeSprite>();
            if (sprite != null)
            {
                if(sprite.Alpha >= MIN_ALPHA_FOR_BOUNDS_ENCAPSULATION)
                {
                    combinedBounds.Encapsulate(rend.bounds);
                }
            }
            else
            {
                // Reading material here creates a per-renderer material instance if the renderer
                // does not have one yet.
                if(rend.material.color.a >= MIN_ALPHA_FOR_BOUNDS_ENCAPSULATION)
                {
                    combinedBounds.Encapsulate(rend.bounds);
                }
            }
        }

        return combinedBounds;
    }

}
