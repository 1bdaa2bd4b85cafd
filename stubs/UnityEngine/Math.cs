// Stand-in of the Unity engine's value types (vectors, quaternions, colours, rects, Mathf, Random). Not Unity's code.
namespace UnityEngine
{
    public partial struct Vector2 { public float x, y; public Vector2(float x, float y) { this.x = x; this.y = y; } }
    public partial struct Vector3 { public float x, y, z; public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; } public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; } }
    public partial struct Quaternion { public float x, y, z, w; public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; } }
    public partial struct Color { public float r, g, b, a; public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; } public Color(float r, float g, float b) : this(r, g, b, 1f) { } }
    public partial struct Rect { }
}
