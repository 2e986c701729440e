/*
 * The hero's trigger sets this building as VillageActionsManager's BuildingInShopingRange.
 * OnActivate makes it BuildingCurrentlyShopping, PerformAction handles keys meanwhile, and OnLeave
 * clears it. Subclasses extend these hooks and use the shared helpers to show the page, fill and
 * navigate the slot browser, place the active-item marker and format tooltip text with TextMesh
 * Pro rich-text tags.
 */
using System.Collections.Generic;
using UnityEngine;

// Base of every shop in the village: the hero walks into its trigger range, activates it,
// shops in its UI page and leaves it.
public class VillageBuilding : MonoBehaviour
{
    public GameObject Selector;
    public GameObject SelectorRootCanvas;
    /// <summary>
    /// Its children are the browser slots; each needs a UIAbilityBrowserSlot.
    /// </summary>
    public GameObject RootChildrenToBeSelected;
    /// <summary>
    /// Marker that SetActiveItemTo moves under the owned slot.
    /// </summary>
    public GameObject ActiveItemGraphicUI;

    public GameObject TooltipRootUI;
    public GameObject TooltipTitle;
    public GameObject TooltipText;
    public GameObject TooltipWarningText;

    public GameObject UIPageRoot;
    public GameObject ExclamationMark;
    public GameObject OverheadTalk;

    public AudioClip AcceptPurchaseSfx;
    public string[] RandomTalk;

    protected virtual void Awake()
    {
        // Hidden at start; OnActivate hides it again.
        ExclamationMark.SetActive(false);
    }

    protected virtual void Update()
    {
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only the hero's collider counts.
        if (other.gameObject != VillageActionsManager.Instance.MyGladiator)
            return;

        VillageActionsManager.Instance.BuildingInShopingRange = this;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject != VillageActionsManager.Instance.MyGladiator)
            return;

