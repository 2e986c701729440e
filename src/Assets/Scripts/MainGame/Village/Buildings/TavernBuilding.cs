using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class TavernBuilding : VillageBuilding
{
    private static TavernBuilding _instance;

    public const int MaxBellySize = 4;

    public GameObject BellSizeUI;

    public static TavernBuilding Instance {
        get => _instance;
    }

    protected override void Awake() {
        
        base.Awake();
        _instance = this;
    }

    protected virtual void OnDestroy() {
        _instance = null;
    }

    public override void OnActivate() {
        base.OnActivate();
        
        ShowUI(null, null);
        SetActiveFood();
        // With no Selector assigned, no slot is selected and no tooltip is shown. The active-meal
        // marker is still set up.
        if(Selector != null) {
            // The first child of RootChildrenToBeSelected is the initial selection, so every child
            // needs a UITavernMealSlot component.
            SelectorManager.Instance.SetSelectorTo(Selector, RootChildrenToBeSelected.transform.GetChild(0).gameObject, SelectorRootCanvas, false);
            ShowTooltip(RootChildrenToBeSelected.transform.GetChild(0).GetComponent<UITavernMealSlot>());
        }
    }

    private void SetActiveFood() {
        // The active-item graphic is hidden first and is moved to the first slot whose Id equals
        // the gladiator's ActiveMeal. If no slot matches, it stays hidden.
        ActiveItemGraphicUI.SetActive(false);
        List<UITavernMealSlot> slots = new List<UITavernMealSlot>();

        for (int i = 0; i < RootChildrenToBeSelected.transform.childCount; i++) {
            slots.Add(RootChildrenToBeSelected.transform.GetChild(i).GetComponent<UITavernMealSlot>());
        }

        for (int i = 0; i < slots.Count; i++) {
            if(slots[i].Id == PlayerProfile.Instance.ActiveCampaign.MyGladiator.ActiveMeal) {
                SetActiveItemTo(slots[i].gameObject, 2);
                break;
            }
        }
    }
    
    public override bool IsUnlocked()
    {
        return PlayerProfile.Instance.ActiveCampaign.IsButcherUnlocked();
    }

    public override void PerformAction(HotkeyId id, GamepadInput controller)
    {
        // Input is ignored during screen fades.
        if(UIScreenFader.Instance.IsPerformingAnyKindOfFade())
            return;

        // The button list is rebuilt on every input from the current child order, so the
        // navigation below depends on that order.
        List<GameObject> buttons = new List<GameObject>();
        for (int i = 0; i < RootChildrenToBeSelected.transform.childCount; i++)
        {
            buttons.Add(RootChildrenToBeSelected.transform.GetChild(i).gameObject);
        }

        // Left and right step through the slots in child order without wrapping, then show the
        // newly selected slot's tooltip.
        if(id == HotkeyId.MoveLeft) {
            SelectorManager.Instance.SetSelectToPrevious(Selector, buttons.ToArray(), SelectorRootCanvas, wrap: false, playAudio: true);
            var ui = SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UITavernMealSlot>();
            ShowTooltip(ui);
        } else if (id == HotkeyId.MoveRight) {
            SelectorManager.Instance.SetSelectToNext(Selector, buttons.ToArray(), SelectorRootCanvas, wrap: false, playAudio: true);
            var ui = SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UITavernMealSlot>();
            ShowTooltip(ui);
        } else if(id == HotkeyId.MoveDown) { 
            // Up and down treat the slots as a grid: children 0, 1 and 2 on top, and 3 and 4
            // below. Down from 0 or 1 goes to 3, and down from 2 goes to 4. Up from 3 goes to 0,
            // and up from 4 goes to 2. Any other selection stays put, but its tooltip is still
            // refreshed. This needs at least five children.
            if(SelectorManager.Instance.SelectedButtonForSelector == buttons[0] || SelectorManager.Instance.SelectedButtonForSelector == buttons[1]) {
                SelectorManager.Instance.SetSelectorTo(Selector, buttons[3], SelectorRootCanvas, false);
            } else if(SelectorManager.Instance.SelectedButtonForSelector == buttons[2]) {
                SelectorManager.Instance.SetSelectorTo(Selector, buttons[4], SelectorRootCanvas, false);
            }
            var ui = SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UITavernMealSlot>();
            ShowTooltip(ui);
        } else if (id == HotkeyId.MoveUp) { 
            if(SelectorManager.Instance.SelectedButtonForSelector == buttons[3]) {
                SelectorManager.Instance.SetSelectorTo(Selector, buttons[0], SelectorRootCanvas, false);
            } else if(SelectorManager.Instance.SelectedButtonForSelector == buttons[4]) {
                SelectorManager.Instance.SetSelectorTo(Selector, buttons[2], SelectorRootCanvas, false);
            }
            var ui = SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UITavernMealSlot>();
            ShowTooltip(ui);
        } else if(id == HotkeyId.MainActionButton) {
            // The purchase and eat logic is handed to the selected slot itself.
            SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UITavernMealSlot>().OnActivate();
        }
        // tutorial
        if(id == HotkeyId.FourthActionButton) {
            AudioManager.Instance.PlaySfx(SoundFxId.UISelectorAccept);
            TutorialManager.Instance.ShowFullscreenTutorial(TutorialId.LearnAboutButcher, false);
        } else if(id == HotkeyId.Menu || controller != null && id == HotkeyId.SecondaryActionButton) {
            // Leaving goes through the building the village manager has in shopping range, not
            // directly through this instance.
            VillageActionsManager.Instance.BuildingInShopingRange.OnLeave();
        }
    }

    /// <summary>
    /// The remaining space starts at MaxBellySize, and each eaten meal's BellySpace is taken from
    /// it. For example, meals with space 1 and 2 leave 4 − 3 = 1. The result is not clamped at
    /// zero.
    /// </summary>
    public int GetRemainingBellySize() {
        int remainingBellySize = MaxBellySize;
        for (int i = 0; i < PlayerProfile.Instance.ActiveCampaign.MyGladiator.Meals.Count; i++)
        {
            var ui = UITavernMealSlot.MealStaticData.GetMeal(PlayerProfile.Instance.ActiveCampaign.MyGladiator.Meals[i]);
            remainingBellySize -= ui.BellySpace;
        }
        return remainingBellySize;
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void OnLeave(bool callEnterRange = true) {
        base.OnLeave(callEnterRange);
        CloseUI();
    }
    
    public void ShowTooltip(UITavernMealSlot slot) {
        TooltipTitle.transform.parent.gameObject.SetActive(true);
        TooltipTitle.gameObject.SetActive(true);
        TooltipText.gameObject.SetActive(true);
        TooltipWarningText.SetActive(false);

        // A slot whose unlocking match is not completed shows an empty title and a question mark,
        // and returns before any meal data is read.
        if(PlayerProfile.Instance.ActiveCampaign.IsMatchCompleted(slot.UnlocksAfterMatch) == false) {
            TooltipTitle.GetComponent<TMPro.TextMeshProUGUI>().text = string.Empty;
            TooltipText.GetComponent<TMPro.TextMeshProUGUI>().text = GetLockedQuestionMark();
            return;
        }

        // Showing the tooltip of the active meal also moves the active-item marker onto that slot.
        if(slot.Id == PlayerProfile.Instance.ActiveCampaign.MyGladiator.ActiveMeal) {
            SetActiveItemTo(slot.gameObject, 2);
        }

        // The title comes from the meal Id's enum name, with a space put before each capital
        // letter.
        TooltipTitle.GetComponent<TMPro.TextMeshProUGUI>().text = Helper.AddSpaceAfterCapitalLetter(slot.Id.ToString());
        var soupData = UITavernMealSlot.MealStaticData.GetMeal(slot.Id);
        TooltipText.GetComponent<TMPro.TextMeshProUGUI>().text = string.Empty;
        // Each bonus line is added only when its value is positive, so a meal with no damage,
        // health or energy bonus shows only its cost and the activation note.
        if(soupData.BonusDamagePercent > 0)
            TooltipText.GetComponent<TMPro.TextMeshProUGUI>().text += "\n" + "Damage: " + ColorCodeOrange("+" + soupData.BonusDamagePercent.ToString() + "%");
        if(soupData.BonusHealthPercent > 0)
            TooltipText.GetComponent<TMPro.TextMeshProUGUI>().text += "\n" + "Health: " + ColorCodeOrange("+" + soupData.BonusHealthPercent.ToString() + "%");
        if(soupData.ExtraEnergy > 0)
            TooltipText.GetComponent<TMPro.TextMeshProUGUI>().text += "\n" + "Energy: " + ColorCodeOrange("+" + soupData.ExtraEnergy.ToString());

        TooltipText.GetComponent<TMPro.TextMeshProUGUI>().text += "\n\n" + "Coins: " + ColorCodeOrange(soupData.BuyCost.ToString());

        TooltipText.GetComponent<TMPro.TextMeshProUGUI>().text += "\n\n" + "Activates when you enter the arena and lasts until you exit";
        if(PlayerProfile.Instance.ActiveCampaign.MyGladiator.ActiveMeal == soupData.Id) {
            TooltipText.GetComponent<TMPro.TextMeshProUGUI>().text += ColorCodeOrange("\n\nActive");
        }

        // The coin warning compares the coins with BuyCost. It appears even for the active meal,
        // since that case does not return early.
        if(PlayerProfile.Instance.ActiveCampaign.Dinari < soupData.BuyCost) {
            TooltipWarningText.gameObject.SetActive(true);
            TooltipWarningText.GetComponent<TMPro.TextMeshProUGUI>().text = "Not enough coins to eat";
        }
    }

}
