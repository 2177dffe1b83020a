using UnityEngine;

/// <summary>
/// Gives the main camera (the scene's, or one it creates) and any camera by the name of its
/// GameObject.
/// </summary>
public class CameraManager : MonoBehaviour
{
	private const string MAIN_CAMERA_NAME = "Main Camera";
	private const string MAIN_CAMERA_TAG = "MainCamera";

	public static CameraManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("CameraManager").AddComponent<CameraManager>();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// Camera.main; without one, an orthographic camera tagged MainCamera is created.
	/// </summary>
	public Camera MainCamera
	{
		get
		{
			Camera camera = Camera.main;
			if (camera == null)
			{
				GameObject cameraObject = new GameObject(MAIN_CAMERA_NAME);
				cameraObject.tag = MAIN_CAMERA_TAG;
				camera = cameraObject.AddComponent<Camera>();
				camera.orthographic = true;
			}
			return camera;
		}
	}

	/// <summary>
	/// The camera on the GameObject with that name, or null.
	/// </summary>
	public Camera this[string key]
	{
		get
		{
			GameObject cameraObject = GameObject.Find(key);
			return cameraObject != null ? cameraObject.GetComponent<Camera>() : null;
		}
	}

	protected void Awake()
	{
		m_Instance = this;
	}

	#region Members -- do not reference directly
	static CameraManager m_Instance;
	#endregion
}
