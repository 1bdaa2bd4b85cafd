// Stand-in of TextMeshPro (TMPro): text components that keep their values, nothing is drawn. Not TextMeshPro's code.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft = 257, Top = 258 }

    public partial class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        private static readonly Regex Tags = new Regex("<[^>]*>");

        public virtual string text { get; set; } = "";
        public float fontSize { get; set; } = 36f;
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public bool enableAutoSizing { get; set; }
        public Material fontSharedMaterial { get; set; }
        public float lineSpacing { get; set; }
        public void SetText(string sourceText) => text = sourceText;

        /// <summary>An estimate: half the font size per visible character of the longest line, 1.2 font sizes per line.</summary>
        public Vector2 GetPreferredValues()
        {
            string[] lines = Tags.Replace(text ?? "", "").Split('\n');
            int longest = 0;
            foreach (string line in lines) longest = Math.Max(longest, line.Length);
            return new Vector2(longest * fontSize * 0.5f, lines.Length * fontSize * 1.2f);
        }
    }

    public partial class TextMeshProUGUI : TMP_Text { }

    public partial class TextMeshPro : TMP_Text
    {
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
    }
}
