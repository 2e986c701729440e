/*
 * Runs the village amulet shop screen: activating it opens the UI, points the shared selector at
 * the first amulet slot, shows that slot's tooltip, and unlocks an achievement when every visible
 * slot has reached its maximum level. An amulet's level comes from the campaign's total stars: it
 * stays at 1 until the stars exceed the minimum, then rises by one for each full stars-per-level
 * step, capped at the maximum level. Static getters turn those levels into bonus values, which the
 * tooltip shows. Hotkeys move the selector through the children of RootChildrenToBeSelected, which
 * every method reads by child index as the slot list. Leaving trims upgraded skills while skill
 * points are negative, then closes the UI.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using TextMeshPro = TMPro.TextMeshProUGUI;

public class AmuletStoreBuilding : VillageBuilding
{
    /// <summary>
    /// Static handle for the single shop building. Awake sets it, so the most recent instance to
    /// wake is the one returned.
    /// </summary>
    private static AmuletStoreBuilding _instance;
    public static AmuletStoreBuilding Instance { get { return _instance; } }

    protected override void Awake()
    {
        base.Awake();
        _instance = this;
    }

    /// <summary>
    /// Clears the static handle, so Instance returns null once this building is destroyed.
    /// </summary>
    protected virtual void OnDestroy()
    {
        _instance = null;
    }

    public override bool IsUnlocked()
    {
        return PlayerProfile.Instance.ActiveCampaign.IsAmuletsUnlocked();
    }

    public override void OnActivate()
    {
        base.OnActivate();
        ShowUI();

        // The first slot is selected only when a selector exists, and this needs
        // RootChildrenToBeSelected to have at least one child.
        if (Selector != null)
        {
            SelectorManager.Instance.SetSelectorTo(Selector, RootChildrenToBeSelected.transform.GetChild(0).gameObject, SelectorRootCanvas, false);

            ShowTooltip(RootChildrenToBeSelected.transform.GetChild(0).GetComponent<UIEgyptAmuletSlot>());
        }

        // Instance is the same object as this once Awake has run, so this checks the shop's own
        // slots.
        if (Instance.DoesOwnAllAmulets())
            AchievementManager.Instance.UnlockAchievement(Achievement.FAVORGODS_ACH);
    }

    /// <summary>
    /// Repeats the level formula for each active slot, without the cap, and fails on the first slot
    /// below MaxLevels. For example, with 40 stars and ExtraGoldAmulet (minimum 15, 9 per level),
    /// 25 / 9 = 2 gives level 3, which is below 8, so it returns false. Inactive slots are skipped,
    /// so with no active slots the method returns true.
    /// </summary>
    public bool DoesOwnAllAmulets()
    {
        int global = PlayerProfile.Instance.ActiveCampaign.GetTotalStarsAchieved();

        List<UIEgyptAmuletSlot> _slots = new List<UIEgyptAmuletSlot>();

        for (int i = 0; i < RootChildrenToBeSelected.transform.childCount; i++)
        {
            _slots.Add(RootChildrenToBeSelected.transform.GetChild(i).GetComponent<UIEgyptAmuletSlot>());
        }
        global = PlayerProfile.Instance.ActiveCampaign.GetTotalStarsAchieved();

        for (int i = 0; i < _slots.Count; i++)
        {
            if (_slots[i].gameObject.activeSelf == false)
                continue;

            int min = GetMinimumStarsForAmulet(_slots[i].Id);

            int level = 1;
            // At or below the minimum the level stays 1. Integer division drops partial steps, so
            // 23 stars past the minimum at 9 per level adds only 2.
            if(global - min > 0)
            {
                level += (global - min) / GetStarsPerLevelForAmulet(_slots[i].Id);
            }

            if (level < _slots[i].MaxLevels)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Hides the active-item graphic, then moves it onto the first slot whose Id matches the amulet
    /// the gladiator is wearing. If no slot matches, the graphic stays hidden.
    /// </summary>
    void SetActiveItem()
    {
        ActiveItemGraphicUI.SetActive(false);

        List<UIEgyptAmuletSlot> _slots = new List<UIEgyptAmuletSlot>();

        for (int i = 0; i < RootChildrenToBeSelected.transform.childCount; i++)
        {
            _slots.Add(RootChildrenToBeSelected.transform.GetChild(i).GetComponent<UIEgyptAmuletSlot>());
        }


        for (int i = 0; i < _slots.Count; i++)
        {
            if(_slots[i].Id == PlayerProfile.Instance.ActiveCampaign.MyGladiator.AmuletWearing)
            {
                SetActiveItemTo(_slots[i].gameObject);
                break;
            }
        }
    }

    /// <summary>
    /// Input is ignored while any screen fade runs, so the selector cannot move during a
    /// transition.
    /// </summary>
    public override void PerformAction(HotkeyId id, GamepadInput controller)
    {
        if (UIScreenFader.Instance.IsPerformingAnyKindOfFade())
            return;

        // The button list is rebuilt from the children in order on each call, so the selector
        // always walks the current slots.
        List<GameObject> _buttons = new List<GameObject>();

        for (int i = 0; i < RootChildrenToBeSelected.transform.childCount; i++)
        {
            _buttons.Add(RootChildrenToBeSelected.transform.GetChild(i).gameObject);
        }

        if (id == HotkeyId.MoveLeft)
        {
            SelectorManager.Instance.SetSelectToPrevious(Selector, _buttons.ToArray(), SelectorRootCanvas, false, false, true);

            UIEgyptAmuletSlot slot = SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UIEgyptAmuletSlot>();

            ShowTooltip(slot);
        }
        else if (id == HotkeyId.MoveRight)
        {
            SelectorManager.Instance.SetSelectToNext(Selector, _buttons.ToArray(), SelectorRootCanvas, false, false, true);

            UIEgyptAmuletSlot slot = SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UIEgyptAmuletSlot>();

            ShowTooltip(slot);
        }
        else if (id == HotkeyId.MoveUp)
        {
            // Up moves three slots back as three single steps, and only the last step passes true
            // as the final argument. Down mirrors this going forward.
            for(int i =0; i < 3; i++)
                SelectorManager.Instance.SetSelectToPrevious(Selector, _buttons.ToArray(), SelectorRootCanvas, false, false, i == 2);

            UIEgyptAmuletSlot slot = SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UIEgyptAmuletSlot>();

            ShowTooltip(slot);
        }
        else if (id == HotkeyId.MoveDown)
        {
            for (int i = 0; i < 3; i++)
                SelectorManager.Instance.SetSelectToNext(Selector, _buttons.ToArray(), SelectorRootCanvas, false, false, i == 2);

            UIEgyptAmuletSlot slot = SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UIEgyptAmuletSlot>();

            ShowTooltip(slot);
        } 
        else if (id == HotkeyId.MainActionButton)
        {
            // Confirms by calling OnActivate on the currently selected slot.
            UIEgyptAmuletSlot slot = SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UIEgyptAmuletSlot>();
            slot.OnActivate();
        }
        else if(id == HotkeyId.FourthActionButton)
        {
            AudioManager.Instance.PlaySfx(SoundFxId.UISelectorAccept);
            TutorialManager.Instance.ShowFullscreenTutorial(TutorialId.LearnAboutAmulets, false);
        }
        else if (id == HotkeyId.Menu || (controller != null && id == HotkeyId.SecondaryActionButton))
        {
            VillageActionsManager.Instance.BuildingInShopingRange.OnLeave();
        }
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void OnLeave(bool callEnterRange = true)
    {
        //Remove upgraded skills beyond the available skill points
        if (PlayerProfile.Instance.ActiveCampaign.GetSkillPointsAvailable() < 0)
        {
            // The count is taken once in the initializer, so it stays fixed while the list
            // shrinks. For example, -2 available points removes the last two entries of
            // UpgradedSkills.
            for (int i = Mathf.Abs(PlayerProfile.Instance.ActiveCampaign.GetSkillPointsAvailable()), j = 0; j < i; j++)
            {
                PlayerProfile.Instance.ActiveCampaign.UpgradedSkills.RemoveAt(PlayerProfile.Instance.ActiveCampaign.UpgradedSkills.Count - 1);
            }
        }

        // The skills are trimmed before the base leave logic and CloseUI run.
        base.OnLeave(callEnterRange);
        CloseUI();
    }

    /// <summary>
    /// Returns 4 per level. For example, 33 stars gives (33 - 15) / 9 = 2, so level 3 and 12. The
    /// cap of 8 limits the result to 32.
    /// </summary>
    public static int GetExtraGoldForAmulet()
    {
        int min = GetMinimumStarsForAmulet(ArtifactAmuletOfEgyptId.ExtraGoldAmulet);

        int global = PlayerProfile.Instance.ActiveCampaign.GetTotalStarsAchieved();

        int level = 1;
        if (global - min > 0)
        {
            level += (global - min) / GetStarsPerLevelForAmulet(ArtifactAmuletOfEgyptId.ExtraGoldAmulet);
        }

        if (level > GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.ExtraGoldAmulet))
            level = GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.ExtraGoldAmulet);

        return level * 4;
    }

    /// <summary>
    /// Returns 6 per level at 8 stars per level with a cap of 10, so the range is 6 to 60.
    /// </summary>
    public static int GetExtraBonusEnergyForAmulet()
    {
        int min = GetMinimumStarsForAmulet(ArtifactAmuletOfEgyptId.BonusStartingEnergy);

        int global = PlayerProfile.Instance.ActiveCampaign.GetTotalStarsAchieved();

        int level = 1;
        if (global - min > 0)
        {
            level += (global - min) / GetStarsPerLevelForAmulet(ArtifactAmuletOfEgyptId.BonusStartingEnergy);
        }

        if (level > GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.BonusStartingEnergy))
            level = GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.BonusStartingEnergy);

        return level * 6;
    }

    /// <summary>
    /// Returns the level itself at 25 stars per level with a cap of 3, so 1 to 3 points. For
    /// example, 65 stars gives 50 / 25 = 2 and level 3.
    /// </summary>
    public static int GetExtraSkillPointsForAmulet()
    {
        int min = GetMinimumStarsForAmulet(ArtifactAmuletOfEgyptId.BonusSkillPoint);

        int global = PlayerProfile.Instance.ActiveCampaign.GetTotalStarsAchieved();

        int level = 1;
        if (global - min > 0)
        {
            level += (global - min) / GetStarsPerLevelForAmulet(ArtifactAmuletOfEgyptId.BonusSkillPoint);
        }

        if (level > GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.BonusSkillPoint))
            level = GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.BonusSkillPoint);

        return level;
    }

    /// <summary>
    /// Returns half a second per level at 10 stars per level with a cap of 8, so 0.5 to 4 seconds.
    /// </summary>
    public static float GetExtraTimeForGodsForAmulet()
    {
        int min = GetMinimumStarsForAmulet(ArtifactAmuletOfEgyptId.ExtraTimeForGods);

        int global = PlayerProfile.Instance.ActiveCampaign.GetTotalStarsAchieved();

        int level = 1;
        if (global - min > 0)
        {
            level += (global - min) / GetStarsPerLevelForAmulet(ArtifactAmuletOfEgyptId.ExtraTimeForGods);
        }

        if (level > GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.ExtraTimeForGods))
            level = GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.ExtraTimeForGods);

        return level * 0.5f;
    }

    /// <summary>
    /// Computes the capped level at 16 stars per level with a cap of 6, then passes the level and
    /// the cap to ArenaCrowndManager. The tooltip reads the returned Vector2 as a range of seconds,
    /// from x to y.
    /// </summary>
    public static Vector2 GetTimesToThrowStonesAmulet()
    {
        int min = GetMinimumStarsForAmulet(ArtifactAmuletOfEgyptId.TheChosenOne);

        int global = PlayerProfile.Instance.ActiveCampaign.GetTotalStarsAchieved();

        int level = 1;
        if (global - min > 0)
        {
            level += (global - min) / GetStarsPerLevelForAmulet(ArtifactAmuletOfEgyptId.TheChosenOne);
        }

        if (level > GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.TheChosenOne))
            level = GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.TheChosenOne);


        return ArenaCrowndManager.GetActualCooldownForThrowStonesBasedOnAmuletPower(level, GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId.TheChosenOne));
    }

    /// <summary>
    /// Every amulet id shares the same minimum of 15 stars.
    /// </summary>
    public static int GetMinimumStarsForAmulet(ArtifactAmuletOfEgyptId id)
    {
        return 15;
    }

    /// <summary>
    /// Ids not listed return 0.
    /// </summary>
    public static int GetStarsPerLevelForAmulet(ArtifactAmuletOfEgyptId id)
    {
        switch (id)
        {
            case ArtifactAmuletOfEgyptId.TheChosenOne:
                return 16;


            case ArtifactAmuletOfEgyptId.BonusSkillPoint:
                return 25;

            case ArtifactAmuletOfEgyptId.BonusStartingEnergy:
                return 8;

            case ArtifactAmuletOfEgyptId.ExtraGoldAmulet:
                return 9;

            case ArtifactAmuletOfEgyptId.ExtraTimeForGods:
                return 10;
        }

        return 0;
    }

    /// <summary>
    /// Ids not listed return 0 as the maximum level.
    /// </summary>
    public static int GetMaximumLevelForAmulet(ArtifactAmuletOfEgyptId id)
    {
        switch (id)
        {
            case ArtifactAmuletOfEgyptId.TheChosenOne:
                return 6;


            case ArtifactAmuletOfEgyptId.BonusSkillPoint:
                return 3;

            case ArtifactAmuletOfEgyptId.BonusStartingEnergy:
                return 10;

            case ArtifactAmuletOfEgyptId.ExtraGoldAmulet:
                return 8;

            case ArtifactAmuletOfEgyptId.ExtraTimeForGods:
                return 8;
        }

        return 0;
    }

    /// <summary>
    /// Builds the tooltip text in a fixed order: the title, the description, each attached
    /// BaseScriptData's text, a bonus line chosen by the slot's id, the level, then either
    /// "Maximum" or the next threshold, and finally "Active" when the amulet is worn. The level
    /// here uses the slot's own MinimumStars, StarsRequiredPerLevel and MaxLevels fields rather
    /// than the static tables above.
    /// </summary>
    public void ShowTooltip(UIEgyptAmuletSlot slot)
    {
        // The parent panel is turned on along with the title and text, and the warning line is
        // hidden for amulet tooltips.
        TooltipTitle.transform.parent.gameObject.SetActive(true);
        TooltipTitle.gameObject.SetActive(true);
        TooltipText.gameObject.SetActive(true);
        TooltipWarningText.gameObject.SetActive(false);

        TooltipTitle.GetComponent<TextMeshPro>().text = slot.DisplayName;


        BaseScriptData[] scripts = slot.GetComponents<BaseScriptData>();


        for (int i = 0; i < PlayerProfile.Instance.ActiveCampaign.AmuletLeveling.Count; i++)
        {
            if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.AmuletWearing == PlayerProfile.Instance.ActiveCampaign.AmuletLeveling[i].Id)
            {
                break;
            }
        }

        int min = slot.MinimumStars;

        int global = PlayerProfile.Instance.ActiveCampaign.GetTotalStarsAchieved();

        // Called on each tooltip refresh, so the active marker keeps following the worn amulet as
        // the selection moves.
        SetActiveItem();

        // Assigning the text first clears the previous slot's tooltip before the other parts are
        // appended.
        TooltipText.GetComponent<TextMeshPro>().text = slot.DisplayDescription;
        TooltipText.GetComponent<TextMeshPro>().text += "\n";
        for (int i = 0; i < scripts.Length; i++)
        {
            TooltipText.GetComponent<TextMeshPro>().text += scripts[i].GetTooltipDescription();
        }

        int level = 1;
        if (global - min > 0)
        {
            level += (global - min) / slot.StarsRequiredPerLevel ;
        }

        if (level > slot.MaxLevels)
            level = slot.MaxLevels;

        switch(slot.Id)
        {
            
            case ArtifactAmuletOfEgyptId.TheChosenOne:
                Vector2 stone_time = GetTimesToThrowStonesAmulet();
                // Formats both ends of the cooldown range to one decimal place.
                TooltipText.GetComponent<TextMeshPro>().text += string.Format("\nEvery {0} - {1} seconds", stone_time.x.ToString("F1"), stone_time.y.ToString("F1"));
                break;

            case ArtifactAmuletOfEgyptId.BonusSkillPoint:
                TooltipText.GetComponent<TextMeshPro>().text += "\n" + "Bonus: " + VillageBuilding.ColorCodeOrange(string.Format("+{0}", GetExtraSkillPointsForAmulet()));
                break;

            case ArtifactAmuletOfEgyptId.ExtraGoldAmulet:
                TooltipText.GetComponent<TextMeshPro>().text += "\n" + "Bonus: " + VillageBuilding.ColorCodeOrange(string.Format("+{0}% gold", GetExtraGoldForAmulet()));
                break;

            case ArtifactAmuletOfEgyptId.ExtraTimeForGods:
                TooltipText.GetComponent<TextMeshPro>().text += "\n" + "Bonus: " + VillageBuilding.ColorCodeOrange(string.Format("+{0} seconds", GetExtraTimeForGodsForAmulet()));
                break;

            case ArtifactAmuletOfEgyptId.BonusStartingEnergy:
                TooltipText.GetComponent<TextMeshPro>().text += "\n" + "Bonus: " + VillageBuilding.ColorCodeOrange(string.Format("{0}% energy", GetExtraBonusEnergyForAmulet()));
                break;
        }

        TooltipText.GetComponent<TextMeshPro>().text += "\n\n" + "Level: " + VillageBuilding.ColorCodeOrange(level.ToString() + "/" + slot.MaxLevels);

        // A level at or above MaxLevels shows "Maximum" instead of a next threshold.
        if (level >= slot.MaxLevels)
        {
            TooltipText.GetComponent<TextMeshPro>().text += "\nMaximum";
        }
        else
        {
            // This is the star total at which the formula first yields level + 1. For example,
            // with a minimum of 15, 9 per level and level 3, next is 42, and (42 - 15) / 9 = 3
            // gives level 4.
            int next = slot.StarsRequiredPerLevel*level + min;

            TooltipText.GetComponent<TextMeshPro>().text += "\nNext level at " + VillageBuilding.ColorCodeOrange(next.ToString() + " stars");

        }

        // Marks the slot as the amulet currently being worn.
        if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.AmuletWearing == slot.Id)
            TooltipText.GetComponent<TextMeshPro>().text += VillageBuilding.ColorCodeOrange("\n\nActive");
    }
}
