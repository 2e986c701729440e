using UnityEngine;
using Thinksquirrel.CShake;

public class ItemClientObject : WorldClientObject
{
    public ItemStateId State;

    /// <summary>
    /// Looks the component up on every access. Returns null when no ItemData is attached.
    /// </summary>
    public ItemData DataRef
    {
        get
        {
            return GetComponent<ItemData>();
        }
    }

    /// <summary>
    /// For items in an inventory, the stack size. For single items or
    /// items on the ground, always set to 1.
    /// </summary>
    public int Stack = 1;
}
