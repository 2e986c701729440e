// Stand-in for Unity UI's UnityEngine.UI.GridLayoutGroup (cell size and spacing).
namespace UnityEngine.UI
{
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
    }
}
