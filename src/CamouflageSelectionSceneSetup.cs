/*
 * Scene setup for camouflage selection, adding inspector-assigned wheel and checkmark anchors to
 * the shared animal anchor and background.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CamouflageSelectionSceneSetup : SceneSetup
{
	#region Getters/Setters
	public Transform WheelAnchor
	{
		get { return m_WheelAnchor; }
		set { m_WheelAnchor = value; }
	}

	public Transform CheckmarkAnchor
	{
		get { return m_CheckmarkAnchor; }
		set { m_CheckmarkAnchor = value; }
	}
	#endregion

	#region Members -- do not reference directly
	[SerializeField] protected Transform m_WheelAnchor;
	[SerializeField] protected Transform m_CheckmarkAnchor;

	#endregion
}
