// Stand-in for Unity UI's UnityEngine.UI.RawImage (shows a texture).
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
