/*
 * Minigame animal holding coloring settings set in the inspector: canvas target names, scroll
 * data, an animated flag and an outline color. It also has a canvas group list that starts empty
 * and is handed out by reference through CanvasGroups.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColoringAnimal : MinigameAnimal
{
	[SerializeField]
	private List<string> m_CanvasTargets;
	[SerializeField]
	private ColoringScrollData m_ScrollData;
	[SerializeField]
	private bool m_IsAnimated;
	[SerializeField]
	private Color m_OutlineColor = new Color32(6, 148, 214, 255);

	private List<ColoringCanvasGroupDefinition> m_CanvasGroups = new List<ColoringCanvasGroupDefinition>();

	public List<string> CanvasTargets{ get { return m_CanvasTargets; } }
	public List<ColoringCanvasGroupDefinition> CanvasGroups{ get { return m_CanvasGroups; } }
	public Color OutlineColor { get { return m_OutlineColor; } }
	public ColoringScrollData ScrollData{ get { return m_ScrollData; } }
	public bool IsAnimated{ get { return m_IsAnimated; } }
}
