/*
 * Holds a reference to an anchor GameObject assigned in the inspector and has no behaviour of its
 * own.
 */
using UnityEngine;

public class UITooltipCanvas : MonoBehaviour
{
    public GameObject AnchorPoint;
}
