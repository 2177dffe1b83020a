using UnityEngine;

/// <summary>
/// A part of a view that lives on the view's object and is told when the view regains focus.
/// </summary>
public class ViewComponent : MonoBehaviour
{
    protected View m_View;

    protected virtual void Awake()
    {
        m_View = GetComponent<View>();
    }

    protected virtual void OnDestroy()
    {
    }

    public virtual void OnFocusGain()
    {
    }
}
