// Stand-in of the Unity engine's 2D physics (bodies, colliders, queries): plain, no solver. Not Unity's code.
namespace UnityEngine
{
    public partial class Rigidbody2D : Component { }
    public partial class Collider2D : Behaviour { }
    public partial class EdgeCollider2D : Collider2D { public Vector2[] points { get; set; } = new Vector2[0]; }
    public partial class PhysicsMaterial2D : Object { public float friction { get; set; } = 0.4f; public float bounciness { get; set; } }
}
