// Stand-in for TextMesh Pro (namespace TMPro): the text components keep the text and the look the
// scripts give them, so the start can show them; nothing is laid out or drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft = 257, Center = 514 }

    public abstract class TMP_Text : MaskableGraphic
    {
        string value = "";
        public virtual string text { get => value; set => this.value = value ?? ""; }
        public void SetText(string sourceText) => text = sourceText;
        /// <summary>How many characters show, from the first (a typewriter effect lowers it).</summary>
        public int maxVisibleCharacters { get; set; } = 99999;
        public Color32 outlineColor { get; set; } = new Color32(0, 0, 0, 255);
        public float fontSize { get; set; } = 36f;
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
    }

    /// <summary>The UI text.</summary>
    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>The text in the world (TextMeshPro component).</summary>
    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public string text { get; set; } = "";
    }
}
