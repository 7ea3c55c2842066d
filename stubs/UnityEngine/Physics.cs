// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Vector3 barycentricCoordinate { get; set; }
        public float distance { get; set; }
        public int triangleIndex { get; set; }
        public Vector2 textureCoord { get; set; }
        public Collider collider { get; set; }
    }

    // No physics scene headless: rays hit nothing.
    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        // The ray is tested against the collider's bounds (exact for a box).
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float distance;
            if (!enabled || !gameObject.activeInHierarchy) return false;
            MeshCollider meshCollider = this as MeshCollider;
            if (meshCollider != null && meshCollider.sharedMesh != null && meshCollider.sharedMesh.triangles.Length >= 3) return meshCollider.RaycastMesh(ray, out hitInfo, maxDistance);
            // Any collider other than a mesh collider with triangles is tested against its
            // axis-aligned bounds box. A capsule or a rotated box can therefore be hit here where
            // Unity, which tests the real shape, misses. A mesh collider without a mesh falls back
            // to a unit box, while in Unity it has no shape.
            if (!bounds.IntersectRay(ray, out distance) || distance > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = this };
            return true;
        }
    }
    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
    }
    public partial class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        public override Bounds bounds { get { Vector3 s = new Vector3(radius * 2f, radius * 2f, radius * 2f); s[direction] = Mathf.Max(height, radius * 2f); return new Bounds(transform.TransformPoint(center), Vector3.Scale(s, transform.lossyScale)); } }
    }
    public partial class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        // A mesh is hit on its nearest triangle (in world space); the hit carries the triangle, its barycentric
        // coordinate and the UV there, as the engine gives for a mesh collider.
        internal bool RaycastMesh(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Vector3[] v = sharedMesh.vertices; int[] t = sharedMesh.triangles; Vector2[] uv = sharedMesh.uv;
            bool found = false;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                Vector3 a = transform.TransformPoint(v[t[i]]), b = transform.TransformPoint(v[t[i + 1]]), c = transform.TransformPoint(v[t[i + 2]]);
                Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(ray.direction, e2);
                float det = Vector3.Dot(e1, p);
                if (Mathf.Abs(det) < 1e-9f) continue;
                Vector3 s = ray.origin - a, q = Vector3.Cross(s, e1);
                float bu = Vector3.Dot(s, p) / det, bv = Vector3.Dot(ray.direction, q) / det, d = Vector3.Dot(e2, q) / det;
                if (bu < 0f || bv < 0f || bu + bv > 1f || d < 0f || d > maxDistance || (found && d >= hitInfo.distance)) continue;
                Vector2 coord = uv.Length == v.Length ? uv[t[i]] * (1f - bu - bv) + uv[t[i + 1]] * bu + uv[t[i + 2]] * bv : Vector2.zero;
                hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, normal = Vector3.Cross(e1, e2).normalized, triangleIndex = i / 3,
                    barycentricCoordinate = new Vector3(1f - bu - bv, bu, bv), textureCoord = coord, collider = this };
                found = true;
            }
            return found;
        }
        public override Bounds bounds { get { Bounds b = sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one); return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, transform.lossyScale)); } }
    }

    public static partial class Physics
    {
        /// <summary>
        /// No scene is searched here, so this overload always returns false with an empty hit;
        /// Unity casts the ray against every active collider in the scene.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
    }
}
