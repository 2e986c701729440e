// Stand-in for the Highlighting System's HighlightingSystem.Highlighter, an outline renderer effect: nothing is drawn.
using UnityEngine;

namespace HighlightingSystem
{
    public class Highlighter : MonoBehaviour
    {
        public void ConstantOn(Color color, float time)
        {
        }

        public void ConstantOff(float time)
        {
        }

        public void On(Color color)
        {
        }
    }
}
