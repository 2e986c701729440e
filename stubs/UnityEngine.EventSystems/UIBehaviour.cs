// Stand-in for Unity UI's UnityEngine.EventSystems.UIBehaviour (base of the UI components).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
