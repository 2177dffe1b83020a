/*
 * Adds read-only, inspector-assigned tool and tray anchors to the shared scene setup.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ColoringMinigameSceneSetup : SceneSetup
{
	public Transform ToolAnchor
	{
		get { return m_ToolAnchor; }
	}

	public Transform TrayAnchor
	{
		get { return m_TrayAnchor; }
	}

	[SerializeField] private Transform m_ToolAnchor;
	[SerializeField] private Transform m_TrayAnchor;
}
