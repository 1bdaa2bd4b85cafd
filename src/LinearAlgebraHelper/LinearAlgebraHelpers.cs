using UnityEngine;

namespace LinearAlgebraHelper
{
    public class LinearAlgebraHelpers
    {
        public LinearAlgebraHelpers() { }
        public static float GetAngle(Vector2 v1, Vector2 v2)
        {
            // The cross product sign makes the angle signed: (1,0) to (0,1) gives +90, the reverse
            // gives -90.
            float sign = Mathf.Sign(v1.x * v2.y - v1.y * v2.x);
            return Vector2.Angle(v1, v2) * sign;
        }
    }
}
