/*
 * Drives one ability tile in a village building's browser. It shows the campaign's progress with
 * level pips and a grayscale icon, and it buys or refunds upgrades. Combat tiles spend skill
 * points, record each upgrade in the campaign's UpgradedSkills, then ask CombatTrainingBuilding to
 * refresh the browser and the tooltip. Godpower tiles are priced in Dinari. Tooltips open through
 * CombatTrainingBuilding for Combat and Tactics, and close through TempleBuilding for Godpower and
 * Prayer. AbilityRef and SlotType must be set before most calls, since most methods read them.
 */
using AlsaRa.Server;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIAbilityBrowserSlot : MonoBehaviour
{
    public enum SlotTypeId
    {
        Combat,
        Godpower,
        Tactics,
        Prayer
    }

    [NonSerialized]
    public AbilityData AbilityRef;
    [NonSerialized]
    public SlotTypeId SlotType;

    public RawImage IconRef;
    public GameObject EmptySlotIcon;
    public GameObject DinariTextUI;
    public GameObject AbilityLevelUI;

    /// <summary>
    /// Created on first use and then kept for this tile.
    /// </summary>
    private Material GrayscaleMaterial;
    
    public void EnableGrayscale()
    {
        if (GrayscaleMaterial == null)
        {
            // Built once per tile from a shader in Resources; the 0.8 alpha makes the grayed icon
            // partly transparent.
            GrayscaleMaterial = new Material(Resources.Load<Shader>("GrayscaleShader"));
            GrayscaleMaterial.color = new Color(1, 1, 1, 0.8f);
        }
        IconRef.GetComponent<RawImage>().material = GrayscaleMaterial;
        // The material takes whatever texture the icon holds at this moment, so call this after
        // the icon texture is assigned.
        GrayscaleMaterial.mainTexture = IconRef.GetComponent<RawImage>().texture;


        AbilityLevelUI.SetActive(false);
    }
    
    public void DisableGrayscale()
    {
        IconRef.GetComponent<RawImage>().material = null;
        AbilityLevelUI.SetActive(true);
    }

    public bool CanAfford(int currency)
    {
        // The cost check includes equality: a cost of 3 is affordable with exactly 3.
        if (currency >= AbilityRef.UnlockCost)
        {
            return true;
        }
        return false;
    }

    public void SetLevel()
    {
        int CurLevel = PlayerProfile.Instance.ActiveCampaign.GetAbilityLevel(AbilityRef.UniqueAssetId);

        //prep
        for (int i = 0; i < AbilityLevelUI.transform.childCount; i++)
        {
            AbilityLevelUI.transform.GetChild(i).gameObject.SetActive(false);
        }

        // Shows one empty pip per upgradable level; AbilityLevelUI needs at least
        // MaxLevelToUpgrade children.
        for (int i = 0; i < AbilityRef.MaxLevelToUpgrade; i++)
        {
            AbilityLevelUI.transform.GetChild(i).gameObject.SetActive(true);
            AbilityLevelUI.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }

        // Fills pips up to the current level, e.g. a maximum of 3 at level 1 shows three pips with
        // the first filled.
        for (int i = 0; i < CurLevel; i++)
        {
            AbilityLevelUI.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }
    }

    public void SetStateForSlot()
    {
        // A Combat tile already in UpgradedSkills counts as purchased; otherwise skill points
        // decide. Godpower compares Dinari only, while Prayer and Tactics are always treated as
        // purchased.
        switch (SlotType)
        {
            case SlotTypeId.Combat:
                if (PlayerProfile.Instance.ActiveCampaign.UpgradedSkills.Contains(AbilityRef.UniqueAssetId))
                {
                    SetToAlreadyPurchased();
                }
                else
                {
                    int Available = PlayerProfile.Instance.ActiveCampaign.GetSkillPointsAvailable();
                    if (CanAfford(Available))
                    {
                        SetToAvaiableForPurchase();
                    }
                    else
                    {
                        //can't afford
                        SetToNoMoneyForPurchase();
                    }
                }
                break;
            case SlotTypeId.Godpower:
                if (CanAfford(PlayerProfile.Instance.ActiveCampaign.Dinari))
                {
                    SetToAvaiableForPurchase();
                }
                else
                {
                    //can't afford
                    SetToNoMoneyForPurchase();
                }
                break;
            case SlotTypeId.Prayer:
                SetToAlreadyPurchased();
                break;
            case SlotTypeId.Tactics:
                SetToAlreadyPurchased();
                break;
        }
    }

    public void SetToAlreadyPurchased()
    {
    } 
    public void SetToAvaiableForPurchase()
    {
    }
    public void SetToNoMoneyForPurchase()
    {
    }

    public void Unlearn()
    {
        switch(SlotType)
        {
            case SlotTypeId.Combat:
                {
                    int CurLevel = PlayerProfile.Instance.ActiveCampaign.GetAbilityLevel(AbilityRef.UniqueAssetId);
                    // Only an ability with at least one level can be unlearned; its id is removed
                    // from UpgradedSkills, then the browser and tooltip are refreshed.
                    if (CurLevel > 0)
                    {
                        PlayerProfile.Instance.ActiveCampaign.UpgradedSkills.Remove(AbilityRef.UniqueAssetId);
                        CombatTrainingBuilding.Instance.UpdateBrowserStatus();
                        CombatTrainingBuilding.Instance.ShowTooltip(this);
                    }
                    break;
                }
        }
    }

    public bool IsUnlocked()
    {
        // Locked while the gladiator's level is below the ability's minimum; an equal level
        // unlocks it.
        if (AbilityRef.MinimumLevelRequiredToUnlock > PlayerProfile.Instance.ActiveCampaign.MyGladiator.Level)
        {
            //can not unlock!
            return false;
        }

        return true;
    }

    public void OnActivate()
    {
        switch (SlotType)
        {
            case SlotTypeId.Combat:
                {
                    int CurLevel = PlayerProfile.Instance.ActiveCampaign.GetAbilityLevel(AbilityRef.UniqueAssetId);
                    // The checks run in order: locked, max level, building veto, then cost. Each
                    // of the first three failures plays the error sound, but no sound plays while
                    // the warning text is showing or when points fall short.
                    if (!IsUnlocked())
                    {
                        AudioManager.Instance.PlaySfx(SoundFxId.UIError);
                        break;
                    }
                    if ((!CombatTrainingBuilding.Instance.TooltipWarningText.activeInHierarchy))
                    {
                        //check if this level is the max
                        if (CurLevel == AbilityRef.MaxLevelToUpgrade)
                        {
                            //can not upgrade this any further!
                            AudioManager.Instance.PlaySfx(SoundFxId.UIError);
                            break;
                        }

                        //check if this is available and we elected to act on it
                        if (!CombatTrainingBuilding.Instance.CanUpgradeSlot(this))
                        {
                            AudioManager.Instance.PlaySfx(SoundFxId.UIError);
                            break;
                        }


                        int Available = PlayerProfile.Instance.ActiveCampaign.GetSkillPointsAvailable();
                        if (CanAfford(Available))
                        {
                            // Each upgrade records the ability's id once more; the refresh then
                            // redraws the browser and this tile's tooltip.
                            PlayerProfile.Instance.ActiveCampaign.UpgradedSkills.Add(AbilityRef.UniqueAssetId);
                            CombatTrainingBuilding.Instance.UpdateBrowserStatus();
                            CombatTrainingBuilding.Instance.ShowTooltip(this);
                            if (CombatTrainingBuilding.Instance.AcceptPurchaseSfx != null)
                            {
                                AudioManager.Instance.PlaySfx(CombatTrainingBuilding.Instance.AcceptPurchaseSfx);
                            }
                        }
                    }

                    
                    break;
                }
        }
    }

    public void ShowTooltip()
    {
        // Godpower and Prayer tiles open no tooltip here, although CloseTooltip still closes the
        // temple's tooltip for them.
        switch (SlotType)
        {
            case SlotTypeId.Combat:
            case SlotTypeId.Tactics:
                CombatTrainingBuilding.Instance.ShowTooltip(this);
                break;
        }   
    }

    public void CloseTooltip()
    {
        switch (SlotType)
        {
            case SlotTypeId.Combat:
            case SlotTypeId.Tactics:
                CombatTrainingBuilding.Instance.CloseTooltip();
                break;
            case SlotTypeId.Godpower:
            case SlotTypeId.Prayer:
                TempleBuilding.Instance.CloseTooltip();
                break;
        } 
    }
}
