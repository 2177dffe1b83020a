/*
 * Forwards each touch to every canvas group. On begin and move, it also marks as touched the group
 * whose canvas under the finger has the lowest z, and moves also drag the crayon tool.
 * m_DrawingTool is filled in by CrayonTool.Awake when that method finds this controller by name.
 */
using UnityEngine;

public class ColoringTouchController : MonoBehaviour, ITouchable
{
	[SerializeField]
	protected bool m_SwallowsTouches = false;
	[SerializeField]
	protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Lowest;
	[SerializeField]
	protected ColoringCanvasConstructor m_ColoringCanvasConstructor;

	protected TouchableComponent m_TouchableComponent;
	public CrayonTool m_DrawingTool;

	#region Unity API

	protected void Start()
	{
		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
		TouchHandler touchHandler = m_TouchableComponent.getTouchHandler();

		// The serialized swallow setting is applied to the handler after registration, and
		// multiple touches are handled.
		touchHandler.m_swallowsTouches = m_SwallowsTouches;
		touchHandler.m_HandleMultipleTouch = true;
	}

	protected void OnDestroy()
	{
		if (m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
		}
	}
	#endregion

	#region ITouchable implementation

	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		//We cancel EVENT. We should only have 1 active touch at any given time
        TouchManager.Instance.CancelAllTouches();

		foreach (ColoringCanvasGroup group in m_ColoringCanvasConstructor.GroupedCanvas)
		{
			group.OnTouchBegan(evt);
		}

		CheckGroupTouch(evt);

		// Always claims the touch.
		return true;
	}

	public virtual void OnTouchMoved(TouchEvent evt)
	{
		foreach (ColoringCanvasGroup group in m_ColoringCanvasConstructor.GroupedCanvas)
		{
			group.OnTouchMoved(evt);
		}

		m_DrawingTool.SetToolPosition(evt);
		CheckGroupTouch(evt);
	}

	public virtual void OnTouchEnded(TouchEvent evt)
	{
		foreach (ColoringCanvasGroup group in m_ColoringCanvasConstructor.GroupedCanvas)
		{
			group.OnTouchEnded(evt);
		}
	}
	#endregion

	protected void CheckGroupTouch(TouchEvent evt)
	{
		// Starting at 0 means only canvases with negative z can win; given hits at z -2 and -5,
		// the group of the -5 canvas is chosen.
		float minDepthOrder = 0;
		ColoringCanvasGroup closestGroup = null;
		foreach (ColoringCanvasGroup group in m_ColoringCanvasConstructor.GroupedCanvas)
		{
			foreach (ColoringAnimalCanvas canvas in group.Canvases)
			{
				if (canvas.IsScreenPointInTexture(evt.position))
				{
					if (canvas.transform.position.z < minDepthOrder)
					{
						minDepthOrder = canvas.transform.position.z;
						closestGroup = group;
					}
				}
			}
		}

		// A disabled group is not marked even when it holds the front hit.
		if (closestGroup != null && closestGroup.IsEnabled)
		{
			closestGroup.IsGroupCanvasTouched = true;
		}
	}
}
