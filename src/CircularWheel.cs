/*
 * Turns a dragged touch into rotation of a sector wheel about its Z axis, then lets it coast and
 * snap to the middle of the selected sector. Touch callbacks set a per-frame angle and a momentum.
 * Update applies that angle every frame, derives the selected sector from the anchor's Z rotation,
 * and after release decays the momentum before calling SnapToPosition. SetParts must supply the
 * rotated object and its WheelBackground before the wheel is used. Observers hear spin, selection,
 * stop and snap events.
 */
using System.Collections.Generic;
using UnityEngine;

public class CircularWheel : BaseTouchable, ISubject, ITouchable {
	protected readonly Vector3 ROTATION_AXIS = new Vector3 (0f, 0f, 1f);
	protected const float WHEEL_SNAP_TIME = 0.3f;
	protected const float AUTO_SCROLL_DEGREES = 360f + 45f; // an exact 360 rotation doesn't seem to trigger the onComplete for iTween
	protected const float AUTO_SCROLL_TIME = 3f;
	protected const float MOMENTUM_DRAG_SPEED = 5f;
	protected const float MAX_MOMENTUM_SPEED = float.MaxValue;
	protected const float FULL_CIRCLE_DEGREES = 360f;

	/// <summary>
	/// Momentum below this, in degrees per frame, is dropped to zero so that the next Update snaps.
	/// </summary>
	protected const float MOMENTUM_ACTIVATION_THRESHOLD = 1f;
	/// <summary>
	/// Share of the distance between the last two touch samples that becomes momentum on each move.
	/// </summary>
	protected const float MOMENTUM_DAMPENING_RATIO = 0.3f;

	protected const int NB_PARTS = 4;
	private const float THRESHOLD_ANGLE = 1000f;

	protected enum eDirection {
		Clockwise,
		CounterClockwise
	}

	public enum eEvent {
		WHEEL_SNAPPED,
		WHEEL_SPUN,
		WHEEL_STOPPED,
		WHEEL_SELECTION_CHANGED
	}

	/// <summary>
	/// Sector count; each sector spans 360 divided by this, which is 90 degrees for the default 4.
	/// </summary>
	protected int m_NumberOfParts = NB_PARTS;

	[SerializeField]
	protected Transform m_RotationAnchor;

	[SerializeField]
	protected List<AudioClip> m_SFX;

	[SerializeField]
	protected bool m_IsSnapping = false;

	[SerializeField]
	protected TouchHandler.Priority m_TouchPriority;

	[SerializeField]
	protected AudioClip m_WheelSpinSFX;

	[SerializeField]
	private AudioClip m_ColorChangeSFX;

	protected int m_SelectedIndex = 0;
	/// <summary>
	/// Needs SetParts to have set m_WheelBackground; the ramp list is indexed by the sector that
	/// Update last computed.
	/// </summary>
	public virtual Texture2D SelectedColorRamp {
		get {
			return m_WheelBackground.ChosenColorRamps [m_SelectedIndex];
		}
	}

	protected WheelBackground m_WheelBackground;

	/// <summary>
	/// Degrees per sector, filled by InitRotationValues; half of it is both the snap target offset
	/// and the unit for snap duration.
	/// </summary>
	private float m_RotationValue;
	private float m_HalfRotationValue;
	private Vector3 m_LastPoint = Vector3.zero;

	/// <summary>
	/// Size of the rotation per frame after release; its sign comes from m_RotationDirection.
	/// </summary>
	private float m_Momentum = 0f;
	private eDirection m_RotationDirection = eDirection.Clockwise;
	private TouchableComponent.TouchableComponentState m_TouchStatus = TouchableComponent.TouchableComponentState.None;
	/// <summary>
	/// Applied to the anchor on every Update whatever the touch state; touch moves set it, coasting
	/// overwrites it and snapping zeroes it.
	/// </summary>
	private float m_RotationAngle = 0f;

	private InterpolationAnimation m_SnapAnimation;
	private bool m_CanPlayColorChangeSFX = true;

	private bool m_HasAutoScrolled = false;
	private Vector3 m_LastTouchWorldPosition;

	private TouchableComponent m_TouchComponent;

	public bool HasBeenTouched {
		get {
			return m_HasBeenTouched;
		}
	}

	private bool m_HasBeenTouched = false;

	protected void Awake() {
		InitRotationValues ();
		m_SelectedIndex = 0;
	}

