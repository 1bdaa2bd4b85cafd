// Stand-in of the Unity engine's DistanceJoint2D solving, plain: in each fixed step, after the bodies move, the
// joint's body is put back at the joint's distance from the connected point and loses its speed along the rope.
// Not Unity's code.
namespace UnityEngine
{
    public partial class DistanceJoint2D
    {
        // The body the distance was measured to, while the joint holds.
        private Rigidbody2D measuredTo;
        private bool holding;

        /// <summary>
        /// Keeps the anchor on the joint's body at the distance from the connected anchor (on the connected body, or
        /// in the world without one). The distance is measured afresh whenever the joint takes hold (enabled, or
        /// connected to another body), as Unity's autoConfigureDistance (on by default) does; the code may then
        /// change it. Only the joint's own body is moved: the connected one holds, as the rope's anchor does.
        /// </summary>
        internal void Hold()
        {
            Rigidbody2D body = attachedRigidbody;
            if (!enabled || body == null || !body.simulated || !gameObject.activeInHierarchy)
            {
                holding = false;
                return;
            }
            Vector2 here = transform.TransformPoint(anchor);
            Vector2 there = connectedBody != null ? (Vector2)connectedBody.transform.TransformPoint(connectedAnchor) : connectedAnchor;
            Vector2 rope = here - there;
            if (!holding || measuredTo != connectedBody)
            {
                holding = true;
                measuredTo = connectedBody;
                distance = rope.magnitude;
            }
            float length = rope.magnitude;
            if (length < 1e-6f)
                return;
            Vector2 along = rope / length;
            body.position -= along * (length - distance);
            body.velocity -= along * Vector2.Dot(body.velocity, along);
        }
    }

    public static partial class Physics2D
    {
        private static void HoldDistanceJoints()
        {
            foreach (DistanceJoint2D joint in Object.FindObjectsOfType<DistanceJoint2D>())
                joint.Hold();
        }
    }
}
