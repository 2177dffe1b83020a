// Stand-in for the Unity engine: Camera projection math over the screen size; Render stands in for the renderer and draws nothing (it clears the target texture to the background colour, transparent black).
using System;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private float m_Aspect;
        private bool m_AspectSet;

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public RenderTexture targetTexture { get; set; }

        /// <summary>Width over height: the screen's unless set.</summary>
        public float aspect
        {
            get { return m_AspectSet ? m_Aspect : (float)Screen.width / Screen.height; }
            set
            {
                m_Aspect = value;
                m_AspectSet = true;
            }
        }

        /// <summary>The enabled cameras on active objects, in creation order.</summary>
        public static Camera[] allCameras
        {
            get
            {
                return Component.s_Live.OfType<Camera>().Where(c => c.IsRunning).ToArray();
            }
        }

        /// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera[] cameras = allCameras;
                Camera tagged = Array.Find(cameras, c => c.gameObject.tag == "MainCamera");
                return tagged != null ? tagged : (cameras.Length > 0 ? cameras[0] : null);
            }
        }

        /// <summary>Nothing is drawn: the target texture is cleared to the background colour.</summary>
        public void Render()
        {
            Array.Fill(targetTexture.m_Pixels, Color.clear);
        }

        /// <summary>The z of the position is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfSize(position.z);
            float x = (position.x / Screen.width * 2f - 1f) * half.x;
            float y = (position.y / Screen.height * 2f - 1f) * half.y;
            return transform.position + transform.rotation * new Vector3(x, y, position.z);
        }

        /// <summary>Pixels from the bottom left; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfSize(local.z);
            float x = (local.x / half.x + 1f) * 0.5f * Screen.width;
            float y = (local.y / half.y + 1f) * 0.5f * Screen.height;
            return new Vector3(x, y, local.z);
        }

        /// <summary>A ray from the near plane through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic ? transform.rotation * Vector3.forward : (origin - transform.position).normalized;
            return new Ray(origin, direction);
        }

        // Half width and half height of the view at the given distance in front of the camera.
        private Vector2 HalfSize(float distance)
        {
            float halfHeight = orthographic
                ? orthographicSize
                : distance * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
            return new Vector2(halfHeight * aspect, halfHeight);
        }
    }
}
