/*
 * Scene setup for sound recording, adding a microphone anchor and an offscreen microphone anchor
 * to the shared animal anchor and background.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SoundRecordingSceneSetup : SceneSetup
{
	#region Getters/Setters
	public Transform MicrophoneAnchor
	{
		get { return m_MicrophoneAnchor; }
		set { m_MicrophoneAnchor = value; }
	}

	public Transform MicrophoneOffscreenAnchor
	{
		get { return m_MicrophoneOffscreenAnchor; }
		set { m_MicrophoneOffscreenAnchor = value; }
	}

	#endregion

	#region Members -- do not reference directly
	[SerializeField] protected Transform m_MicrophoneAnchor;
	[SerializeField] protected Transform m_MicrophoneOffscreenAnchor;

	#endregion
}
