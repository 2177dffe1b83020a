/*
 * Drives a tappable food insect: its colour tint, its idle blinking and its movement. Init picks a
 * colour ramp that avoids restricted ramps and caps how many existing foods share it, then tints
 * the renderers and arms the path timer. FollowPath moves the insect along a Bezier path at a
 * fixed speed through that timer, turns it to face its direction, and calls back when the path
 * ends. Insects without a flying animation blink on two alternating timers, and Update ticks every
 * timer each frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Food : UIButton
{
    public enum eFoodType
    {
        Ant,
        Fly,
        Dragonfly,
        Mosquito,
    }

    protected const float BLINK_DELAY_MIN = 0.5f;
    protected const float BLINK_DELAY_MAX = 3f;
    protected const float BLINK_ANIMATION_TIME = 0.2f;
    /// <summary>
    /// Path speed in world units per second; a path's duration is its length divided by this.
    /// </summary>
    protected const float MOVE_SPEED = 150f;

    protected static readonly Color[] COLORS = new Color[]
    {
        Color.blue,
        Color.red,
        Color.green,
        Color.cyan,
        Color.magenta,
        Color.yellow,
    };

    [SerializeField]
    protected eFoodType m_FoodType;
    [SerializeField]
    protected Texture2D[] m_ColorRamps;
    [SerializeField]
    protected Renderer[] m_RenderersToTint;
    [SerializeField]
    protected BudgeSprite m_EyesOpen;
    [SerializeField]
    protected BudgeSprite m_EyesBlink;
    [SerializeField]
    protected Animation m_FlyingAnimation;
    [SerializeField]
    protected string m_FlyingAnimationName;
    [SerializeField]
    protected BudgeSprite m_TrayIconOutline;

    /// <summary>
    /// Init(Texture2D) sets this to -1 when the ramp is not one of m_ColorRamps, and
    /// CurrentColorRamp then returns null.
    /// </summary>
    protected int m_ColorRampIndex;
    protected BezierPath m_Path;
    protected Action m_OnPathDone;
    /// <summary>
    /// The first blink delay is drawn in Awake, as the engine allows no random call in a field
    /// initializer; later delays are drawn again after every blink.
    /// </summary>
    protected Timer m_BlinkDelayTimer = new Timer(0f);
    protected Timer m_BlinkAnimationTimer = new Timer(BLINK_ANIMATION_TIME);
    /// <summary>
    /// Indices of the ramps not restricted by the last Init call; the random pick draws from these.
    /// </summary>
    protected List<int> m_AvailableColorRampIndices = new List<int>();
    protected Timer m_PathTimer = new Timer(0f);
    /// <summary>
    /// Vector3.zero means there is no previous frame, so the first update of a path does not flip
    /// the sprite.
    /// </summary>
    protected Vector3 m_PreviousPathPosition = Vector3.zero;

    public Texture2D CurrentColorRamp 
    {
        get
        {
            if (m_ColorRampIndex >= 0 && m_ColorRampIndex < m_ColorRamps.Length)
            {
                return m_ColorRamps[m_ColorRampIndex];
            }

            return null;
        }
    }

    public Texture2D[] ColorRamps { get { return m_ColorRamps; } }

    public eFoodType FoodType { get { return m_FoodType; } }

    public bool IsOnPath { get { return (m_Path != null); } }

    public bool ShowTrayIconOutline
    {
        get { return m_TrayIconOutline.gameObject.activeSelf; }
        set { m_TrayIconOutline.gameObject.SetActive(value); }
    }
    
    protected override void Awake ()
    {
        base.Awake();

        // Only insects with no flying animation blink. The delay timer shows the eyes-closed
        // sprite, and the 0.2 s animation timer reopens the eyes and draws a fresh 0.5 to 3 s
        // delay, so the cycle repeats.
        if (m_FlyingAnimation == null)
        {
            m_BlinkDelayTimer.IsHandlingPauseManager = true;
            m_BlinkDelayTimer.m_OnDone += OnBlinkDelayTimerDone;
            m_BlinkAnimationTimer.IsHandlingPauseManager = true;
            m_BlinkAnimationTimer.m_OnDone += OnBlinkAnimationComplete;
            m_BlinkDelayTimer.Start(UnityEngine.Random.Range(BLINK_DELAY_MIN, BLINK_DELAY_MAX));
        }

        ShowTrayIconOutline = false;
    }

    protected void Update()
    {
        m_BlinkDelayTimer.Update();
        m_BlinkAnimationTimer.Update();
        m_PathTimer.Update();
    }

    public void Init (List<Food> existingFood = null, int maxInstancesOfSameColor = 1, List<Texture2D> restrictedColorRamps = null)
    {
        // Rebuilt on every call; a ramp is dropped when it equals any texture in
        // restrictedColorRamps.
        m_AvailableColorRampIndices.Clear();

        for (int i = 0; i < m_ColorRamps.Length; i++)
        {
            bool available = true;

            if (restrictedColorRamps != null)
            {
                foreach (Texture2D restrictedColorRamp in restrictedColorRamps)
                {
                    if (m_ColorRamps[i].Equals(restrictedColorRamp))
                    {
                        available = false;
                        break;
                    }
                }
            }

            if (available)
            {
                m_AvailableColorRampIndices.Add(i);
            }
        }

        m_ColorRampIndex = GetRandomAvailableColorRampIndex(existingFood, maxInstancesOfSameColor);
        Init(m_ColorRamps[m_ColorRampIndex]);
    }

    public void Init (Texture2D colorRamp)
    {
        SetColorRamp(colorRamp);
        m_ColorRampIndex = Array.IndexOf(m_ColorRamps, colorRamp);
        m_IsEnabled = true;

        if (m_FlyingAnimation != null)
        {
            m_FlyingAnimation.Play(m_FlyingAnimationName);
        }

        m_PathTimer.IsHandlingPauseManager = true;
        // Assigned rather than added, so calling Init again does not stack path handlers.
        m_PathTimer.m_OnUpdate = OnPathUpdate;
        m_PathTimer.m_OnDone = OnPathDone;
    }

    public void GoToPoint (Vector3 position)
    {
        // Keeps the insect's own depth and tweens only in the plane, over one second.
        position.z = transform.position.z;
        iTween.MoveTo(gameObject, iTween.Hash("position", position, "time", 1f, "easetype", iTween.EaseType.easeInOutQuad));
    }

    public void FollowPath (BezierPath path, Action onPathDone = null)
    {
        m_Path = path;
        m_OnPathDone = onPathDone;

        Vector3 position = m_Path.GetPointOnPath(0f, Space.World);
        position.z = path.transform.position.z;
        transform.position = position;

        // Duration is length / MOVE_SPEED, so a path 300 units long takes 2 seconds. The insect
        // first snaps to the path start at the path's depth.
        m_PathTimer.StartTime = m_Path.Length / MOVE_SPEED;
        m_PathTimer.Start();
    }

    public void StopPath ()
    {
        // Stopping does not fire the path-done callback; clearing m_Path makes IsOnPath false.
        m_PathTimer.Stop();
        m_Path = null;
    }

    public void StopMovement ()
    {
        iTween.Stop(gameObject);
    }

    public override void OnButtonFire()
    {
        base.OnButtonFire();
    }

    public void SetColorRamp (Texture2D rampTexture)
    {
        foreach (Renderer rend in m_RenderersToTint)
        {
            // Going through material gives each renderer its own material instance, so tinting one
            // insect leaves others that share the asset unchanged.
            rend.material.shader = GameConstants.COLOR_RAMP_SHADER;
            rend.material.SetTexture("_RampTex", rampTexture);
        }
    }

    public Vector3 GetFuturePosition (float timeDifference)
    {
        // Uses the same ratio as OnPathUpdate, shifted by timeDifference. With a 2 s path, 0.5 s
        // spent and 0.5 s ahead, it reads the point at 0.5 of the path. A path must be set.
        float ratioSpent = (m_PathTimer.TimeSpent + timeDifference) / m_PathTimer.StartTime;
        return m_Path.GetPointOnPath(ratioSpent, Space.World);
    }

    protected void SetBlinkState (bool blinking)
    {
        if (m_EyesOpen != null && m_EyesBlink != null)
        {
            m_EyesOpen.gameObject.SetActive(!blinking);
            m_EyesBlink.gameObject.SetActive(blinking);
        }
    }

    protected void OnBlinkDelayTimerDone ()
    {
        SetBlinkState(true);
        m_BlinkAnimationTimer.Start();
    }

    protected void OnBlinkAnimationComplete ()
    {
        SetBlinkState(false);
        m_BlinkDelayTimer.Start(UnityEngine.Random.Range(BLINK_DELAY_MIN, BLINK_DELAY_MAX));
    }

    protected int GetRandomAvailableColorRampIndex (List<Food> existingFood, int maxInstancesOfSameColor = 1)
    {
        List<int> notRepeatedIndices = new List<int>();

        if (existingFood != null)
        {
            foreach (int i in m_AvailableColorRampIndices)
            {
                int instancesFound = 0;

                foreach (Food otherFood in existingFood)
                {
                    if (m_ColorRamps[i].Equals(otherFood.CurrentColorRamp))
                    {
                        instancesFound++;
                    }
                }

                // Example with a cap of 1: ramps 0, 1 and 2 are available and existing food uses 0
                // and 1, which leaves only 2. If every ramp is at the cap, or existingFood is
                // null, the pick falls back to any available ramp.
                if (instancesFound < maxInstancesOfSameColor)
                {
                    notRepeatedIndices.Add(i);
                }
            }
        }

        return notRepeatedIndices.Count > 0 ? notRepeatedIndices[UnityEngine.Random.Range(0, notRepeatedIndices.Count)] : m_AvailableColorRampIndices[UnityEngine.Random.Range(0, m_AvailableColorRampIndices.Count)];
    }

    protected void OnPathUpdate ()
    {
        if (m_Path != null)
        {
            float ratioSpent = m_PathTimer.TimeSpent / m_PathTimer.StartTime;
            Vector3 newPos = m_Path.GetPointOnPath(ratioSpent, Space.World);
            newPos.z = transform.position.z;
            transform.position = newPos;

            if (m_PreviousPathPosition != Vector3.zero)
            {
                Vector3 localScale = transform.localScale;
                // The sign is previous x minus current x: moving left gives +1, moving right gives
                // -1, and no horizontal move gives +1 because Mathf.Sign(0) is 1.
                localScale.x = Mathf.Abs(localScale.x) * Mathf.Sign(m_PreviousPathPosition.x - transform.position.x);
                transform.localScale = localScale;
            }

            m_PreviousPathPosition = transform.position;
        }
    }

    protected void OnPathDone ()
    {
        // One last update places the insect at the path point for the finished timer's elapsed
        // time.
        OnPathUpdate();

        // Cleared so the next path's first frame does not flip against this path's end point.
        m_PreviousPathPosition = Vector3.zero;
        // Off the path before the done callback, which may start another one.
        m_Path = null;

        if (m_OnPathDone != null)
        {
            m_OnPathDone();
        }
    }
}
