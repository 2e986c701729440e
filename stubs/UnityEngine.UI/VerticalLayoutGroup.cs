// Stand-in for Unity UI's UnityEngine.UI.VerticalLayoutGroup (spacing between rows).
namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }
}
