// Stand-in for Unity's physics: plain colliders as bounding spheres, OnCollisionEnter when spheres start to overlap; no forces or gravity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component { }

    public class Collider : Component
    {
        public bool enabled = true;
        // The Rigidbody on this object or its nearest ancestor holding one.
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();

        internal float MaxScale()
        {
            Vector3 s = transform.lossyScale;
            return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }
        internal Vector3 AbsScaled(Vector3 v)
        {
            Vector3 s = transform.lossyScale;
            return new Vector3(Mathf.Abs(v.x * s.x), Mathf.Abs(v.y * s.y), Mathf.Abs(v.z * s.z));
        }
        // The collider's bounding sphere in world space.
        internal virtual void WorldSphere(out Vector3 center, out float radius) { center = transform.position; radius = 0.5f * MaxScale(); }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
        internal override void WorldSphere(out Vector3 c, out float r) { c = transform.TransformPoint(center); r = radius * MaxScale(); }
    }

    // Without sharedMesh it uses the mesh of the object's MeshFilter (Unity fills it in when the collider is added).
    public class MeshCollider : Collider
    {
        public bool convex;
        public Mesh sharedMesh;
        internal override void WorldSphere(out Vector3 c, out float r)
        {
            Mesh m = sharedMesh;
            if (m == null) { var f = GetComponent<MeshFilter>(); if (f != null) m = f.sharedMesh; }
            if (m != null && m.GetBounds(out var bc, out var ext)) { c = transform.TransformPoint(bc); r = AbsScaled(ext).magnitude; }
            else base.WorldSphere(out c, out r);
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    // What one side of a collision learns about the other side.
    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject != null ? gameObject.transform : null;
        public ContactPoint[] contacts { get; internal set; }
    }

    // Called by the frame loop: Step once per frame after the EngineUpdate pass, Reset from Runtime.Reset.
    internal static class PhysicsWorld
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { touching = new HashSet<(Collider, Collider)>(); }

        // The enabled colliders (FindObjectsOfType gives only those of active objects).
        internal static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (var c in Object.FindObjectsOfType<Collider>()) if (c.enabled) list.Add(c);
            return list;
        }

        // A pair whose spheres overlap now but did not at the previous Step sends OnCollisionEnter to both sides
        // (each side's Rigidbody object, else its collider's object), if at least one side has a Rigidbody.
        internal static void Step()
        {
            var cols = LiveColliders();
            int n = cols.Count;
            var centers = new Vector3[n]; var radii = new float[n]; var bodies = new Rigidbody[n]; var roots = new Transform[n];
            for (int i = 0; i < n; i++)
            {
                cols[i].WorldSphere(out centers[i], out radii[i]);
                bodies[i] = cols[i].attachedRigidbody;
                roots[i] = cols[i].transform.root;
            }
            var now = new HashSet<(Collider, Collider)>();
            var enters = new List<(int, int)>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    if (roots[i] == roots[j] || (bodies[i] == null && bodies[j] == null)) continue;
                    if (Vector3.Distance(centers[i], centers[j]) >= radii[i] + radii[j]) continue;
                    var key = (cols[i], cols[j]);
                    now.Add(key);
                    if (!touching.Contains(key) && !touching.Contains((cols[j], cols[i]))) enters.Add((i, j));
                }
            touching = now;
            foreach (var (i, j) in enters)
            {
                Vector3 dir = centers[j] - centers[i];
                dir = dir.sqrMagnitude > 0f ? dir.normalized : Vector3.up;
                Vector3 point = ((centers[i] + dir * radii[i]) + (centers[j] - dir * radii[j])) * 0.5f;
                GameObject a = bodies[i] != null ? bodies[i].gameObject : cols[i].gameObject;
                GameObject b = bodies[j] != null ? bodies[j].gameObject : cols[j].gameObject;
                var toA = new Collision { gameObject = b, contacts = new[] { new ContactPoint { point = point } } };
                var toB = new Collision { gameObject = a, contacts = new[] { new ContactPoint { point = point } } };
                a.SendMessage("OnCollisionEnter", toA);
                b.SendMessage("OnCollisionEnter", toB);
            }
        }

        // The first live collider outside `ignoreRoot` whose sphere the ray meets within maxDistance.
        internal static Collider Raycast(Vector3 origin, Vector3 direction, float maxDistance, Transform ignoreRoot)
        {
            if (direction.sqrMagnitude == 0f) return null;
            Vector3 d = direction.normalized;
            Collider best = null; float bestT = float.MaxValue;
            foreach (var c in LiveColliders())
            {
                if (ignoreRoot != null && c.transform.root == ignoreRoot) continue;
                c.WorldSphere(out var center, out var r);
                Vector3 oc = center - origin;
                float along = Vector3.Dot(oc, d);
                float dist2 = oc.sqrMagnitude - along * along;
                if (dist2 > r * r) continue;
                float half = Mathf.Sqrt(r * r - dist2);
                float t = along - half;
                if (t < 0f) { if (along + half < 0f) continue; t = 0f; }
                if (t <= maxDistance && t < bestT) { bestT = t; best = c; }
            }
            return best;
        }
    }
}
