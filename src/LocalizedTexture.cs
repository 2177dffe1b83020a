/*
 * Replaces the main texture on this object's renderer with a language-specific texture from
 * Resources when the component wakes, and falls back to the EN variant.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class LocalizedTexture : MonoBehaviour
{
    private const string DEFAULT_LOCALIZATION = "EN";

    [SerializeField] private string                 m_TextureBaseName;
    [SerializeField] private string                 m_TextureBasePath;

    private Renderer                                m_Renderer;

    #region MONO
    private void Awake()
    {
        m_Renderer = GetComponent<Renderer>();
        Localize();
    }
    #endregion

    #region PRIVATE
    private void Localize()
    {
        // Reading material gives this renderer its own material instance, so the new texture does
        // not reach other objects that share the asset.
        var mat = m_Renderer.material;
        var tex = LoadLocalizedTexture(m_TextureBasePath, m_TextureBaseName, LocalizationManager.Instance.Language);
        if(mat != null && tex != null)
        {
            mat.mainTexture = tex;
        }
    }

    private Texture2D LoadLocalizedTexture(string basePath, string baseName, string localization)
    {
        // The path is basePath/baseName plus the language, e.g. Textures, Sign_ and FR give
        // Textures/Sign_FR, then Textures/Sign_EN; if both are missing this returns null and the
        // material is left unchanged.
        string texPath = string.Format("{0}/{1}{2}", basePath, baseName, localization);
        Texture2D retTexture = Resources.Load<Texture2D>(texPath);
        if(retTexture == null)
        {
            texPath = string.Format("{0}/{1}{2}", basePath, baseName, DEFAULT_LOCALIZATION);
            retTexture = Resources.Load<Texture2D>(texPath);
        }
        return retTexture;
    }
    #endregion
}
