// Stand-in for Unity UI's UnityEngine.UI.MaskableGraphic.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
