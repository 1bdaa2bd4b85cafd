// Stand-in of the Unity engine's SliderJoint2D and HingeJoint2D as a car's suspension hubs (Hub) use them, and of a
// wheel rolling on the ground: plain, no general joint solver. A slider's body rides on its connected body, turning
// with it, on the line of the joint's angle within its limits; a hinge's connected body keeps its anchor on the
// hinge's body and spins freely. Bodies joined so move as one: their momenta are shared, and where a carried body's
// collider meets another collider the whole is held up there, a spinning wheel pushing it along by friction. Not
// Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AnchoredJoint2D
    {
        // As Unity's autoConfigureConnectedAnchor: when joined, the connected anchor is where the anchor lies on the
        // connected body (and the bodies' angle then is kept by a slider).
        internal Rigidbody2D configuredFor;
        internal float referenceAngle;
    }

    public static partial class Physics2D
    {
        // A body carried by a joint: the points (local) that stay together, and whether it turns with its carrier.
        private sealed class Carried
        {
            public AnchoredJoint2D joint;
            public Rigidbody2D body, carrier;
            public Vector2 anchor, carrierAnchor;
            public bool turns;
            public int depth;
            public float spin; // radians per second, of a body that spins freely
        }

        // Where a carried body's collider touches another collider, with the impulses given there this step.
        private sealed class Touch
        {
            public Carried part;
            public Vector2 point, normal;
            public float friction, pushed, rubbed;
        }

        private const int TouchIterations = 8;

        /// <summary>
        /// After the bodies moved and met: each body carried by a slider or hinge joint is put back on its carrier, the
        /// carried bodies' momenta go to the body at the top that carries them all, and their contacts act on it.
        /// </summary>
        private static void HoldJoints()
        {
            var carried = new Dictionary<Rigidbody2D, Carried>();
            foreach (AnchoredJoint2D joint in Object.FindObjectsOfType<AnchoredJoint2D>())
            {
                bool slider = joint is SliderJoint2D;
                Rigidbody2D own = joint.attachedRigidbody, other = joint.connectedBody;
                if (!(slider || joint is HingeJoint2D) || !joint.enabled || own == null || other == null || !Moving(own) || !Moving(other))
                    continue;
                if (joint.configuredFor != other)
                {
                    joint.connectedAnchor = Local(other, World(own, joint.anchor));
                    joint.referenceAngle = own.rotation - other.rotation;
                    joint.configuredFor = other;
                }
                // A slider carries its own body on the connected one; a hinge carries the connected body on its own.
                carried[slider ? own : other] = slider
                    ? new Carried { joint = joint, body = own, carrier = other, anchor = joint.anchor, carrierAnchor = joint.connectedAnchor, turns = true }
                    : new Carried { joint = joint, body = other, carrier = own, anchor = joint.connectedAnchor, carrierAnchor = joint.anchor };
            }
            var assemblies = new Dictionary<Rigidbody2D, List<Carried>>();
            foreach (Carried part in carried.Values)
            {
                Rigidbody2D top = part.carrier;
                while (carried.TryGetValue(top, out Carried up) && part.depth < carried.Count)
                {
                    top = up.carrier;
                    part.depth++;
                }
                if (!assemblies.TryGetValue(top, out List<Carried> parts))
                    assemblies[top] = parts = new List<Carried>();
                parts.Add(part);
            }
            List<Collider2D> live = LiveColliders();
            foreach (KeyValuePair<Rigidbody2D, List<Carried>> assembly in assemblies)
            {
                assembly.Value.Sort((x, y) => x.depth.CompareTo(y.depth));
                Carry(assembly.Key, assembly.Value, live);
            }
        }

        // Moves the top body and its carried parts as one rigid whole, each freely spinning part keeping its spin.
        private static void Carry(Rigidbody2D top, List<Carried> parts, List<Collider2D> live)
        {
            float mass = top.mass, inertia = top.inertia;
            Vector2 momentum = top.velocity * top.mass;
            foreach (Carried part in parts)
            {
                mass += part.body.mass;
                momentum += part.body.velocity * part.body.mass;
            }
            Vector2 v = momentum / mass;
            float angular = inertia * top.angularVelocity * Mathf.Deg2Rad;
            foreach (Carried part in parts)
            {
                Vector2 r = part.body.position - top.position;
                angular += part.body.mass * Physics2DShapes.Cross(r, part.body.velocity - v);
                inertia += part.body.mass * r.sqrMagnitude;
                part.spin = part.body.angularVelocity * Mathf.Deg2Rad;
            }
            float w = angular / inertia;
            Place(parts);

            // The carried colliders' contacts with anything outside the whole: pushed out along the normal, one by one.
            var members = new HashSet<Rigidbody2D> { top };
            foreach (Carried part in parts)
                members.Add(part.body);
            var touches = new List<Touch>();
            foreach (Carried part in parts)
            {
                foreach (Collider2D mine in live)
                {
                    if (mine.isTrigger || mine.attachedRigidbody != part.body)
                        continue;
                    foreach (Collider2D other in live)
                    {
                        Rigidbody2D owner = LiveBody(other);
                        if (other.isTrigger || (owner != null && members.Contains(owner)) || !LayersMeet(mine.gameObject.layer, other.gameObject.layer))
                            continue;
                        List<ShapePiece> theirs = other.WorldPieces(), ours = mine.WorldPieces();
                        float margin = defaultContactOffset;
                        if (other.worldMax.x + margin < mine.worldMin.x || mine.worldMax.x + margin < other.worldMin.x
                            || other.worldMax.y + margin < mine.worldMin.y || mine.worldMax.y + margin < other.worldMin.y)
                            continue;
                        float depth = Deepest(theirs, ours, out Vector2 normal, out Vector2 point);
                        if (depth <= -margin)
                            continue;
                        if (depth > 0f)
                        {
                            top.position += normal * depth;
                            Place(parts);
                        }
                        float friction = (float)Math.Sqrt(Math.Max(mine.friction, 0f) * Math.Max(other.friction, 0f));
                        touches.Add(new Touch { part = part, point = point, normal = normal, friction = friction });
                    }
                }
            }

            // Impulses at the contacts, a few rounds: no approach along the normal, and friction, as far as the push
            // there allows, between the ground and the carried body's surface (a spinning wheel's turns it into motion).
            for (int round = 0; round < TouchIterations && touches.Count > 0; round++)
            {
                foreach (Touch touch in touches)
                {
                    Vector2 r = touch.point - top.position, n = touch.normal, t = new Vector2(n.y, -n.x);
                    Vector2 spinArm = touch.point - touch.part.body.position;
                    float spinInertia = touch.part.turns ? 0f : touch.part.body.inertia;
                    Vector2 Surface() => v + new Vector2(-w * r.y, w * r.x)
                        + (touch.part.turns ? Vector2.zero : new Vector2(-(touch.part.spin - w) * spinArm.y, (touch.part.spin - w) * spinArm.x));

                    float rn = Physics2DShapes.Cross(r, n);
                    float push = -Vector2.Dot(Surface(), n) / (1f / mass + rn * rn / inertia);
                    push = Math.Max(touch.pushed + push, 0f) - touch.pushed;
                    touch.pushed += push;
                    v += n * (push / mass);
                    w += rn * push / inertia;

                    float rt = Physics2DShapes.Cross(r, t), st = Physics2DShapes.Cross(spinArm, t);
                    float rub = -Vector2.Dot(Surface(), t) / (1f / mass + rt * rt / inertia + (spinInertia > 0f ? st * st / spinInertia : 0f));
                    float limit = touch.friction * touch.pushed;
                    rub = Mathf.Clamp(touch.rubbed + rub, -limit, limit) - touch.rubbed;
                    touch.rubbed += rub;
                    v += t * (rub / mass);
                    w += rt * rub / inertia;
                    if (spinInertia > 0f)
                        touch.part.spin += st * rub / spinInertia;
                }
            }

            top.velocity = v;
            top.angularVelocity = w * Mathf.Rad2Deg;
            foreach (Carried part in parts)
            {
                Vector2 r = part.body.position - top.position;
                part.body.velocity = v + new Vector2(-w * r.y, w * r.x);
                part.body.angularVelocity = (part.turns ? w : part.spin) * Mathf.Rad2Deg;
            }
        }

        // Each carried body back on its carrier (carriers first): a slider's on the line of its angle within its
        // limits, turned as its carrier; a hinge's with its anchor on the carrier's.
        private static void Place(List<Carried> parts)
        {
            foreach (Carried part in parts)
            {
                Vector2 target = World(part.carrier, part.carrierAnchor);
                if (part.turns)
                {
                    part.body.rotation = part.carrier.rotation + part.joint.referenceAngle;
                    var slider = (SliderJoint2D)part.joint;
                    Vector2 axis = Physics2DShapes.Rotate(Vector2.right, part.body.rotation + slider.angle);
                    float along = Vector2.Dot(World(part.body, part.anchor) - target, axis);
                    if (slider.useLimits)
                        along = Mathf.Clamp(along, slider.limits.min, slider.limits.max);
                    target += axis * along;
                }
                part.body.position = target - Physics2DShapes.Rotate(part.anchor, part.body.rotation);
            }
        }

        private static bool Moving(Rigidbody2D body) => body.simulated && body.gameObject.activeInHierarchy;

        private static Vector2 World(Rigidbody2D body, Vector2 local) => body.position + Physics2DShapes.Rotate(local, body.rotation);

        private static Vector2 Local(Rigidbody2D body, Vector2 world) => Physics2DShapes.Rotate(world - body.position, -body.rotation);
    }
}