	protected virtual void Start() {
		RegisterTouchComponent ();
	}

	protected override void OnDestroy() {
		base.OnDestroy ();
		UnregisterTouchComponent ();
	}

	protected void Update() {
		// this is actually pretty inexpensive computations
		int newIndex = (int)(m_RotationAnchor.transform.localEulerAngles.z/m_RotationValue);
		if (m_SelectedIndex != newIndex) {
			m_SelectedIndex = newIndex;
			AudioManager.Instance.PlaySFX (m_WheelSpinSFX);
			NotifyObservers (eEvent.WHEEL_SELECTION_CHANGED);
		}
		
		if(TouchableComponent.TouchableComponentState.TouchEnded == m_TouchStatus) {
			// After release the wheel coasts, losing MOMENTUM_DRAG_SPEED degrees per frame each
			// second, and once momentum drops below the activation threshold it snaps, once, and
			// rests until the next touch.
			if(m_Momentum > 0) {
				m_CanPlayColorChangeSFX = true;
				m_Momentum = Mathf.Clamp(m_Momentum-Time.deltaTime*MOMENTUM_DRAG_SPEED, 0f, MAX_MOMENTUM_SPEED);
				// Clockwise momentum becomes a negative Z rotation, the same sign convention
				// OnTouchMoved uses.
				m_RotationAngle = m_Momentum * ((m_RotationDirection==eDirection.Clockwise)?-1f:1f);
				if(m_Momentum < MOMENTUM_ACTIVATION_THRESHOLD) {
					// Zeroing here sends the next frame to the else branch, which snaps once and
					// resets the status so that it does not repeat.
					m_Momentum = 0f;
				}
			}
			else {
				SnapToPosition();
				NotifyObservers(eEvent.WHEEL_STOPPED);
				m_TouchStatus = TouchableComponent.TouchableComponentState.None;
			}
		}
		m_RotationAnchor.transform.Rotate(ROTATION_AXIS, m_RotationAngle);
	}

	public virtual void SetParts(GameObject parentObject) {
		m_WheelBackground = parentObject.GetComponent<WheelBackground> ();
		parentObject.transform.parent = transform;
		m_RotationAnchor = parentObject.transform;
		InitRotationValues ();
	}

	public void AutoScrollWheel(bool clockwise = false)
	{
		// Only the first call per instance animates; nothing here resets m_HasAutoScrolled.
		if(!m_HasAutoScrolled)
		{
			// The net turn is 45 degrees past a full circle over AUTO_SCROLL_TIME seconds; iTween
			// then sends SnapToPosition to this object by name.
			iTween.RotateAdd(m_RotationAnchor.gameObject, iTween.Hash("amount", new Vector3(0, 0, clockwise ? -AUTO_SCROLL_DEGREES : AUTO_SCROLL_DEGREES),
				"time", AUTO_SCROLL_TIME, "oncompletetarget", gameObject, "oncomplete", "SnapToPosition"));
			m_HasAutoScrolled = true;
		}
	}

