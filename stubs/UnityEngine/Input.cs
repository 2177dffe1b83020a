// Stand-in for the Unity engine: Input fed by the host (touches, mouse), Touch, Screen and SystemInfo.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3,
        Canceled = 4,
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Reads what the host fed with SetTouches/SetMouse; the mouse edges are computed per frame.</summary>
    public static class Input
    {
        private static Touch[] s_Touches = new Touch[0];
        private static bool s_MousePressed;
        private static bool s_MouseWasPressed;
        private static bool s_MouseDown;
        private static bool s_MouseUp;

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount
        {
            get { return s_Touches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])s_Touches.Clone(); }
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_MousePressed;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_MouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_MouseUp;
        }

        /// <summary>Stand-in: the touches seen from now on (until set again).</summary>
        public static void SetTouches(params Touch[] touches)
        {
            s_Touches = touches ?? new Touch[0];
        }

        /// <summary>Stand-in: the mouse position and left button state from the next frame on.</summary>
        public static void SetMouse(Vector3 position, bool pressed)
        {
            mousePosition = position;
            s_MousePressed = pressed;
        }

        internal static void BeginFrame()
        {
            s_MouseDown = s_MousePressed && !s_MouseWasPressed;
            s_MouseUp = !s_MousePressed && s_MouseWasPressed;
            s_MouseWasPressed = s_MousePressed;
        }

        internal static void Clear()
        {
            s_Touches = new Touch[0];
            mousePosition = Vector3.zero;
            s_MousePressed = false;
            s_MouseWasPressed = false;
            s_MouseDown = false;
            s_MouseUp = false;
        }
    }

    public static class Screen
    {
        internal const int DefaultWidth = 1024;
        internal const int DefaultHeight = 768;

        public static int width { get; private set; } = DefaultWidth;

        public static int height { get; private set; } = DefaultHeight;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum DeviceType
    {
        Handheld = 1,
        Console = 2,
        Desktop = 3,
    }

    public static class SystemInfo
    {
        /// <summary>The game runs as on a handheld device unless the host says otherwise.</summary>
        internal const DeviceType DefaultDeviceType = DeviceType.Handheld;

        public static DeviceType deviceType { get; set; } = DefaultDeviceType;
    }
}
