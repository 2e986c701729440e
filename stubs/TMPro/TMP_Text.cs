// Stand-in for TextMesh Pro's TMPro.TMP_Text (base of the TextMesh Pro text components: text, colour, bounds).
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private const float FontSize = 36f;

        public virtual string text { get; set; } = string.Empty;

        public Bounds bounds
        {
            get
            {
                if (string.IsNullOrEmpty(text))
                {
                    return new Bounds(Vector3.zero, Vector3.zero);
                }
                // Estimated, not measured as TextMesh Pro does: 18 units per character of the
                // longest tag-free line and 36 per line.
                string[] lines = Regex.Replace(text, "<[^>]*>", string.Empty).Split('\n');
                int longest = 0;
                foreach (string line in lines)
                {
                    longest = System.Math.Max(longest, line.Length);
                }
                return new Bounds(Vector3.zero, new Vector3(longest * FontSize * 0.5f, lines.Length * FontSize, 0f));
            }
        }
    }
}
