using UnityEngine;

/// <summary>
/// Sits on the globe drawing renderer (or is given it) and saves that renderer's main texture,
/// the painted globe, to the globe drawing file that GlobeCanvas loads at start.
/// </summary>
public class UpdateGlobeRenderer : MonoBehaviour
{
	[SerializeField] private Renderer m_Renderer = null;

	/// <summary>
	/// Does nothing while no UpdateGlobeRenderer is in the scene.
	/// </summary>
	public static void TakePicture()
	{
		if (m_Instance == null)
		{
			return;
		}
		Texture2D texture = m_Instance.m_Renderer.material.mainTexture as Texture2D;
		if (texture != null)
		{
			ImageManager.SaveTextureToDisk(GameConstants.GLOBE_DRAWING_TEXTURE_PATH, GameConstants.GLOBE_DRAWING_TEXTURE_NAME, texture);
		}
	}

	protected void Awake()
	{
		m_Instance = this;
		if (m_Renderer == null)
		{
			m_Renderer = GetComponent<Renderer>();
		}
	}

	#region Members -- do not reference directly
	static UpdateGlobeRenderer m_Instance;
	#endregion
}
