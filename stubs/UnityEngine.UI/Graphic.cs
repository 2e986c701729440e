// Stand-in for Unity UI's UnityEngine.UI.Graphic (a drawn UI element: colour, material, raycast target).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public virtual bool raycastTarget { get; set; } = true;
    }
}
