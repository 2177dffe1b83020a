/*
 * Scene setup for the camouflage minigame, adding inspector-assigned tray and magnifying-glass
 * anchors to the shared animal anchor and background.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CamouflageMinigameSceneSetup : SceneSetup
{
	#region Getters/Setters
	public Transform TrayAnchor
	{
		get { return m_TrayAnchor; }
		set { m_TrayAnchor = value; }
	}

	public Transform MagnifyingGlassAnchor
	{
		get { return m_MagnifyingGlassAnchor; }
		set { m_MagnifyingGlassAnchor = value; }
	}
	#endregion

	#region Members -- do not reference directly
	[SerializeField] protected Transform m_TrayAnchor;
	[SerializeField] protected Transform m_MagnifyingGlassAnchor;

	#endregion
}
