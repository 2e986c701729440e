// Stand-in for Unity UI's UnityEngine.UI.LayoutGroup (base of the layout groups; nothing is laid out).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
    }
}
