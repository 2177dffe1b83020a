using System;
using UnityEngine;

/// <summary>
/// A pointer that glides from one place to another, like a finger showing a gesture: it appears at
/// the start, moves to the target over m_MoveDuration and fades out, or with loop starts over until
/// stopped. Given transforms, it follows them as they move.
/// </summary>
public class MoveToTargetHint : Hint
{
    [SerializeField]
    protected float m_MoveDuration = 1.0f;
    [SerializeField]
    protected float m_FadeDuration = 0.3f;

    private Transform m_FromTransform;
    private Transform m_ToTransform;
    private Vector3 m_From;
    private Vector3 m_To;
    private bool m_IsLooping;
    private bool m_IsMoving;
    private float m_Time;
    private bool m_IsFading;
    private float m_Alpha;

    public void ShowHint(Transform from, Transform to)
    {
        ShowHint(from.position, to.position, false);
        m_FromTransform = from;
        m_ToTransform = to;
    }

    public void ShowHint(Vector3 from, Vector3 to, bool loop)
    {
        m_FromTransform = null;
        m_ToTransform = null;
        m_From = from;
        m_To = to;
        m_IsLooping = loop;
        m_IsMoving = true;
        m_Time = 0.0f;
        m_IsFading = false;
        SetAlpha(1.0f);
        MoveTo(from);
    }

    /// <summary>
    /// Halts the pointer where it is; FadeOut hides it.
    /// </summary>
    public override void StopHint(Action onDone = null)
    {
        m_IsMoving = false;
        base.StopHint(onDone);
    }

    public void FadeOut()
    {
        m_IsFading = true;
    }

    private void Update()
    {
        if (m_IsMoving)
        {
            if (m_FromTransform != null && m_ToTransform != null)
            {
                m_From = m_FromTransform.position;
                m_To = m_ToTransform.position;
            }
            m_Time += Time.deltaTime;
            if (m_Time >= m_MoveDuration && m_IsLooping)
            {
                m_Time = 0.0f;
            }
            else if (m_Time >= m_MoveDuration)
            {
                m_IsMoving = false;
                m_IsFading = true;
            }
            MoveTo(Vector3.Lerp(m_From, m_To, m_Time / m_MoveDuration));
        }
        if (m_IsFading && m_Alpha > 0.0f)
        {
            SetAlpha(Mathf.Max(0.0f, m_Alpha - Time.deltaTime / m_FadeDuration));
        }
    }

    // The pointer keeps its own depth.
    private void MoveTo(Vector3 position)
    {
        transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    private void SetAlpha(float alpha)
    {
        m_Alpha = alpha;
        foreach (Renderer pointerRenderer in GetComponentsInChildren<Renderer>())
        {
            Color color = pointerRenderer.material.color;
            color.a = alpha;
            pointerRenderer.material.color = color;
        }
    }
}
