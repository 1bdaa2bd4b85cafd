// Stand-in of the Unity engine's rendering types (renderers, camera, assets): they keep their values, nothing is drawn. Not Unity's code.
using System;

namespace UnityEngine
{
    public partial class Sprite : Object { }
    public partial class Texture : Object { }
    public partial class Texture2D : Texture { }
    public partial class Material : Object { }
    public partial class Shader : Object { }
    public partial class Renderer : Component { }
    public partial class SpriteRenderer : Renderer { public Color color { get; set; } = new Color(1f, 1f, 1f, 1f); }
    public partial class Camera : Behaviour { public float orthographicSize { get; set; } = 5f; }
    public partial class PropertyAttribute : Attribute { }
}
