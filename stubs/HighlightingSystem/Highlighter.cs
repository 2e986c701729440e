// Stand-in for the Highlighting System's HighlightingSystem.Highlighter: keeps whether and in which colour the object is highlighted; nothing is drawn.
using UnityEngine;

namespace HighlightingSystem
{
    public class Highlighter : MonoBehaviour
    {
        public bool IsConstantlyOn { get; private set; }
        public bool IsOnThisFrame { get; private set; }
        public Color HighlightColor { get; private set; }

        public void ConstantOn(Color color, float time)
        {
            IsConstantlyOn = true;
            HighlightColor = color;
        }

        public void ConstantOff(float time)
        {
            IsConstantlyOn = false;
        }

        public void On(Color color)
        {
            IsOnThisFrame = true;
            HighlightColor = color;
        }

        private void LateUpdate()
        {
            IsOnThisFrame = false;
        }
    }
}
