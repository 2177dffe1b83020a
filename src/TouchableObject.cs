/*
 * Subject that registers with the touch system on Start and unregisters on destroy, turning touch
 * callbacks into observer notifications. On touch began it stores the world-space offset between
 * itself and the touch. On touch moved it follows the touch by that offset, optionally locked to
 * one axis. Each phase sends the matching TouchableComponentState to observers. The last touch
 * position and delta time are kept for observers to read.
 */
using UnityEngine;

public class TouchableObject : Subject, ITouchable
{
	public enum eAxis
	{
		X_AND_Y,
		X_ONLY,
		Y_ONLY
	}

	protected TouchableComponent m_TouchableComponent;
	[SerializeField]
	protected bool m_IsUniqueSelectableObject;
	protected float m_DeltaTime;
	[SerializeField]
	protected eAxis m_LockToAxis;
	[SerializeField]
	protected bool m_IsActive = true;
	[SerializeField]
	protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Medium;
	[SerializeField]
	protected bool m_SwallowTouches = true;

	protected Vector3 m_DraggingOffset = Vector3.zero;
	[SerializeField]
	protected bool m_IsDraggable = true;
	protected Vector3 m_LastTouchWorldPosition = Vector3.zero;

	/// <summary>
	/// Setting this also toggles the collider; when false, OnTouchBegan declines touches.
	/// </summary>
	public virtual bool IsActive { get { return m_IsActive; } set { GetComponent<Collider>().enabled = value; m_IsActive = value;} }
	public bool IsUniqueSelectable { get { return m_IsUniqueSelectableObject; } }
	public float DeltaTime { get { return m_DeltaTime; } }
	public Vector3 LastTouchWorldPosition { get { return m_LastTouchWorldPosition; } }
	public Vector3 DraggingOffset { get { return m_DraggingOffset; } }
	public bool IsDraggable { get { return m_IsDraggable; } set { m_IsDraggable = value; } }
	public TouchHandler.Priority TouchPriority { get { return m_TouchPriority; } }

	protected virtual void Start()
	{
		RegisterTouchableComponent();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		UnregisterTouchableComponent();
	}

	private void RegisterTouchableComponent()
	{
		m_TouchableComponent = new TouchableComponent(this);
		// Priority and the swallow flag are read once at Start; later changes to these fields do
		// not affect this registration.
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
		m_TouchableComponent.getTouchHandler().m_swallowsTouches = m_SwallowTouches;
	}

	private void UnregisterTouchableComponent()
	{
		if (m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
			m_TouchableComponent = null;
		}
	}

	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		if (!m_IsActive)
		{
			// An inactive object declines the touch, sends no notification and keeps its previous
			// offset.
			return false;
		}

		// convert touch position to world position
		Vector3 touchPosition = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0.0f));
		// Keeps the grab point: an object at (5, 2) touched at (4, 1) stores (1, 1), so a later
		// touch at (6, 6) moves it to (7, 7).
		m_DraggingOffset = transform.position - new Vector3(touchPosition.x, touchPosition.y, transform.position.z);
		// Delta time resets with each new touch.
		m_DeltaTime = 0;
		m_LastTouchWorldPosition = touchPosition;

		NotifyObservers(TouchableComponent.TouchableComponentState.TouchBegan);

		return true;
	}

	public virtual void OnTouchMoved(TouchEvent evt)
	{
		// convert touch position to world position
		Vector3 touchPosition = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0.0f));

		// Observers are still notified when dragging is off; only the position update is skipped.
		if (m_IsDraggable)
		{
			Vector3 newPos = new Vector3(touchPosition.x, touchPosition.y, transform.position.z) + m_DraggingOffset;
			if (m_LockToAxis == eAxis.X_ONLY)
			{
				// Keeping the current y (or x) makes the object slide along one axis only.
				newPos.y = transform.position.y;
			} else if (m_LockToAxis == eAxis.Y_ONLY)
			{
				newPos.x = transform.position.x;
			}

			transform.position = newPos;
		}
		m_DeltaTime = evt.deltaTime;
		m_LastTouchWorldPosition = touchPosition;

		NotifyObservers(TouchableComponent.TouchableComponentState.TouchMoved);
	}

	public virtual void OnTouchEnded(TouchEvent evt)
	{
		m_DeltaTime = evt.deltaTime;

		NotifyObservers(TouchableComponent.TouchableComponentState.TouchEnded);
	}
}
