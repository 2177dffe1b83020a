using System;
using UnityEngine;

/// <summary>
/// A button on its object's collider. A touch that begins on it presses it (OnButtonDown); releasing
/// it on the button gives OnButtonUp then OnButtonFire, releasing it elsewhere only OnButtonUp, and a
/// touch cancelled through the TouchManager gives OnButtonCancel. Each notifies the observers with a
/// marker that IsDown and IsFired recognise.
/// </summary>
public class UIButton : Subject, ITouchable
{
    private enum eButtonEvent
    {
        DOWN,
        UP,
        FIRE,
        CANCEL
    }

    /// <summary>
    /// A disabled button declines presses and does not fire.
    /// </summary>
    public bool m_IsEnabled = true;

    /// <summary>
    /// Copied to the touch handler in Awake: with it the button takes more than one finger.
    /// </summary>
    [SerializeField]
    protected bool m_UseMultiTouches = false;

    [SerializeField]
    private TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface6;

    /// <summary>
    /// Run on every fire, after the observers.
    /// </summary>
    public Action ButtonFiredResponse;

    private TouchableComponent m_TouchableComponent;

    protected virtual void Awake()
    {
        // Buttons swallow their touches, so a press on a button never also reaches what lies below.
        m_TouchableComponent = new TouchableComponent(this, true);
        m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = m_UseMultiTouches;
        m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
    }

    protected virtual void Start()
    {
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (m_TouchableComponent != null)
        {
            m_TouchableComponent.UnregisterTouchComponent();
        }
    }

    public void SetEnabled(bool isEnabled)
    {
        m_IsEnabled = isEnabled;
    }

    /// <summary>
    /// Shows or hides the button's object; a hidden button takes no touches.
    /// </summary>
    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    /// <summary>
    /// False, with no notification, when the button is disabled.
    /// </summary>
    public virtual bool OnButtonDown()
    {
        if (!m_IsEnabled)
        {
            return false;
        }
        NotifyObservers(eButtonEvent.DOWN);
        return true;
    }

    public virtual void OnButtonUp()
    {
        NotifyObservers(eButtonEvent.UP);
    }

    public virtual void OnButtonFire()
    {
        NotifyObservers(eButtonEvent.FIRE);
        if (ButtonFiredResponse != null)
        {
            ButtonFiredResponse();
        }
    }

    public virtual void OnButtonCancel()
    {
        NotifyObservers(eButtonEvent.CANCEL);
    }

    public bool IsDown(ISubject subject, object args)
    {
        return IsEvent(subject, args, eButtonEvent.DOWN);
    }

    public bool IsFired(ISubject subject, object args)
    {
        return IsEvent(subject, args, eButtonEvent.FIRE);
    }

    private bool IsEvent(ISubject subject, object args, eButtonEvent buttonEvent)
    {
        return (object)subject == (object)this && args is eButtonEvent && (eButtonEvent)args == buttonEvent;
    }

    public bool OnTouchBegan(TouchEvent evt)
    {
        return OnButtonDown();
    }

    public void OnTouchMoved(TouchEvent evt)
    {
    }

    public void OnTouchEnded(TouchEvent evt)
    {
        OnButtonUp();
        if (m_IsEnabled && m_TouchableComponent.getTouchHandler().HitTest(evt.position))
        {
            OnButtonFire();
        }
    }
}
