// Stand-in of the Unity engine's UI graphics (UnityEngine.UI): values only, nothing is drawn. Not Unity's code.
namespace UnityEngine.EventSystems
{
    public partial class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public partial class Graphic : EventSystems.UIBehaviour
    {
        public virtual Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public RectTransform rectTransform => GetComponent<RectTransform>();
    }
    public partial class MaskableGraphic : Graphic { }
    public partial class Image : MaskableGraphic { }
    public abstract partial class BaseMeshEffect : EventSystems.UIBehaviour { }
}
