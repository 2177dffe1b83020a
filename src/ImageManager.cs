using System.IO;
using UnityEngine;

/// <summary>
/// Saves, loads and deletes PNG texture files at directory/fileName (no extension added), and
/// renders a camera into a new texture.
/// </summary>
public static class ImageManager
{
	public static void SaveTextureToDisk(string directory, string fileName, Texture2D texture)
	{
		Directory.CreateDirectory(directory);
		File.WriteAllBytes(Path.Combine(directory, fileName), texture.EncodeToPNG());
	}

	/// <summary>
	/// Null when the file is missing.
	/// </summary>
	public static Texture2D LoadTextureFromDisk(string directory, string fileName)
	{
		string path = Path.Combine(directory, fileName);
		if (!File.Exists(path))
		{
			return null;
		}
		// LoadImage resizes the texture to the stored image.
		Texture2D texture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
		texture.LoadImage(File.ReadAllBytes(path));
		return texture;
	}

	/// <summary>
	/// A missing file is ignored.
	/// </summary>
	public static void DeleteFileFromDisk(string directory, string fileName)
	{
		string path = Path.Combine(directory, fileName);
		if (File.Exists(path))
		{
			File.Delete(path);
		}
	}

	/// <summary>
	/// Renders the camera into a render texture of the requested size and format and reads it back
	/// into a new texture, which onRendered also receives when given.
	/// </summary>
	public static Texture2D RenderToTexture(Camera camera, int width, int height, TextureFormat textureFormat, RenderTextureFormat renderTextureFormat, System.Action<Texture2D> onRendered = null)
	{
		RenderTexture renderTexture = new RenderTexture(width, height, 24, renderTextureFormat);
		camera.targetTexture = renderTexture;
		camera.Render();

		RenderTexture previousActive = RenderTexture.active;
		RenderTexture.active = renderTexture;
		Texture2D texture = new Texture2D(width, height, textureFormat, false);
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		texture.Apply();
		RenderTexture.active = previousActive;

		camera.targetTexture = null;
		Object.Destroy(renderTexture);
		if (onRendered != null)
		{
			onRendered(texture);
		}
		return texture;
	}
}
