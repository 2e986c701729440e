using UnityEngine;

//###############################################################################

/// <summary>
/// A container that can only hold 1 item.
/// </summary>
public class SingleItemContainerClientObject : ItemClientObject
{
}
