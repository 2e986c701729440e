// Stand-in for Unity UI's UnityEngine.UIVertex (one vertex of a UI mesh).
namespace UnityEngine
{
    public struct UIVertex
    {
        public Color32 color;
    }
}
