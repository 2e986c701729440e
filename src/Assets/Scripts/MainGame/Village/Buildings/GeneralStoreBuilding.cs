/*
 * OnActivate opens the page, fills the slots with Wares as Godpower slots, marks the ware the hero
 * carries, and selects the first slot with its tooltip. The main action buys the selected ware;
 * other keys navigate or go to the base class.
 */
using TMPro;
using UnityEngine;

// The general store: wares for the arena (ability prefabs) bought with dinari. The bought ware, with its charges,
// goes into the hero's first memory slot in battle and each use spends a charge.
public class GeneralStoreBuilding : VillageBuilding
{
    private static GeneralStoreBuilding _instance;

    public AbilityData[] Wares;

    public static GeneralStoreBuilding Instance
    {
        get
        {
            return _instance;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        _instance = this;
    }

    protected virtual void OnDestroy()
    {
        _instance = null;
    }

    public override bool IsUnlocked()
    {
        return PlayerProfile.Instance.ActiveCampaign.IsGeneralStoreUnlocked();
    }

    public override void OnActivate()
    {
        base.OnActivate();
        ShowUI();
        ShowInSlots(Wares, UIAbilityBrowserSlot.SlotTypeId.Godpower);
        SetActiveWare();

        GameObject first = RootChildrenToBeSelected.transform.GetChild(0).gameObject;
        SelectorManager.Instance.SetSelectorTo(Selector, first, SelectorRootCanvas, false);
        ShowTooltip(first.GetComponent<UIAbilityBrowserSlot>());
    }

    /// <summary>
    /// Moves the active marker under the slot whose index matches the carried ware in Wares,
    /// relying on slot i holding Wares[i] as ShowInSlots sets; with no match the marker stays
    /// hidden.
    /// </summary>
    void SetActiveWare()
    {
        ActiveItemGraphicUI.SetActive(false);
        for (int i = 0; i < Wares.Length; i++)
        {
            if (Wares[i].UniqueAssetId == PlayerProfile.Instance.ActiveCampaign.MyGladiator.GeneralStoreItem)
                SetActiveItemTo(RootChildrenToBeSelected.transform.GetChild(i).gameObject);
        }
    }

    public override void PerformAction(HotkeyId id, GamepadInput controller)
    {
        if (UIScreenFader.Instance.IsPerformingAnyKindOfFade())
            return;

        if (MoveAlongSlots(id))
        {
            ShowTooltip(SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UIAbilityBrowserSlot>());
        }
        else if (id == HotkeyId.MainActionButton)
        {
            Buy(SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UIAbilityBrowserSlot>());
        }
        else
        {
            base.PerformAction(id, controller);
        }
    }

    // The ware replaces what the hero carried, with a full set of its charges.
    void Buy(UIAbilityBrowserSlot slot)
    {
        // Affordability is checked against dinari before anything changes; a failed buy only plays
        // the error sound.
        if (!slot.CanAfford(PlayerProfile.Instance.ActiveCampaign.Dinari))
        {
            AudioManager.Instance.PlaySfx(SoundFxId.UIError);
            return;
        }
        // E.g. 300 dinari and a cost of 120 leave 180.
        PlayerProfile.Instance.ActiveCampaign.Dinari -= slot.AbilityRef.UnlockCost;
        PlayerProfile.Instance.ActiveCampaign.MyGladiator.GeneralStoreItem = slot.AbilityRef.UniqueAssetId;
        // Rebuying the ware already carried also restores its charges to full.
        PlayerProfile.Instance.ActiveCampaign.MyGladiator.GeneralStoreItemCharges = slot.AbilityRef.Charges;
        AudioManager.Instance.PlaySfx(AcceptPurchaseSfx);
        // The marker and tooltip are refreshed so they show the new ware, its charges and the new
        // balance.
        SetActiveWare();
        ShowTooltip(slot);
    }

    public override void OnLeave(bool callEnterRange = true)
    {
        base.OnLeave(callEnterRange);
        CloseUI();
    }

    /// <summary>
    /// Builds the name, description, each script's line, the charge count and the enlarged coin
    /// cost. It then adds the charges left if the hero carries this ware, and a warning when the
    /// dinari do not cover it.
    /// </summary>
    public void ShowTooltip(UIAbilityBrowserSlot slot)
    {
        TooltipTitle.transform.parent.gameObject.SetActive(true);
        TooltipTitle.gameObject.SetActive(true);
        TooltipText.gameObject.SetActive(true);
        TooltipWarningText.SetActive(false);

        AbilityData ware = slot.AbilityRef;
        TextMeshProUGUI text = TooltipText.GetComponent<TextMeshProUGUI>();
        TooltipTitle.GetComponent<TextMeshProUGUI>().text = ware.DisplayName;
        text.text = ware.BasicDescription + "\n";
        BaseScriptData[] scripts = ware.GetComponents<BaseScriptData>();
        for (int i = 0; i < scripts.Length; i++)
        {
            text.text += scripts[i].GetTooltipDescription();
        }
        text.text += "\n\nCharges: " + ColorCodeOrange(ware.Charges.ToString());
        text.text += "\n\nCoins" + "\n" + ColorCodeOrange(GetLargeNumberSize(ware.UnlockCost.ToString()));

        GladiatorDataStruct hero = PlayerProfile.Instance.ActiveCampaign.MyGladiator;
        // E.g. a carried ware with 2 charges left adds "Active: 2 left" in orange.
        if (hero.GeneralStoreItem == ware.UniqueAssetId)
        {
            text.text += ColorCodeOrange("\n\nActive: " + hero.GeneralStoreItemCharges.ToString() + " left");
        }
        // The warning depends only on cost, so it can appear for the ware already carried.
        if (!slot.CanAfford(PlayerProfile.Instance.ActiveCampaign.Dinari))
        {
            TooltipWarningText.SetActive(true);
            TooltipWarningText.GetComponent<TextMeshProUGUI>().text = "Not enough coins to purchase";
        }
    }
}
