// Plain stand-in for the Unity engine, written from this project's callers: colliders as
// axis-aligned boxes, rays and casts against them, bodies moved by their velocity, and trigger
// messages. No gravity and no collisions between bodies. It is not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Each query builds a fresh list of live colliders through Colliders, tests each one with the
    /// slab test in Enter against its box grown by a pad, and keeps the nearest entry. Step adds
    /// each body's force to its velocity and moves the body, then compares trigger overlaps with
    /// the body's touching set to send enter and exit messages.
    /// </summary>
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Vector3 center;
        internal abstract Vector3 HalfSize { get; }
        internal Vector3 Min => transform.position + center - HalfSize;
        internal Vector3 Max => transform.position + center + HalfSize;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize => size / 2;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        internal override Vector3 HalfSize => new Vector3(radius, Math.Max(height / 2, radius), radius);
    }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
        public float mass = 1;
        public bool freezeRotation;
        internal readonly HashSet<Collider> touching = new HashSet<Collider>();
        internal Vector3 force;

        /// <summary>Adds to the force that the next physics step turns into velocity.</summary>
        public void AddForce(Vector3 force) { this.force += force; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        private static IEnumerable<Collider> Colliders(int layerMask, bool triggers) => Engine.objects
            .Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
            .SelectMany(g => g.components).OfType<Collider>()
            .Where(c => c.enabled && !c.destroyed && (triggers || !c.isTrigger)).ToList();

        /// <summary>Where a ray first enters the box grown by pad, as a distance along it; none from inside.</summary>
        private static float? Enter(Collider c, Vector3 o, Vector3 d, float pad, float max)
        {
            Vector3 p = new Vector3(pad, pad, pad);
            float[] lo = { c.Min.x - p.x, c.Min.y - p.y, c.Min.z - p.z }, hi = { c.Max.x + p.x, c.Max.y + p.y, c.Max.z + p.z };
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z };
            float near = 0, far = max;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                inside &= os[i] > lo[i] && os[i] < hi[i];
                if (Math.Abs(ds[i]) < 1e-7f)
                {
                    if (os[i] < lo[i] || os[i] > hi[i]) { return null; }
                    continue;
                }
                float t1 = (lo[i] - os[i]) / ds[i], t2 = (hi[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return inside || near > far ? null : near;
        }

        private static bool Cast(Vector3 origin, Vector3 direction, float pad, out RaycastHit hitInfo, float maxDistance, int layerMask, bool triggers)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = float.MaxValue;
            foreach (Collider c in Colliders(layerMask, triggers))
            {
                float? t = Enter(c, origin, d, pad, maxDistance);
                if (t.HasValue && t.Value < best)
                {
                    best = t.Value;
                    // point is the centre of the cast sphere where it first meets the grown box.
                    // Unity's SphereCast instead reports the contact point on the collider's
                    // surface. For Raycast the pad is 0, so the two agree.
                    hitInfo = new RaycastHit { collider = c, point = origin + d * t.Value, distance = t.Value };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Cast(origin, direction, 0, out hitInfo, maxDistance, layerMask, queryTriggerInteraction != QueryTriggerInteraction.Ignore);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, radius, out hitInfo, maxDistance, layerMask, true);
        }

        public static Collider[] OverlapCapsule(Vector3 point0, Vector3 point1, float radius, int layerMask)
        {
            Vector3 along = point1 - point0;
            return Colliders(layerMask, true).Where(c =>
                Inside(point0, c, radius) || Enter(c, point0, along.normalized, radius, along.magnitude).HasValue).ToArray();
        }

        private static bool Inside(Vector3 p, Collider c, float pad) =>
            p.x >= c.Min.x - pad && p.x <= c.Max.x + pad && p.y >= c.Min.y - pad && p.y <= c.Max.y + pad && p.z >= c.Min.z - pad && p.z <= c.Max.z + pad;

        private static bool Overlap(Collider a, Collider b) =>
            a.Min.x <= b.Max.x && a.Max.x >= b.Min.x && a.Min.y <= b.Max.y && a.Max.y >= b.Min.y && a.Min.z <= b.Max.z && a.Max.z >= b.Min.z;

        /// <summary>Turns each body's force into velocity and moves it by that, then sends the trigger messages that begin and end.</summary>
        internal static void Step(float dt)
        {
            List<Collider> triggers = Colliders(~0, true).Where(c => c.isTrigger).ToList();
            foreach (Rigidbody body in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToList())
            {
                body.linearVelocity += body.force / body.mass * dt;
                body.force = Vector3.zero;
                body.transform.position += body.linearVelocity * dt;
                foreach (Collider own in body.gameObject.components.OfType<Collider>().Where(c => c.enabled && !c.isTrigger))
                {
                    foreach (Collider trigger in triggers.Where(t => t.gameObject != body.gameObject))
                    {
                        bool now = Overlap(own, trigger);
                        // A message is sent only when the overlap changes. Unity also sends
                        // OnTriggerStay on every step while the two still overlap, and that never
                        // happens here.
                        if (now == body.touching.Contains(trigger)) { continue; }
                        string message = now ? "OnTriggerEnter" : "OnTriggerExit";
                        if (now) { body.touching.Add(trigger); } else { body.touching.Remove(trigger); }
                        foreach (Component c in trigger.gameObject.components.ToList()) { Engine.Call(c, message, own); }
                        foreach (Component c in body.gameObject.components.ToList()) { Engine.Call(c, message, trigger); }
                    }
                }
            }
        }
    }
}
