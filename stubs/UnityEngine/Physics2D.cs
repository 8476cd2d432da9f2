// Stand-in for Unity's Physics2D, RaycastHit2D, Collision2D and ContactPoint2D.
// - Queries (Overlap*, Linecast*, Raycast*) look at the enabled colliders of live, active objects whose layer is in
//   the mask, triggers included (Unity's default). A cast that starts inside a collider hits it at its start.
//   Cast results are sorted by distance.
// - StepWorld runs once per fixed step: it moves every Rigidbody2D (gravity, forces, drag), pushes each dynamic
//   body's solid colliders out of the solid colliders that move with no dynamic body (ground, walls, blocks), the
//   shortest way, dropping its velocity into them, and then sends the trigger and collision messages for
//   overlapping pairs (a collision's relativeVelocity is the one from before the push). Dynamic bodies pass
//   through each other. As in Unity, a pair needs a Rigidbody2D on one side; a collision (neither is a trigger)
//   needs a non-kinematic one; colliders moving with the same body never pair; all layers collide with all layers.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics2D
    {
        // Unity's default for queries: every layer but "Ignore Raycast" (2).
        internal const int DefaultRaycastLayers = -5;
        internal static readonly Vector2 gravity = new Vector2(0f, -9.81f);

        // Pairs that were touching after the last step, and whether they touched as triggers.
        static Dictionary<ColliderPair, bool> touching = new Dictionary<ColliderPair, bool>();

        // ---- queries ----

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            var found = new List<Collider2D>();
            foreach (var c in Colliders(layerMask))
                if (AnyShape(c.shapes, s => s.ContainsPoint(point))) found.Add(c.collider);
            return found.ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            var found = new List<Collider2D>();
            foreach (var c in Colliders(layerMask))
                if (AnyShape(c.shapes, s => s.OverlapsCircle(point, radius))) found.Add(c.collider);
            return found.ToArray();
        }

        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers)
        {
            Collider2D[] all = OverlapAreaAll(pointA, pointB, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        // The area is the axis-aligned box with pointA and pointB at opposite corners.
        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers)
        {
            Shape2D area = Shape2D.Polygon(new[]
            {
                new Vector2(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y)),
                new Vector2(Math.Max(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y)),
                new Vector2(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y)),
                new Vector2(Math.Min(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y)),
            });
            var found = new List<Collider2D>();
            foreach (var c in Colliders(layerMask))
                if (AnyShape(c.shapes, s => s.Overlaps(area))) found.Add(c.collider);
            return found.ToArray();
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = Cast(start, end, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            return Cast(start, end, layerMask);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask = DefaultRaycastLayers)
        {
            Vector2 dir = direction.normalized;
            if (dir == Vector2.zero) return new RaycastHit2D[0];
            return Cast(origin, origin + dir * distance, layerMask);
        }

        static RaycastHit2D[] Cast(Vector2 start, Vector2 end, int layerMask)
        {
            float length = (end - start).magnitude;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Colliders(layerMask))
            {
                bool hit = false;
                float best = float.MaxValue;
                foreach (Shape2D s in c.shapes)
                {
                    float fraction;
                    if (s.SegmentEntry(start, end, out fraction) && fraction < best)
                    {
                        best = fraction;
                        hit = true;
                    }
                }
                if (hit)
                    hits.Add(new RaycastHit2D(c.collider, start + (end - start) * best, best * length));
            }
            // A stable sort, so that equal distances keep the colliders' order.
            var order = new List<int>();
            for (int i = 0; i < hits.Count; i++) order.Add(i);
            order.Sort((a, b) => hits[a].distance != hits[b].distance ? hits[a].distance.CompareTo(hits[b].distance) : a.CompareTo(b));
            var sorted = new RaycastHit2D[hits.Count];
            for (int i = 0; i < order.Count; i++) sorted[i] = hits[order[i]];
            return sorted;
        }

        // ---- the world step ----

        internal static void StepWorld(float dt)
        {
            List<Collider2D> solid = SolidColliders();
            foreach (Rigidbody2D body in new List<Rigidbody2D>(StandIn.Engine.Live<Rigidbody2D>()))
            {
                if (!body.isKinematic)
                {
                    Vector2 accel = gravity * body.gravityScale;
                    if (body.mass > 0f) accel += body.pendingForce / body.mass;
                    Vector2 v = body.velocity + accel * dt;
                    body.velocity = v * (1f / (1f + dt * body.drag));
                }
                body.pendingForce = Vector2.zero;
                body.impactVelocity = body.velocity;
                if (body.isKinematic)
                {
                    body.position = body.position + body.velocity * dt;
                    continue;
                }
                // A dynamic body moves in short hops, each pushed out of the solid colliders, so that a fast one
                // does not pass through the ground.
                List<Collider2D> own = OwnSolidColliders(body);
                int hops = Math.Max(1, (int)Math.Ceiling((body.velocity * dt).magnitude / MaxHop));
                for (int i = 0; i < hops; i++)
                {
                    body.position = body.position + body.velocity * (dt / hops);
                    if (own.Count > 0) PushOut(body, own, solid);
                }
            }

            // Which pairs touch now.
            List<LiveCollider> all = Colliders(~0, true);
            var moving = new List<LiveCollider>();
            foreach (var c in all) if (c.body != null) moving.Add(c);
            var now = new Dictionary<ColliderPair, bool>();
            var nowOrder = new List<ColliderPair>();
            var seen = new HashSet<ColliderPair>();
            foreach (var a in moving)
            {
                foreach (var b in all)
                {
                    if (ReferenceEquals(a.collider, b.collider) || ReferenceEquals(a.body, b.body)) continue;
                    var pair = new ColliderPair(a.collider, b.collider);
                    if (!seen.Add(pair)) continue;
                    bool trigger = a.collider.isTrigger || b.collider.isTrigger;
                    if (!trigger && !IsDynamic(a.body) && !IsDynamic(b.body)) continue;
                    if (!Touch(a.shapes, b.shapes)) continue;
                    now[pair] = trigger;
                    nowOrder.Add(pair);
                }
            }

            Dictionary<ColliderPair, bool> before = touching;
            touching = now;

            foreach (var pair in nowOrder)
            {
                bool trigger = now[pair];
                bool wasTrigger;
                bool stay = before.TryGetValue(pair, out wasTrigger) && wasTrigger == trigger;
                if (trigger) SendTrigger(pair, stay ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                else SendCollision(pair, stay ? "OnCollisionStay2D" : "OnCollisionEnter2D");
            }
            foreach (var old in before)
            {
                bool trigger;
                if (now.TryGetValue(old.Key, out trigger) && trigger == old.Value) continue;
                if (old.Value) SendTrigger(old.Key, "OnTriggerExit2D");
                else SendCollision(old.Key, "OnCollisionExit2D");
            }
        }

        // The longest move of a dynamic body between two push-outs: under half the ground's thickness.
        const float MaxHop = 0.1f;

        // The colliders that stop dynamic bodies: solid (not triggers) and moving with no dynamic body.
        static List<Collider2D> SolidColliders()
        {
            var found = new List<Collider2D>();
            foreach (Collider2D c in StandIn.Engine.Live<Collider2D>())
                if (c.enabled && !c.isTrigger && !IsDynamic(c.attachedRigidbody)) found.Add(c);
            return found;
        }

        static List<Collider2D> OwnSolidColliders(Rigidbody2D body)
        {
            var found = new List<Collider2D>();
            foreach (Collider2D c in StandIn.Engine.Live<Collider2D>())
                if (c.enabled && !c.isTrigger && ReferenceEquals(c.attachedRigidbody, body)) found.Add(c);
            return found;
        }

        // Moves the body out of each solid collider its own ones sink into, the shortest way, and drops its velocity
        // into that surface; a few rounds settle a corner between two surfaces.
        static void PushOut(Rigidbody2D body, List<Collider2D> own, List<Collider2D> solid)
        {
            for (int round = 0; round < 4 && PushOnce(body, own, solid); round++) { }
        }

        // Pushes the body out of the first solid collider it sinks into; false when it sinks into none.
        static bool PushOnce(Rigidbody2D body, List<Collider2D> own, List<Collider2D> solid)
        {
            foreach (Collider2D mine in own)
                foreach (Collider2D wall in solid)
                {
                    if (!Alive(wall) || !Alive(mine)) continue;
                    foreach (Shape2D a in mine.WorldShapes())
                        foreach (Shape2D b in wall.WorldShapes())
                        {
                            Vector2 push;
                            if (!a.Penetration(b, out push)) continue;
                            body.position = body.position + push;
                            Vector2 n = push.normalized;
                            float into = body.velocity.x * n.x + body.velocity.y * n.y;
                            if (into < 0f) body.velocity = body.velocity - n * into;
                            return true;
                        }
                }
            return false;
        }

        static bool IsDynamic(Rigidbody2D body) { return body != null && !body.isKinematic; }

        static bool Touch(List<Shape2D> a, List<Shape2D> b)
        {
            foreach (Shape2D sa in a)
                foreach (Shape2D sb in b)
                    if (sa.Overlaps(sb)) return true;
            return false;
        }

        static void SendTrigger(ColliderPair pair, string message)
        {
            Deliver(pair.a, message, pair.b);
            Deliver(pair.b, message, pair.a);
        }

        static void SendCollision(ColliderPair pair, string message)
        {
            Vector2 point = ContactPoint(pair.a, pair.b);
            Deliver(pair.a, message, NewCollision(pair.a, pair.b, point));
            Deliver(pair.b, message, NewCollision(pair.b, pair.a, point));
        }

        // The collision as seen by "self": the other collider and body, and self's velocity relative to the other's.
        static Collision2D NewCollision(Collider2D self, Collider2D other, Vector2 point)
        {
            Rigidbody2D selfBody = Alive(self) ? self.attachedRigidbody : null;
            Rigidbody2D otherBody = Alive(other) ? other.attachedRigidbody : null;
            Vector2 selfVelocity = selfBody != null ? selfBody.impactVelocity : Vector2.zero;
            Vector2 otherVelocity = otherBody != null ? otherBody.impactVelocity : Vector2.zero;
            return new Collision2D(other, otherBody, selfVelocity - otherVelocity, new[] { new ContactPoint2D(point) });
        }

        // The middle of the overlap of the two colliders' bounds.
        static Vector2 ContactPoint(Collider2D a, Collider2D b)
        {
            if (!Alive(a) || !Alive(b)) return Alive(a) ? (Vector2)a.transform.position : Alive(b) ? (Vector2)b.transform.position : Vector2.zero;
            Bounds ba = a.bounds, bb = b.bounds;
            float minX = Math.Max(ba.min.x, bb.min.x), maxX = Math.Min(ba.max.x, bb.max.x);
            float minY = Math.Max(ba.min.y, bb.min.y), maxY = Math.Min(ba.max.y, bb.max.y);
            return new Vector2((minX + maxX) * 0.5f, (minY + maxY) * 0.5f);
        }

        // To the collider's object and, when the collider sits on a child, to its body's object too.
        static void Deliver(Collider2D to, string message, object arg)
        {
            if (!Alive(to)) return;
            GameObject target = to.gameObject;
            if (target.activeInHierarchy) target.SendMessageInternal(message, arg);
            Rigidbody2D body = to.attachedRigidbody;
            if (body != null && !ReferenceEquals(body.gameObject, target) && body.gameObject.activeInHierarchy)
                body.gameObject.SendMessageInternal(message, arg);
        }

        static bool Alive(Collider2D c) { return c != null && c.gameObject != null; }

        // ---- shared ----

        internal sealed class LiveCollider
        {
            internal Collider2D collider;
            internal Rigidbody2D body;
            internal List<Shape2D> shapes;
        }

        static List<LiveCollider> Colliders(int layerMask, bool withBodies = false)
        {
            var list = new List<LiveCollider>();
            foreach (Collider2D c in StandIn.Engine.Live<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                list.Add(new LiveCollider { collider = c, body = withBodies ? c.attachedRigidbody : null, shapes = c.WorldShapes() });
            }
            return list;
        }

        static bool AnyShape(List<Shape2D> shapes, Func<Shape2D, bool> test)
        {
            foreach (Shape2D s in shapes) if (test(s)) return true;
            return false;
        }

        // The product of the local scales up the parent chain (the stand-in has no rotation).
        internal static Vector2 LossyScale(Transform t)
        {
            Vector3 s = t.LossyScale;
            return new Vector2(s.x, s.y);
        }

        // An unordered pair of colliders, compared by identity.
        struct ColliderPair : IEquatable<ColliderPair>
        {
            internal readonly Collider2D a;
            internal readonly Collider2D b;

            internal ColliderPair(Collider2D a, Collider2D b) { this.a = a; this.b = b; }

            public bool Equals(ColliderPair other)
            {
                return (ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b)) ||
                       (ReferenceEquals(a, other.b) && ReferenceEquals(b, other.a));
            }

            public override bool Equals(object obj) { return obj is ColliderPair && Equals((ColliderPair)obj); }

            public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
        }
    }

    public struct RaycastHit2D
    {
        readonly Collider2D hitCollider;
        readonly Vector2 hitPoint;
        internal readonly float distance;

        internal RaycastHit2D(Collider2D collider, Vector2 point, float distance)
        {
            hitCollider = collider;
            hitPoint = point;
            this.distance = distance;
        }

        public Collider2D collider { get { return hitCollider; } }
        public Vector2 point { get { return hitPoint; } }

        // Like Unity: the transform of the body the collider moves with, else the collider's own.
        public Transform transform
        {
            get
            {
                if (hitCollider == null) return null;
                Rigidbody2D body = hitCollider.attachedRigidbody;
                return body != null ? body.transform : hitCollider.transform;
            }
        }

        public static implicit operator bool(RaycastHit2D hit) { return hit.hitCollider != null; }
    }

    public class Collision2D
    {
        readonly Collider2D otherCollider;
        readonly Rigidbody2D otherBody;
        readonly Vector2 velocity;
        readonly ContactPoint2D[] contactPoints;

        internal Collision2D(Collider2D collider, Rigidbody2D rigidbody, Vector2 relativeVelocity, ContactPoint2D[] contacts)
        {
            otherCollider = collider;
            otherBody = rigidbody;
            velocity = relativeVelocity;
            contactPoints = contacts;
        }

        public Collider2D collider { get { return otherCollider; } }
        public Rigidbody2D rigidbody { get { return otherBody; } }
        public Vector2 relativeVelocity { get { return velocity; } }
        public ContactPoint2D[] contacts { get { return contactPoints; } }
        public GameObject gameObject { get { return otherBody != null ? otherBody.gameObject : otherCollider.gameObject; } }
        public Transform transform { get { return otherBody != null ? otherBody.transform : otherCollider.transform; } }
    }

    public struct ContactPoint2D
    {
        readonly Vector2 contactPoint;

        internal ContactPoint2D(Vector2 point) { contactPoint = point; }

        public Vector2 point { get { return contactPoint; } }
    }
}
