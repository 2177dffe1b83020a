/*
 * Implements a draggable magnifier. It registers a lowest-priority touch handler that does not
 * swallow touches. Once the finger has been down longer than m_DragMinDuration, the glass follows
 * it each frame at full magnified scale, offset by its handle. On release, the drop point becomes
 * the new anchor and the glass tweens there at its resting ScaleFactor. Observers receive
 * TouchBegan, TouchMoved and TouchEnded. A render camera's orthographic size tracks the viewport
 * size, magnified scale and scale factor. While idle and active, the glass bobs. PreInit shows it
 * and tweens it to InitialAnchor, and it becomes active only when that tween completes.
 */
using UnityEngine;
using System.Collections;

public class MagnifyingGlass : Subject, ITouchable
{
	#region class variables and properties
	#region protected class variables (exposed to inspector)
	private const float DEFAULT_DETECTION_RADIUS = 25.0f;
	
	[SerializeField] protected Camera m_RenderCamera;
	[SerializeField] protected Transform m_TextureContainer;
	[SerializeField] protected Transform m_RenderTexture;
	[SerializeField] protected Transform m_HandleAnchor;
	
	[SerializeField] protected float m_ViewportSize;
	[SerializeField] protected float m_MagnifiedScale;
	[SerializeField] protected float m_MagnifyingDelay;
	[SerializeField] protected float m_DragMinDuration;
	[SerializeField] protected float m_AutoSnapTime;
	
	[SerializeField] private AudioClip m_MGZoomInSFX;
	[SerializeField] private AudioClip m_MGZoomOutSFX;
	
	#endregion
	
	#region private class variables
	protected TouchableComponent m_TouchableComponent;
	protected float m_TouchDuration;
	protected bool m_UserIsTouchingTheScreen;
	protected Vector2 m_CurrentTouchPoint;
	protected bool m_IsActive;
	protected float m_HoveringTimer;
	#endregion
	
	#region class properties
	[SerializeField] protected float m_DetectionRadius = DEFAULT_DETECTION_RADIUS;
	#endregion
	
	#region properties
	/// <summary>
	/// Started on touch begin and stopped on touch end. If it completes while the glass is active,
	/// OnAppear reapplies the camera scale and shows the container.
	/// </summary>
	protected Timer m_AppearTimer = new Timer(0);
	
	public Vector2 CenterPosition
	{
		// Drops z; observers compare this point in 2D.
		get { return new Vector2(m_TextureContainer.transform.position.x, m_TextureContainer.transform.position.y); }
	}
	
	public float MagnifyingDelay
	{
		get { return m_MagnifyingDelay; }
	}
	
	public Vector2 InitialAnchor
	{
		get;
		set;
	}
	
	public float ScaleFactor
	{
		get;
		set;
	}
	
	protected Vector2 HalfScreenSize
	{
		get
		{
			float halfHeight = CameraManager.Instance.MainCamera.orthographicSize;
			// Example: orthographicSize 384 with aspect 4/3 gives (512, 384).
			return new Vector2(halfHeight * CameraManager.Instance.MainCamera.aspect, halfHeight);
		}
	}

	public float DetectionRadius
	{
		get { return m_DetectionRadius; }
	}
	
	public float MagnifiedScale
	{
		get { return m_MagnifiedScale; }
		set { m_MagnifiedScale = value; }
	}

	public bool IsActive
	{
		get { return m_IsActive; }
		set
		{
			m_IsActive = value;
			if (!value)
			{
				m_AppearTimer.m_OnDone = null;
				m_AppearTimer.Stop();
			}
		}
	}
	#endregion
	#endregion
	
	#region class implementation
	
	#region unity methods
	
	protected void Start()
	{
		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(TouchHandler.Priority.Lowest);
		// Other handlers still receive the same touches.
		m_TouchableComponent.getTouchHandler().m_swallowsTouches = false;
		m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = true;
		
		m_AppearTimer.IsHandlingPauseManager = true;
		m_AppearTimer.StartTime = m_MagnifyingDelay;
		m_AppearTimer.m_OnDone = OnAppearTimerDone;
	}

	protected override void OnDestroy()
	{
		if (m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
		}
	}
	
	protected void Update()
	{
		// While paused, neither the appear timer nor the drag nor the bobbing advances.
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}
		
