// Stand-in for Unity UI's UnityEngine.UI.Shadow (shadow effect of a graphic; nothing is drawn).
namespace UnityEngine.UI
{
    public class Shadow : BaseMeshEffect
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);

        public override void ModifyMesh(VertexHelper vh)
        {
        }
    }
}
