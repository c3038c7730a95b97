// Stand-in for the Unity engine's physics: bodies move by their velocity; spheres and boxes meet and send messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
        Vector3 force, torque, angularVelocity;
        public Vector3 velocity { get; set; }

        /// <summary>Applied at the next physics step, at mass 1.</summary>
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            force += mode == ForceMode.Force ? f * Engine.step : f;
        }

        public void AddTorque(float x, float y, float z) { torque += new Vector3(x, y, z) * Engine.step; }

        /// <summary>Pushes away from the centre, fading to 0 at the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            // upwardsModifier is ignored here, while Unity uses it to lower the apparent explosion
            // point so that the push gains lift.
            Vector3 d = transform.position - explosionPosition;
            if (d.magnitude < explosionRadius) AddForce(d.normalized * explosionForce * (1f - d.magnitude / explosionRadius), mode);
        }

        /// <summary>
        /// No gravity, drag or mass enters this step, whereas a Unity Rigidbody falls under gravity
        /// by default.
        /// </summary>
        internal void move(float dt)
        {
            velocity += force;
            angularVelocity = freezeRotation ? Vector3.zero : angularVelocity + torque;
            force = torque = Vector3.zero;
            transform.position += velocity * dt;
            Vector3 turn = angularVelocity * (dt * 57.29578f);
            transform.rotation = Quaternion.Euler(turn.x, turn.y, turn.z) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class LayerMask
    {
        /// <summary>The project's layer names; the host adds its own after Unity's built-in ones.</summary>
        public static List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName) { return names.IndexOf(layerName); }
    }

    public static class Physics
    {
        static bool[,] ignored = new bool[32, 32];
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
        }

        internal static void reset() { touching.Clear(); }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> hits = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && overlap(c, position, radius, out _)) hits.Add(c);
            }
            return hits.ToArray();
        }

        internal static void simulate(float dt)
        {
            foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>()) r.move(dt);
            Collider[] all = Array.FindAll(Object.FindObjectsOfType<Collider>(), c => c.enabled);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a is BoxCollider) (a, b) = (b, a);
                    if (a.gameObject == b.gameObject || ignored[a.gameObject.layer, b.gameObject.layer]) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null) continue;
                    // Only pairs holding a sphere are tested, so two boxes never meet here, unlike
                    // in Unity.
                    if (!(a is SphereCollider s) || !overlap(b, center(s), radius(s), out Vector3 normal)) continue;
                    now.Add((a, b));
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (touching.Contains((a, b)))
                    {
                        if (trigger) contact(a, b, "OnTriggerStay");
                        continue;
                    }
                    if (trigger)
                    {
                        contact(a, b, "OnTriggerEnter");
                        continue;
                    }
                    // A body meeting a collider without one bounces off it.
                    if (rb == null && Vector3.Dot(ra.velocity, normal) < 0f) ra.velocity -= 2f * Vector3.Dot(ra.velocity, normal) * normal;
                    if (ra == null && Vector3.Dot(rb.velocity, normal) > 0f) rb.velocity -= 2f * Vector3.Dot(rb.velocity, normal) * normal;
                    // When both sides have a body, neither velocity changes here, whereas Unity
                    // pushes the two apart.
                    Engine.send(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                    Engine.send(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                }
            }
            // Pairs that stop touching get no OnTriggerExit or OnCollisionExit, and solid pairs
            // that stay in contact get no OnCollisionStay; Unity sends all of these.
            touching = now;
        }

        static void contact(Collider a, Collider b, string message)
        {
            Engine.send(a.gameObject, message, b);
            Engine.send(b.gameObject, message, a);
        }

        static Vector3 center(SphereCollider s) { return s.transform.position; }

        static float radius(SphereCollider s)
        {
            Vector3 l = s.transform.lossyScale;
            return s.radius * Math.Max(Math.Abs(l.x), Math.Max(Math.Abs(l.y), Math.Abs(l.z)));
        }

        /// <summary>Whether a collider meets a sphere; normal points from the collider to the sphere.</summary>
        static bool overlap(Collider c, Vector3 p, float r, out Vector3 normal)
        {
            if (c is SphereCollider s)
            {
                normal = (p - center(s)).normalized;
                return Vector3.Distance(p, center(s)) < r + radius(s);
            }
            BoxCollider b = (BoxCollider)c;
            Transform t = b.transform;
            Vector3 half = Vector3.Scale(t.lossyScale, b.size) * 0.5f, bc = t.TransformPoint(b.center);
            Vector3 l = Quaternion.Inverse(t.rotation) * (p - bc);
            Vector3 closest = bc + t.rotation * new Vector3(Math.Clamp(l.x, -half.x, half.x), Math.Clamp(l.y, -half.y, half.y), Math.Clamp(l.z, -half.z, half.z));
            normal = (p - closest).magnitude > 1e-5f ? (p - closest).normalized : (p - bc).normalized;
            return Vector3.Distance(p, closest) < r;
        }
    }
}
