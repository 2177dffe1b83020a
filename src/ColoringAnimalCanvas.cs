using System;

using UnityEngine;

/// <summary>
/// A class describing a classic painting tool for the Coloring minigame:
/// - the player can color in the area defined by the canvas
/// - the canvas will notify its evaluation component about their change, who will in turn
/// notify when there is a state change.
/// </summary>
public class ColoringAnimalCanvas
	: TouchableCanvas
{
	#region Member Variables
	/// <summary>
	/// The opaque, black and white texture alpha value defining the visible final render.
	/// </summary>
	[SerializeField]
	private BudgeSprite m_CanvasSprite;

	/// <summary>
	/// The black and white texture defining opaque areas respectively masked out and accessible regions.
	/// </summary>
	[SerializeField]
	private BudgeSprite m_OutlineSprite;

	/// <summary>
	/// The evaluation component in charge of notifying completion states.
	/// </summary>
	[SerializeField]
	private ColoringCanvasEvaluation m_Evaluation;

	/// <summary>
	/// The renderer that contains the auto fill texture when a group has been completed
	/// </summary>
	[SerializeField]
	private Renderer m_AutofillRenderer;
	
	/// <summary>
	/// Set through the Group property by ColoringCanvasGroup.AddCanvas; it stays null for a canvas
	/// that belongs to no group.
	/// </summary>
	private ColoringCanvasGroup m_Group;

	/// <summary>
	/// Restarted on every large enough move, so the crayon loop is stopped only after
	/// TIME_FOR_AUDIO_LOOP_TO_STOP seconds without one.
	/// </summary>
	private Timer m_SFXTimer;
	private AudioClip m_EndColoringSFX;
	private AudioClip m_LoopColoringSFX;
	private AudioClip m_StartColoringSFX;
	#endregion

	#region Constants
	/// <summary>
	/// The suffix that will be stripped from the canvas name to retrieve its id.
	/// </summary>
	private const string CANVAS_SUFFIX = "Canvas";

	/// <summary>
	/// The name of the anchor used to help hinting at the canvas location.
	/// </summary>
	private const string HINT_ANCHOR_NAME = "HintAnchor";

	/// <summary>
	/// The property name used to retrieve the white and black display texture of the canvas.
	/// </summary>
	private const string MASK_TEXTURE_PROPERTY_NAME = "_SrcTex";

	/// <summary>
	/// The one tag shared by every canvas, so all canvases start, test and stop the same crayon
	/// loop in the AudioManager.
	/// </summary>
	private const string SFX_TAG = "COLORINGZONE";
	/// <summary>
	/// Six thirtieths of a second, 0.2 s, of stillness before the loop is stopped.
	/// </summary>
	private const float TIME_FOR_AUDIO_LOOP_TO_STOP = 6 / 30.0f;

	/// <summary>
	/// Compared against the squared world distance of a move, so a move must be longer than about
	/// 2.24 world units (the square root of 5) to keep the sound going.
	/// </summary>
	private const float SFX_START_THRESHOLD = 5f;
	/// <summary>
	/// A mask pixel counts as paintable only when its alpha equals this value exactly; partly
	/// transparent edge pixels are rejected.
	/// </summary>
	private const float PIXEL_ALPHA_THRESHOLD = 1f;

	#endregion

	#region Member Variables
	private BoxCollider m_Collider;
	private Texture2D m_MaskTexture;
	#endregion

	private Transform m_HintAnchor;
	private Vector3 m_LastWorldPosition;
	private object m_PointID;
	#region Properties
	/// <summary>
	/// Sets the ID of the last touched coloring point
	/// </summary>
	/// <value>The point id.</value>
	public object PointID
	{
		set { m_PointID = value; }
	}

	/// <summary>
	/// Gets or sets the box collider associated to this canvas.
	/// </summary>
	/// <value>The collider used to calculate the size and position of the metaphorical surface painted by the player.</value>
	public BoxCollider Collider
	{
		get { return m_Collider; }
		set { m_Collider = value; }
	}

	/// <summary>
	/// The image defining the black lines multiplied to offer a springy experience.
	/// </summary>
	/// <value>The texture outlining the dynamic parts of the little lambs.</value>
	public BudgeSprite OutlineSprite
	{
		get { return m_OutlineSprite; }
		set { m_OutlineSprite = value; }
	}

	/// <summary>
	/// A component used to evaluate the completion ratio.
	/// </summary>
	/// <value>The evaluation component used to evaluate when 
	/// the canvas workspace is sufficiently covered by the player.</value>
	public ColoringCanvasEvaluation Evaluation
	{
		get { return m_Evaluation; }
		set { SetEvaluation(value); }
	}

	/// <summary>
	/// Gets the ID of the Canvas, calculated from the game object name.
	/// </summary>
	/// <value>The unique identifier of this canvas.</value>
	public string Id
	{
		// Removes every occurrence of the suffix, not only a trailing one; "BodyCanvas" gives
		// "Body". Group definitions match canvases by this id.
		get { return name.Replace(CANVAS_SUFFIX, string.Empty); }
	}

	/// <summary>
	/// Gets or sets the group this canvas is in.
	/// </summary>
	/// <value>The group this canvas is in.</value>
	public ColoringCanvasGroup Group
	{
		get { return m_Group; }
		set{m_Group = value;}
	}

	/// <summary>
	/// Gets the transform of the unique hint anchor.
	/// </summary>
	/// <value>The unique hint anchor transform.</value>
	public Transform HintAnchor
	{
		get{ return m_HintAnchor; }
	}

	public BudgeSprite CanvasSprite { set { m_CanvasSprite = value; } }

	public Renderer AutofillRenderer
	{
		get { return m_AutofillRenderer; }
		set { m_AutofillRenderer = value; }
	}
	#endregion

	#region Unity Methods
	/// <summary>
	/// Does not call base.Awake. The hint anchor is created here, so it exists before the
	/// constructor positions it in CreateCanvas.
	/// </summary>
	protected override void Awake()
	{
		InitializeHintAnchor();
		// The timer follows the pause manager, so pausing does not make the crayon loop stop.
		m_SFXTimer = new Timer(TIME_FOR_AUDIO_LOOP_TO_STOP);
		m_SFXTimer.m_OnDone += OnSFXTimerElapsed;
		m_SFXTimer.IsHandlingPauseManager = true;
	}

	void Update()
	{
		if (m_SFXTimer != null)
		{
			m_SFXTimer.Update();
		}
	}

	/// <summary>
	/// Runs after Update so the painted quad and the autofill quad fade with the source sprite
	/// alpha of the same frame.
	/// </summary>
	void LateUpdate()
	{
		if (m_CanvasSprite != null)
		{
			float alpha = m_CanvasSprite.color.a;
			SetRendererAlpha(m_AutofillRenderer, alpha);
			SetRendererAlpha(m_Renderer, alpha);
		}

	}

	void SetRendererAlpha(Renderer renderer, float alpha)
	{
		if (renderer == null)
		{
			return;
		}
		// Renderer.material gives a per-renderer material instance, so fading one canvas leaves
		// the shared material untouched.
		Color color = renderer.material.color;
		color.a = alpha;
		renderer.material.color = color;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_Evaluation != null)
		{
			m_Evaluation.UnregisterObserver(this);
		}

		if(m_SFXTimer != null)
		{
			m_SFXTimer.m_OnDone -= OnSFXTimerElapsed;
		}

		// Stops the loop in case the canvas is destroyed in the middle of a stroke.
		StopLoopingSFX();

		m_Evaluation = null;
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		// notify any sibling canvii
		if((subject as CanvasEvaluation) == m_Evaluation)
		{
			// Passes this canvas's own evaluation changes on to its observers, such as the group;
			// notifications from other subjects are not passed on.
			NotifyObservers(subject);
		}

		// Group changes
		if(subject is ColoringCanvasGroup)
		{
			ColoringCanvasGroup group = subject as ColoringCanvasGroup;
			// A group sends its touch state as the args, so it is cast to int and then to the
			// enum; any other args would throw here.
			TouchableComponent.TouchableComponentState state = (TouchableComponent.TouchableComponentState)(int)args;
			switch(state)
			{
				case TouchableComponent.TouchableComponentState.TouchBegan:
					OnTouchBegan(group.TouchEvent);
					break;
				case TouchableComponent.TouchableComponentState.TouchMoved:
					OnTouchMoved(group.TouchEvent);
					break;
				case TouchableComponent.TouchableComponentState.TouchEnded:
					OnTouchEnded(group.TouchEvent);
					break;
			}
		}
	}

	/// <summary>
	/// Raises the touch began event.
	/// </summary>
	/// <returns><c>true</c>, if area was touched, <c>false</c> otherwise.</returns>
	/// <param name="evt">The touch event object.</param>
	public override bool OnTouchBegan(TouchEvent evt)
	{
		if(!IsEnabled)
		{
			return false;
		}

		// record the position now
		m_LastCanvasPosition = ScreenToTexturePosition(evt.position);
		m_LastWorldPosition = ScreenToWorldPosition(evt.position);

		// do not swallow events unless we're touched. It makes it easier to compoosite touchable animals on top of canvases.
		TouchHandler handler = m_TouchableComponent.getTouchHandler();
		handler.m_swallowsTouches = false;

		if(IsScreenPointInTexture(evt.position))
		{
			handler.m_swallowsTouches = true;
			UpdateCanvasEvaluation(m_LastWorldPosition);
			return base.OnTouchBegan(evt);
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Raises the touch moved event.
	/// </summary>
	/// <param name="evt">The touch event object.</param>
	public override void OnTouchMoved(TouchEvent evt)
	{
		if(!IsEnabled)
		{
			return;
		}

		base.OnTouchMoved(evt);

		// Every move is evaluated, even one outside the mask; the hits are tested between this
		// point and the last stored one.
		Vector3 newWorldPosition = ScreenToWorldPosition(evt.position);
		UpdateCanvasEvaluation(newWorldPosition);
		Vector3 toMove = newWorldPosition - m_LastWorldPosition;

		// Short moves neither start nor extend the sound, so a still finger lets the timer run out
		// and stops the loop.
		if (toMove.sqrMagnitude > SFX_START_THRESHOLD)
		{
			if(m_SFXTimer.IsStarted)
			{
				m_SFXTimer.Restart();
			}
			else
			{
				// Another canvas may have started the loop already; starting it again would
				// restart its intro clip.
				if(!AudioManager.Instance.IsLoopingSFXPlaying(SFX_TAG))
				{
					AudioManager.Instance.PlayLoopingSFX(SFX_TAG, m_StartColoringSFX, m_LoopColoringSFX, m_EndColoringSFX, 1.0f, false);
				}

				m_SFXTimer.Start();
			}
		}

		// capture the new position
		m_LastWorldPosition = newWorldPosition;
	}

	public override void OnTouchEnded(TouchEvent evt)
	{
		if(!IsEnabled)
		{
			return;
		}

		// Stops the timer and the loop at once instead of waiting for it to time out.
		m_SFXTimer.Stop();
		OnSFXTimerElapsed();
		
		// Resets the stroke so the next touch does not join a line from this one.
		m_LastCanvasPosition = Vector3.zero;
		m_LastWorldPosition = Vector3.zero;

		base.OnTouchEnded(evt);
	}
	#endregion

	#region Methods
	/// <summary>
	/// Must run after the constructor has set m_Renderer and the shader sources; the mask texture
	/// is read from the renderer material.
	/// </summary>
	public void Initialize(AudioClip startClip, AudioClip loopClip, AudioClip endClip)
	{
		m_StartColoringSFX = startClip;
		m_LoopColoringSFX = loopClip;
		m_EndColoringSFX = endClip;

		m_Collider = gameObject.GetComponent<BoxCollider>();
		m_TouchPriority = TouchHandler.Priority.Medium;
		// Null when the material has no Texture2D under _SrcTex; IsScreenPointInTexture then
		// returns false for every point.
		m_MaskTexture = m_Renderer.material.GetTexture(MASK_TEXTURE_PROPERTY_NAME) as Texture2D;

		// Handle brush
		if(m_CreateCanvasTexture)
		{
			CanvasTexture = CreateCanvasTexture(m_CanvasSize, m_CanvasSize);
		}

		// Handle drawer
		InitializeOpenGL();

		if(m_CreateCanvasTexture)
		{
			Clear(Color.clear);
		}

		// Register evaluation AFTER clearing
		if(m_Evaluation != null)
		{
			m_Evaluation.RegisterObserver(this);
		}


		InitializeCamera();
	}

	/// <summary>
	/// Determines whether a screen point is in the texture. In other words, determines
	/// whether the point rests on a painted part of the canvas; e.g., is the point
	/// within the mask defining renderable pixels as black ones.
	/// </summary>
	/// <returns><c>true</c> if the point is in the texture; otherwise, <c>false</c>.</returns>
	/// <param name="screenPoint">The screen point.</param>
	public bool IsScreenPointInTexture(Vector2 screenPoint)
	{
		Vector3 worldPosition = ScreenToWorldPosition(screenPoint);
		// Returns zero when the camera, renderer or mask is missing, so the pixel at the mask
		// origin is read in that case.
		Vector2 texturePosition = WorldPositionToMaskPosition(worldPosition, m_Camera, m_MaskTexture);
		if (m_MaskTexture == null)
		{
			return false;
		}
		// The position is clamped to the renderer bounds but scaled by the UV scale, so with a
		// scale above 1 it can pass the texture size.
		Color color = m_MaskTexture.GetPixel((int)texturePosition.x, (int)texturePosition.y);

		return color.a == PIXEL_ALPHA_THRESHOLD;
	}

	/// <summary>
	/// Initializes the camera from the camera manager if none has been set.
	/// </summary>
	private void InitializeCamera()
	{
		if(m_Camera == null)
		{
			if(string.IsNullOrEmpty(m_CameraKey))
			{
				m_Camera = CameraManager.Instance.MainCamera;
			}
			else
			{
				m_Camera = CameraManager.Instance[m_CameraKey];
			}
		}
	}

	/// <summary>
	/// Initializes the hint anchor.
	/// </summary>
	private void InitializeHintAnchor()
	{
		// A separate child object, so the constructor can place it at the centre of the sprite
		// without moving the canvas.
		m_HintAnchor = new GameObject(HINT_ANCHOR_NAME).transform;
		m_HintAnchor.SetParent(transform, false);
	}

	/// <summary>
	/// Sets the evaluation to a new value, performing component garbage collection if required.
	/// </summary>
	/// <param name="value">The new value for the evaluation component.</param>
	private void SetEvaluation(ColoringCanvasEvaluation value)
	{
		// Unregisters from the old evaluation first, so it never keeps notifying a canvas it no
		// longer belongs to.
		if (m_Evaluation != null)
		{
			m_Evaluation.UnregisterObserver(this);
		}
		
		m_Evaluation = value;
		
		if (m_Evaluation != null)
		{
			m_Evaluation.RegisterObserver(this);
		}
	}

	/// <summary>
	/// Updates the canvas evaluation.
	/// </summary>
	/// <param name="worldTouchPosition">The world touch position.</param>
	private void UpdateCanvasEvaluation(Vector2 worldTouchPosition)
	{
		// Evaluation
		if(m_Evaluation != null)
		{
			// Takes the previous point as well, so the hits are tested along a segment and a fast
			// stroke still counts.
			Evaluation.TestHits(worldTouchPosition, m_LastWorldPosition, m_PointID);
			Evaluation.UpdateCompletionState();
		}
	}

	/// <summary>
	/// Handles the automated loop SFX ending
	/// </summary>
	private void OnSFXTimerElapsed()
	{
		StopLoopingSFX();
	}

	/// <summary>
	/// Stops the looping crayon SFX.
	/// </summary>
	private void StopLoopingSFX()
	{
		if(AudioManager.Instance != null && AudioManager.Instance.IsLoopingSFXPlaying(SFX_TAG))
		{
			AudioManager.Instance.StopLoopingSFX(SFX_TAG, false);
		}
	}

	/// <summary>
	/// Calculates a position understandable to the canvas, that is relative to the estimated size of the owning collider.
	/// </summary>
	/// <returns>The texture position calculated from the screen position.</returns>
	/// <param name="screenPosition">The screen position to convert to a texture position.</param>
	private Vector2 ScreenToTexturePosition(Vector3 screenPosition)
	{
		bool hit = true;
		Vector2 texturePosition = ToTexturePosition(screenPosition, m_Camera, ref hit);

		return texturePosition;
	}

	/// <summary>
	/// Converts a screen position to a world one, preferring to respect the same Z depth as
	/// the mesh renderer, who is in charge of rendering the fluffy canvases.
	/// </summary>
	/// <returns>The world position.</returns>
	/// <param name="screenPosition">The screen position.</param>
	private Vector3 ScreenToWorldPosition(Vector3 screenPosition)
	{
		Vector3 worldPosition = m_Camera.ScreenToWorldPoint(screenPosition);
		// Keeps the depth of the quad, so the world point lies on the paint plane whatever the
		// camera's Z.
		worldPosition.z = m_Renderer.transform.position.z;
		return worldPosition;
	}

	/// <summary>
	/// Converts a world position in an understandable mask position that can be double checked in
	/// the white-black mask, discarding the portions of the canvas that are not to be rendered.
	/// </summary>
	/// <returns>The position in the mask corresponding to the given position in world.</returns>
	/// <param name="worldPosition">The world position to test.</param>
	/// <param name="camera">The camera to consider for the for conversion.</param>
	/// <param name="maskTexture">The mask texture against which to test.</param>
	private Vector2 WorldPositionToMaskPosition(Vector3 worldPosition, Camera camera, Texture2D maskTexture)
	{
		Vector2 maskPosition = Vector2.zero;
		
		if(camera != null && m_Renderer != null && maskTexture != null)
		{
			Bounds bounds = m_Renderer.bounds;
			// The point is turned into a 0..1 fraction of the renderer bounds; a point 3 units
			// into bounds 12 wide gives 0.25.
			float percentX = Mathf.Clamp01((worldPosition.x - bounds.min.x) / bounds.size.x);
			float percentY = Mathf.Clamp01((worldPosition.y - bounds.min.y) / bounds.size.y);
			
			Vector2 uvScale = m_Renderer.material.GetTextureScale(MASK_TEXTURE_PROPERTY_NAME);
			// For example 0.25 of a 512 pixel mask with a UV scale of 1 gives column 128. Abs lets
			// a mirrored scale give the same column.
			maskPosition.x = Mathf.FloorToInt(percentX * maskTexture.width * Mathf.Abs(uvScale.x));
			maskPosition.y = Mathf.FloorToInt(percentY * maskTexture.height * Mathf.Abs(uvScale.y));
		}
		
		return maskPosition;
	}
	#endregion
}
