using UnityEngine;

public class GlobeCanvas : MonoBehaviour
{
	//	constants
	private const float COLOR_BLEED_MAX_BRUSH_SCALE      = 1.0f;
	private const float COLOR_BLEED_TIME                 = 0.75f;

	private const float DRAW_BRUSH_SCALE                 = 0.2f;
	private const float DRAW_PATH_SPEED                  = 3000.0f;

	private const int CANVAS_TEXTURE_SIZE                = 1024;

	private const string ALPHA_PROPERTY_NAME             = "_Alpha";

	private const string AUDIO_LOOP_TAG					 = "ColoringTag";

	/// <summary>
	/// The drawing texture is tiled vertically. GetTexturePosition multiplies by the same factor so
	/// strokes land on one tile only.
	/// </summary>
	private static readonly Vector2 DRAWING_TEXTURE_TILING = new Vector2( 1.0f, 0.5770968f );

	//	references
	[SerializeField] private Canvas m_Canvas						= null;
	[SerializeField] private AudioClip m_DrawingSFXStart			= null;
	[SerializeField] private AudioClip m_DrawingSFXLoop				= null;
	[SerializeField] private AudioClip m_DrawingSFXEnd				= null;

	[SerializeField] private Texture2D m_CircleBrushTexture             = null;

	[SerializeField] private Transform  m_Globe                         = null;

	//	properties
	private static System.Action m_OnDrawCircleDone;
	private static System.Action m_OnDrawPathDone;

	//	members
	private Timer m_DrawCircleTimer                             = new Timer( COLOR_BLEED_TIME );

	/// <summary>
	/// The duration is set per path in DrawPathStart from the path length.
	/// </summary>
	private Timer m_DrawPathTimer                               = new Timer( 0.0f );
	private BezierPath m_DrawingPath                                    = null;

	private Vector2 m_CircleCenterTexturePosition                       = Vector2.zero;
	private Vector2 m_LastDrawPoint                                     = Vector2.zero;

	private void OnDestroy()
	{
		
		m_DrawCircleTimer.m_OnUpdate -= DrawCircleUpdate;
		m_DrawCircleTimer.m_OnDone -= DrawCircleDone;

		m_DrawPathTimer.m_OnUpdate -= DrawPathUpdate;
		m_DrawPathTimer.m_OnDone -= DrawPathDone;

		StopLoopingSFX();
	}

	private void Update()
	{
		if ( m_DrawCircleTimer != null )
		{
			m_DrawCircleTimer.Update();
		}

		if ( m_DrawPathTimer != null )
		{
			m_DrawPathTimer.Update();
		}
	}

	public void DrawCircleStart( Vector3 worldPosition, System.Action callback = null, bool immediately = false )
	{
		// Callbacks accumulate until the circle finishes, then all fire once and the list is
		// cleared.
		m_OnDrawCircleDone += callback;

		//	position in world space
		Vector3 outwardDirection = worldPosition - m_Globe.transform.position;
		outwardDirection.Normalize();

		// Pushes the point 100 units outward along the radius, so the ray cast back toward the
		// centre starts outside the globe surface.
		Vector3 pointPosition	= worldPosition + (outwardDirection*100.0f);

		//	position in texture
		m_CircleCenterTexturePosition = GetTexturePosition( pointPosition );

		//	initialize timer
		if ( m_DrawCircleTimer != null && !immediately )
		{
			m_DrawCircleTimer.Start();
		}
		else
		{
			// With no timer, or when immediate, the full-size circle is stamped and saved at once.
			DrawCircleDone();
		}
	}

	public void DrawPathStart( BezierPath drawingPath, System.Action onComplete = null )
	{
		m_DrawingPath	= drawingPath;
		m_OnDrawPathDone += onComplete;

		if ( m_DrawingPath != null && m_DrawPathTimer != null && m_Canvas != null )
		{
			//	must recalcaulte the points before we can draw it...don't know why.
			if ( m_DrawingPath != null )
			{
				m_DrawingPath.PreCalculatePoints();
			}

			Vector3 startPoint		= m_DrawingPath.GetPointOnPath( 0.0f );
			Vector2 startTexturePos = GetTexturePosition( startPoint );

			//	get this point
			if ( startTexturePos != Vector2.zero )
			{
				m_LastDrawPoint = GetTexturePosition( startPoint );
			}

			m_DrawPathTimer.IsHandlingPauseManager	= true;
			// For example, a path 1500 units long draws in 1500/3000 = 0.5 s.
			m_DrawPathTimer.StartTime				= m_DrawingPath.Length/DRAW_PATH_SPEED;
			// Plain assignment replaces any earlier handlers, so only one path draws at a time.
			m_DrawPathTimer.m_OnUpdate				= DrawPathUpdate;
			m_DrawPathTimer.m_OnDone				= DrawPathDone;
			m_DrawPathTimer.Start();

			StartLoopingSFX();
		}
		else if ( m_OnDrawPathDone != null )
		{
			m_OnDrawPathDone();
			m_OnDrawPathDone = null;
		}
	}

