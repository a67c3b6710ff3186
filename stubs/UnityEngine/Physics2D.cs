// Stand-in for the engine's (Unity's) 2D physics: Rigidbody2D, Collider2D, BoxCollider2D,
// PolygonCollider2D and Physics2D. Plain: bodies move by their velocity (dynamic ones fall), with
// no collision response; boxes send trigger messages; casts and circle checks see solid boxes.
// Not the engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public float gravityScale = 1;
        public float mass = 1;
        Vector2 force;

        public Vector2 position
        {
            get => transform.position;
            // The transform moves at once here. In Unity the body's new position reaches the
            // transform only after the next physics step.
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>The force changes the velocity over the next physics step (force / mass × step).</summary>
        public void AddForce(Vector2 addedForce) => force += addedForce;

        /// <summary>Sweeps this body's boxes along direction; fills results with the solid boxes met within distance, nearest first.</summary>
        public int Cast(Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance)
        {
            Vector2 dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            // Only enabled box colliders on this object are swept. Unity's Cast sweeps every
            // collider attached to the body and also applies the filter's layer mask, which this
            // ContactFilter2D does not have.
            foreach (BoxCollider2D own in gameObject.components.OfType<BoxCollider2D>().Where(c => c.enabled))
            {
                own.Box(out Vector2 min, out Vector2 max);
                foreach (Collider2D other in Physics2D.Colliders().Where(c => c.gameObject != gameObject && (contactFilter.useTriggers || !c.isTrigger)))
                {
                    other.Box(out Vector2 otherMin, out Vector2 otherMax);
                    float enter = float.MinValue, exit = float.MaxValue;
                    Vector2 normal = Vector2.zero;
                    if (Slab(min.x, max.x, otherMin.x, otherMax.x, dir.x, ref enter, ref exit))
                    {
                        normal = new Vector2(-Mathf.Sign(dir.x), 0);
                    }
                    if (Slab(min.y, max.y, otherMin.y, otherMax.y, dir.y, ref enter, ref exit))
                    {
                        normal = new Vector2(0, -Mathf.Sign(dir.y));
                    }
                    if (normal != Vector2.zero && enter >= 0 && enter <= exit && enter <= distance)
                    {
                        hits.Add(new RaycastHit2D { collider = other, distance = enter, normal = normal });
                    }
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            int count = System.Math.Min(hits.Count, results.Length);
            hits.CopyTo(0, results, 0, count);
            return count;
        }

        // Narrows [enter, exit], the span of travel during which the two boxes overlap on one axis.
        static bool Slab(float min, float max, float otherMin, float otherMax, float dir, ref float enter, ref float exit)
        {
            if (dir == 0)
            {
                if (max <= otherMin || min >= otherMax)
                {
                    exit = -1;
                }
                return false;
            }
            float a = ((dir > 0 ? otherMin - max : otherMax - min)) / dir;
            float b = ((dir > 0 ? otherMax - min : otherMin - max)) / dir;
            exit = Mathf.Min(exit, b);
            if (a > enter)
            {
                enter = a;
                return true;
            }
            return false;
        }

        internal void Simulate(float step)
        {
            if (bodyType == RigidbodyType2D.Static)
            {
                return;
            }
            velocity += force / mass * step;
            force = Vector2.zero;
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += Physics2D.gravity * gravityScale * step;
            }
            position += velocity * step;
        }
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Vector2 normal;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>The world box this collider covers; false for a shape with no box.</summary>
        internal virtual bool Box(out Vector2 min, out Vector2 max)
        {
            min = max = Vector2.zero;
            return false;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = Vector2.one;

        internal override bool Box(out Vector2 min, out Vector2 max)
        {
            Quaternion rotation = transform.rotation;
            Vector3 scale = transform.lossyScale;
            Vector2 center = transform.TransformPoint(offset);
            Vector3 across = rotation * new Vector3(size.x * scale.x / 2, 0), upward = rotation * new Vector3(0, size.y * scale.y / 2);
            var extent = new Vector2(Mathf.Abs(across.x) + Mathf.Abs(upward.x), Mathf.Abs(across.y) + Mathf.Abs(upward.y));
            min = center - extent;
            max = center + extent;
            return true;
        }
    }

    /// <summary>Used by the scripts as a camera bound only: it has no box here.</summary>
    public class PolygonCollider2D : Collider2D { }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Clear()
        {
            gravity = new Vector2(0, -9.81f);
            touching.Clear();
        }

        internal static List<Collider2D> Colliders() => Engine.Live().Where(o => o.activeInHierarchy && !o.doomed)
            .SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled && c.Box(out _, out _)).ToList();

        static bool Overlap(Collider2D a, Collider2D b)
        {
            a.Box(out Vector2 aMin, out Vector2 aMax);
            b.Box(out Vector2 bMin, out Vector2 bMax);
            return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y;
        }

        /// <summary>Any solid collider on the mask's layers within radius of point, or null.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => Colliders().FirstOrDefault(c =>
        {
            c.Box(out Vector2 min, out Vector2 max);
            var nearest = new Vector2(System.Math.Clamp(point.x, min.x, max.x), System.Math.Clamp(point.y, min.y, max.y));
            // Trigger colliders are skipped here, whereas Unity's OverlapCircle reports them while
            // Physics2D.queriesHitTriggers is on, as it is by default.
            return !c.isTrigger && (layerMask & 1 << c.gameObject.layer) != 0 && (nearest - point).magnitude <= radius;
        });

        /// <summary>The physics step: moves the bodies, then sends the trigger messages of boxes that start, keep or stop overlapping.</summary>
        internal static void Simulate(float step)
        {
            foreach (Rigidbody2D body in Engine.Live().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList())
            {
                body.Simulate(step);
            }
            List<Collider2D> colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Any overlapping pair that includes a trigger is reported, with or without a
                    // Rigidbody2D. Unity sends trigger messages only when at least one of the two
                    // objects has a Rigidbody2D.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            var previous = touching;
            touching = now;
            foreach ((Collider2D a, Collider2D b) in now)
            {
                string message = previous.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Engine.SendToObject(a.gameObject, message, b);
                Engine.SendToObject(b.gameObject, message, a);
            }
            foreach ((Collider2D a, Collider2D b) in previous.Where(pair => !now.Contains(pair)))
            {
                if (a && a.gameObject.activeInHierarchy) Engine.SendToObject(a.gameObject, "OnTriggerExit2D", b);
                if (b && b.gameObject.activeInHierarchy) Engine.SendToObject(b.gameObject, "OnTriggerExit2D", a);
            }
        }
    }
}
