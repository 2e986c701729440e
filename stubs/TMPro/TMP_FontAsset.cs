// Stand-in for TextMesh Pro's TMPro.TMP_FontAsset (a font asset; nothing is rendered).
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }
}
