// Stand-in for the Unity engine: collider shapes (box, sphere for the mesh collider, 2D box) and their ray tests.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;

        internal override bool IsEnabled
        {
            get { return enabled; }
        }

        public abstract Bounds bounds { get; }

        /// <summary>Hits only a surface in front of the ray origin; a ray starting inside the shape misses.</summary>
        public abstract bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance);

        /// <summary>The enabled colliders on active objects.</summary>
        internal static IEnumerable<Collider> Live()
        {
            return Component.s_Live.OfType<Collider>().Where(c => c.IsRunning);
        }

        protected bool Hit(Ray ray, float distance, Vector2 textureCoord, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            hitInfo.point = ray.GetPoint(distance);
            hitInfo.distance = distance;
            hitInfo.collider = this;
            hitInfo.textureCoord = textureCoord;
            return true;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        public override Bounds bounds
        {
            get { return TransformMath.WorldBounds(transform, center, size); }
        }

        /// <summary>Slab test in the transform's rotated frame, where the box is axis aligned.</summary>
        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 scale = transform.lossyScale;
            Vector3 origin = TransformMath.LocalPoint(transform, ray.origin) - Vector3.Scale(center, scale);
            Vector3 direction = TransformMath.LocalDirection(transform, ray.direction);
            Vector3 half = Vector3.Scale(size, scale) * 0.5f;
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float h = Math.Abs(half[i]);
                if (direction[i] == 0f)
                {
                    if (origin[i] < -h || origin[i] > h)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-h - origin[i]) / direction[i];
                float t2 = (h - origin[i]) / direction[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            if (enter > exit || enter < 0f || enter > maxDistance)
            {
                return false;
            }
            return Hit(ray, enter, Vector2.zero, out hitInfo);
        }
    }

    /// <summary>
    /// Stand-in for a mesh: a UV sphere of diameter 1 (Unity's built-in sphere) scaled by the transform.
    /// </summary>
    public sealed class MeshCollider : Collider
    {
        public override Bounds bounds
        {
            get { return TransformMath.WorldBounds(transform, Vector3.zero, new Vector3(1f, 1f, 1f)); }
        }

        /// <summary>
        /// textureCoord is the UV of a standard UV sphere: u is the longitude measured from local +X towards +Z
        /// (0..1 once around), v the latitude from the bottom pole (0) to the top pole (1).
        /// </summary>
        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 scale = transform.lossyScale;
            // In the sphere's unscaled local space the ray keeps its parameter, so t is the world distance.
            Vector3 o = TransformMath.Div(TransformMath.LocalPoint(transform, ray.origin), scale);
            Vector3 d = TransformMath.Div(TransformMath.LocalDirection(transform, ray.direction), scale);
            float a = Vector3.Dot(d, d);
            float b = 2f * Vector3.Dot(o, d);
            float c = Vector3.Dot(o, o) - 0.25f;
            float t = (-b - (float)Math.Sqrt(b * b - 4f * a * c)) / (2f * a);
            if (!(t >= 0f) || t > maxDistance)
            {
                return false;
            }
            Vector3 n = (o + d * t) * 2f;
            float u = (float)(Math.Atan2(n.z, n.x) / (2.0 * Math.PI));
            float v = 0.5f + (float)(Math.Asin(Math.Clamp(n.y, -1f, 1f)) / Math.PI);
            return Hit(ray, t, new Vector2(u < 0f ? u + 1f : u, v), out hitInfo);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        /// <summary>Whether the point (x, y; z ignored) lies in the shape. False when disabled or inactive.</summary>
        public abstract bool OverlapPoint(Vector2 point);
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        public Vector2 offset { get; } = Vector2.zero;

        public override bool OverlapPoint(Vector2 point)
        {
            if (!IsRunning)
            {
                return false;
            }
            Vector3 world = new Vector3(point.x, point.y, transform.position.z);
            Vector3 local = TransformMath.Div(TransformMath.LocalPoint(transform, world), transform.lossyScale);
            return Math.Abs(local.x - offset.x) <= Math.Abs(size.x) * 0.5f && Math.Abs(local.y - offset.y) <= Math.Abs(size.y) * 0.5f;
        }
    }
}
