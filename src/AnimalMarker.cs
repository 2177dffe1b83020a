using UnityEngine;
using System.Collections;

/// <summary>
/// This class is in charge of managing the buttons for each animal marker.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class AnimalMarker : MonoBehaviour
{
    #region Constants
    /// <summary>
    /// Full opacity, the target alpha when a marker fades in through SetVisible.
    /// </summary>
    private const float MAX_ALPHA = 1.0f;
    private const float MIN_ALPHA = 0.0f;
    private const string LOCKED_SPRITE_NAME = "DotRed";
    private const string UNDISCOVERED_SPRITE_NAME = "DotGreen";
    private const string COLORED_SPRITE_NAME_FORMAT = "{0}Colored";
    private const string MINI_GAME_SCENE_NAME = "MainScene";
    /// <summary>
    /// Passed to iTween as the "onupdate" method name, so it must keep matching the private
    /// SetAlpha method; renaming SetAlpha silently stops every fade.
    /// </summary>
    private const string SHOW_ALPHA = "SetAlpha";
    #endregion

    #region Inspector members
    [SerializeField] private AnimalMarkerButton m_Button = null;
    [SerializeField] private AnimalMarkerParticleSystem m_Particles = null;
    [SerializeField] private AnimalMarkerParticleSystem m_ZoomedInParticles = null;
    [SerializeField] private BudgeSprite m_AnimalMarkerSprite = null;
    [SerializeField] private Animation m_RevealAnimation = null;
    [SerializeField] private Renderer m_UserTextureRenderer = null;
    [SerializeField] private Shader m_AlwaysOnTopShader = null;
    [SerializeField] private Shader m_DefaultShader = null;
    #endregion

    #region Private members
    private AnimalData m_AnimalData = null;
    private GlobeController m_GlobeController = null;
    private BoxCollider m_ButtonCollider = null;
    private Renderer m_AnimalMarkerSpriteRenderer = null;
    /// <summary>
    /// The minigame loads only once both the name VO (when VO is enabled) and the camera zoom have
    /// finished; these two flags track that rendezvous.
    /// </summary>
    private bool m_IsVOFinished = false;
    private bool m_IsZoomFinished = false;
    #endregion

    #region Properties
    public AnimalData Data
    {
        get
        {
            return m_AnimalData;
        }
        set
        {
            SetAnimalData(value);
        }
    }

    public AnimalMarkerParticleSystem Particles
    {
        get
        {
            return m_Particles;
        }
    }

    public AnimalMarkerParticleSystem ZoomedInParticles
    {
        get
        {
            return m_ZoomedInParticles;
        }
    }

    public GlobeController Globe
    {
        set
        {
            m_GlobeController = value;
        }
    }

    public BudgeSprite Sprite
    {
        get
        {
            return m_AnimalMarkerSprite;
        }
    }
    #endregion

    #region MonoBehaviour methods
    /// <summary>
    /// Unity's Awake method.
    /// </summary>
    private void Awake()
    {
        if (m_Button != null)
        {
            // Plain assignment rather than +=, so this marker is the only listener for each button
            // event.
            m_Button.OnButtonDownEvent = OnButtonDown;
            m_Button.OnButtonFireEvent = OnButtonFire;
            m_Button.OnButtonCancelEvent = OnButtonCancel;
            m_ButtonCollider = m_Button.GetComponent<BoxCollider>();
        }
        if (m_AnimalMarkerSprite != null)
        {
            m_AnimalMarkerSpriteRenderer = m_AnimalMarkerSprite.GetComponent<Renderer>();
        }
    }

    /// <summary>
    /// Unity's OnDestroy method.
    /// </summary>
    private void OnDestroy()
    {
        iTween.Stop(gameObject);
        // Unsubscribe from the static zoom event so a destroyed marker is not called back after
        // the menu is torn down.
        GlobeCameraManager.m_OnZoomFinished -= OnZoomFinished;
    }

    /// <summary>
    /// Activates or deactivates the use of the occlusion shader depending on the isEnabled parameter.
    /// </summary>
    /// <param name="isEnabled">Specifies if the occlusion should be enabled or not.</param>
    public void EnableOcclusion(bool isEnabled)
    {
        // Enabled occlusion restores the default shader; disabled switches to the always-on-top
        // shader so the marker draws over the globe.
        SetShader(isEnabled ? m_DefaultShader : m_AlwaysOnTopShader);
    }

    /// <summary>
    /// Refreshes all the settings of the marker.
    /// </summary>
    public void Refresh()
    {
        SetAnimalData(m_AnimalData);
    }

    /// <summary>
    /// Hides the marker.
    /// </summary>
    /// <param name="duration">The fade duration.</param>
    public void Hide(float duration)
    {
        SetVisible(false, duration);
    }

    /// <summary>
    /// Shows the marker.
    /// </summary>
    /// <param name="duration">The fade duration.</param>
    public void Show(float duration)
    {
        SetVisible(true, duration);
    }

    /// <summary>
    /// Sets if the marker is already completed.
    /// </summary>
    /// <param name="completed">Specifies if it's completed.</param>
    public void SetCompleted(bool completed)
    {
        // The player's drawing is shown only when the animal is completed and a drawing exists;
        // otherwise the sprite stays visible.
        bool showTexture = completed && Data.UserTexture != null;
        m_AnimalMarkerSpriteRenderer.enabled = !showTexture;
        m_UserTextureRenderer.enabled = showTexture;
        m_AnimalMarkerSprite.SwitchSprite(m_AnimalData.Name);
    }

    /// <summary>
    /// Meant to be used after unlocking all sequences. It will discover and enable the playability of the marker.
    /// We need discover it because if not the animalData won't be saved with the discovered flag.
    /// </summary>
    /// <param name="playable">Specifies if the marker is playable.</param>
    public void SetPlayable(bool playable)
    {
        if (playable)
        {
            m_Button.m_IsEnabled = true;
            // Marking it discovered here is what makes the saved animal data keep the discovered
            // flag.
            Data.IsDiscovered = true;
            if (Data.IsCompleted && Data.UserTexture != null)
            {
                m_AnimalMarkerSpriteRenderer.enabled = false;
                m_UserTextureRenderer.enabled = true;
            }
            else
            {
                m_AnimalMarkerSprite.SwitchSprite(m_AnimalData.Name);
                m_AnimalMarkerSpriteRenderer.enabled = true;
                m_AnimalMarkerSprite.color = Color.white;
                m_UserTextureRenderer.enabled = false;
            }
        }
        else
        {
            m_Button.m_IsEnabled = false;
            m_AnimalMarkerSpriteRenderer.enabled = false;
            m_UserTextureRenderer.enabled = false;
        }
    }

    public void SetLocalPosition()
    {
        Vector3 localPosition = Vector3.zero;
        // Lifts the marker by half the collider height so its base sits on the anchor, e.g. a
        // collider 2 units tall puts the marker at y = 1.
        localPosition.y = m_ButtonCollider.size.y / 2.0f;
        this.transform.localPosition = localPosition;
    }
    #endregion

    #region Button events
    /// <summary>
    /// Method fired when the button is cancelled.
    /// </summary>
    private void OnButtonCancel()
    {
        // Clears both readiness flags so an earlier VO or zoom cannot count toward a later press.
        m_IsVOFinished = false;
        m_IsZoomFinished = false;
    }
    
    /// <summary>
    /// Method fired when the button is pressed down.
    /// </summary>
    private void OnButtonDown()
    {
        if (m_AnimalData == null)
        {
            Debug.LogError("AnimalData is null.", gameObject);
        }
        else if (!m_AnimalData.IsLocked && m_AnimalData.IsDiscovered &&
            VOData.ANIMAL_NAMES.ContainsKey(m_AnimalData.AnimalType))
        {
            VOController.sVOInfo voInfo = VOData.ANIMAL_NAMES[m_AnimalData.AnimalType];
            VOController.Instance.PlayVO(voInfo, OnVOFinished, true);
        }
    }

    /// <summary>
    /// Method fired when the button is fired. This launches the minigame for the corresponding animal.
    /// </summary>
    private void OnButtonFire()
    {
        if (m_AnimalData == null)
        {
            Debug.LogError("AnimalData is null.", gameObject);
        }
        else if (m_AnimalData.IsLocked)
        {
            // Go to the store.
            GenericFunctions.GoToStore();
        }
        else if (m_AnimalData.IsDiscovered)
        {
            // Touches stay off from now until AttemptToLoadMinigame runs, so no other marker can
            // be tapped while zooming.
            TouchManager.Instance.IsHandlingTouches = false;

            // Rotate globe to animal.
            GlobeCameraManager.Instance.ChangeCameraZoomLevel(GlobeCameraManager.eZoomLevel.ZOOMED_IN, false, m_AnimalData.AnimalType);
            // Subscribed on every fire; removed when the zoom finishes, or in OnDestroy.
            GlobeCameraManager.m_OnZoomFinished += OnZoomFinished;
            if (m_GlobeController != null)
            {
                GlobeBillboard billboard = m_GlobeController.GetBillboard(Data.AnimalType);
                if (billboard != null)
                {
                    m_GlobeController.RotateToBillboard(billboard, 0.0f, null);
                }
            }
            // Assumes the marker's parent carries a GlobeBillboard; any other parent throws here.
            transform.parent.GetComponent<GlobeBillboard>().StopHint();
        }
    }
        
    /// <summary>
    /// Method fired when the animal sound has finished.
    /// </summary>
    private void OnVOFinished()
    {
        m_IsVOFinished = true;
        AttemptToLoadMinigame();
    }

    /// <summary>
    /// Method fired when the camera has finished zooming.
    /// </summary>
    private void OnZoomFinished()
    {
        GlobeCameraManager.m_OnZoomFinished -= OnZoomFinished;
        m_IsZoomFinished = true;
        AttemptToLoadMinigame();
    }

    /// <summary>
    /// Will load the minigame, first checking to see if the audio VO has played.
    /// </summary>
    private void AttemptToLoadMinigame()
    {
        // Precedence reads as (VO enabled && VO not finished) || zoom not finished. With VO
        // disabled, only the zoom is awaited.
        if (AudioManager.Instance.IsVOEnabled && !m_IsVOFinished || !m_IsZoomFinished)
        {
            return;
        }
        // Touch handling switched off in OnButtonFire is restored here, before the minigame loads.
        TouchManager.Instance.IsHandlingTouches = true;
        AudioManager.Instance.PlaySFX(m_AnimalData.SoundEffect);
        SequenceData sequenceData = GameplayManager.Instance.GetSequenceData(MINI_GAME_SCENE_NAME, m_AnimalData.Name);
        if (sequenceData.SequenceType.Equals(SequenceData.eSequenceType.Sounds))
        {
            // The same callback is used for grant and denial, so the minigame loads either way;
            // only the prompt is added.
            RequestMicrophonePermission(LoadMinigame, LoadMinigame);
        }
        else
        {
            LoadMinigame();
        }
    }

    /// <summary>
    /// Requests the microphone permission.
    /// </summary>
    /// <param name="onPermissionGranted">Callback for when permission is granted</param>
    /// <param name="onPermissionDenied">Callback for when permission is denied.</param>
    private void RequestMicrophonePermission(System.Action onPermissionGranted, System.Action onPermissionDenied)
    {
        MainMenuView mainMenu = (FlowManager.Instance.CurrentView as MainMenuView);
        MicrophonePermissionViewComponent microphonePermission = mainMenu.GetComponent<MicrophonePermissionViewComponent>();
        // Without the permission component no callback is added, so the minigame does not load on
        // this path.
        if (microphonePermission != null)
        {
            microphonePermission.OnPermissionGrantedEvent += onPermissionGranted;
            microphonePermission.OnPermissionDeniedEvent += onPermissionDenied;
            microphonePermission.ShowBudgeMicrophonePermissionPrompt();
        }
    }

    /// <summary>
    /// Loads the minigame.
    /// </summary>
    private void LoadMinigame()
    {
        GameplayController.Instance.LoadMinigame(MINI_GAME_SCENE_NAME, m_AnimalData.Name, true);
    }
    #endregion

    /// <summary>
    /// Sets the animal data for the marker.  It adjusts the UI, depending if the animal is discovered/completed.
    /// </summary>
    /// <param name="data">The animal data.</param>
    private void SetAnimalData(AnimalData data)
    {
        if (data == null)
        {
            Debug.LogError("AnimalData is null.", gameObject);
            return;
        }
        m_AnimalData = data;
        // The sprite is switched before the discovered check, so Refresh also updates undiscovered
        // markers.
        m_AnimalMarkerSprite.SwitchSprite(data.Name);
        if (data.IsDiscovered)
        {
            m_Button.m_IsEnabled = true;
            if (data.IsCompleted)
            {
                // Bounds are read with the sprite renderer enabled (a disabled one, as an earlier
                // call may leave it, has empty bounds), and are then used to fit the drawing into
                // the same area.
                m_AnimalMarkerSpriteRenderer.enabled = true;
                Bounds spriteBounds = m_AnimalMarkerSpriteRenderer.bounds;
                m_AnimalMarkerSpriteRenderer.enabled = (data.UserTexture == null);
                m_UserTextureRenderer.enabled = (data.UserTexture != null);
                if (data.UserTexture != null)
                {
                    m_UserTextureRenderer.material.mainTexture = data.UserTexture;
                    m_UserTextureRenderer.transform.localScale = GetUserTextureScale(m_AnimalData, spriteBounds.size);
                }
                else
                {
                    Debug.LogWarning("AnimalData.UserTexture is null.", gameObject);
                }
            }
            else
            {
                m_AnimalMarkerSpriteRenderer.enabled = true;
                m_AnimalMarkerSprite.color = Color.white;
            }
        }
        else
        {
            m_Button.m_IsEnabled = false;
            m_AnimalMarkerSpriteRenderer.enabled = false;
            m_UserTextureRenderer.enabled = false;
        }
        // Runs on every branch, so the collider follows the current sprite even while the button
        // is disabled.
        SetButtonColliderSize();
    }

    /// <summary>
    /// Sets the box collider size for the button, using the sprite size bounds.
    /// </summary>
    private void SetButtonColliderSize()
    {
        if (m_Button == null)
        {
            return;
        }
        Renderer spriteRenderer = m_AnimalMarkerSprite.GetComponent<Renderer>();
        if (spriteRenderer != null)
        {
            Vector3 localScale = gameObject.transform.localScale;
            bool isSpriteEnabled = spriteRenderer.enabled;
            // Scale is reset to one while the bounds are read so the collider size is in unscaled
            // units, and the renderer is enabled as a disabled one has empty bounds; both are then
            // restored.
            gameObject.transform.localScale = Vector3.one;
            spriteRenderer.enabled = true;
            m_ButtonCollider.size = m_AnimalMarkerSpriteRenderer.bounds.size;
            spriteRenderer.enabled = isSpriteEnabled;
            gameObject.transform.localScale = localScale;
        }
    }

    /// <summary>
    /// Gets the user texture scale (the final image, drawn after you reveal an animal).  This is such that it will show
    /// entire texture in the sprite bounds.
    /// </summary>
    /// <param name="animalData">The animal data.</param>
    /// <param name="spriteSize">The sprite size.</param>
    /// <returns>The scale for the user texture.</returns>
    private Vector3 GetUserTextureScale(AnimalData animalData, Vector3 spriteSize)
    {
        Vector3 textureSize = new Vector3(animalData.UserTexture.width, animalData.UserTexture.height);
        float xAspectRatio = spriteSize.x / textureSize.x;
        float yAspectRatio = spriteSize.y / textureSize.y;
        // Uniform fit inside the sprite bounds. For example, a 512x256 texture in a 2x2 sprite
        // gives min(2/512, 2/256) = 1/256, so the scale is 2x1.
        return textureSize * Mathf.Min(xAspectRatio, yAspectRatio);
    }

    /// <summary>
    /// Sets the shader for both the user texture and animal sprites.
    /// </summary>
    /// <param name="shader">The shader.</param>
    private void SetShader(Shader shader)
    {
        if (m_AnimalMarkerSpriteRenderer != null)
        {
            m_AnimalMarkerSpriteRenderer.material.shader = shader;
        }
        if (m_UserTextureRenderer != null)
        {
            m_UserTextureRenderer.material.shader = shader;
        }
    }

    #region Alpha methods
    /// <summary>
    /// Gets the alpha value for the user/animal textures.
    /// </summary>
    private float GetAlpha()
    {
        // With no data there is nothing to fade, so report fully transparent.
        if (m_AnimalData == null)
        {
            return MIN_ALPHA;
        }
        // Completed animals take their alpha from the drawing's material, all others from the
        // sprite.
        if (m_AnimalMarkerSprite != null && !m_AnimalData.IsCompleted)
        {
            return m_AnimalMarkerSprite.Alpha;
        }
        else if (m_UserTextureRenderer != null && m_AnimalData.IsCompleted)
        {
            return m_UserTextureRenderer.material.color.a;
        }
        return MIN_ALPHA;
    }

    /// <summary>
    /// Sets the alpha value for the sprite/user textures.
    /// </summary>
    /// <param name="alpha">Alpha.</param>
    private void SetAlpha(float alpha)
    {
        if (m_UserTextureRenderer != null)
        {
            Color color = m_UserTextureRenderer.material.color;
            color.a = alpha;
            m_UserTextureRenderer.material.color = color;
        }
        m_AnimalMarkerSprite.Alpha = alpha;
    }

    /// <summary>
    /// Sets the visible value for this object.  This uses an iTween to transition between the current alpha and the new alpha.
    /// </summary>
    /// <param name="isVisible">If set to <c>true</c> is visible.</param>
    /// <param name="duration">Duration.</param>
    private void SetVisible(bool isVisible, float duration)
    {
        float alpha = GetAlpha();
        Hashtable hash = new Hashtable();
        hash.Add("from", alpha);
        hash.Add("to", (isVisible ? MAX_ALPHA : MIN_ALPHA));
        hash.Add("easetype", iTween.EaseType.easeInOutSine);
        hash.Add("onupdate", SHOW_ALPHA);
        hash.Add("time", duration);
        hash.Add("onupdatetarget", gameObject);

        // Stops any running fade first, so a new Show or Hide starts from the current alpha
        // instead of fighting the old tween.
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, hash);
    }
    #endregion
}
