// Stand-in for Unity UI's UnityEngine.UI.Text (legacy UI text).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = string.Empty;
    }
}
