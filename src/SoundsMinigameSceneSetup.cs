/*
 * Scene setup for the sounds minigame, adding inspector-assigned anchors for the sound buttons, an
 * inactivity hint and the tray; only the button anchor list can be replaced at runtime.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class SoundsMinigameSceneSetup : SceneSetup
{
	#region Getters/Setters
	public List<Transform> SoundButtonAnchors
	{
		get { return m_SoundButtonAnchors; }
		set { m_SoundButtonAnchors = value; }
	}

	public Transform InactivityHintAnchor
	{
		get { return m_InactivityHintAnchor; }
	}

	public Transform TrayAnchor
	{
		get { return m_TrayAnchor; }
	}
	#endregion

	#region Members -- do not reference directly
	[SerializeField]
	private List<Transform> m_SoundButtonAnchors;
	[SerializeField]
	private Transform m_InactivityHintAnchor;
	[SerializeField]
	private Transform m_TrayAnchor;

	#endregion
}
