/*
 * OnActivate opens the page, fills the slots with Skills, refreshes each slot's look, selects the
 * first slot and shows its tooltip. PerformAction then routes keys to navigation, the slot's own
 * activation or unlearning, the tutorial, or leaving. Tooltip and upgrade checks are recomputed
 * from the active campaign each time.
 */
using TMPro;
using UnityEngine;

// The combat trainer: the hero spends skill points to learn and level up the skills shown in its browser, and unlearns them to get the points back.
public class CombatTrainingBuilding : VillageBuilding
{
    /// <summary>
    /// Set by Awake and cleared by OnDestroy, so Instance is null while no trainer exists.
    /// </summary>
    private static CombatTrainingBuilding _instance;

    public AbilityData[] Skills;

    public static CombatTrainingBuilding Instance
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
        return PlayerProfile.Instance.ActiveCampaign.IsCombatTrainerUnlocked();
    }

    public override void OnActivate()
    {
        base.OnActivate();
        ShowUI();

        ShowInSlots(Skills, UIAbilityBrowserSlot.SlotTypeId.Combat);
        // Must follow ShowInSlots, which decides which slots are active and what ability each
        // holds.
        UpdateBrowserStatus();

        // Needs at least one child under RootChildrenToBeSelected.
        GameObject first = RootChildrenToBeSelected.transform.GetChild(0).gameObject;
        SelectorManager.Instance.SetSelectorTo(Selector, first, SelectorRootCanvas, false);
        ShowTooltip(first.GetComponent<UIAbilityBrowserSlot>());
    }

    public override void PerformAction(HotkeyId id, GamepadInput controller)
    {
        // Keys are ignored during any fade, such as the one ShowUI starts.
        if (UIScreenFader.Instance.IsPerformingAnyKindOfFade())
            return;

        // Navigation is tried first, so the four move keys never reach the branches below.
        if (MoveAlongSlots(id))
        {
            ShowTooltip(SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UIAbilityBrowserSlot>());
        }
        else if (id == HotkeyId.MainActionButton)
        {
            SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UIAbilityBrowserSlot>().OnActivate();
        }
        else if (id == HotkeyId.ThirdActionButton)
        {
            SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UIAbilityBrowserSlot>().Unlearn();
        }
        else if (id == HotkeyId.FourthActionButton)
        {
            AudioManager.Instance.PlaySfx(SoundFxId.UISelectorAccept);
            TutorialManager.Instance.ShowFullscreenTutorial(TutorialId.LearnAboutCombatTraining, false);
        }
        else
        {
            // Anything else goes to the base, which leaves on Menu, or on the secondary button
            // when a controller is given.
            base.PerformAction(id, controller);
        }
    }

    public override void OnLeave(bool callEnterRange = true)
    {
        base.OnLeave(callEnterRange);
        CloseUI();
    }

    /// <summary>
    /// True only when the slot is unlocked, below its max level and affordable with the free skill
    /// points; e.g. level 2 of max 3 can upgrade if affordable, level 3 of 3 cannot.
    /// </summary>
    public bool CanUpgradeSlot(UIAbilityBrowserSlot slot)
    {
        int level = PlayerProfile.Instance.ActiveCampaign.GetAbilityLevel(slot.AbilityRef.UniqueAssetId);
        return slot.IsUnlocked() && level < slot.AbilityRef.MaxLevelToUpgrade
            && slot.CanAfford(PlayerProfile.Instance.ActiveCampaign.GetSkillPointsAvailable());
    }

    public void UpdateBrowserStatus()
    {
        for (int i = 0; i < RootChildrenToBeSelected.transform.childCount; i++)
        {
            UIAbilityBrowserSlot slot = RootChildrenToBeSelected.transform.GetChild(i).GetComponent<UIAbilityBrowserSlot>();
            // Hidden slots are those ShowInSlots left without an ability, so they are skipped.
            if (slot.gameObject.activeSelf == false)
                continue;

            slot.SetStateForSlot();
            // Unlocked slots show in color with their level; locked ones stay gray.
            if (slot.IsUnlocked())
            {
                slot.DisableGrayscale();
                slot.SetLevel();
            }
            else
            {
                slot.EnableGrayscale();
            }
        }
    }

    public void ShowTooltip(UIAbilityBrowserSlot slot)
    {
        // The tooltip root is the title's parent, the object CloseTooltip hides.
        TooltipTitle.transform.parent.gameObject.SetActive(true);
        TooltipTitle.gameObject.SetActive(true);
        TooltipText.gameObject.SetActive(true);
        TooltipWarningText.SetActive(false);

        AbilityData ability = slot.AbilityRef;
        int level = PlayerProfile.Instance.ActiveCampaign.GetAbilityLevel(ability.UniqueAssetId);

        TooltipTitle.GetComponent<TextMeshProUGUI>().text = ability.DisplayName;
        TooltipText.GetComponent<TextMeshProUGUI>().text = ability.BasicDescription + "\n";
        // Each script component on the ability adds its own tooltip line.
        BaseScriptData[] scripts = ability.GetComponents<BaseScriptData>();
        for (int i = 0; i < scripts.Length; i++)
        {
            TooltipText.GetComponent<TextMeshProUGUI>().text += scripts[i].GetTooltipDescription();
        }

        TooltipText.GetComponent<TextMeshProUGUI>().text += "\n\nLevel: " + ColorCodeOrange(level.ToString() + "/" + ability.MaxLevelToUpgrade.ToString());
        // At max level the tooltip stops here, e.g. "Level: 5/5" then "Maximum", with no cost or
        // warning.
        if (level >= ability.MaxLevelToUpgrade)
        {
            TooltipText.GetComponent<TextMeshProUGUI>().text += "\nMaximum";
            return;
        }
        TooltipText.GetComponent<TextMeshProUGUI>().text += "\nSkill points: " + ColorCodeOrange(ability.UnlockCost.ToString());

        // A locked slot shows only the level requirement; the skill point warning is checked just
        // for unlocked slots.
        if (!slot.IsUnlocked())
        {
            TooltipWarningText.SetActive(true);
            TooltipWarningText.GetComponent<TextMeshProUGUI>().text = "Requires level " + ability.MinimumLevelRequiredToUnlock.ToString();
        }
        else if (!CanUpgradeSlot(slot))
        {
            TooltipWarningText.SetActive(true);
            TooltipWarningText.GetComponent<TextMeshProUGUI>().text = "Not enough skill points";
        }
    }
}
