/*
 * Serves as the base for hoverable UI elements that show a tooltip and react to clicks. A subclass
 * supplies the object to describe and can override the click handlers and the click-hint words.
 * The pointer methods show the tooltip on enter, close it on exit, and send a click to the
 * matching handler. All three do nothing when GetTooltipObject returns null.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class UIPresentTooltipOnMouseHover : UITooltipCanvas
{
    /// <summary>
    /// When set, its AnchorPoint decides where the shared tooltip appears.
    /// </summary>
    public UITooltipCanvas TooltipCanvasRef;

    public abstract WorldObjectData GetTooltipObject();

    public virtual void OnControlLeftClick() { }

    public virtual void OnLeftClick()
    {

    }

    public virtual void OnRightClick()
    {

    }

    /// <summary>
    /// If this returns True, make sure Tooltip knows about the crafting message etc
    /// </summary>
    public virtual bool IsCraftable()
    {
        return false;
    }

    /// <summary>
    /// Returning a non-empty word adds a "Left click to …" hint; an empty string adds no hint. The
    /// other word methods work the same way.
    /// </summary>
    public virtual string GetLeftClickWord()
    {
        return string.Empty;
    }

    public virtual string GetControlLeftClickWord()
    {
        return string.Empty;
    }

    public virtual string GetRightClickWord()
    {
        return string.Empty;
    }

    public virtual string GetAfterDescriptionCustomText()
    {
        return string.Empty;
    }

    public void OnPointerEnter(BaseEventData eventData)
    {
        if (GetTooltipObject() == null)
        {
            return;
        }

        if (TooltipCanvasRef != null)
        {
            // Anchors, pivot and position are all copied from the anchor point before Show, so the
            // tooltip opens at that spot rather than where it was last placed.
            SingletonMonoBehaviour<UITooltip>.Instance.TooltipRoot.GetComponent<RectTransform>().anchorMax = TooltipCanvasRef.AnchorPoint.GetComponent<RectTransform>().anchorMax;
            SingletonMonoBehaviour<UITooltip>.Instance.TooltipRoot.GetComponent<RectTransform>().anchorMin = TooltipCanvasRef.AnchorPoint.GetComponent<RectTransform>().anchorMin;
            SingletonMonoBehaviour<UITooltip>.Instance.TooltipRoot.GetComponent<RectTransform>().pivot = TooltipCanvasRef.AnchorPoint.GetComponent<RectTransform>().pivot;
            SingletonMonoBehaviour<UITooltip>.Instance.TooltipRoot.GetComponent<RectTransform>().position = TooltipCanvasRef.AnchorPoint.GetComponent<RectTransform>().position;
        }

        SingletonMonoBehaviour<UITooltip>.Instance.Show(GetTooltipObject(), IsCraftable(), GetAfterDescriptionCustomText());

        if (!string.IsNullOrEmpty(GetLeftClickWord()))
        {
            // Hints are added after Show, in the order left, right, control+left. For example, a
            // left-click word of "equip" adds a new line reading "Left click to equip".
            SingletonMonoBehaviour<UITooltip>.Instance.AddTooltipDescription(
                "\nLeft click to " + GetLeftClickWord());
        }

        if (!string.IsNullOrEmpty(GetRightClickWord()))
        {
            SingletonMonoBehaviour<UITooltip>.Instance.AddTooltipDescription(
                "\nRight click to " + GetRightClickWord());
        }

        if (!string.IsNullOrEmpty(GetControlLeftClickWord()))
        {
            SingletonMonoBehaviour<UITooltip>.Instance.AddTooltipDescription(
                "\nControl + left click to " + GetControlLeftClickWord());
        }
    }

    public void OnPointerExit(BaseEventData eventData)
    {
        if (GetTooltipObject() == null)
        {
            return;
        }

        SingletonMonoBehaviour<UITooltip>.Instance.OnClose();
    }

    public void OnPointerClick(BaseEventData eventData)
    {
        if (GetTooltipObject() == null)
        {
            return;
        }
        switch ((eventData as PointerEventData).button)
        {
            case PointerEventData.InputButton.Left:
                // Holding either Control key turns a left click into a control-click. Buttons
                // other than left and right are ignored.
                if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
                {
                    OnControlLeftClick();
                }
                else
                {
                    OnLeftClick();
                }
                break;
            case PointerEventData.InputButton.Right:
                OnRightClick();
                break;
        }
    }
}
