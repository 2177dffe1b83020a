using System;
using UnityEngine;

/// <summary>
/// Shows how to use a tool: moves the tool's visual onto the target over m_MoveDuration, scribbles
/// it back and forth over the target for m_ScribbleDuration, then runs the onDone given to
/// ShowHint. StopHint leaves the tool where it is and drops that onDone.
/// </summary>
public class ScrilbbleOnTargetHint : Hint
{
    [SerializeField]
    protected float m_MoveDuration = 0.75f;
    [SerializeField]
    protected float m_ScribbleDuration = 1.5f;
    /// <summary>
    /// Half the width and height of the scribble, in world units.
    /// </summary>
    [SerializeField]
    protected Vector2 m_ScribbleSize = new Vector2(40.0f, 25.0f);
    /// <summary>
    /// Strokes across the target per second.
    /// </summary>
    [SerializeField]
    protected float m_ScribbleSpeed = 3.0f;

    private Transform m_Tool;
    private Transform m_Target;
    private Vector3 m_StartPosition;
    private Action m_OnShown;
    private float m_Time;

    public void ShowHint(Transform tool, Transform target, Action onDone)
    {
        tool.gameObject.SetActive(true);
        m_Tool = tool;
        m_Target = target;
        m_StartPosition = tool.position;
        m_OnShown = onDone;
        m_Time = 0.0f;
    }

    public override void StopHint(Action onDone = null)
    {
        m_Tool = null;
        m_OnShown = null;
        base.StopHint(onDone);
    }

    private void Update()
    {
        if (m_Tool == null || m_Target == null)
        {
            return;
        }
        m_Time += Time.deltaTime;

        Vector3 position;
        if (m_Time < m_MoveDuration)
        {
            position = Vector3.Lerp(m_StartPosition, m_Target.position, m_Time / m_MoveDuration);
        }
        else
        {
            float scribbleTime = m_Time - m_MoveDuration;
            // A zigzag: fast strokes across, slower drift up and down.
            float x = Mathf.Sin(scribbleTime * m_ScribbleSpeed * Mathf.PI) * m_ScribbleSize.x;
            float y = Mathf.Sin(scribbleTime * m_ScribbleSpeed * Mathf.PI * 0.25f) * m_ScribbleSize.y;
            position = m_Target.position + new Vector3(x, y, 0.0f);
        }
        m_Tool.position = new Vector3(position.x, position.y, m_Tool.position.z);

        if (m_Time >= m_MoveDuration + m_ScribbleDuration)
        {
            // Cleared first, so onDone may show the hint again.
            Action onShown = m_OnShown;
            m_Tool = null;
            m_OnShown = null;
            if (onShown != null)
            {
                onShown();
            }
        }
    }
}
