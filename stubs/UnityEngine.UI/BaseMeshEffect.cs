// Stand-in for Unity UI's UnityEngine.UI.BaseMeshEffect (changes a graphic's vertices).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
