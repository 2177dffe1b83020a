// Stand-in for the Unity engine: Debug logging to stdout, forwarded to Application.logMessageReceived.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Debug
    {
        /// <summary>
        /// The context argument is ignored in this stub, as it is in LogWarning and LogError below;
        /// Unity uses it to link the console entry to that object.
        /// </summary>
        public static void Log(object message, Object context = null)
        {
            Write(LogType.Log, "Log", message);
        }

        public static void LogWarning(object message, Object context = null)
        {
            Write(LogType.Warning, "Warning", message);
        }

        public static void LogError(object message, Object context = null)
        {
            Write(LogType.Error, "Error", message);
        }

        public static void LogException(Exception exception, Object context = null)
        {
            string message = exception.GetType().Name + ": " + exception.Message;
            Console.WriteLine("[Exception] " + exception);
            Application.RaiseLogMessage(message, exception.StackTrace ?? string.Empty, LogType.Exception);
        }

        private static void Write(LogType type, string label, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine("[" + label + "] " + text);
            Application.RaiseLogMessage(text, new StackTrace(2, false).ToString(), type);
        }
    }
}
