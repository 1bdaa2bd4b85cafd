// Stand-in of the Unity engine's Physics2D: the queries (Raycast, Linecast) and a plain fixed step without a solver
// (bodies move by gravity, forces and velocity; distance joints hold; slider and hinge joints carry their bodies and a
// wheel spinning on the ground drives by friction; overlaps are pushed apart; collision and trigger messages). Not
// Unity's code.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;
        /// <summary>When true a query that starts inside a collider hits it at distance 0.</summary>
        public static bool queriesStartInColliders { get; set; } = true;
        /// <summary>Colliders this close count as touching (collision messages), though only overlap is pushed apart.</summary>
        public static float defaultContactOffset { get; set; } = 0.01f;
        /// <summary>Slower approaches than this do not bounce.</summary>
        public static float bounceThreshold { get; set; } = 1f;

        private static readonly List<Collider2D> colliders = new List<Collider2D>();
        private static readonly HashSet<Collider2D> colliderSet = new HashSet<Collider2D>();
        private static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        private static readonly HashSet<Rigidbody2D> bodySet = new HashSet<Rigidbody2D>();
        private static Dictionary<Pair<Collider2D>, bool> touching = new Dictionary<Pair<Collider2D>, bool>(); // value: a trigger pair

        /// <summary>The nearest collider on the ray, within distance, on a layer in layerMask, with transform z in [minDepth, maxDepth].</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
        {
            return Cast(origin, direction.normalized, distance < 0f ? Mathf.Infinity : distance, layerMask, minDepth, maxDepth);
        }

        /// <summary>The nearest collider on the segment from start to end.</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers,
            float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
        {
            return Cast(start, (end - start).normalized, (end - start).magnitude, layerMask, minDepth, maxDepth);
        }

        private static RaycastHit2D Cast(Vector2 origin, Vector2 direction, float length, int layerMask, float minDepth, float maxDepth)
        {
            var result = new RaycastHit2D();
            float nearest = length;
            // The box around the ray, to pass over far pieces quickly.
            Vector2 end = origin + direction * Math.Min(length, 1e6f);
            Vector2 low = new Vector2(Math.Min(origin.x, end.x), Math.Min(origin.y, end.y));
            Vector2 high = new Vector2(Math.Max(origin.x, end.x), Math.Max(origin.y, end.y));
            foreach (Collider2D c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !queriesHitTriggers))
                    continue;
                float z = c.transform.position.z;
                if (z < minDepth || z > maxDepth)
                    continue;
                List<ShapePiece> pieces = c.WorldPieces();
                if (c.worldMax.x < low.x || c.worldMin.x > high.x || c.worldMax.y < low.y || c.worldMin.y > high.y)
                    continue;
                bool inside = false;
                foreach (ShapePiece piece in pieces)
                    inside = inside || (origin.x >= piece.min.x && origin.x <= piece.max.x && origin.y >= piece.min.y && origin.y <= piece.max.y
                        && Physics2DShapes.Contains(piece, origin));
                if (inside)
                {
                    if (!queriesStartInColliders)
                        continue;
                    return new RaycastHit2D { collider = c, point = origin, normal = -direction, distance = 0f, fraction = 0f };
                }
                Vector2 normal = Vector2.zero;
                bool hit = false;
                foreach (ShapePiece piece in pieces)
                    if (piece.max.x >= low.x && piece.min.x <= high.x && piece.max.y >= low.y && piece.min.y <= high.y)
                        hit |= Physics2DShapes.Raycast(piece, origin, direction, ref nearest, ref normal);
                if (hit)
                    result = new RaycastHit2D { collider = c, point = origin + direction * nearest, normal = normal, distance = nearest };
            }
            if (result.collider is not null && !float.IsInfinity(length) && length > 0f)
                result.fraction = result.distance / length;
            return result;
        }

        internal static void Register(Collider2D c)
        {
            if (colliderSet.Add(c))
            {
                colliders.Add(c);
                Hook();
            }
        }

        internal static void Register(Rigidbody2D body)
        {
            if (bodySet.Add(body))
            {
                bodies.Add(body);
                Hook();
            }
        }

        // Resubscribed on each new registration, so a loop reset that drops its listeners does not leave physics off.
        private static void Hook()
        {
            EngineLoop.FixedStep -= Step;
            EngineLoop.FixedStep += Step;
            EngineLoop.Resetting -= Clear;
            EngineLoop.Resetting += Clear;
        }

        // After a loop reset (between tests): no objects, default settings.
        private static void Clear()
        {
            colliders.Clear();
            colliderSet.Clear();
            bodies.Clear();
            bodySet.Clear();
            touching.Clear();
            gravity = new Vector2(0f, -9.81f);
            queriesHitTriggers = queriesStartInColliders = true;
        }

        private static Rigidbody2D LiveBody(Collider2D c)
        {
            Rigidbody2D body = c.attachedRigidbody;
            return body != null && body.simulated ? body : null;
        }

        // Enabled colliders on active objects, leaving out those whose body is not simulated; destroyed ones are dropped.
        private static List<Collider2D> LiveColliders()
        {
            if (colliders.RemoveAll(c => c == null) > 0)
                colliderSet.RemoveWhere(c => c == null);
            var live = new List<Collider2D>();
            foreach (Collider2D c in colliders)
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy)
                    continue;
                Rigidbody2D body = c.attachedRigidbody;
                if (body == null || body.simulated)
                    live.Add(c);
            }
            return live;
        }

        /// <summary>One fixed step of dt seconds: move the bodies, hold the distance joints, then push overlaps apart and send the messages.</summary>
        internal static void Step(float dt)
        {
            if (bodies.RemoveAll(b => b == null) > 0)
                bodySet.RemoveWhere(b => b == null);
            MoveBodies(dt);
            HoldDistanceJoints();
            var events = new List<Action>();
            Dictionary<Pair<Collider2D>, bool> now = FindContacts(events);
            HoldJoints();
            foreach (KeyValuePair<Pair<Collider2D>, bool> old in touching)
            {
                if (now.ContainsKey(old.Key))
                    continue;
                Collider2D a = old.Key.a, b = old.Key.b;
                if (a == null || b == null)
                    continue;
                if (old.Value)
                {
                    events.Add(() => Send(a, "OnTriggerExit2D", b));
                    events.Add(() => Send(b, "OnTriggerExit2D", a));
                }
                else
                {
                    events.Add(() => Send(a, "OnCollisionExit2D", MakeCollision(a, b, Vector2.zero, null)));
                    events.Add(() => Send(b, "OnCollisionExit2D", MakeCollision(b, a, Vector2.zero, null)));
                }
            }
            touching = now;
            foreach (Action e in events)
                e();
        }

        private static void MoveBodies(float dt)
        {
            var moving = new List<Rigidbody2D>();
            foreach (Rigidbody2D b in bodies)
                if (b.simulated && b.gameObject.activeInHierarchy)
                    moving.Add(b);
            // Targets from the poses before the step; parents are placed before their children.
            var targets = new Dictionary<Rigidbody2D, (Vector2 position, float rotation, int depth)>();
            foreach (Rigidbody2D b in moving)
            {
                float mass = b.mass > 1e-4f ? b.mass : 1e-4f;
                Vector2 v = b.velocity + (gravity * b.gravityScale + b.force / mass) * dt;
                b.velocity = v * (1f / (1f + dt * Math.Max(b.drag, 0f)));
                float w = b.angularVelocity;
                if (b.torque != 0f)
                    w += b.torque / b.inertia * Mathf.Rad2Deg * dt;
                b.angularVelocity = w * (1f / (1f + dt * Math.Max(b.angularDrag, 0f)));
                b.force = Vector2.zero;
                b.torque = 0f;
                int depth = 0;
                for (Transform t = b.transform.parent; t != null; t = t.parent)
                    depth++;
                targets[b] = (b.position + b.velocity * dt, b.rotation + b.angularVelocity * dt, depth);
            }
            moving.Sort((x, y) => targets[x].depth.CompareTo(targets[y].depth));
            foreach (Rigidbody2D b in moving)
            {
                if (b.angularVelocity != 0f)
                    b.rotation = targets[b].rotation;
                b.position = targets[b].position;
            }
        }

        private static Dictionary<Pair<Collider2D>, bool> FindContacts(List<Action> events)
        {
            List<Collider2D> live = LiveColliders();
            var owners = new Rigidbody2D[live.Count];
            for (int i = 0; i < live.Count; i++)
                owners[i] = LiveBody(live[i]);
            var unjoined = new HashSet<Pair<Rigidbody2D>>();
            foreach (Joint2D joint in Object.FindObjectsOfType<Joint2D>())
                if (joint.enabled && !joint.enableCollision && joint.attachedRigidbody != null && joint.connectedBody != null)
                    unjoined.Add(new Pair<Rigidbody2D>(joint.attachedRigidbody, joint.connectedBody));
            var now = new Dictionary<Pair<Collider2D>, bool>();
            for (int i = 0; i < live.Count; i++)
            {
                if (owners[i] == null)
                    continue;
                for (int j = 0; j < live.Count; j++)
                {
                    Rigidbody2D bi = owners[i], bj = owners[j];
                    if (j == i || bj == bi || (bj != null && j < i) || unjoined.Contains(new Pair<Rigidbody2D>(bi, bj))
                        || !LayersMeet(live[i].gameObject.layer, live[j].gameObject.layer))
                        continue;
                    Collider2D a = live[i], b = live[j];
                    List<ShapePiece> pa = a.WorldPieces(), pb = b.WorldPieces();
                    float margin = defaultContactOffset;
                    if (a.worldMax.x + margin < b.worldMin.x || b.worldMax.x + margin < a.worldMin.x || a.worldMax.y + margin < b.worldMin.y || b.worldMax.y + margin < a.worldMin.y)
                        continue;
                    float depth = Deepest(pa, pb, out Vector2 normal, out Vector2 point);
                    var key = new Pair<Collider2D>(a, b);
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger ? depth <= 0f : depth <= -defaultContactOffset)
                        continue;
                    bool isNew = !touching.ContainsKey(key);
                    now[key] = trigger;
                    if (trigger)
                    {
                        string message = isNew ? "OnTriggerEnter2D" : "OnTriggerStay2D";
                        events.Add(() => Send(a, message, b));
                        events.Add(() => Send(b, message, a));
                        continue;
                    }
                    Vector2 va = bi.velocity, vb = bj != null ? bj.velocity : Vector2.zero;
                    // This stub sends only OnCollisionEnter2D and OnCollisionExit2D, never
                    // OnCollisionStay2D while two colliders go on touching, unlike Unity, which
                    // also sends OnCollisionStay2D during a lasting contact.
                    if (isNew)
                    {
                        var contact = new ContactPoint2D { point = point, normal = -normal };
                        var otherContact = new ContactPoint2D { point = point, normal = normal };
                        events.Add(() => Send(a, "OnCollisionEnter2D", MakeCollision(a, b, vb - va, contact)));
                        events.Add(() => Send(b, "OnCollisionEnter2D", MakeCollision(b, a, va - vb, otherContact)));
                    }
                    if (depth > 0f)
                        Resolve(a, b, bi, bj, depth, normal);
                }
            }
            return now;
        }

        // The deepest contact between two collider shapes; normal points from the first toward the second.
        private static float Deepest(List<ShapePiece> a, List<ShapePiece> b, out Vector2 normal, out Vector2 point)
        {
            float best = float.NegativeInfinity;
            normal = Vector2.up;
            point = Vector2.zero;
            float margin = defaultContactOffset;
            foreach (ShapePiece pa in a)
            {
                foreach (ShapePiece pb in b)
                {
                    if (pa.max.x + margin < pb.min.x || pb.max.x + margin < pa.min.x || pa.max.y + margin < pb.min.y || pb.max.y + margin < pa.min.y)
                        continue;
                    float depth = Physics2DShapes.Contact(pa, pb, out Vector2 n, out Vector2 p);
                    if (depth > best)
                    {
                        best = depth;
                        normal = n;
                        point = p;
                    }
                }
            }
            return best;
        }

        // Pushes the bodies apart along the normal (from a toward b) and takes out the approaching speed,
        // keeping a bounce when the materials have one and slowing the sliding by friction.
        private static void Resolve(Collider2D a, Collider2D b, Rigidbody2D ba, Rigidbody2D bb, float depth, Vector2 normal)
        {
            float inverseA = 1f / Math.Max(ba.mass, 1e-4f), inverseB = bb != null ? 1f / Math.Max(bb.mass, 1e-4f) : 0f;
            float share = inverseA / (inverseA + inverseB);
            ba.position -= normal * depth * share;
            if (bb != null)
                bb.position += normal * depth * (1f - share);
            Vector2 relative = ba.velocity - (bb != null ? bb.velocity : Vector2.zero);
            float approach = Vector2.Dot(relative, normal);
            if (approach <= 0f)
                return;
            float bounce = approach > bounceThreshold ? Math.Max(a.bounciness, b.bounciness) : 0f;
            float impulse = approach * (1f + bounce) / (inverseA + inverseB);
            Vector2 tangent = relative - normal * approach;
            float slide = tangent.magnitude;
            float friction = (float)Math.Sqrt(Math.Max(a.friction, 0f) * Math.Max(b.friction, 0f));
            float frictionImpulse = Math.Min(slide / (inverseA + inverseB), friction * impulse);
            Vector2 total = normal * impulse + (slide > 1e-6f ? tangent / slide * frictionImpulse : Vector2.zero);
            ba.velocity -= total * inverseA;
            if (bb != null)
                bb.velocity += total * inverseB;
        }

        private static Collision2D MakeCollision(Collider2D self, Collider2D other, Vector2 relativeVelocity, ContactPoint2D? contact)
        {
            return new Collision2D
            {
                collider = other,
                otherCollider = self,
                relativeVelocity = relativeVelocity,
                contacts = contact.HasValue ? new[] { contact.Value } : new ContactPoint2D[0],
            };
        }

        // To the collider's object, and to its body's object when that is another one.
        private static void Send(Collider2D receiver, string message, object argument)
        {
            if (receiver == null || !receiver.gameObject.activeInHierarchy)
                return;
            GameObject target = receiver.gameObject;
            target.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D body = receiver.attachedRigidbody;
            if (body != null && body.gameObject != target && body.gameObject.activeInHierarchy)
                body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
        }

        // An unordered pair, compared by reference.
        private readonly struct Pair<T> : IEquatable<Pair<T>> where T : class
        {
            public readonly T a, b;
            public Pair(T a, T b) { this.a = a; this.b = b; }
            public bool Equals(Pair<T> o) => (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            public override bool Equals(object o) => o is Pair<T> p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
        }
    }
}
