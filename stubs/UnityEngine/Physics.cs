// Stand-in for UnityEngine physics: Rigidbody integration, colliders, collisions and raycasts against spheres and boxes.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float drag { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            float dt = Time.fixedDeltaTime;
            // There is no mass here, so Force and Impulse act as on a body of mass 1 and equal
            // Acceleration and VelocityChange. Unity divides them by the body's mass.
            switch (mode)
            {
                case ForceMode.Force: velocity += force * dt; break;
                case ForceMode.Acceleration: velocity += force * dt; break;
                case ForceMode.Impulse: velocity += force; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }
        public void MovePosition(Vector3 p) { transform.position = p; }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            velocity *= Math.Max(0f, 1f - drag * dt);
            transform.position += velocity * dt;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        internal virtual float Hit(Ray ray) { return -1; }
    }
    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        internal override float Hit(Ray ray)
        {
            Vector3 c = transform.TransformPoint(center);
            float r = radius * Math.Max(transform.localScale.x, Math.Max(transform.localScale.y, transform.localScale.z));
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, disc = b * b - q;
            if (disc < 0) return -1;
            float t = -b - (float)Math.Sqrt(disc);
            return t >= 0 ? t : (q <= 0 ? 0 : -1);
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
        internal override float Hit(Ray ray)
        {
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 o = inv * (ray.origin - transform.TransformPoint(center)), d = inv * ray.direction;
            Vector3 h = Vector3.Scale(size, transform.localScale) / 2;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, hh = { h.x, h.y, h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-8f) { if (Math.Abs(oo[i]) > hh[i]) return -1; continue; }
                float t1 = (-hh[i] - oo[i]) / dd[i], t2 = (hh[i] - oo[i]) / dd[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmax < Math.Max(tmin, 0)) return -1;
            return Math.Max(tmin, 0);
        }
    }
    /// <summary>
    /// Keeps the base Hit, which returns -1, so raycasts never hit a mesh collider in this stub,
    /// unlike Unity.
    /// </summary>
    public class MeshCollider : Collider { }

    public class Collision
    {
        public Collision(GameObject other, Vector3 relativeVelocity, params ContactPoint[] contacts) { gameObject = other; this.relativeVelocity = relativeVelocity; this.contacts = contacts; }
        public ContactPoint[] contacts { get; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public Collider collider => gameObject.GetComponent<Collider>();
        public Vector3 relativeVelocity { get; }
    }

    public struct ContactPoint
    {
        public ContactPoint(Vector3 normal) { this.normal = normal; }
        public Vector3 normal { get; }
    }
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
        public float distance { get; internal set; }
    }
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            float best = float.MaxValue;
            foreach (var c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                // A collider that contains the ray's origin gives a hit at distance 0 here, while
                // Unity's Raycast does not detect colliders the ray starts inside.
                float t = c.Hit(ray);
                if (t >= 0 && t <= maxDistance && t < best) { best = t; hit = new RaycastHit { collider = c, distance = t }; }
            }
            return hit.collider != null;
        }
    }
}
