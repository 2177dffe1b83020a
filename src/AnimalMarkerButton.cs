/*
 * Runs the base button's cancel, down and fire handling first, then forwards each event to an
 * assignable delegate. A delegate left null is skipped.
 */
using UnityEngine;

public class AnimalMarkerButton : UIButton
{
    #region Delegate
    public delegate void ButtonEventDelegate();
    #endregion

    #region Public members
    public ButtonEventDelegate OnButtonCancelEvent;
    public ButtonEventDelegate OnButtonFireEvent;
    public ButtonEventDelegate OnButtonDownEvent;
    #endregion

    #region Private members
    private bool m_IsButtonDown = false;
    #endregion

    #region Button events
    public override void OnButtonCancel()
    {
        base.OnButtonCancel();
        m_IsButtonDown = false;
        if (OnButtonCancelEvent != null)
        {
            OnButtonCancelEvent();
        }
    }

    public override bool OnButtonDown()
    {
        bool isDown = base.OnButtonDown();
        // A down event can be reported more than once. The flag lets OnButtonDownEvent fire only
        // once, and only OnButtonCancel clears it, so the next down callback needs a cancel in
        // between.
        if (!m_IsButtonDown)
        {
            m_IsButtonDown = true;
            if (OnButtonDownEvent != null)
            {
                OnButtonDownEvent();
            }
        }
        return isDown;
    }

    public override void OnButtonFire()
    {
        base.OnButtonFire();
        if (OnButtonFireEvent != null)
        {
            OnButtonFireEvent();
        }
    }
    #endregion
}