        // Cleared only if this building still holds the slot, so leaving it cannot erase a
        // building entered since.
        if (VillageActionsManager.Instance.BuildingInShopingRange == this)
            VillageActionsManager.Instance.BuildingInShopingRange = null;
    }

    public virtual bool IsUnlocked()
    {
        return true;
    }

    public virtual void OnActivate()
    {
        VillageActionsManager.Instance.BuildingCurrentlyShopping = this;
        ExclamationMark.SetActive(false);
    }

    public virtual void PerformAction(HotkeyId id, GamepadInput controller)
    {
        // Menu always leaves; the secondary button leaves only when a controller is passed.
        if (id == HotkeyId.Menu || (controller != null && id == HotkeyId.SecondaryActionButton))
            OnLeave();
    }

    public virtual void OnLeave(bool callEnterRange = true)
    {
        VillageActionsManager.Instance.BuildingCurrentlyShopping = null;
        // With callEnterRange the building stays in range, since the hero is still inside its
        // trigger and no new enter event would come.
        VillageActionsManager.Instance.BuildingInShopingRange = callEnterRange ? this : null;
    }

    public void ShowUI(List<UIScreenFader.StoredUIObject> cachedUIObjects = null, GameObject rootToFade = null)
    {
        // Only this building's page stays active among the shared pages.
        GameObject pages = VillageActionsManager.Instance.InsideBuildingUIRootPages;
        for (int i = 0; i < pages.transform.childCount; i++)
        {
            GameObject page = pages.transform.GetChild(i).gameObject;
            page.SetActive(page == UIPageRoot);
        }
        UIPageRoot.SetActive(true);
        VillageActionsManager.Instance.InsideBuildingUIRoot.SetActive(true);

        Selector.SetActive(true);

        // Without a root, the whole page fades from big to normal; cachedUIObjects is handed to
        // the fader as given.
        if (rootToFade == null)
            rootToFade = UIPageRoot;
        UIScreenFader.Instance.PrepareToFadeFromBigToNormal(rootToFade, cachedUIObjects);
        UIScreenFader.Instance.FadeFromBigToNormal();
    }

    public void CloseUI()
    {
        CloseTooltip();
        Selector.SetActive(false);
        UIPageRoot.SetActive(false);
        VillageActionsManager.Instance.InsideBuildingUIRoot.SetActive(false);
    }

    public void CloseTooltip()
    {
        TooltipTitle.transform.parent.gameObject.SetActive(false);
    }

    // The browser's slots (children of RootChildrenToBeSelected) show these abilities; the slots left over are hidden.
    protected void ShowInSlots(AbilityData[] abilities, UIAbilityBrowserSlot.SlotTypeId slotType)
    {
        for (int i = 0; i < RootChildrenToBeSelected.transform.childCount; i++)
        {
            UIAbilityBrowserSlot slot = RootChildrenToBeSelected.transform.GetChild(i).GetComponent<UIAbilityBrowserSlot>();
            // E.g. 8 slots and 5 abilities: slots 0 to 4 are filled and shown, 5 to 7 hidden;
            // abilities beyond the slot count are not shown.
            slot.gameObject.SetActive(i < abilities.Length);
            if (i >= abilities.Length)
                continue;

            slot.SlotType = slotType;
            slot.AbilityRef = abilities[i];
            slot.IconRef.texture = abilities[i].Icon;
            slot.IconRef.gameObject.SetActive(true);
            slot.EmptySlotIcon.SetActive(false);
        }
    }

    // Left or up, right or down move the selector along the browser's slots; true when the key was one of these.
    protected bool MoveAlongSlots(HotkeyId id)
    {
        // The button list is rebuilt from the current children on each call.
        List<GameObject> buttons = new List<GameObject>();
        for (int i = 0; i < RootChildrenToBeSelected.transform.childCount; i++)
        {
            buttons.Add(RootChildrenToBeSelected.transform.GetChild(i).gameObject);
        }

        // Left and up both step back, and right and down both step forward, through the same slot
        // list.
        if (id == HotkeyId.MoveLeft || id == HotkeyId.MoveUp)
            SelectorManager.Instance.SetSelectToPrevious(Selector, buttons.ToArray(), SelectorRootCanvas);
        else if (id == HotkeyId.MoveRight || id == HotkeyId.MoveDown)
            SelectorManager.Instance.SetSelectToNext(Selector, buttons.ToArray(), SelectorRootCanvas);
        else
            return false;
        return true;
    }

    /// <summary>
    /// Reparents the marker under the item at its origin and unit scale; sibling index 0 draws it
    /// behind the item's other children.
    /// </summary>
    public void SetActiveItemTo(GameObject item, int siblingIndex = 0)
    {
        ActiveItemGraphicUI.SetActive(true);
        ActiveItemGraphicUI.transform.SetParent(item.transform);
        ActiveItemGraphicUI.transform.localPosition = Vector3.zero;
        ActiveItemGraphicUI.transform.localScale = Vector3.one;
        ActiveItemGraphicUI.transform.SetSiblingIndex(siblingIndex);
    }

    /// <summary>
    /// TextMesh Pro rich-text tag wrappers for tooltip text.
    /// </summary>
    public static string ColorCodeOrange(string text)
    {
        return "<color=#FFA53A>" + text + "</color>";
    }

    public static string ColorCodeRedish(string text)
    {
        return "<color=#E5533D>" + text + "</color>";
    }

    public static string GetLargeNumberSize(string text)
    {
        return "<size=140%>" + text + "</size>";
    }

    public static string GetLockedQuestionMark()
    {
        return "<size=300%>?</size>";
    }

    /// <summary>
    /// Greedy conversion: the largest value that fits is taken repeatedly, e.g. 14 gives X then IV,
    /// so "XIV"; 0 or negatives give an empty string.
    /// </summary>
    public static string GetRomanNumber(int number)
    {
        int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
        string[] numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

        string text = string.Empty;
        for (int i = 0; i < values.Length; i++)
        {
            while (number >= values[i])
            {
                text += numerals[i];
                number -= values[i];
            }
        }
        return text;
    }

    /// <summary>
    /// Index of the button's image; any id not listed maps to 0, as A_or_CROSS does.
    /// </summary>
    public static int GetButtonImageForHotkey(GamepadButtonId button)
    {
        switch (button)
        {
            case GamepadButtonId.A_or_CROSS: return 0;
            case GamepadButtonId.B_or_CIRCLE: return 1;
            case GamepadButtonId.X_or_SQUARE: return 2;
            case GamepadButtonId.Y_or_TRIANGLE: return 3;
            case GamepadButtonId.LEFTBUMPER: return 4;
            case GamepadButtonId.RIGHTBUMPER: return 5;
            case GamepadButtonId.LeftTriggerButton_or_ZL: return 6;
            case GamepadButtonId.RightTriggerButton_or_ZR: return 7;
            case GamepadButtonId.START: return 8;
            case GamepadButtonId.SELECT: return 9;
            case GamepadButtonId.UP: return 10;
            case GamepadButtonId.DOWN: return 11;
            case GamepadButtonId.LEFT: return 12;
            case GamepadButtonId.RIGHT: return 13;
        }
        return 0;
    }
}