		m_AppearTimer.Update();
		if (m_UserIsTouchingTheScreen)
		{
			m_TouchDuration += Time.deltaTime;
			
			// A touch shorter than m_DragMinDuration never moves the glass. A drag moves it
			// instantly, with the handle offset and scale factor 1.
			if (m_TouchDuration > m_DragMinDuration)
			{
				MoveTo(m_CurrentTouchPoint, false, 0.0f, 1.0f);
			}
		}
		else if (m_IsActive)
		{
			// Add "sprite aura" effect when not being dragged around (handled by the texture container):
			// the last frame's sine offset is taken back before the new one is added.
			float lastOffset = 0.2f * Mathf.Sin(m_HoveringTimer);
			// The per-frame changes add up to a net offset of 0.2 * sin(timer), so the container
			// bobs within ±0.2 units of where it rests. Wrapping at 2π keeps the timer small.
			m_HoveringTimer += Time.deltaTime;
			if (m_HoveringTimer >= (2 * Mathf.PI))
			{
				m_HoveringTimer = 0.0f;
			}

			m_TextureContainer.position = new Vector3(m_TextureContainer.position.x,
			                                          m_TextureContainer.position.y + (0.2f * Mathf.Sin(m_HoveringTimer)) - lastOffset,
			                                          m_TextureContainer.position.z);
		}
	}
	#endregion
	
	#region ITouchable implementation
	
	public bool OnTouchBegan(TouchEvent evt)
	{
		if (m_IsActive)
		{
			// Starting a drag cancels every other active touch.
			TouchManager.Instance.CancelAllTouches();

			m_AppearTimer.Start();

			m_UserIsTouchingTheScreen = true;
			m_TouchDuration = 0.0f;
			m_CurrentTouchPoint = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0.0f));

			NotifyObservers(TouchableComponent.TouchableComponentState.TouchBegan);

			AudioManager.Instance.PlaySFX(m_MGZoomOutSFX);
			return true;
		}
		return false;
	}
	
	public void OnTouchMoved(TouchEvent evt)
	{
		if (m_IsActive)
		{
			m_CurrentTouchPoint = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0.0f));
		
			NotifyObservers(TouchableComponent.TouchableComponentState.TouchMoved);
		}
	}
	
	public void OnTouchEnded(TouchEvent evt)
	{
		// Runs even when inactive, so touch state is always cleared.
		m_AppearTimer.Stop();
		
		m_UserIsTouchingTheScreen = false;
		m_TouchDuration = 0.0f;
	
		// The spot where the glass is dropped becomes its new anchor.
		InitialAnchor = CenterPosition;
		MoveTo(InitialAnchor, true, m_AutoSnapTime, ScaleFactor);

		AudioManager.Instance.PlaySFX(m_MGZoomInSFX);
		NotifyObservers(TouchableComponent.TouchableComponentState.TouchEnded);
	}
	#endregion
	
	public void PreInit()
	{
		// OnAppear comes first, so the camera scale and the visible container are set before the
		// entry tween begins.
		OnAppear();
		Init();
	}
	
	public virtual void OnDisappear()
	{
		m_TextureContainer.gameObject.SetActive(false);
		// Clears the flag directly without the setter, so the appear timer is left as it is.
		m_IsActive = false;
	}
	
	#region private methods

	protected void Init()
	{
		// "PostInit" is called by name through iTween when the tween ends; renaming that method
		// breaks activation.
		MoveTo(InitialAnchor, true, m_AutoSnapTime, ScaleFactor, "PostInit");
	}

	protected void PostInit()
	{
		m_IsActive = true;
	}
	
	protected virtual void OnAppear()
	{
		SetCameraScaleFactor(ScaleFactor);
		m_TextureContainer.gameObject.SetActive(true);
	}
	#endregion
	#region private callbacks

	protected void OnAppearTimerDone()
	{
		if (m_IsActive)
		{
			OnAppear();
		}
	}
	#endregion
	#region private methods
	
	private void SetCameraScaleFactor(float scaleFactor)
	{
		// Example: viewport 200, magnified scale 2 and factor 0.5 give 50. The result is truncated
		// to an int.
		m_RenderCamera.orthographicSize = (int)(m_ViewportSize / m_MagnifiedScale * scaleFactor);
	}
	
	private void MoveTo(Vector2 position, bool ignoreHandleAnchor = false,
	                    float time = 0, float scaleFactor = 1, string onComplete = "")
	{
		float posX = position.x;
		float posY = position.y;
		
		// Calculate bounds for magnifying glass reposition
		if (!ignoreHandleAnchor)
		{
			float factorX = 1;
			float factorY = 1;
			
			// Near the right and bottom edges the handle offset shrinks linearly. Example: with
			// halfX 512 the threshold is 256, so posX 384 gives factorX 1 - 128/256 = 0.5, and
			// posX 512 gives 0.
			if (posX > HalfScreenSize.x / 2)
			{
				factorX = 1 - (Mathf.Abs(posX) - HalfScreenSize.x / 2) / (HalfScreenSize.x / 2);
			}
			if (posY < -HalfScreenSize.y / 2)
			{
				factorY = 1 - (Mathf.Abs(posY) - HalfScreenSize.y / 2) / (HalfScreenSize.y / 2);				
			}
			
			// The offset by the scaled handle position places the handle, rather than the lens,
			// under the finger.
			posX -= m_HandleAnchor.localPosition.x * m_MagnifiedScale * scaleFactor * factorX;
			posY -= m_HandleAnchor.localPosition.y * m_MagnifiedScale * scaleFactor * factorY;
		}
		
		// The clamping only applies to the instant path; the tween branch moves to the unclamped
		// position argument.
		posX = Mathf.Clamp(posX, -HalfScreenSize.x, HalfScreenSize.x);
		posY = Mathf.Clamp(posY, -HalfScreenSize.y, HalfScreenSize.y);
		
		Vector3 viewportPosition = new Vector3(posX, posY, m_TextureContainer.position.z);
		// The magnified scale is limited to 0–2 before the factor is applied.
		Vector3 viewportScale = new Vector3(Mathf.Clamp(m_MagnifiedScale, 0, 2) * scaleFactor,
		                                    Mathf.Clamp(m_MagnifiedScale, 0, 2) * scaleFactor, 1);
		
		SetCameraScaleFactor(scaleFactor);
		if (time > 0)
		{
			Hashtable moveHash = new Hashtable();
			moveHash["position"] = new Vector3(position.x, position.y, m_TextureContainer.position.z);
			moveHash["time"] = time;
			
			// iTween invokes the named method on this gameObject when the move finishes.
			if (onComplete != string.Empty)
			{
				moveHash["oncompletetarget"] = gameObject;
				moveHash["oncomplete"] = onComplete;
			}
			
			iTween.ScaleTo(m_TextureContainer.gameObject, iTween.Hash("scale", viewportScale, "time", time));
			iTween.MoveTo(m_TextureContainer.gameObject, moveHash);
		}
		else
		{
			m_TextureContainer.localScale = viewportScale;
			m_TextureContainer.position = viewportPosition;
		}
	}
	#endregion
	#endregion
}
