using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A message box or yes-no popup: its title, message and button texts come from the parameters
/// TITLE, MESSAGE, YES_BUTTON and NO_BUTTON. The yes button closes it with the flow action "OK",
/// the no button with "CANCEL". Without a prefab the two buttons are created as children named
/// YesButton and NoButton, and the texts are shown in the log.
/// </summary>
public class DialogView : View
{
    public const string ACTION_OK = "OK";
    public const string ACTION_CANCEL = "CANCEL";

    [SerializeField] private UIButton m_YesButton;
    [SerializeField] private UIButton m_NoButton;

    protected virtual void Awake()
    {
        if (m_YesButton == null)
        {
            m_YesButton = CreateButton("YesButton");
        }
        if (m_NoButton == null)
        {
            m_NoButton = CreateButton("NoButton");
        }
        m_YesButton.RegisterObserver(this);
        m_NoButton.RegisterObserver(this);
    }

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);
        Debug.Log(string.Format("{0}: \"{1}\" \"{2}\" [{3}] [{4}]", Key, GetParameter("TITLE"), GetParameter("MESSAGE"),
            GetParameter("YES_BUTTON"), GetParameter("NO_BUTTON")));
    }

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        if (m_YesButton.IsFired(subject, args))
        {
            FlowManager.Instance.TriggerAction(ACTION_OK);
        }
        else if (m_NoButton.IsFired(subject, args))
        {
            FlowManager.Instance.TriggerAction(ACTION_CANCEL);
        }
    }

    private UIButton CreateButton(string buttonName)
    {
        GameObject button = new GameObject(buttonName);
        button.transform.SetParent(transform, false);
        return button.AddComponent<UIButton>();
    }
}
