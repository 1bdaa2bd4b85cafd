// Stand-in of the Unity engine's UI graphics (UnityEngine.UI): values only, nothing is drawn. Not Unity's code.
using System;

namespace UnityEngine.EventSystems
{
    public partial class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    /// <summary>Mesh data a graphic would fill; nothing is kept.</summary>
    public partial class VertexHelper { public void Clear() { } }

    [RequireComponent(typeof(RectTransform))]
    public partial class Graphic : EventSystems.UIBehaviour
    {
        public virtual Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public RectTransform rectTransform => GetComponent<RectTransform>();
        public virtual void SetMaterialDirty() { }
        public virtual void SetVerticesDirty() { }
        protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();
    }

    public partial class MaskableGraphic : Graphic { }

    public partial class Image : MaskableGraphic
    {
        private float _fillAmount = 1f;
        public Sprite sprite { get; set; }
        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount { get => _fillAmount; set => _fillAmount = Math.Clamp(value, 0f, 1f); }
    }

    public partial class Text : MaskableGraphic { public virtual string text { get; set; } = ""; }

    public abstract partial class BaseMeshEffect : EventSystems.UIBehaviour { }
}
