// Stand-in of the Unity engine's canvas and UI layout (Canvas, CanvasScaler, layout groups, RectOffset): values only, nothing is laid out. Not Unity's code.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed partial class Canvas : Behaviour { public int sortingOrder { get; set; } }

    public partial class RectOffset
    {
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public partial class CanvasScaler : EventSystems.UIBehaviour
    {
        /// <summary>
        /// This stub defines only MatchWidthOrHeight, while Unity's ScreenMatchMode also has Expand
        /// and Shrink.
        /// </summary>
        public enum ScreenMatchMode { MatchWidthOrHeight = 0 }
        public ScreenMatchMode screenMatchMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public float matchWidthOrHeight { get; set; }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract partial class LayoutGroup : EventSystems.UIBehaviour { public RectOffset padding { get; set; } = new RectOffset(); }
    public abstract partial class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing { get; set; } }
    public partial class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public partial class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
