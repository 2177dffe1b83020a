/*
 * Spins a globe transform from drag velocity and scripted tweens, rescales its billboards by how
 * squarely they face the world axes, and flags animal markers hidden behind the sphere. Drag input
 * arrives as linear velocity and is divided by the globe radius into angular velocity. Each
 * unpaused Update clamps that velocity, damps it toward zero with a spring and applies it through
 * RotateBy. iTween tweens (a full turn, a turn to a billboard, a realign) drive the same transform
 * and call back into this component by method name. Each rotation path refreshes billboards
 * through UpdateBillboards. While no finger is down, LateUpdate gradually levels the globe's up
 * axis back to world up.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GlobeController : MonoBehaviour
{
    /// <summary>
    /// Radians in one revolution. It is used both as the spring's angular frequency and to turn
    /// m_MaxRevolutionsPerSecond into a speed cap (3 × 2π ≈ 18.85).
    /// </summary>
    private const float ANGULAR_FREQUENCY = Mathf.PI * 2f;
    /// <summary>
    /// Slerp factor per second in RotateBy. Multiplied by deltaTime, it reaches 1 whenever a frame
    /// takes 5 ms or longer, so the full drag delta is normally applied at once.
    /// </summary>
    private const float BASE_SPEED = 200f;
    /// <summary>
    /// Exponent applied to the axis dot products in UpdateBillboardScaling, so scale drops steeply
    /// as a billboard turns away: 0.9^5 ≈ 0.59.
    /// </summary>
    private const float BILLBOARD_SCALE_POWER = 5f;
    private const float MIN_HORIZONTAL_SCALE_FACTOR = 0.2f;
    /// <summary>
    /// Floor for the radius that normalises positions in the occlusion test.
    /// </summary>
    private const float MIN_OCCLUSION_RADIUS = 600f;
    private const float MIN_VERTICAL_SCALE_FACTOR = 0.5f;
    /// <summary>
    /// Tilt in degrees about X, added on top of the rotation that centres a billboard.
    /// </summary>
    private const float OFFSET_ROTATION_X = -10f;
    /// <summary>
    /// When 1 - |dot| of globe up with world up falls below this, the globe counts as level; that
    /// is about 2.6° of tilt.
    /// </summary>
    private const float Y_AXIS_ALIGNMENT_THRESHOLD = 0.001f;

    /// <summary>
    /// iTween calls these methods on this GameObject by name, so renaming any of those methods
    /// breaks the callbacks without a compile error.
    /// </summary>
    private const string ALIGNMENT_FIX_UPDATE_CALLBACK = "AlignLocalToWorldAxis";
    private const string FULL_ROTATION_ENDED_CALLBACK = "OnFullRotationCompleted";
    private const string ROTATE_TO_COMPLETE_CALLBACK = "OnRotateToBillboardCompleted";
    private const string ROTATE_TO_UPDATE_CALLBACK = "UpdateBillboards";

    /// <summary>
    /// One-shot callbacks that are cleared before they are invoked; starting a new tween of the
    /// same kind replaces the stored one.
    /// </summary>
    private Action m_OnFullRotationEnded;
    private Action<GlobeBillboard> m_OnRotatedToBillboard;

#pragma warning disable 0414
    /// <summary>
    /// When this manager or its marker list is null, occlusion updates are skipped.
    /// </summary>
    [SerializeField]
    private AnimalMarkerManager m_AnimalMarkerManager;
#pragma warning restore 0414
    [SerializeField]
    private float m_AutoRotationSpeed = 20f;
    [SerializeField]
    private float m_MaxRevolutionsPerSecond = 3f;
    [SerializeField]
    private float m_AxisAlignmentSpeed = 5f;
    [SerializeField, Range(0f, 1f)]
    private float m_DampingRatio = 0.8f;
    [SerializeField]
    private List<GlobeBillboard> m_Billboards;
    [SerializeField]
    private Renderer m_GlobeRenderer;
    /// <summary>
    /// Total pitch range in degrees. RotateBy eases the tilt back once it exceeds half of this
    /// range either way (±45° by default).
    /// </summary>
    [SerializeField, Range(0f, 360f)]
    private float m_RotationRangeX = 90f;

    [SerializeField]
    private Transform m_Globe;

    /// <summary>
    /// Uniform factor multiplied into every billboard scale. It is not serialized, so only the
    /// property setter changes it.
    /// </summary>
    private float m_BillboardScaleMultiplier = 2f;

    [SerializeField]
    private bool m_InvertX;
    [SerializeField]
    private bool m_InvertY;

    //
    // - Public Accessors
    //

    public Vector2 AngularVelocity { get { return m_AngularVelocity; } }

    public float AutoRotationSpeed { get { return m_AutoRotationSpeed; } }

    public float BillboardScaleMultiplier
    {
        get { return m_BillboardScaleMultiplier; }
        set
        {
            m_BillboardScaleMultiplier = value;
            // Rescales at once so the new multiplier shows without waiting for the next rotation.
            UpdateBillboardScaling(m_Billboards, BILLBOARD_SCALE_POWER);
        }
    }

    public Vector2 CurrentSpeed { get { return m_AngularVelocity; } }

    public Quaternion Rotation { get { return m_Globe.localRotation; } }
    /// <summary>
    /// Per-axis rotation deltas in degrees, handed straight to RotateBy each Update. x turns the
    /// globe about its own up axis and y about world right.
    /// </summary>
    private Vector2 m_AngularVelocity;

    /// <summary>
    /// Rate of change of m_AngularVelocity, carried between NumericSpring steps and reset to zero
    /// whenever a new velocity is set.
    /// </summary>
    private Vector2 m_InterpolationVelocity;

    //----------------------------------------------
    //!	\brief	Awake is called when the script instance is being loaded.
    //----------------------------------------------
    void Awake()
    {
        // The radius is measured only here, so later changes to the renderer's size leave it
        // unchanged. Without a renderer it is zero, and SetLinearVelocity then does nothing beyond
        // stopping tweens.
        m_GlobeRadius = GetGlobeRadius(m_GlobeRenderer);
        UpdateBillboards();
    }

    //----------------------------------------------
    //!	\brief	Called once during the lifetime of the script instance.
    //----------------------------------------------
    void OnDestroy()
    {
        // Stops any tween still running on the globe object so that it no longer rotates the globe
        // after this component is gone.
        iTween.Stop(m_Globe.gameObject);
    }

#pragma warning disable 0219
    //----------------------------------------------
    //!	\brief	Update is called every frame, if the MonoBehaviour is enabled.
    //----------------------------------------------
    void Update()
    {
        // While paused the spring does not advance, so the current spin freezes and resumes on
        // unpause.
        if (PauseManager.Instance.IsPaused)
            return;

        UpdateGlobeRotation();
    }

    /// <summary>
    /// Set by RotateBy and by cancelling a billboard tween; cleared by CheckAxisAlignment once the
    /// globe is level.
    /// </summary>
    private bool m_IsAxisAlignmentRequired;

    /// <summary>
    /// Cleared on completion or cancellation. RotateBy cancels the billboard tween only while this
    /// is true.
    /// </summary>
    private bool m_IsRotatingToBillboard;
#pragma warning restore 0219

    private float m_GlobeRadius;

    //----------------------------------------------
    //!	\brief	LateUpdate is called every frame, if the MonoBehaviour is enabled.
    //----------------------------------------------
    void LateUpdate()
    {
        // Levelling is skipped while any finger is on screen, so it does not fight a drag.
        if (Input.touchCount <= 0)
            CheckAxisAlignment();
    }

    //
    // - Public Functions
    //

    //----------------------------------------------
    //!	\brief	Perform full globe rotation.
    //----------------------------------------------
    public void DoFullRotation(float time, Action onRotationEnded = null)
    {
        // Replaces any earlier pending callback; this one fires from OnFullRotationCompleted.
        m_OnFullRotationEnded = onRotationEnded;

        Hashtable args = new Hashtable();
        // For iTween.RotateBy the amount is in revolutions, so (0,1,0) is one full turn about Y
        // over the given time in seconds.
        args.Add("amount", new Vector3(0f, 1f, 0f));
        args.Add("easetype", iTween.EaseType.linear);
        args.Add("time", time);
        args.Add("onupdate", ROTATE_TO_UPDATE_CALLBACK);
        args.Add("onupdatetarget", gameObject);
        args.Add("oncomplete", FULL_ROTATION_ENDED_CALLBACK);
        args.Add("oncompletetarget", gameObject);
        // Stopping first keeps an earlier tween from driving the same transform at the same time.
        iTween.Stop(m_Globe.gameObject);
        iTween.RotateBy(m_Globe.gameObject, args);
    }

    //----------------------------------------------
    //!	\brief	Gets the GlobeBillboard for given animal type. Returns null if
    //			could not locate the associated Billboard.
    //----------------------------------------------
    public GlobeBillboard GetBillboard(GameEnums.eAnimal animalType)
    {
        // Linear search that returns the first billboard whose own GameObject carries an anchor of
        // the requested type; billboards without an anchor are skipped.
        foreach (GlobeBillboard billboard in m_Billboards)
        {
            AnimalMarkerAnchor anchor = billboard.gameObject.GetComponent<AnimalMarkerAnchor>();
            if (anchor != null && anchor.AnimalType == animalType)
            {
                return billboard;
            }
        }

        return null;
    }

    //----------------------------------------------
    //! \brief  Align the globe back towards the center.
    //----------------------------------------------
    public void RealignToCenter(float time)
    {
        Hashtable args = new Hashtable();
        // Keeps the current heading and zeroes pitch and roll, so the globe turns back upright
        // without spinning. No completion callback is set.
        args.Add("rotation", new Vector3(0f, m_Globe.transform.localEulerAngles.y, 0f));
        args.Add("onupdate", ROTATE_TO_UPDATE_CALLBACK);
        args.Add("onupdatetarget", gameObject);
        args.Add("time", time);
        args.Add("easetype", iTween.EaseType.linear);
        iTween.Stop(m_Globe.gameObject);
        iTween.RotateTo(m_Globe.gameObject, args);
    }

    //----------------------------------------------
    //!	\brief	Rotate the globe with specified X,Y position delta.
    //----------------------------------------------
    public void RotateBy(Vector2 deltaPosition)
    {
        // A zero delta returns early, so neither the billboards nor the alignment flag are
        // touched.
        if (m_Globe == null || deltaPosition == Vector2.zero)
            return;

        if (m_IsRotatingToBillboard)
            CancelRotationToBillboard();

        // When the globe's up points below the horizon, the sign of upDot flips the horizontal
        // input.
        float upDot = Vector3.Dot(Vector3.up, m_Globe.up);
        float deltaX = deltaPosition.y * (m_InvertY ? -1f : 1f);
        float deltaY = deltaPosition.x * Mathf.Sign(upDot) * (m_InvertX ? -1f : 1f);

        // Vertical input pitches about world right and horizontal input yaws about the globe's own
        // up axis. The Z term is an identity rotation.
        Quaternion axisY = Quaternion.AngleAxis(deltaX, Vector3.right);
        Quaternion axisX = Quaternion.AngleAxis(deltaY, m_Globe.up);
        Quaternion axisZ = Quaternion.AngleAxis(0, Vector3.forward);

        Quaternion deltaRot = axisX * axisY * axisZ;
        Quaternion globeRot = deltaRot * m_Globe.localRotation;

        // Slerp clamps its factor to 1, so at 60 fps (0.0167 × 200 ≈ 3.3) the result is simply
        // globeRot.
        Quaternion rotation = Quaternion.Slerp(m_Globe.localRotation, globeRot, Time.deltaTime * BASE_SPEED);

        Vector3 rotatedVector = rotation * Vector3.up;
        upDot = Vector3.Dot(Vector3.up, rotatedVector);
        float deltaDegree = Mathf.Acos(upDot) * Mathf.Rad2Deg;

        // Tilt is taken as the X Euler angle of the rotation that carries world up onto the new
        // globe up, wrapped from 0..360 into -180..180 (350 becomes -10).
        Quaternion relativeRotation = Quaternion.FromToRotation(Vector3.up, rotation * Vector3.up);
        deltaDegree = relativeRotation.eulerAngles.x;
        deltaDegree = (deltaDegree > 180f) ? deltaDegree - 360f : deltaDegree;

        // Past the limit, the rotation is pulled back toward the limit by only deltaTime, which
        // makes a soft stop. With range 90 and tilt 50, undoRotation applies -50 then +45 about X.
        // At 60 fps, about 1.7% of that 5° correction is taken this frame.
        if (Mathf.Abs(deltaDegree) > m_RotationRangeX * 0.5f)
        {
            Quaternion undoRotation = Quaternion.AngleAxis(-deltaDegree, Vector3.right) * rotation;
            undoRotation = Quaternion.AngleAxis(m_RotationRangeX * 0.5f * Mathf.Sign(deltaDegree), Vector3.right) * undoRotation;
            rotation = Quaternion.Slerp(rotation, undoRotation, Time.deltaTime);
        }

        // Any manual or spring-driven rotation asks LateUpdate to re-level the globe afterwards.
        m_IsAxisAlignmentRequired = true;

        m_Globe.localRotation = rotation;
        UpdateBillboards();
    }

    //----------------------------------------------
    //!	\brief	Rotate the globe until the target billboard is in view.
    //----------------------------------------------
    public void RotateToBillboard(GlobeBillboard billboard, float speed = 0f, Action<GlobeBillboard> onComplete = null)
    {
        if (billboard == null)
        {
            Debug.LogError("GlobeBillboard is null.", gameObject);
            return;
        }

        // Clearing the spin keeps UpdateGlobeRotation from moving the globe while the tween runs.
        m_AngularVelocity = Vector2.zero;

        // Zero means use m_AutoRotationSpeed. Because speed is passed instead of time, iTween
        // makes the duration follow the angle to cover.
        speed = (speed == 0f) ? m_AutoRotationSpeed : speed;

        m_OnRotatedToBillboard = onComplete;

        Quaternion targetRotation = GetTargetRotation(billboard.transform);
        Hashtable arg = new Hashtable();
        arg.Add("rotation", targetRotation.eulerAngles);
        arg.Add("easetype", iTween.EaseType.easeInOutSine);
        arg.Add("space", Space.World);
        arg.Add("speed", speed);
        arg.Add("onupdate", ROTATE_TO_UPDATE_CALLBACK);
        arg.Add("onupdatetarget", gameObject);
        arg.Add("oncomplete", ROTATE_TO_COMPLETE_CALLBACK);
        arg.Add("oncompletetarget", gameObject);
        // Hands the billboard's GameObject to OnRotateToBillboardCompleted, which resolves it back
        // to its GlobeBillboard.
        arg.Add("oncompleteparams", billboard.gameObject);
        iTween.Stop(m_Globe.gameObject);
        iTween.RotateTo(m_Globe.gameObject, arg);
    }

    //----------------------------------------------
    //!	\brief	Set the globe linear velocity. Does NOT override existing
    //			angular velocity in other axes.
    //----------------------------------------------
#pragma warning disable 0414
    public void SetLinearVelocity(Vector2 linearVelocity)
    {
        // Stop any ongoing handoff
        iTween.Stop(m_Globe.gameObject);

        // Without a measured radius, the incoming velocity is dropped once the tween has been
        // stopped.
        if (m_GlobeRadius > 0f)
        {
            // Linear speed divided by radius gives angular speed: 500 units per second on a radius
            // of 250 gives 2. A component that is exactly zero leaves that axis's current spin
            // untouched.
            Vector2 angularVelocity = linearVelocity / m_GlobeRadius;
            for (int i = 0; i < 2; i++)
            {
                if (angularVelocity[i] != 0f)
                {
                    m_AngularVelocity[i] = angularVelocity[i];
                    m_InterpolationVelocity[i] = 0f;
                }
            }

            // Both spring rates are reset, even for an axis that kept its old spin.
            m_InterpolationVelocity = Vector2.zero;
        }
    }
#pragma warning restore 0414

    //----------------------------------------------
    //! \brief  Snap the globe until the target billboard is in view.
    //----------------------------------------------
    public void SnapToBillboard(GlobeBillboard billboard)
    {
        if (billboard == null)
        {
            Debug.LogError("Could not locate GlobeBillboard for \"{0}\".", gameObject);
            return;
        }

        m_AngularVelocity = Vector2.zero;
        // Sets the rotation from GetTargetRotation at once, with no tween and no callback.
        m_Globe.localRotation = GetTargetRotation(billboard.transform);
        UpdateBillboards();
    }

    /// <summary>
    /// Moves the globe a fraction t (0..1) of the way toward a rotation where localAxis lies on
    /// worldAxis. Repeated each frame, this closes in exponentially: t = 0.0167 × 5 ≈ 0.083 removes
    /// about 8% of the remaining tilt per frame.
    /// </summary>
    void AlignLocalToWorldAxis(Vector3 localAxis, Vector3 worldAxis, float t)
    {
        // Get delta of the two axis
        Quaternion delta = Quaternion.FromToRotation(localAxis, worldAxis);

        // Rotate by that much
        Quaternion target = delta * m_Globe.localRotation;

        // Slerp by interval
        m_Globe.localRotation = Quaternion.Slerp(m_Globe.localRotation, target, t);
    }

    /// <summary>
    /// Stops the tween without invoking m_OnRotatedToBillboard; the stored callback stays until it
    /// is replaced.
    /// </summary>
    void CancelRotationToBillboard()
    {
        iTween.Stop(m_Globe.gameObject);
        m_IsAxisAlignmentRequired = true;
        m_IsRotatingToBillboard = false;
    }

    void CheckAxisAlignment()
    {
        if (m_IsAxisAlignmentRequired)
        {
            float upDot = Vector3.Dot(m_Globe.up, Vector3.up);

            // Because |dot| is used, an upside-down globe (dot -1) also counts as level.
            if (1f - Mathf.Abs(upDot) > Y_AXIS_ALIGNMENT_THRESHOLD)
            {
                AlignLocalToWorldAxis(m_Globe.up, Vector3.up, Time.deltaTime * m_AxisAlignmentSpeed);
                UpdateBillboards();
            }
            else
            {
                m_IsAxisAlignmentRequired = false;
            }
        }
    }

    //----------------------------------------------
    //!	\brief	Clamps input speed to a single value for all axis.
    //----------------------------------------------
    Vector2 ClampSpeed(Vector2 speed, float maxSpeed)
    {
        // Each axis is clamped separately, so the combined magnitude can reach √2 times maxSpeed.
        for (int i = 0; i < 2; ++i)
        {
            speed[i] = Mathf.Clamp(speed[i], -maxSpeed, maxSpeed);
        }

        return speed;
    }

    /// <summary>
    /// Takes the arcsine of value clamped to 0..1, raises it to power, adds min and clamps the
    /// result to min..max. Value 0.5 gives asin 0.524, squared 0.274. Value 1 gives 1.571² ≈ 2.47,
    /// clamped to 1. Negative values give min.
    /// </summary>
    float FisheyeExpHorizonal(float value, float power, float min = 0f, float max = 1f)
    {
        float arc = Mathf.Asin(Mathf.Clamp01(value));
        float scaleFactor = Mathf.Pow(arc, power);
        float scale = min + scaleFactor;

        return Mathf.Clamp(scale, min, max);
    }

    /// <summary>
    /// Same steps as the horizontal version but with arctangent, which rises more slowly. Value 1
    /// gives 0.785² ≈ 0.617, the largest result this function can return.
    /// </summary>
    float FisheyeExpVertical(float value, float power, float min = 0f, float max = 1f)
    {
        float arc = Mathf.Atan(Mathf.Clamp01(value));
        float scaleFactor = Mathf.Pow(arc, power);
        float scale = min + scaleFactor;

        return Mathf.Clamp(scale, min, max);
    }

    //----------------------------------------------
    //!	\brief	Calculates the radius of the globe from the renderer component.
    //----------------------------------------------
    float GetGlobeRadius(Renderer globeRenderer)
    {
        if (globeRenderer == null)
        {
            return 0f;
        }

        // Hypotenuse of the X and Y extents of the world-space bounds: a sphere with extents of 5
        // gives about 7.07, √2 times its radius.
        float x2 = Mathf.Pow(globeRenderer.bounds.extents.x, 2);
        float y2 = Mathf.Pow(globeRenderer.bounds.extents.y, 2);
        return Mathf.Sqrt(x2 + y2);
    }

    Quaternion GetTargetRotation(Transform target)
    {
        // Requires the billboard to have a parent and a grandparent. The grandparent's local
        // rotation is inverted and then tilted by OFFSET_ROTATION_X about X; callers use the
        // result as the globe's rotation.
        Transform globe = target.parent.parent;
        Quaternion inverse = Quaternion.Inverse(globe.localRotation);
        Quaternion billboardRot = Quaternion.AngleAxis(OFFSET_ROTATION_X, Vector3.right);

        inverse = billboardRot * inverse;

        return inverse;
    }

    //----------------------------------------------
    //!	\brief	Calculates the spring with given parameters.
    //			Math originally sourced from GDC 2016 :	Math for Game Programmers
    //			https://www.youtube.com/watch?v=KPoeNZZ6H4s
    //----------------------------------------------
    void NumericSpring(ref float value, ref float velocity, float targetValue, float dampingRatio, float angularFrequency, float timeStep)
    {
        // precalculate intermediate values a little bit
        float f = 1.0f + 2.0f * timeStep * dampingRatio * angularFrequency;
        // Implicit Euler step of a damped spring pulling value toward targetValue, which stays
        // stable even for large time steps. Example: value 10, velocity 0, target 0, damping 0.8,
        // ω 2π and h 0.0167 give f ≈ 1.168, detInv ≈ 0.848, a new value ≈ 9.91 and a velocity ≈
        // -5.59.
        float oo = angularFrequency * angularFrequency;
        float hoo = timeStep * oo;
        float hhoo = timeStep * hoo;
        float detInv = 1.0f / (f + hhoo);

        // perform the actual integration using an implicit Euler method
        float detX = f * value + timeStep * velocity + hhoo * targetValue;
        float detV = velocity + hoo * (targetValue - value);

        // update our state variables
        value = detX * detInv;
        velocity = detV * detInv;
    }

    void OnFullRotationCompleted()
    {
        if (m_OnFullRotationEnded != null)
        {
            // Cleared before invoking so one rotation fires the callback once, and a rotation the
            // callback starts keeps its own.
            Action onFullRotationEnded = m_OnFullRotationEnded;
            m_OnFullRotationEnded = null;
            onFullRotationEnded();
        }
    }

    /// <summary>
    /// Uses the same clear-before-invoke order as OnFullRotationCompleted. The rotating flag is
    /// cleared even when no callback was set, and the billboard passed on is null if the object has
    /// no GlobeBillboard.
    /// </summary>
    void OnRotateToBillboardCompleted(GameObject billboardObject)
    {
        if (m_OnRotatedToBillboard != null)
        {
            var billboard = billboardObject.GetComponent<GlobeBillboard>();
            Action<GlobeBillboard> onRotatedToBillboard = m_OnRotatedToBillboard;
            m_OnRotatedToBillboard = null;
            onRotatedToBillboard(billboard);
        }
        m_IsRotatingToBillboard = false;
    }

    void UpdateAnimalMarkerOcclusion(Renderer globeRenderer, List<AnimalMarker> animalMarkers)
    {
        try
        {
            // The radius is the length of the transformed bounds size, at least
            // MIN_OCCLUSION_RADIUS. Camera and markers are divided by it, so the globe is treated
            // as a unit sphere centred on the world origin.
            Vector3 scaledSize = globeRenderer.transform.TransformVector(globeRenderer.bounds.size);
            float radius = Mathf.Clamp(scaledSize.magnitude, MIN_OCCLUSION_RADIUS, float.MaxValue);
            Vector3 v_cameraPos = GlobeCameraManager.Instance.GlobeCamera.transform.position;
            Vector3 v_cameraPosNormal = v_cameraPos / radius;
            // |c|² - 1, where c is the scaled camera position; it is positive whenever the camera
            // is outside the unit sphere.
            float radiusCheck = Vector3.SqrMagnitude(v_cameraPosNormal) - 1;

            foreach (AnimalMarker marker in animalMarkers)
            {
                Vector3 v_markerPos = marker.transform.position / radius;
                Vector3 v_raySphereSpace = v_markerPos - v_cameraPosNormal;

                // Since dot = |c|² - m·c, the first test reduces to m·c < 1; for a marker on the
                // unit sphere this means it lies beyond the horizon seen from the camera. The
                // second test is the ray–sphere discriminant: the line from the camera toward the
                // marker meets the sphere. Both must hold for occlusion.
                float dot = -Vector3.Dot(v_raySphereSpace, v_cameraPosNormal);
                float rayDist = Vector3.SqrMagnitude(v_raySphereSpace);

                bool isRaySphereIntersecting = true;
                isRaySphereIntersecting &= dot > radiusCheck;
                isRaySphereIntersecting &= (Mathf.Pow(dot, 2) / rayDist) > radiusCheck;

                marker.EnableOcclusion(isRaySphereIntersecting);
            }
        }
        catch (Exception ex)
        {
            // Any exception is logged and leaves the remaining markers unchanged, so the rotation
            // update still completes.
            Debug.LogError("UpdateAnimalMarker Error: " + ex.ToString());
        }
    }

    //----------------------------------------------
    //!	\brief	Update the billboards' scale.
    //----------------------------------------------
    void UpdateBillboards()
    {
        // Called after rotation changes, including each iTween update step, so scale and occlusion
        // follow the globe.
        UpdateBillboardScaling(m_Billboards, BILLBOARD_SCALE_POWER);

        if (m_AnimalMarkerManager != null && m_AnimalMarkerManager.AnimalMarkers != null)
            UpdateAnimalMarkerOcclusion(m_GlobeRenderer, m_AnimalMarkerManager.AnimalMarkers);
    }

    //----------------------------------------------
    //!	\brief	Update the billboards' scale with given power.
    //----------------------------------------------
    void UpdateBillboardScaling(List<GlobeBillboard> billboards, float scalePower)
    {
        foreach (GlobeBillboard billboard in billboards)
        {
            // Compute power from horizontal axis
            float dotHorizontal = Vector3.Dot(Vector3.right, billboard.transform.parent.right);
            // Cosine between world right and the billboard parent's right, raised to the 5th power
            // and floored at 0.2; the vertical axis gets the same treatment with a floor of 0.5.
            float powerH = Mathf.Pow(Mathf.Abs(dotHorizontal), scalePower);
            float scaleH = Mathf.Clamp(powerH, MIN_HORIZONTAL_SCALE_FACTOR, 1f);

            // Compute power from vertical axis
            float dotVertical = Vector3.Dot(Vector3.up, billboard.transform.parent.up);
            float powerV = Mathf.Pow(Mathf.Abs(dotVertical), scalePower);
            float scaleV = Mathf.Clamp(powerV, MIN_VERTICAL_SCALE_FACTOR, 1f);

            // Each axis multiplies its fisheye curve by its floored power, and the two results are
            // averaged. Facing straight on (both dots 1): horizontal 1 × 1 and vertical 0.617 × 1
            // average to ≈ 0.808, times the default multiplier 2 ≈ 1.62. A horizontal dot of 0.5
            // gives 0.274 × 0.2 ≈ 0.055 for that axis.
            float scaleHorizontalFactor = FisheyeExpHorizonal(dotHorizontal, 2, 0, 1) * scaleH;
            float scaleVerticalFactor = FisheyeExpVertical(dotVertical, 2, 0, 1) * scaleV;
            float scalingFactor = (scaleHorizontalFactor + scaleVerticalFactor) / 2;

            billboard.transform.localScale = Vector3.one * scalingFactor * m_BillboardScaleMultiplier;
        }
    }

    //----------------------------------------------
    //!	\brief	Update the globe's rotation.
    //----------------------------------------------
    void UpdateGlobeRotation()
    {
        // Caps each axis at m_MaxRevolutionsPerSecond × 2π before damping, so a hard fling cannot
        // exceed that value.
        m_AngularVelocity = ClampSpeed(m_AngularVelocity, m_MaxRevolutionsPerSecond * ANGULAR_FREQUENCY);

        // Only update if there is an initial rotation
        if (m_AngularVelocity != Vector2.zero)
        {
            // Perform numeric spring on the axis
            NumericSpring(ref m_AngularVelocity.x, ref m_InterpolationVelocity.x, 0f, m_DampingRatio, ANGULAR_FREQUENCY, Time.deltaTime);
            // Each axis decays toward zero on its own. With a damping ratio below 1 it can
            // overshoot and briefly reverse.
            NumericSpring(ref m_AngularVelocity.y, ref m_InterpolationVelocity.y, 0f, m_DampingRatio, ANGULAR_FREQUENCY, Time.deltaTime);

            // The damped values are passed as this frame's degree deltas, without scaling by
            // deltaTime.
            RotateBy(m_AngularVelocity);
        }
    }
}
