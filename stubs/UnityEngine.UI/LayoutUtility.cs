// Stand-in for Unity UI's UnityEngine.UI.LayoutUtility: the preferred height of a UI element.
namespace UnityEngine.UI
{
    public static class LayoutUtility
    {
        private const float LineHeight = 14f;

        public static float GetPreferredHeight(RectTransform rect)
        {
            Text text = rect.GetComponent<Text>();
            if (text == null || string.IsNullOrEmpty(text.text))
            {
                return 0f;
            }
            return text.text.Split('\n').Length * LineHeight;
        }
    }
}
