// Plain stand-in of the Unity engine's physics (UnityEngine): axis-aligned box colliders, bodies
// that move by their velocity, slowed by friction on the ground (no gravity or collision response),
// trigger and collision messages to both objects of each overlapping pair that has a rigidbody, and
// ray and line casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class PhysicMaterial : Object { }

    public enum RigidbodyConstraints { None = 0 }

    public struct Bounds
    {
        public Vector3 min, max;
        public bool Intersects(Bounds o) => min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        /// <summary>The world box around the scaled, turned box.</summary>
        public override Bounds bounds
        {
            get
            {
                var b = new Bounds { min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue };
                for (int i = 0; i < 8; i++)
                {
                    var corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    var p = transform.TransformPoint(corner);
                    b.min = new Vector3(Math.Min(b.min.x, p.x), Math.Min(b.min.y, p.y), Math.Min(b.min.z, p.z));
                    b.max = new Vector3(Math.Max(b.max.x, p.x), Math.Max(b.max.y, p.y), Math.Max(b.max.z, p.z));
                }
                return b;
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public bool isKinematic, freezeRotation;
        public RigidbodyConstraints constraints;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Vehicle", "Ground" };
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string name) => Array.IndexOf(names, name) is int i && i >= 0 && name != "" ? i : -1;
        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        const float Friction = 6;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() => touching.Clear();

        static List<Collider> Live() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();

        internal static void Simulate(float dt)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody>())
                if (!body.isKinematic)
                {
                    body.transform.position += body.velocity * dt;
                    // On the ground, friction slows the body to rest.
                    if (body.velocity != Vector3.zero && Raycast(body.transform.position + Vector3.up * 0.1f, Vector3.down, 1f))
                        body.velocity = Vector3.MoveTowards(body.velocity, Vector3.zero, Friction * dt);
                }
            var colliders = Live();
            var now = new HashSet<(Collider, Collider)>();
            var boxes = colliders.ToDictionary(c => c, c => c.bounds);
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // Kinematic bodies count like any others here, so two kinematic bodies still
                    // exchange collision messages, which Unity does not send.
                    if (ra == null && rb == null || ra != null && ra == rb) continue;
                    if (boxes[a].Intersects(boxes[b])) now.Add((a, b));
                }
            foreach (var pair in now)
            {
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                string phase = touching.Contains(pair) ? "Stay" : "Enter";
                Tell(pair, trigger, phase);
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
                if (pair.Item1 != null && pair.Item2 != null) Tell(pair, pair.Item1.isTrigger || pair.Item2.isTrigger, "Exit");
            touching = now;
        }

        static void Tell((Collider a, Collider b) pair, bool trigger, string phase)
        {
            Send(pair.a, pair.b, trigger, phase);
            if (pair.a != null && pair.b != null) Send(pair.b, pair.a, trigger, phase);
        }

        static void Send(Collider self, Collider other, bool trigger, string phase)
        {
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            object arg = trigger ? other : new Collision { collider = other };
            self.gameObject.SendMessage(message, arg);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage(message, arg);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (var c in Live())
            {
                // Triggers are always skipped, unlike Unity, whose raycasts hit trigger colliders
                // by default unless queriesHitTriggers is turned off.
                if (c.isTrigger || (layerMask & 1 << c.gameObject.layer) == 0) continue;
                // The ray is tested against the collider's world axis-aligned box, so a turned box
                // is hit over a larger region than in Unity, which tests its true shape.
                if (Hit(c.bounds, origin, d, out float t) && t <= best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c, point = origin + d * t };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) =>
            Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);

        static bool Hit(Bounds b, Vector3 o, Vector3 d, out float t)
        {
            float tmin = 0, tmax = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
            t = 0;
            // As in Unity, a collider that holds the ray's start is not hit.
            if (o.x > b.min.x && o.x < b.max.x && o.y > b.min.y && o.y < b.max.y && o.z > b.min.z && o.z < b.max.z) return false;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return false;
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }
    }
}
