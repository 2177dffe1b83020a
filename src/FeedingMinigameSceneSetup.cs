/*
 * Scene setup for the feeding minigame that exposes inspector-assigned references: a tray, minimum
 * and maximum X transforms, food anchors and Bezier paths. Every reference except Paths can also
 * be reassigned at runtime.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FeedingMinigameSceneSetup : SceneSetup
{
	#region Getters/Setters
	public Transform MinPositionX
	{
		get { return m_MinPositionX; }
		set { m_MinPositionX = value; }
	}

	public Transform MaxPositionX
	{
		get { return m_MaxPositionX; }
		set { m_MaxPositionX = value; }
	}

	public Transform[] FoodAnchors
	{
		get { return m_FoodAnchors; }
		set { m_FoodAnchors = value; }
	}

	public FeedingTray Tray
	{
		get { return m_Tray; }
		set { m_Tray = value; }
	}

	public BezierPath[] Paths
	{
		get { return m_Paths; }
	}
	#endregion

	#region Members -- do not reference directly
	[SerializeField] protected FeedingTray m_Tray;
	[SerializeField] protected Transform m_MinPositionX;
	[SerializeField] protected Transform m_MaxPositionX;
	[SerializeField] protected Transform[] m_FoodAnchors;
	[SerializeField] protected BezierPath[] m_Paths;

	#endregion
}
