// Stand-in of the Unity engine's rendering types (renderers, camera, assets): they keep their values, nothing is drawn. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Sprite : Object { }
    public partial class Texture : Object { }
    public partial class Texture2D : Texture { }
    public partial class Material : Object { public Color color { get; set; } = new Color(1f, 1f, 1f, 1f); }
    public partial class Shader : Object { }
    public partial class Mesh : Object { }
    public partial class MeshFilter : Component { }

    public partial class Renderer : Component
    {
        private Material[] _materials;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        /// <summary>The renderer's own materials (one by default); the same array on every read.</summary>
        public Material[] materials { get => _materials ??= new[] { new Material() }; set => _materials = value; }
    }

    public partial class MeshRenderer : Renderer { }

    public partial class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public Sprite sprite { get; set; }
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        /// <summary>World box of the drawn size: centred on the object, size times the world scale.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), 0f));
            }
        }
    }

    public partial class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[2];
        public int positionCount { get => _positions.Length; set => System.Array.Resize(ref _positions, System.Math.Max(0, value)); }
        /// <summary>Stores the point; an index outside positionCount is ignored, as Unity only logs it.</summary>
        public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < _positions.Length) _positions[index] = position; }
        public Vector3 GetPosition(int index) => _positions[index];
    }

    public static partial class SortingLayer
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int> { ["Default"] = 0 };
        /// <summary>A stable id per layer name, handed out on first use.</summary>
        public static int NameToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count;
                return id;
            }
        }
    }

    public partial class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        /// <summary>Width over height of the screen.</summary>
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first active, enabled camera whose object is tagged "MainCamera"; null if none.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera")) return camera;
                }
                return null;
            }
        }

        /// <summary>Orthographic conversion from screen pixels (origin bottom left) to the world; the camera is taken as unrotated, z is the distance in front of it.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float halfHeight = orthographicSize, halfWidth = orthographicSize * aspect;
            return new Vector3(eye.x + (position.x / Screen.width * 2f - 1f) * halfWidth,
                eye.y + (position.y / Screen.height * 2f - 1f) * halfHeight, eye.z + position.z);
        }
    }
}
