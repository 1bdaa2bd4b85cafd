// Stand-in of the Unity engine's 2D physics components (bodies, colliders, joints, materials) and result types:
// plain, no solver but the distance, slider and hinge joints' (see Physics2DWorld.cs for the step and the queries). Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum CapsuleDirection2D { Vertical = 0, Horizontal = 1 }

    /// <summary>A dynamic body: gravity, forces and its velocity move its transform each fixed step.</summary>
    public partial class Rigidbody2D : Component
    {
        private float inertiaValue = -1f;
        internal Vector2 force;
        internal float torque;

        public Rigidbody2D() => Physics2D.Register(this);

        // Also on enable, for copies made without running the constructor.
        private void OnEnable() => Physics2D.Register(this);

        public Vector2 velocity { get; set; }
        /// <summary>Degrees per second, counter-clockwise positive.</summary>
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public Vector2 centerOfMass { get; set; }
        /// <summary>False takes the body and its colliders out of the physics world.</summary>
        public bool simulated { get; set; } = true;

        /// <summary>Rotational inertia; unless set, that of a box as big as the body's colliders.</summary>
        public float inertia
        {
            get
            {
                if (inertiaValue > 0f)
                    return inertiaValue;
                Vector2 size = Vector2.one;
                foreach (Collider2D c in GetComponentsInChildren<Collider2D>())
                {
                    if (c.attachedRigidbody == this)
                    {
                        Vector3 s = c.bounds.size;
                        size = new Vector2(Math.Max(s.x, 0.01f), Math.Max(s.y, 0.01f));
                        break;
                    }
                }
                return mass * size.sqrMagnitude / 12f;
            }
            set => inertiaValue = value;
        }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>The z rotation in degrees, in (-180, 180].</summary>
        public float rotation
        {
            get
            {
                float z = transform.eulerAngles.z;
                return z > 180f ? z - 360f : z;
            }
            set
            {
                Vector3 euler = transform.eulerAngles;
                transform.eulerAngles = new Vector3(euler.x, euler.y, value);
            }
        }

        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse)
                velocity += force / mass;
            else
                this.force += force;
        }

        public void AddTorque(float torque) => AddTorque(torque, ForceMode2D.Force);

        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse)
                angularVelocity += torque / inertia * Mathf.Rad2Deg;
            else
                this.torque += torque;
        }

        public void MoveRotation(float angle) => rotation = angle;

        /// <summary>A world-space vector in the body's own axes.</summary>
        public Vector2 GetVector(Vector2 vector) => Physics2DShapes.Rotate(vector, -rotation);
    }

    public partial class PhysicsMaterial2D : Object
    {
        public float friction { get; set; } = 0.4f;
        public float bounciness { get; set; }
    }

    /// <summary>A collider's shape in its transform (position, rotation, scale) and offset; bodies meet it and queries hit it.</summary>
    public abstract partial class Collider2D : Behaviour
    {
        private Vector2 offsetValue;
        // The world shape, kept until the shape or the transform's pose changes.
        private int shapeVersion, cachedVersion = -1;
        private List<ShapePiece> cachedPieces;
        private Vector2 origin, axisX, axisY;
        internal Vector2 worldMin, worldMax;

        protected Collider2D() => Physics2D.Register(this);

        // Also on enable, for copies made without running the constructor.
        private void OnEnable() => Physics2D.Register(this);

        public bool isTrigger { get; set; }
        public Vector2 offset { get => offsetValue; set => Changed(ref offsetValue, value); }
        public PhysicsMaterial2D sharedMaterial { get; set; }
        public float bounciness => sharedMaterial is null ? 0f : sharedMaterial.bounciness;
        public float friction => sharedMaterial is null ? 0.4f : sharedMaterial.friction;
        /// <summary>The body on this object or its nearest parent that has one.</summary>
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        /// <summary>The world box around the shape.</summary>
        public Bounds bounds
        {
            get
            {
                WorldPieces();
                Vector2 center = (worldMin + worldMax) * 0.5f;
                return new Bounds(new Vector3(center.x, center.y, transform.position.z), worldMax - worldMin);
            }
        }

        private protected void Changed<T>(ref T field, T value)
        {
            field = value;
            shapeVersion++;
        }

        /// <summary>The shape in world space as convex pieces (with worldMin/worldMax around them); do not change the list.</summary>
        internal List<ShapePiece> WorldPieces()
        {
            // The transform is affine: its origin and axes place every local point.
            Transform t = transform;
            Vector2 o = t.TransformPoint(Vector3.zero), x = (Vector2)t.TransformPoint(Vector3.right) - o, y = (Vector2)t.TransformPoint(Vector3.up) - o;
            if (cachedPieces != null && cachedVersion == shapeVersion && o.Equals(origin) && x.Equals(axisX) && y.Equals(axisY))
                return cachedPieces;
            origin = o;
            axisX = x;
            axisY = y;
            var pieces = new List<ShapePiece>();
            AddWorldPieces(pieces);
            worldMin = worldMax = o;
            for (int i = 0; i < pieces.Count; i++)
            {
                worldMin = i == 0 ? pieces[i].min : new Vector2(Math.Min(worldMin.x, pieces[i].min.x), Math.Min(worldMin.y, pieces[i].min.y));
                worldMax = i == 0 ? pieces[i].max : new Vector2(Math.Max(worldMax.x, pieces[i].max.x), Math.Max(worldMax.y, pieces[i].max.y));
            }
            cachedVersion = shapeVersion;
            cachedPieces = pieces;
            return pieces;
        }

        /// <summary>Adds the shape in world space, as convex pieces.</summary>
        private protected abstract void AddWorldPieces(List<ShapePiece> into);

        internal Vector2 WorldPoint(Vector2 local)
        {
            Vector2 p = local + offsetValue;
            return origin + axisX * p.x + axisY * p.y;
        }

        /// <summary>How much the transform stretches each local axis.</summary>
        internal Vector2 AbsoluteScale => new Vector2(axisX.magnitude, axisY.magnitude);
    }

    public partial class BoxCollider2D : Collider2D
    {
        private Vector2 sizeValue = Vector2.one;
        private float edgeRadiusValue;

        public Vector2 size { get => sizeValue; set => Changed(ref sizeValue, value); }
        /// <summary>Rounds the box: its outline grows by this much.</summary>
        public float edgeRadius { get => edgeRadiusValue; set => Changed(ref edgeRadiusValue, value); }

        private protected override void AddWorldPieces(List<ShapePiece> into)
        {
            float hx = size.x / 2f, hy = size.y / 2f;
            Physics2DShapes.AddPolygon(into, new[] { WorldPoint(new Vector2(-hx, -hy)), WorldPoint(new Vector2(hx, -hy)),
                WorldPoint(new Vector2(hx, hy)), WorldPoint(new Vector2(-hx, hy)) }, edgeRadius);
        }
    }

    public partial class CircleCollider2D : Collider2D
    {
        private float radiusValue = 0.5f;

        public float radius { get => radiusValue; set => Changed(ref radiusValue, value); }

        private protected override void AddWorldPieces(List<ShapePiece> into)
        {
            Vector2 scale = AbsoluteScale;
            into.Add(new ShapePiece(new[] { WorldPoint(Vector2.zero) }, radius * Math.Max(scale.x, scale.y)));
        }
    }

    public partial class CapsuleCollider2D : Collider2D
    {
        private Vector2 sizeValue = new Vector2(0.5f, 1f);
        private CapsuleDirection2D directionValue;

        public Vector2 size { get => sizeValue; set => Changed(ref sizeValue, value); }
        public CapsuleDirection2D direction { get => directionValue; set => Changed(ref directionValue, value); }

        private protected override void AddWorldPieces(List<ShapePiece> into)
        {
            // A segment along the long axis with round ends; the radius is half the scaled short side.
            Vector2 scale = AbsoluteScale;
            bool vertical = direction == CapsuleDirection2D.Vertical;
            float across = vertical ? size.x * scale.x : size.y * scale.y;
            float along = vertical ? size.y * scale.y : size.x * scale.x;
            float radius = across / 2f, half = Math.Max(along / 2f - radius, 0f);
            float axisScale = vertical ? scale.y : scale.x;
            float localHalf = axisScale > 1e-6f ? half / axisScale : 0f;
            Vector2 axis = vertical ? new Vector2(0f, localHalf) : new Vector2(localHalf, 0f);
            Vector2[] points = localHalf > 0f ? new[] { WorldPoint(-axis), WorldPoint(axis) } : new[] { WorldPoint(Vector2.zero) };
            into.Add(new ShapePiece(points, radius));
        }
    }

    public partial class PolygonCollider2D : Collider2D
    {
        private Vector2[] pointsValue = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        /// <summary>The outline (a copy, as in Unity); it may be concave.</summary>
        public Vector2[] points { get => (Vector2[])pointsValue.Clone(); set => Changed(ref pointsValue, value == null ? new Vector2[0] : (Vector2[])value.Clone()); }

        private protected override void AddWorldPieces(List<ShapePiece> into)
        {
            Vector2[] local = pointsValue;
            var world = new Vector2[local.Length];
            for (int i = 0; i < local.Length; i++)
                world[i] = WorldPoint(local[i]);
            Physics2DShapes.AddPolygon(into, world, 0f);
        }
    }

    /// <summary>An open chain of segments, thickened by edgeRadius.</summary>
    public partial class EdgeCollider2D : Collider2D
    {
        private Vector2[] pointsValue = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
        private float edgeRadiusValue;

        /// <summary>The chain's points (a copy, as in Unity).</summary>
        public Vector2[] points { get => (Vector2[])pointsValue.Clone(); set => Changed(ref pointsValue, value == null ? new Vector2[0] : (Vector2[])value.Clone()); }
        public float edgeRadius { get => edgeRadiusValue; set => Changed(ref edgeRadiusValue, value); }

        private protected override void AddWorldPieces(List<ShapePiece> into)
        {
            Vector2[] local = pointsValue;
            if (local.Length == 1)
                into.Add(new ShapePiece(new[] { WorldPoint(local[0]) }, edgeRadius));
            for (int i = 0; i + 1 < local.Length; i++)
                into.Add(new ShapePiece(new[] { WorldPoint(local[i]), WorldPoint(local[i + 1]) }, edgeRadius));
        }
    }

    /// <summary>Joints keep their values; a DistanceJoint2D holds its body (Physics2DDistanceJoint.cs), slider and hinge joints carry theirs (Physics2DWheels.cs). Bodies joined without enableCollision do not meet.</summary>
    public partial class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        public bool enableCollision { get; set; }
        public float breakForce { get; set; } = float.PositiveInfinity;
        public float breakTorque { get; set; } = float.PositiveInfinity;
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
    }

    public partial class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor { get; set; }
        public Vector2 connectedAnchor { get; set; }
    }

    public partial class DistanceJoint2D : AnchoredJoint2D
    {
        public float distance { get; set; } = 1f;
    }

    public partial class WheelJoint2D : AnchoredJoint2D
    {
        public JointMotor2D motor { get; set; }
        public bool useMotor { get; set; } = true;
        public JointSuspension2D suspension { get; set; } = new JointSuspension2D { dampingRatio = 0.7f, frequency = 2f, angle = 90f };
    }

    public partial class SliderJoint2D : AnchoredJoint2D
    {
        public JointTranslationLimits2D limits { get; set; }
        public bool useLimits { get; set; }
    }

    public partial struct JointMotor2D
    {
        /// <summary>Degrees per second.</summary>
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }

    public partial struct JointSuspension2D
    {
        public float dampingRatio { get; set; }
        public float frequency { get; set; }
        public float angle { get; set; }
    }

    public partial struct JointTranslationLimits2D
    {
        public float min { get; set; }
        public float max { get; set; }
    }

    /// <summary>What a raycast or linecast hit; false when it hit nothing.</summary>
    public partial struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        /// <summary>The distance as a fraction of the query's length.</summary>
        public float fraction { get; internal set; }
        public Transform transform => collider is null ? null : collider.transform;
        public Rigidbody2D rigidbody => collider is null ? null : collider.attachedRigidbody;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public partial struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        /// <summary>Points away from the other collider, toward the one receiving the message.</summary>
        public Vector2 normal { get; internal set; }
    }

    /// <summary>Sent with OnCollisionEnter2D/Exit2D; describes the other side of the contact.</summary>
    public partial class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
        /// <summary>The other side's velocity minus this side's.</summary>
        public Vector2 relativeVelocity { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; } = new ContactPoint2D[0];
        public int contactCount => contacts.Length;
    }
}
