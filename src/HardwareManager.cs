using UnityEngine;

/// <summary>
/// Device facts from the engine: its type, and whether it is a tablet (a handheld device whose
/// screen is squarer than 3:2).
/// </summary>
public class HardwareManager : MonoBehaviour
{
	private const float MAX_TABLET_ASPECT_RATIO = 1.5f;

	public static HardwareManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("HardwareManager").AddComponent<HardwareManager>();
			}
			return m_Instance;
		}
	}

	public DeviceType HardwareDeviceType
	{
		get { return SystemInfo.deviceType; }
	}

	/// <summary>
	/// For example 1024x768 (4:3) is a tablet and 1334x750 (16:9) a phone.
	/// </summary>
	public bool IsTablet()
	{
		float aspectRatio = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
		return HardwareDeviceType == DeviceType.Handheld && aspectRatio < MAX_TABLET_ASPECT_RATIO;
	}

	protected void Awake()
	{
		m_Instance = this;
	}

	#region Members -- do not reference directly
	static HardwareManager m_Instance;
	#endregion
}
