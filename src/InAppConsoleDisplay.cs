// summary: This is an in-app console display meant to be able to display
//          logged errors every so often.

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On-screen log viewer: collects every Unity log message while enabled and draws them in a
/// toggleable IMGUI window.
/// </summary>
public class InAppConsoleDisplay : MonoBehaviour
{
    
    /// <summary>
    /// Distinct window IDs keep this window from clashing with other GUILayout windows.
    /// </summary>
    private const int CONSOLE_WINDOW_ID = 9999;             // windowID vars allows for custom GUILayouts
    private const int CONSOLE_BUTTON_WINDOW_ID = 9998;      //      without breaking the click
    
    public int m_Margin;                                    // used for distance from Console
    
    public int m_ButtonHeight = 40;                         // console button default height and width
    public int m_ButtonWidth = 100;
    
    public Color m_BackgroundColor = new Color(0f, 0f, 0f, 0.75f); // background color of console

    
    private static readonly Dictionary<LogType, Color> LOG_TYPE_COLORS = new Dictionary<LogType, Color>() // map for log color types
    {
        { LogType.Assert, Color.white },            // asserts show as white
        { LogType.Error, Color.red },               // anything that throws an error will be red
        { LogType.Exception, Color.red },           // anything that throws an exception will be red
        { LogType.Log, Color.white },               // we want anything that gets logged to show as white
        { LogType.Warning, Color.yellow }           // warnings are yellow
    };
    
    private List<Log> m_Logs = new List<Log>();             // this is the list for our log which stores the log file
    
    private GUIContent m_ClearLabel = new GUIContent("Clear", "Clear the contents of the console."); // contains label and tooltip content for Clear 
    private GUIContent m_CollapseLabel = new GUIContent("Collapse", "Hide repeated messages.");     // contains label and tooltip for collapse
    
    private Vector2 m_ScrollPosition;                       // vector for scrolling

    private bool m_Show;                                    // boolean for toggling console
    private bool m_Collapse;                                // boolean for toggling collapse feature

    private Rect m_ConsoleRect;                             // GUI rect shapes for console and its button
    private Rect m_ConsoleButtonRect;

    private GUIStyle consoleStyle = new GUIStyle();         // console styling sets background to semi transparent color
    
    
    public void Start()
    {
        consoleStyle.normal.background = MakeTex(2, 2, m_BackgroundColor); // set console background
        
        // Sizes are fixed at Start, so a later resolution or orientation change does not resize
        // the console.
        m_ConsoleRect = new Rect(0f, 0f, Screen.width - m_Margin * 2, Screen.height / 2); // set console rect shape
        m_ConsoleButtonRect = new Rect(0f, Screen.height - m_ButtonHeight, m_ButtonWidth, m_ButtonHeight); // set console button rect shape
    }

    public void OnDestroy()
    {
        Destroy(consoleStyle.normal.background);            // the texture made in Start is not freed with the object
    }

    public void OnEnable()
    {
        Application.logMessageReceived += HandleLog;        // Adds console to log messages
    }

    public void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;        // removes console from log messages (if app is disabled but not deconstructed)
        
    }

    public void OnGUI() // handles the actual clicks of our console display
    {
        // Sets the font size on the shared skin, which also affects every other IMGUI button drawn
        // with it.
        GUI.skin.button.fontSize = Screen.width / 60;       // adaptive button size for console
        
        if (GUI.Button(m_ConsoleButtonRect, "Console"))     // if console button are clicked
        { 
            m_Show = !m_Show;                               // shows if it is not being shown
        }

        if (!m_Show)                                        // if not showing return
        {
            return;
        }

        // GUILayout.Window returns the rect after any drag, so storing it keeps the window where
        // the user moved it.
        m_ConsoleRect = GUILayout.Window(CONSOLE_WINDOW_ID, m_ConsoleRect, ConsoleWindow, "Console", consoleStyle); // actual window displaying the console
    }
    
    private void ConsoleWindow(int windowID)    // windowID imported to allow for customization of the GUILayout
    {
        m_ScrollPosition = GUILayout.BeginScrollView(m_ScrollPosition); // creates a scroll view for the console so you can scroll through it
        
        for (int i = 0; i < m_Logs.Count; i++) // for loop goes through each log and adds it
        {
            var log = m_Logs[i];

            if (m_Collapse)
            {
                // Only consecutive repeats are hidden; the same message separated by another one
                // still shows again.
                var isSameMessage = (i > 0 && log.m_Message == m_Logs[i - 1].m_Message);   // true if the last message is the same
                if (isSameMessage)
                {
                    continue;   // ignore duplicate messages
                }
                
            }

            // Indexing throws for a LogType missing from LOG_TYPE_COLORS; all five Unity log types
            // are mapped.
            GUI.contentColor = LOG_TYPE_COLORS[log.m_Type]; // adds the color dependant on what type of message it is
            GUILayout.Label(log.m_Message);
        }
        
        GUILayout.EndScrollView();  // end scroll view to allow for more complex GUILayouts outside of it

        GUI.contentColor = Color.white; // set color back to white before taking account of the buttons so it does not look off
    
        GUILayout.BeginHorizontal(); // console buttons
        
        if (GUILayout.Button(m_ClearLabel))     // clear button clear console
        {       
            m_Logs.Clear();
        }

        m_Collapse = GUILayout.Toggle(m_Collapse, m_CollapseLabel, GUILayout.ExpandWidth(false)); // collapse toggles hiding of repeated consecutive messages

        GUILayout.EndHorizontal();
    }

    private void HandleLog(string message, string stackTrace, LogType type) // handles the logs and turns the log into objects that saves the type of log it is
    {
        // The list grows without limit until Clear is pressed; stack traces are kept but never
        // drawn.
        m_Logs.Add(new Log(){m_Message = message, m_StackTrace = stackTrace, m_Type = type});
    }

    /// <summary>
    /// Builds a solid texture so GUIStyle can draw a translucent background; 2x2 at 0.75 alpha
    /// gives the dimmed panel.
    /// </summary>
    private Texture2D MakeTex(int width, int height, Color col) // Makes the console texture 
    {
        Color[] pix = new Color[width * height];
        
        for (int i = 0; i < pix.Length; i++)
        {
            pix[i] = col;
        }
        Texture2D result = new Texture2D(width, height);
        result.SetPixels(pix);
        result.Apply();

        return result;
    }
    
    private struct Log                      // log struct
    {
        public string m_Message;            //passed message
        public string m_StackTrace;         //stack trace of log
        public LogType m_Type;              //type
    }
}
