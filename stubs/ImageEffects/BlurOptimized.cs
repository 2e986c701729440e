// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.BlurOptimized (a camera blur; only enabled is kept).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
    }
}