	public void Initialize()
	{
		// This must be called before DrawCircleStart. Until then the circle timer has no handlers,
		// and finishing does nothing.
		m_DrawCircleTimer.IsHandlingPauseManager	= true;
		m_DrawCircleTimer.m_OnUpdate				= DrawCircleUpdate;
		m_DrawCircleTimer.m_OnDone					= DrawCircleDone;

		//	Check if we have a save.
		Texture2D texture = LoadTextureFromDisk( GameConstants.GLOBE_DRAWING_TEXTURE_PATH, GameConstants.GLOBE_DRAWING_TEXTURE_NAME );

		if ( m_Canvas != null )
		{
			//	If we have previous save, just overwrite the existing one.
			//	Else, create a new texture.
			if ( texture != null )
			{
				m_Canvas.CanvasTexture = texture; 
			}
			else
			{
				m_Canvas.CanvasTexture = Canvas.CreateCanvasTexture( CANVAS_TEXTURE_SIZE, CANVAS_TEXTURE_SIZE, true );
				m_Canvas.Clear();
			}

			//	Drawing Texture needs to be tiled.
			m_Canvas.m_Renderer.material.mainTextureScale = DRAWING_TEXTURE_TILING;

			// The key is registered as encrypted before it is loaded, so the stored alpha is read
			// back the same way it is saved.
			SaveManager.Instance.AddEncryptedKey( "WorldMapAlpha" );

			// Without a saved value the map starts fully opaque.
			float alpha = SaveManager.Instance.Load( "WorldMapAlpha", 1.0f );
			m_Canvas.m_Renderer.material.SetFloat( ALPHA_PROPERTY_NAME, alpha );
		}
	}

	//	Cast Rays around the globe, see if any of them hit my globe
	//		Shoot a straight line from pointPosition to center position
	public Vector2 GetTexturePosition( Vector3 worldPosition )
	{
		RaycastHit[] hits;

		Vector3 centerDirection = ( m_Globe.transform.position - worldPosition ).normalized;
		Ray r					= new Ray( worldPosition, centerDirection );

		hits					= Physics.RaycastAll( r );

		for ( int i = 0; i < hits.Length; i++ )
		{
			Renderer globeRenderer = hits[ i ].transform.GetComponent< Renderer >();
			MeshCollider mesh = hits[ i ].collider as MeshCollider;

			if ( globeRenderer != null && globeRenderer.material != null && mesh != null )
			{
				//	Container for the material.  Renderer = 3D object in 3D world.
				Texture2D tex = globeRenderer.material.mainTexture as Texture2D;
				Vector2 texturePosition = hits[ i ].textureCoord;
				// textureCoord is 0..1. Scaling by the globe texture size turns it into pixels,
				// e.g. u 0.5 on a 1024 texture gives 512.
				texturePosition.x *= tex.width;
				texturePosition.y *= tex.height;

				//	need to scale it down because the textrue is tiled. If it's not scaled,
				//	it will draw on more than one position. Always want it on 0-1024 range.
				return new Vector2( texturePosition.x*DRAWING_TEXTURE_TILING.x, texturePosition.y*DRAWING_TEXTURE_TILING.y );
			}
		}

		return Vector2.zero;
	}

	public void SetAlpha( float alpha )
	{
		if ( m_Canvas != null )
		{
			m_Canvas.m_Renderer.material.SetFloat( ALPHA_PROPERTY_NAME, alpha );
		}
	}

	/// <summary>
	/// Rendering a line from a point to itself stamps a single brush dot.
	/// </summary>
	private void DrawCircleUpdate()
	{
		if ( m_Canvas != null && m_DrawCircleTimer != null && m_CircleCenterTexturePosition != Vector2.zero )
		{
			// The brush grows linearly from 0 to 1 over the 0.75 s bleed. For example, at 0.375 s
			// the scale is 0.5.
			float brushScale	= (m_DrawCircleTimer.TimeSpent/m_DrawCircleTimer.StartTime)*COLOR_BLEED_MAX_BRUSH_SCALE;
			m_Canvas.BrushScale		= brushScale;
			m_Canvas.BrushTexture	= m_CircleBrushTexture;
			m_Canvas.RenderLine( m_CircleCenterTexturePosition, m_CircleCenterTexturePosition );
		}
	}

