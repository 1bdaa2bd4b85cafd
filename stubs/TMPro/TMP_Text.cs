// Stand-in of TextMeshPro (TMPro): text components that keep their values, nothing is drawn. Not TextMeshPro's code.
namespace TMPro
{
    public partial class TMP_Text : UnityEngine.UI.MaskableGraphic { public virtual string text { get; set; } }
    public partial class TextMeshProUGUI : TMP_Text { }
    public partial class TextMeshPro : TMP_Text { }
}
