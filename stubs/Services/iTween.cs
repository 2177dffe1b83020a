// Stand-in for the third-party iTween tweening script: only the calls the game makes, written from its callers.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A tween is an iTween component on the animated object. It advances in Update by Time.deltaTime
/// over "time" (or distance over "speed"), eased by "easetype", and calls "onupdate" every frame and
/// "oncomplete" at the end by SendMessage: on the "...target" object if given (else the animated
/// one), with the "...params" argument if given. ValueTo sends its current value to onupdate.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInQuad,
        easeOutQuad,
        easeInOutQuad,
        easeInOutSine,
        easeOutExpo
    }

    private enum Kind
    {
        Move,
        Scale,
        Rotate,
        RotateBy,
        PunchScale,
        Value
    }

    private Hashtable m_Args;
    private Kind m_Kind;
    private bool m_IsLocal;
    private Vector3 m_From;
    private Vector3 m_To;
    /// <summary>
    /// Move along points, starting at the object's position.
    /// </summary>
    private Vector3[] m_Path;
    private float m_Time;
    private float m_Elapsed = 0f;
    private EaseType m_EaseType;
    /// <summary>
    /// The part of a RotateBy/RotateAdd amount already applied.
    /// </summary>
    private Vector3 m_Applied = Vector3.zero;
    private bool m_IsStopped = false;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hashtable = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hashtable[args[i]] = args[i + 1];
        }
        return hashtable;
    }

    /// <summary>
    /// To "position", or along "path" (points after the current position).
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, Kind.Move);
        tween.m_From = tween.GetPosition();
        if (args.Contains("path"))
        {
            Vector3[] points = (Vector3[])args["path"];
            tween.m_Path = new Vector3[points.Length + 1];
            tween.m_Path[0] = tween.m_From;
            points.CopyTo(tween.m_Path, 1);
            tween.SetTime(PathLength(tween.m_Path));
        }
        else
        {
            // A Transform stands for its position, as in iTween.
            Transform toTransform = args["position"] as Transform;
            tween.m_To = toTransform != null ? toTransform.position : (Vector3)args["position"];
            tween.SetTime(Vector3.Distance(tween.m_From, tween.m_To));
        }
    }

    /// <summary>
    /// Puts the object at "position" at once and moves it back to where it was.
    /// </summary>
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, Kind.Move);
        tween.m_To = tween.GetPosition();
        tween.m_From = (Vector3)args["position"];
        tween.SetTime(Vector3.Distance(tween.m_From, tween.m_To));
        tween.Apply(0f);
    }

    /// <summary>
    /// To the local scale "scale".
    /// </summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, Kind.Scale);
        tween.m_From = target.transform.localScale;
        tween.m_To = (Vector3)args["scale"];
        tween.SetTime(Vector3.Distance(tween.m_From, tween.m_To));
    }

    /// <summary>
    /// To the euler angles "rotation", each angle the short way round. The library reads only a Vector3 or a
    /// Transform there; this stand-in takes any other value, a Quaternion too, as no turn.
    /// </summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, Kind.Rotate);
        tween.m_From = tween.m_IsLocal ? target.transform.localEulerAngles : target.transform.eulerAngles;
        object rotation = args["rotation"];
        Vector3 to = rotation is Vector3 ? (Vector3)rotation : tween.m_From;
        tween.m_To = new Vector3(tween.m_From.x + DeltaAngle(tween.m_From.x, to.x),
                                 tween.m_From.y + DeltaAngle(tween.m_From.y, to.y),
                                 tween.m_From.z + DeltaAngle(tween.m_From.z, to.z));
        tween.SetTime(Vector3.Distance(tween.m_From, tween.m_To));
    }

    /// <summary>
    /// Turns by "amount" full turns per axis, in "space" (Self by default).
    /// </summary>
    public static void RotateBy(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, Kind.RotateBy);
        tween.m_To = (Vector3)args["amount"] * 360f;
        tween.SetTime(tween.m_To.magnitude);
    }

    /// <summary>
    /// Turns by "amount" degrees per axis, in "space" (Self by default).
    /// </summary>
    public static void RotateAdd(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, Kind.RotateBy);
        tween.m_To = (Vector3)args["amount"];
        tween.SetTime(tween.m_To.magnitude);
    }

    /// <summary>
    /// Shakes the local scale by up to "amount" with a decaying wobble, ending at the start scale.
    /// </summary>
    public static void PunchScale(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, Kind.PunchScale);
        tween.m_From = target.transform.localScale;
        tween.m_To = (Vector3)args["amount"];
        tween.SetTime(0f);
    }

    /// <summary>
    /// Eases a float from "from" to "to" and sends it to "onupdate".
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, Kind.Value);
        tween.m_From = new Vector3(Convert.ToSingle(args["from"]), 0f, 0f);
        tween.m_To = new Vector3(Convert.ToSingle(args["to"]), 0f, 0f);
        tween.SetTime(Mathf.Abs(tween.m_To.x - tween.m_From.x));
    }

    /// <summary>
    /// Stops every tween on the object, without callbacks.
    /// </summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.m_IsStopped = true;
            Destroy(tween);
        }
    }

    private static iTween Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween tween = target.AddComponent<iTween>();
        // A copy, as iTween cleans the arguments into its own table: callers reuse theirs.
        tween.m_Args = new Hashtable(args);
        tween.m_Kind = kind;
        tween.m_IsLocal = args.Contains("islocal") && (bool)args["islocal"];
        tween.m_EaseType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
        return tween;
    }

    /// <summary>
    /// "time", else distance over "speed", else 1 second.
    /// </summary>
    private void SetTime(float distance)
    {
        if (m_Args.Contains("time"))
        {
            m_Time = Convert.ToSingle(m_Args["time"]);
        }
        else if (m_Args.Contains("speed"))
        {
            m_Time = distance / Convert.ToSingle(m_Args["speed"]);
        }
        else
        {
            m_Time = 1f;
        }
    }

    private void Update()
    {
        if (m_IsStopped)
        {
            return;
        }

        m_Elapsed += Time.deltaTime;
        // The time is up on the frame that reaches it, allowing for the rounding of the summed
        // frame times (as EngineLoop.Run does), so the end value is sent once.
        float ratio = m_Time > 0f && m_Elapsed < m_Time * (1f - 1e-4f) ? m_Elapsed / m_Time : 1f;
        Apply(ratio);

        if (m_Kind == Kind.Value)
        {
            SendCallback("onupdate", Mathf.Lerp(m_From.x, m_To.x, Ease(ratio)));
        }
        else
        {
            SendCallback("onupdate", m_Args["onupdateparams"]);
        }

        if (ratio >= 1f)
        {
            m_IsStopped = true;
            Destroy(this);
            SendCallback("oncomplete", m_Args["oncompleteparams"]);
        }
    }

    private void Apply(float ratio)
    {
        float eased = Ease(ratio);
        switch (m_Kind)
        {
            case Kind.Move:
                SetPosition(m_Path != null ? PointOnPath(m_Path, eased) : Vector3.Lerp(m_From, m_To, eased));
                break;
            case Kind.Scale:
                transform.localScale = Vector3.Lerp(m_From, m_To, eased);
                break;
            case Kind.Rotate:
                if (m_IsLocal)
                {
                    transform.localEulerAngles = Vector3.Lerp(m_From, m_To, eased);
                }
                else
                {
                    transform.eulerAngles = Vector3.Lerp(m_From, m_To, eased);
                }
                break;
            case Kind.RotateBy:
                Quaternion step = Quaternion.Euler(m_To * eased - m_Applied);
                m_Applied = m_To * eased;
                if (m_Args.Contains("space") && Space.World.Equals(m_Args["space"]))
                {
                    transform.rotation = step * transform.rotation;
                }
                else
                {
                    transform.localRotation = transform.localRotation * step;
                }
                break;
            case Kind.PunchScale:
                transform.localScale = m_From + m_To * Punch(ratio);
                break;
        }
    }

    private void SendCallback(string name, object param)
    {
        if (!m_Args.Contains(name))
        {
            return;
        }
        GameObject target = m_Args[name + "target"] as GameObject;
        if (target == null)
        {
            target = gameObject;
        }
        target.SendMessage((string)m_Args[name], param, SendMessageOptions.DontRequireReceiver);
    }

    private Vector3 GetPosition()
    {
        return m_IsLocal ? transform.localPosition : transform.position;
    }

    private void SetPosition(Vector3 position)
    {
        if (m_IsLocal)
        {
            transform.localPosition = position;
        }
        else
        {
            transform.position = position;
        }
    }

    private float Ease(float t)
    {
        switch (m_EaseType)
        {
            case EaseType.easeInQuad:
                return t * t;
            case EaseType.easeOutQuad:
                return t * (2f - t);
            case EaseType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case EaseType.easeInOutSine:
                return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
            case EaseType.easeOutExpo:
                return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            default:
                return t;
        }
    }

    /// <summary>
    /// A wobble that starts and ends at 0 and fades out.
    /// </summary>
    private static float Punch(float t)
    {
        if (t <= 0f || t >= 1f)
        {
            return 0f;
        }
        return Mathf.Pow(2f, -10f * t) * Mathf.Sin(t * 2f * Mathf.PI / 0.3f);
    }

    /// <summary>
    /// The signed difference from one angle to another, between -180 and 180 degrees.
    /// </summary>
    private static float DeltaAngle(float from, float to)
    {
        return Mathf.Repeat(to - from + 180f, 360f) - 180f;
    }

    private static float PathLength(Vector3[] points)
    {
        float length = 0f;
        for (int i = 1; i < points.Length; i++)
        {
            length += Vector3.Distance(points[i - 1], points[i]);
        }
        return length;
    }

    /// <summary>
    /// The point at that ratio of the length of the polyline.
    /// </summary>
    private static Vector3 PointOnPath(Vector3[] points, float ratio)
    {
        float distance = ratio * PathLength(points);
        for (int i = 1; i < points.Length; i++)
        {
            float segment = Vector3.Distance(points[i - 1], points[i]);
            if (distance <= segment && segment > 0f)
            {
                return Vector3.Lerp(points[i - 1], points[i], distance / segment);
            }
            distance -= segment;
        }
        return points[points.Length - 1];
    }
}