	private void DrawCircleDone()
	{
		//	While the timer is done, there is smudges of the brush when
		//	the brushScale isn't the correct value.  Just need to draw another
		//	final drawing at the correct value.
		if ( m_Canvas != null && m_CircleCenterTexturePosition != Vector2.zero )
		{
			m_Canvas.BrushScale		= COLOR_BLEED_MAX_BRUSH_SCALE;
			m_Canvas.BrushTexture	= m_CircleBrushTexture;
			m_Canvas.RenderLine( m_CircleCenterTexturePosition, m_CircleCenterTexturePosition );
		}

		if ( m_OnDrawCircleDone != null )
		{
			m_OnDrawCircleDone();
			m_OnDrawCircleDone = null;
		}

		SaveCanvas();
	}

	private void DrawLine()
	{
		if ( m_Canvas != null && m_DrawPathTimer != null && m_DrawingPath != null )
		{
			//	input for spline, goes from 0-1; 
			//	1 is the very end of the path
			float elapsed = m_DrawPathTimer.TimeSpent/m_DrawPathTimer.StartTime;

			//	get the position on the spline.  This position is in world.
			Vector3 pointPosition = m_DrawingPath.GetPointOnPath( elapsed );

			Vector2 texturePosition = GetTexturePosition( pointPosition );

			//	don't init a brush if the texturePosition is off the globe.
			//	Creates line artifacts.
			if ( texturePosition != Vector2.zero )
			{
				m_Canvas.BrushScale = DRAW_BRUSH_SCALE;
				m_Canvas.BrushTexture = m_CircleBrushTexture;

				//	draw the line on the globe. 
				m_Canvas.RenderLine( m_LastDrawPoint, texturePosition );

				// Only updated on a hit, so after a stretch off the globe the next stroke joins
				// the last hit point with a straight line.
				m_LastDrawPoint = texturePosition;
			}
		}
	}

	private void DrawPathUpdate()
	{
		DrawLine();
	}

	private void DrawPathDone()
	{
		// A last segment is drawn so the stroke reaches the end of the path.
		DrawLine();

		//	this also stops the audiomanagers looping sfx
		if ( !AudioManager.IsInstanceNull && AudioManager.Instance.IsLoopingSFXPlaying( AUDIO_LOOP_TAG ) )
		{
			AudioManager.Instance.StopLoopingSFX( AUDIO_LOOP_TAG );
		}

		if ( m_OnDrawPathDone != null )
		{
			m_OnDrawPathDone();
			m_OnDrawPathDone = null;
		}

		SaveCanvas();
	}

	private void StartLoopingSFX()
	{
		AudioManager.Instance.PlayLoopingSFX( AUDIO_LOOP_TAG, m_DrawingSFXStart, m_DrawingSFXLoop, m_DrawingSFXEnd );
	}

	private void StopLoopingSFX()
	{
		//	make sure we clean up
		if ( !AudioManager.IsInstanceNull && AudioManager.Instance.IsLoopingSFXPlaying( AUDIO_LOOP_TAG ) )
		{
			AudioManager.Instance.StopLoopingSFX( AUDIO_LOOP_TAG );
		}
	}

	private Texture2D LoadTextureFromDisk( string directory, string filename )
	{
		//	Create a texture. Texture size does not matter, since
		// LoadImage will replace with with incoming image size.
		int width = 0;
		int height = 0;
		// A 0x0 placeholder. LoadImage resizes it to the stored image.
		Texture2D tex = new Texture2D( width, height, TextureFormat.ARGB32, false );
		string fullFileName = directory + System.IO.Path.DirectorySeparatorChar + filename;

		if ( System.IO.File.Exists( fullFileName ) )
		{
			//	Load data into the texture.
			byte[] fileData = System.IO.File.ReadAllBytes( fullFileName );
			tex.LoadImage( fileData );

			fileData = null;
		}
		else
		{
			Destroy( tex );
			tex = null;
		}

		return  tex;
	}

	private void SaveCanvas()
	{
		// The painted texture is snapshotted first, then the current opacity is stored under the
		// same key Initialize reads.
		UpdateGlobeRenderer.TakePicture();

		if ( !SaveManager.IsInstanceNull )
		{
			float alpha = m_Canvas.m_Renderer.material.GetFloat( ALPHA_PROPERTY_NAME );
			SaveManager.Instance.Save( "WorldMapAlpha", alpha );
		}
	}
}