	// Touchable overrides
	public virtual bool OnTouchBegan(TouchEvent evt) {
		// Cancels other active touches so this wheel handles the drag alone.
		TouchManager.Instance.CancelAllTouches();

		m_LastPoint = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0));
		// Both points start equal, so the first move computes a zero angle and zero momentum.
		m_LastTouchWorldPosition = m_LastPoint;

		m_TouchStatus = TouchableComponent.TouchableComponentState.TouchBegan;
		m_Momentum = 0;
		m_RotationAngle = 0f;

		// A snap still in progress is halted so the finger takes over from wherever the wheel is.
		if (m_SnapAnimation != null) {
			m_SnapAnimation.StopAnimation(true);
			m_SnapAnimation = null;
		}
		m_HasBeenTouched = true;
		return true;
	}

	public virtual void OnTouchMoved(TouchEvent evt) {
		// Vectors from the wheel centre to the two previously cached touch points, flattened to
		// XY; the new touch is cached only below, so each move applies the rotation between the
		// two earlier samples.
		Vector3 baseToLast   = ToVector2(transform.position-m_LastPoint);
		Vector3 baseToCurrent= ToVector2(transform.position-m_LastTouchWorldPosition);
		
		// A cross product Z of zero or less means the second vector lies clockwise of the first.
		m_RotationDirection = (Vector3.Cross(ToVector3(baseToLast), ToVector3(baseToCurrent)).z <= 0) ? eDirection.Clockwise : eDirection.CounterClockwise;

		// Vector2.Angle is unsigned, from 0 to 180, hence the explicit sign flip.
		m_RotationAngle = Vector2.Angle(baseToLast, baseToCurrent);
		if(m_RotationDirection == eDirection.Clockwise) {
			m_RotationAngle *= -1;
		}
		
		// Example: samples 2 world units apart give momentum 0.6, already below the activation
		// threshold, so after release the wheel turns about half a degree once and then snaps.
		m_Momentum = Mathf.Clamp(ToVector2(m_LastTouchWorldPosition-m_LastPoint).magnitude*MOMENTUM_DAMPENING_RATIO, 0f, MAX_MOMENTUM_SPEED);
		
		// cache
		m_LastPoint = m_LastTouchWorldPosition;
		m_LastTouchWorldPosition = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(evt.position.x, evt.position.y, 0));
		
		m_TouchStatus = TouchableComponent.TouchableComponentState.TouchMoved;
			
		NotifyObservers (eEvent.WHEEL_SPUN);
	}

	public virtual void OnTouchEnded(TouchEvent evt) {
		m_TouchStatus = TouchableComponent.TouchableComponentState.TouchEnded;
	}

	// Rotation handling
	protected void RotateWheel(float angle, bool clockwise) {
		// Here a clockwise request yields a positive Z angle.
		angle *= clockwise ? 1 : -1;
		m_RotationAnchor.Rotate(new Vector3(0,0,1), angle);
	}

	protected virtual void SnapToPosition() {
		m_RotationAngle = 0f;
		// The target is the centre of the current sector: with 4 parts and index 2, 45 + 180 = 225
		// degrees.
		float offset = m_HalfRotationValue + (m_SelectedIndex*m_RotationValue);

		float distance = Mathf.Abs(m_RotationAnchor.transform.localEulerAngles.z-offset);
		// Duration scales with distance: half a sector away takes WHEEL_SNAP_TIME (0.3 s), and
		// 22.5 degrees with 4 parts takes 0.15 s.
		float time = distance/m_HalfRotationValue*WHEEL_SNAP_TIME;

		Vector3 newAngle = m_RotationAnchor.transform.localEulerAngles;
		newAngle.z = offset;

		m_SnapAnimation = InterpolationAnimation.InterpolateObject (m_RotationAnchor.gameObject, m_RotationAnchor.localPosition, 
			newAngle, m_RotationAnchor.localScale, time, InterpolationAnimation.EaseInOutType.Quad, OnSnapComplete);
		// The target is the anchor's local rotation, so interpolation must run in local space.
		m_SnapAnimation._IsLocal = true;
		m_SnapAnimation.StartAnimation ();
	}

	protected virtual void OnSnapComplete(GameObject animatedObject) {
		// Starts true and is re-armed only while coasting after release, so the colour-change
		// sound plays at most once per coast.
		if(m_CanPlayColorChangeSFX)
		{
			AudioManager.Instance.PlaySFX (m_ColorChangeSFX);
			m_CanPlayColorChangeSFX = false;
		}
		NotifyObservers (eEvent.WHEEL_SNAPPED);
	}

	// Registration
	protected virtual void RegisterTouchComponent() {
		// Called from Start; OnDestroy undoes it through UnregisterTouchComponent, which ignores a
		// component that was never registered.
		m_TouchComponent = new TouchableComponent(this, true);
		m_TouchComponent.RegisterTouchComponent(m_TouchPriority);
		m_TouchComponent.getTouchHandler().m_swallowsTouches = true;
		m_TouchComponent.getTouchHandler().m_HandleMultipleTouch = true;
	}

	protected virtual void UnregisterTouchComponent() {
		if (m_TouchComponent != null) {
			m_TouchComponent.UnregisterTouchComponent();
			m_TouchComponent = null;
		}
	}

	protected void InitRotationValues() {
		// Must rerun if m_NumberOfParts changes; Awake and SetParts both call it.
		m_RotationValue = FULL_CIRCLE_DEGREES/m_NumberOfParts;
		m_HalfRotationValue = m_RotationValue*0.5f;
	}

	// Conversions
	Vector2 ToVector2(Vector3 from) {
		return new Vector2(from.x, from.y);
	}
	
	Vector3 ToVector3(Vector2 from, float z = 0) {
		return new Vector3(from.x, from.y, z);
	}
}
