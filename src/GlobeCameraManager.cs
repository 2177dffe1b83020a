/*
 * Moves the globe camera between three preset zoom levels, either snapping at once or tweening
 * with iTween over CAMERA_TRANSITION_TIME. ChangeCameraZoomLevel records the starting position and
 * FOV and sets the focused marker through AnimalMarkerManager. It then starts two value tweens:
 * one drives UpdateCameraOrientation from 0 to 1, the other drives SetBillboardScaleMultiplier
 * from the current billboard scale to the target one. iTween reaches both callbacks by their
 * string names on this object. Completion is reported through the static m_OnZoomFinished
 * delegate, which is also called when the level is unchanged or no camera was found.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GlobeCameraManager : MonoBehaviour
{
	//	constants
	private const string GLOBE_CAMERA_NAME						= "GlobeCamera";
	private const string BILLBOARD_SCALE_UPDATE_CALLBACK		= "SetBillboardScaleMultiplier";
	private const string UPDATE_CAMERA_ORIENTATION_CALLBACK		= "UpdateCameraOrientation";
	/// <summary>
	/// Vector3.Lerp clamps t to 1, so with this factor the look target reaches its end point once
	/// the tween value hits 0.8 and stays there for the rest of the transition.
	/// </summary>
	private const float CAMERA_ROTATE_AHEAD_FACTOR				= 1.25f;

	public const float CAMERA_TRANSITION_TIME			= 1.0f;

	//	definitions
	public enum eZoomLevel
	{
		ZOOMED_OUT,
		ZOOMED_IN,
		FINAL_PAYOFF
	}

	public struct sZoomLevelInfo
	{
		public Vector3 m_Position;
		public Vector3 m_Rotation;
		public int m_FOV;
		public float m_BillboardScale;

		public sZoomLevelInfo( Vector3 position, Vector3 rotation, int fov, float billboardScale )
		{
			m_Position		 = position;
			m_Rotation		 = rotation;
			m_FOV			 = fov;
			m_BillboardScale = billboardScale;
		}
	}

	public delegate void OnZoomFinished();

	//	references
	[SerializeField] private AnimalMarkerManager			m_AnimalMarkerManager			= null;
	[SerializeField] private GlobeController				m_GlobeController				= null;

	//	properties
	private static GlobeCameraManager m_Instance;
	public static GlobeCameraManager Instance					{ get { return m_Instance; } }
	public static bool IsInstanceNull							{ get { return m_Instance == null; } }

	private Camera m_GlobeCamera;
	public Camera GlobeCamera									{ get { return m_GlobeCamera; } }

	private eZoomLevel m_CurrentZoomLevel;
	public eZoomLevel CurrentZoomLevel							{ get { return m_CurrentZoomLevel; } }

	private float m_StartFOV;
	private float m_TargetFOV;

	/// <summary>
	/// Shared by all instances and never cleared after being invoked, so a subscriber is called for
	/// every later zoom until it removes itself.
	/// </summary>
	public static OnZoomFinished m_OnZoomFinished				= null;

	//	members
	private Dictionary<eZoomLevel, sZoomLevelInfo> m_ZoomInfos	= new Dictionary<eZoomLevel, sZoomLevelInfo>() 
	{
		{ eZoomLevel.ZOOMED_OUT, new sZoomLevelInfo( new Vector3( 0.0f, 0.0f, -2160.0f ), new Vector3( 0.0f, 0.0f, 0.0f ), 30, 2 ) },
		{ eZoomLevel.ZOOMED_IN, new sZoomLevelInfo( new Vector3( 0.0f, -816.0f, -783.0f ), new Vector3( 284.0f, 0.0f, 0.0f ), 10, 1 ) },
		{ eZoomLevel.FINAL_PAYOFF, new sZoomLevelInfo( new Vector3( 0.0f, 0.0f, -2750.0f ), new Vector3( 0.0f, 0.0f, 0.0f ), 30, 2 ) },
	};

	private AnimalMarker m_FocusTarget		= null;
	private Vector3 m_InitialCameraPosition	= Vector3.zero;

	protected void Awake()
	{
		m_Instance = this;

		// Takes the first camera with the matching name. If none matches, m_GlobeCamera stays null
		// and every zoom request only fires the finish callback.
		foreach( Camera cam in Camera.allCameras )
		{
			if ( cam.name == GLOBE_CAMERA_NAME )
			{
				m_GlobeCamera = cam;
				break;
			}
		}
	}

	public void ChangeCameraZoomLevel( eZoomLevel zoomLevel, bool immediately = false, GameEnums.eAnimal focusAnimal = GameEnums.eAnimal.NONE )
	{
		// m_CurrentZoomLevel starts at ZOOMED_OUT, the enum default, so requesting ZOOMED_OUT
		// first moves nothing and reports completion at once.
		if ( zoomLevel == m_CurrentZoomLevel || m_GlobeCamera == null )
		{
			ZoomFinish();
			return;
		}

		// Start point for the position lerp in UpdateCameraOrientation. It is captured before the
		// old tweens stop, so an interrupted zoom continues from wherever the camera is.
		m_InitialCameraPosition = m_GlobeCamera.transform.position;

		m_CurrentZoomLevel = zoomLevel;
		// Stops tweens still running on the camera so their callbacks no longer write the
		// transform alongside the new ones.
		iTween.Stop( m_GlobeCamera.gameObject );

		// A value of 0 makes the marker focus or unfocus happen instantly.
		float speedScale = immediately ? 0.0f : CAMERA_TRANSITION_TIME;

		if ( focusAnimal == GameEnums.eAnimal.NONE )
		{
			m_AnimalMarkerManager.UnfocusAnimals( speedScale );
			m_FocusTarget = null;
		}
		else
		{
			m_AnimalMarkerManager.FocusAnimal( focusAnimal, speedScale );
			m_FocusTarget = m_AnimalMarkerManager.GetAnimalMarker( focusAnimal );
		}

		if ( immediately )
		{
			m_GlobeCamera.transform.localPosition  = m_ZoomInfos[ m_CurrentZoomLevel ].m_Position;
			m_GlobeCamera.transform.localEulerAngles = m_ZoomInfos[ m_CurrentZoomLevel ].m_Rotation;
			m_GlobeCamera.fieldOfView = m_ZoomInfos[ m_CurrentZoomLevel ].m_FOV;

			m_GlobeController.BillboardScaleMultiplier = m_ZoomInfos[ m_CurrentZoomLevel ].m_BillboardScale;

			ZoomFinish();
		}
		else
		{
			Hashtable updateParam = new Hashtable();
			updateParam.Add( "from", 0.0f );
			updateParam.Add( "to", 1.0f );
			updateParam.Add( "onupdate", UPDATE_CAMERA_ORIENTATION_CALLBACK );
			updateParam.Add( "onupdatetarget", gameObject );
			updateParam.Add( "easetype", iTween.EaseType.easeInOutQuad );
			updateParam.Add( "time", CAMERA_TRANSITION_TIME );
			iTween.ValueTo( m_GlobeCamera.gameObject, updateParam );

			updateParam.Clear();
			// Starting from the current multiplier keeps the billboard scale continuous if a
			// previous zoom was interrupted.
			updateParam.Add( "from", m_GlobeController.BillboardScaleMultiplier );
			updateParam.Add( "to", m_ZoomInfos[ m_CurrentZoomLevel ].m_BillboardScale );
			updateParam.Add( "onupdate", BILLBOARD_SCALE_UPDATE_CALLBACK );
			updateParam.Add( "onupdatetarget", gameObject );
			updateParam.Add( "easetype", iTween.EaseType.easeInOutQuad );
			updateParam.Add( "time", CAMERA_TRANSITION_TIME );
			iTween.ValueTo( m_GlobeCamera.gameObject, updateParam );

			// For example, ZOOMED_OUT to ZOOMED_IN lerps the FOV from 30 to 10, giving 20 at tween
			// value 0.5.
			m_TargetFOV = m_ZoomInfos[ m_CurrentZoomLevel ].m_FOV;
			m_StartFOV = m_GlobeCamera.fieldOfView;
		}
	}

	/// <summary>
	/// Casts the int and uses the defaults: animated, with no focus animal, so all markers are
	/// unfocused.
	/// </summary>
	private void ChangeCameraZoomLevel( int zoomLevel )
	{
		ChangeCameraZoomLevel( ( eZoomLevel )zoomLevel );
	}

	private void ZoomFinish()
	{
		if ( m_OnZoomFinished != null )
		{
			m_OnZoomFinished();
		}
	}

	private void SetBillboardScaleMultiplier( float value )
	{
		if ( m_GlobeController != null )
		{
			m_GlobeController.BillboardScaleMultiplier = value;
		}
	}

	private void UpdateCameraOrientation( float value )
	{
		Vector3 lookAtTarget;

		// The camera aims toward the focused marker's world position, otherwise toward the point
		// the level's rotation faces from the level's position, as far off as the globe's centre.
		if ( m_FocusTarget != null )
		{
			Vector3 markerPosition	= m_FocusTarget.Sprite.transform.position;
			lookAtTarget				= Vector3.Lerp( Vector3.zero, markerPosition, value*CAMERA_ROTATE_AHEAD_FACTOR ); 
		}
		else
		{
			Vector3 targetRotation	= m_ZoomInfos[ m_CurrentZoomLevel ].m_Rotation;
			Vector3 levelPosition	= m_ZoomInfos[ m_CurrentZoomLevel ].m_Position;
			// For ZOOMED_OUT the rotation is zero, so forward is (0,0,1) and the magnitude is
			// 2160. That gives (0,0,-2160) + (0,0,2160) = the origin.
			Vector3 lookAtPoint		= levelPosition + Quaternion.Euler( targetRotation ) * Vector3.forward * levelPosition.magnitude;
			lookAtTarget				= Vector3.Lerp( Vector3.zero, lookAtPoint, value*CAMERA_ROTATE_AHEAD_FACTOR );
		}

		SmoothLookAt( m_GlobeCamera.transform, lookAtTarget, value );

		Vector3 targetPosition			= m_ZoomInfos[ m_CurrentZoomLevel ].m_Position;
		m_GlobeCamera.transform.position= Vector3.Lerp( m_InitialCameraPosition, targetPosition, value );

		m_GlobeCamera.fieldOfView		= Mathf.Lerp( m_StartFOV, m_TargetFOV, value );

		// Finish is detected by exact equality. The tween value reaches 1.0 only on its last
		// update, whatever the start and target FOV.
		if ( value == 1.0f )
		{
			ZoomFinish();
		}
	}

	private void SmoothLookAt( Transform transform, Vector3 lookAt, float value )
	{
		Vector3 relativePos	= lookAt - transform.position;
		Quaternion rotation	= Quaternion.LookRotation( relativePos );
		// Slerps from the current rotation by the tween value each update, so early updates turn
		// only slightly and a value of 1 lands exactly on the look rotation.
		transform.rotation	= Quaternion.Slerp( transform.rotation, rotation, value );
	}
}
