using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// The stack of views. The flow data (Resources Data/Flow) names the class of each view key and,
/// for each action key, the view it opens as a popup (above the current view) or as a screen (in
/// place of every open view), or "close" for an action that closes the top popup:
/// <code>
/// &lt;Flow&gt;
///   &lt;View key="MAIN_MENU" class="MainMenuView"/&gt;
///   &lt;Action key="GO_TO_YES_NO_POPUP" view="YES_NO_POPUP" type="popup"/&gt;
///   &lt;Action key="OK" type="close"/&gt;
/// &lt;/Flow&gt;
/// </code>
/// A view is a new GameObject named after its key with the view class added (or an instance of
/// the prefab at Resources Prefabs/Views/&lt;key&gt; when there is one). It is loaded on the frame
/// after it is opened, once its Start has run.
/// </summary>
public class FlowManager : MonoBehaviour
{
    private const string FLOW_DATA_PATH = "Data/Flow";
    private const string VIEW_PREFAB_PATH = "Prefabs/Views/";
    private const string ACTION_TYPE_POPUP = "popup";
    private const string ACTION_TYPE_CLOSE = "close";

    private class FlowAction
    {
        public string m_ViewKey;
        public string m_Type;
    }

    private static FlowManager m_Instance;

    private readonly Dictionary<string, string> m_ViewClasses = new Dictionary<string, string>();
    private readonly Dictionary<string, FlowAction> m_Actions = new Dictionary<string, FlowAction>();
    private readonly List<View> m_Views = new List<View>();
    private string m_FromViewKey;
    private string m_PreviousActionKey;

    public static FlowManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                new GameObject("FlowManager").AddComponent<FlowManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// The top view: the open popup, or else the screen. Null before the first view opens.
    /// </summary>
    public View CurrentView
    {
        get { return m_Views.Count > 0 ? m_Views[m_Views.Count - 1] : null; }
    }

    /// <summary>
    /// The key of the view that was current before the last change.
    /// </summary>
    public string FromViewKey
    {
        get { return m_FromViewKey; }
    }

    public string PreviousActionKey
    {
        get { return m_PreviousActionKey; }
    }

    protected void Awake()
    {
        m_Instance = this;
        LoadFlowData();
    }

    /// <summary>
    /// Opens the action's view with the parameters, or closes the top popup. An unknown action is
    /// logged and ignored.
    /// </summary>
    public void TriggerAction(string actionKey, Dictionary<string, object> parameters = null)
    {
        FlowAction action;
        if (!m_Actions.TryGetValue(actionKey, out action))
        {
            Debug.LogError("FlowManager: unknown action " + actionKey + ".");
            return;
        }

        m_PreviousActionKey = actionKey;
        if (action.m_Type == ACTION_TYPE_CLOSE)
        {
            ClosePopup(actionKey);
        }
        else
        {
            OpenView(action.m_ViewKey, action.m_Type == ACTION_TYPE_POPUP, parameters);
        }
    }

    /// <summary>
    /// Opens a view above the current one (popup) or in place of every open view (screen).
    /// </summary>
    public void OpenView(string viewKey, bool isPopup, Dictionary<string, object> parameters = null)
    {
        string className;
        Type viewType = m_ViewClasses.TryGetValue(viewKey, out className) ? Type.GetType(className) : null;
        if (viewType == null)
        {
            Debug.LogError("FlowManager: no view class for " + viewKey + ".");
            return;
        }

        View current = CurrentView;
        m_FromViewKey = current != null ? current.Key : null;
        if (isPopup)
        {
            if (current != null)
            {
                current.SetFocus(false);
            }
            // The popup takes the input, even over a view that had turned touches off while it animated.
            TouchManager.Instance.IsHandlingTouches = true;
        }
        else
        {
            foreach (View view in m_Views)
            {
                view.Close();
            }
            m_Views.Clear();
        }

        parameters = parameters ?? new Dictionary<string, object>();
        View newView = CreateView(viewKey, viewType);
        newView.Initialize(viewKey, parameters);
        m_Views.Add(newView);
        Debug.Log("FlowManager: opened " + viewKey + ".");
        StartCoroutine(LoadView(newView, parameters));
    }

    /// <summary>
    /// The view below regains focus and reads FROM and ACTION from its parameters.
    /// </summary>
    private void ClosePopup(string actionKey)
    {
        if (m_Views.Count < 2)
        {
            Debug.LogWarning("FlowManager: no popup to close with " + actionKey + ".");
            return;
        }

        View popup = CurrentView;
        m_Views.Remove(popup);
        m_FromViewKey = popup.Key;
        popup.Close();

        View view = CurrentView;
        view.SetParameter(View.PARAMETER_FROM, popup.Key);
        view.SetParameter(View.PARAMETER_ACTION, actionKey);
        view.SetFocus(true);
    }

    private View CreateView(string viewKey, Type viewType)
    {
        GameObject prefab = Resources.Load(VIEW_PREFAB_PATH + viewKey) as GameObject;
        GameObject viewObject = prefab != null ? Instantiate(prefab) : new GameObject(viewKey);
        View view = viewObject.GetComponent(viewType) as View;
        return view != null ? view : viewObject.AddComponent(viewType) as View;
    }

    /// <summary>
    /// Waits one frame so the view's Start runs before it loads.
    /// </summary>
    private IEnumerator LoadView(View view, Dictionary<string, object> parameters)
    {
        yield return null;
        if (view != null)
        {
            view.OnViewLoaded(parameters);
            view.SetFocus(true);
        }
    }

    private void LoadFlowData()
    {
        TextAsset asset = Resources.Load<TextAsset>(FLOW_DATA_PATH);
        XElement root = XDocument.Parse(asset.text).Root;
        foreach (XElement element in root.Elements("View"))
        {
            m_ViewClasses.Add((string)element.Attribute("key"), (string)element.Attribute("class"));
        }
        foreach (XElement element in root.Elements("Action"))
        {
            FlowAction action = new FlowAction();
            action.m_ViewKey = (string)element.Attribute("view");
            action.m_Type = (string)element.Attribute("type");
            m_Actions.Add((string)element.Attribute("key"), action);
        }
    }
}
