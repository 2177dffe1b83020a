using UnityEngine;

/// <summary>
/// Instantiates prefabs from Resources by folder and name.
/// </summary>
public static class GameAssetLoader
{
	/// <summary>
	/// A new instance of the prefab at path/assetName, as its component T; null when the prefab is
	/// missing. There are no asset bundles in this build, so fromAssetBundle loads from Resources too.
	/// </summary>
	public static T LoadAsset<T>(string assetName, string path, bool fromAssetBundle = false) where T : Component
	{
		GameObject instance = LoadAsset(assetName, null, path) as GameObject;
		return instance != null ? instance.GetComponent<T>() : null;
	}

	/// <summary>
	/// A new instance of the asset at path/assetName, under parent when one is given; null when the
	/// asset is missing.
	/// </summary>
	public static Object LoadAsset(string assetName, Transform parent, string path)
	{
		Object asset = Resources.Load(path.TrimEnd('/') + "/" + assetName);
		if (asset == null)
		{
			return null;
		}
		Object instance = Object.Instantiate(asset);
		GameObject instanceObject = instance as GameObject;
		if (parent != null && instanceObject != null)
		{
			instanceObject.transform.SetParent(parent, false);
		}
		return instance;
	}
}
