// Stand-in for the Unity engine: Renderer (per-renderer material instance, bounds of a unit box scaled by the transform, empty while disabled).
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material m_Material;

        public bool enabled { get; set; } = true;

        /// <summary>
        /// The renderer's own instance: the shared material is copied on first access. A renderer without a
        /// material gets a default one, like Unity's Default-Material.
        /// </summary>
        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    Shader shader = Shader.Find("Standard") ?? Shader.Create("Standard", "_Color", "_MainTex");
                    m_Material = new Material(shader);
                    m_Material.name = "Default-Material (Instance)";
                    m_Material.m_Owner = this;
                }
                else if (m_Material.m_Owner != this)
                {
                    m_Material = new Material(m_Material);
                    m_Material.name += " (Instance)";
                    m_Material.m_Owner = this;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                if (value != null)
                {
                    value.m_Owner = this;
                }
            }
        }

        /// <summary>World AABB of a unit box (a quad or cube of size 1) placed by the transform; empty while disabled, as in the engine.</summary>
        public Bounds bounds
        {
            get { return enabled ? TransformMath.WorldBounds(transform, Vector3.zero, new Vector3(1f, 1f, 1f)) : new Bounds(Vector3.zero, Vector3.zero); }
        }
    }

    /// <summary>Transform math shared by the renderer and collider shapes (rotation and lossy scale, no shear).</summary>
    internal static class TransformMath
    {
        public static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
        }

        /// <summary>World AABB of a box given by its center and size in the transform's local space.</summary>
        public static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            Quaternion rotation = t.rotation;
            Vector3 scale = t.lossyScale;
            Vector3 half = Vector3.Scale(size, scale) * 0.5f;
            Vector3 ax = rotation * new Vector3(half.x, 0f, 0f);
            Vector3 ay = rotation * new Vector3(0f, half.y, 0f);
            Vector3 az = rotation * new Vector3(0f, 0f, half.z);
            Vector3 extents = new Vector3(
                Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(t.position + rotation * Vector3.Scale(center, scale), extents * 2f);
        }

        /// <summary>A world direction turned into the transform's rotated (unscaled) frame.</summary>
        public static Vector3 LocalDirection(Transform t, Vector3 direction)
        {
            return Quaternion.Inverse(t.rotation) * direction;
        }

        /// <summary>A world point turned into the transform's rotated (unscaled) frame, relative to its position.</summary>
        public static Vector3 LocalPoint(Transform t, Vector3 point)
        {
            return LocalDirection(t, point - t.position);
        }
    }
}
