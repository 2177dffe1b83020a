// Stand-in for the Unity engine: the frame loop a test or host drives (EngineLoop, stand-in only) and Time.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Drives frames. Per frame: Time advances; Start (once, for behaviours running at the frame's start), Update;
    /// coroutines; LateUpdate; OnGUI; WaitForEndOfFrame coroutines; deferred Destroy.
    /// </summary>
    public static class EngineLoop
    {
        internal static bool s_InFrame;
        internal static bool s_InEndOfFrame;

        public static float FixedStep { get; set; } = 1f / 60f;

        public static int FrameCount { get; private set; }

        public static void Step()
        {
            Step(FixedStep);
        }

        public static void Step(float dt)
        {
            FrameCount++;
            Time.deltaTime = dt;
            Time.s_Time += dt;
            Input.BeginFrame();
            s_InFrame = true;
            foreach (Component component in Component.s_Live.ToArray())
            {
                if (!component.m_Started && component.IsRunning)
                {
                    component.m_Started = true;
                    component.SendMessageByName("Start");
                }
            }
            SendToStarted("Update");
            Coroutine.ResumeDue(false);
            SendToStarted("LateUpdate");
            GUI.BeginFrame();
            SendToStarted("OnGUI");
            s_InEndOfFrame = true;
            Coroutine.ResumeDue(true);
            s_InEndOfFrame = false;
            Object.FlushPendingDestroys();
            s_InFrame = false;
        }

        private static void SendToStarted(string message)
        {
            foreach (Component component in Component.s_Live.ToArray())
            {
                if (component.m_Started && component.IsRunning)
                {
                    component.SendMessageByName(message);
                }
            }
        }

        /// <summary>Steps by FixedStep until that much time has passed.</summary>
        public static void Run(float seconds)
        {
            int steps = (int)Math.Ceiling(seconds / FixedStep - 1e-4);
            for (int i = 0; i < steps; i++)
            {
                Step();
            }
        }

        /// <summary>
        /// Between tests: destroys every live object now (OnDisable/OnDestroy run), then clears coroutines, Input,
        /// time, Resources registrations, log hooks, GUI state, screen size and device type.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.s_Live.ToArray())
            {
                if (go.transform.m_Parent is null)
                {
                    Object.DestroyImmediate(go);
                }
            }
            // Objects made by OnDestroy handlers while tearing down are dropped without messages.
            foreach (GameObject go in GameObject.s_Live.ToArray())
            {
                GameObject.MarkDestroyed(go);
            }
            Object.ClearPendingDestroys();
            Coroutine.Clear();
            Input.Clear();
            FrameCount = 0;
            Time.deltaTime = 0f;
            Time.s_Time = 0.0;
            Resources.Clear();
            Application.ClearLogHooks();
            GUI.Clear();
            Screen.SetResolution(Screen.DefaultWidth, Screen.DefaultHeight, true);
            SystemInfo.deviceType = SystemInfo.DefaultDeviceType;
        }
    }

    public static class Time
    {
        internal static double s_Time;

        public static float deltaTime { get; internal set; }

        /// <summary>Seconds since the start (or the last EngineLoop.Reset), at the beginning of this frame.</summary>
        public static float time
        {
            get { return (float)s_Time; }
        }
    }
}
