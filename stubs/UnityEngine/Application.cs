// Stand-in for the Unity engine: Application (data folders of the run, log message event).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>Env var UNITY_DATA_PATH, else "animalgame-data" in the temp folder; created on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "animalgame-data");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers != null)
            {
                handlers(condition, stackTrace, type);
            }
        }

        internal static void ClearLogHooks()
        {
            logMessageReceived = null;
        }
    }
}
