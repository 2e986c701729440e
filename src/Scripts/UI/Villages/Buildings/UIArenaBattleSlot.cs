/*
 * Represents one match in the arena browser, with its star rating, its tooltip and a way to start
 * it. OnActivate stores the chosen match as ArenaBattleGenerator's ActiveMatch and loads its arena
 * scene; the intro later reads the arena from that same ActiveMatch when PlayFirstGame is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//innovation - the UI team wanted a spot for Tooltips, this is that feature

public class UIArenaBattleSlot : MonoBehaviour
{
    public GameObject Icon;
    public GameObject TextIcon;
    public GameObject[] Stars;

    [NonSerialized]
    public ArenaBattleGenerator.MatchGenerationData MatchDataRef;

    public GameObject NumberIcon;
    public GameObject HardLevelIcon;
    public GameObject GreekBossIcon;
    public GameObject AfrikaBossIcon;
    public GameObject RomeBossIcon;

    public void OnActivate()
    {
        // An unavailable match is ignored with no error sound.
        if (!PlayerProfile.Instance.ActiveCampaign.IsMatchAvailable(MatchDataRef.MatchId))
        {
            return;
        }

        //complete and lions mode - done already - can't retry
        if (PlayerProfile.Instance.ActiveCampaign.Difficulty == ProfileDifficultyId.Lion && PlayerProfile.Instance.ActiveCampaign.IsMatchCompleted(MatchDataRef.MatchId))
        {
            AudioManager.Instance.PlaySfx(SoundFxId.UIError);
            return;
        }

        // The match is recorded, village input is re-enabled and the open building is left before
        // ActiveMatch is set and the scene loads.
        AudioManager.Instance.PlaySfx(ArenaBuilding.Instance.AcceptPurchaseSfx);
        PlayerProfile.Instance.ActiveCampaign.LastPlayedMatch = MatchDataRef.MatchId; //appologies, but I am going to force this to be stored

        VillageActionsManager.Instance.DisableAllInput = false;
        VillageActionsManager.Instance.BuildingInShopingRange.OnLeave(false);

        ArenaBattleGenerator.Instance.ActiveMatch = MatchDataRef;

        GameSceneManager.Instance.LoadGameFromVillage(MatchDataRef.ArenaScene);
    }

    public void HideStars()
    {
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(false);
        }
    }

    public void SetStarRating(int stars)
    {
        // Every star is first shown empty, then the first stars are filled; e.g. 2 on a three-star
        // slot fills two. The count must not exceed Stars.Length.
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(true);
            Stars[i].transform.GetChild(0).gameObject.SetActive(false);
        }

        for (int i = 0; i < stars; i++)
        {
            Stars[i].transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    public void ShowTooltip()
    {
        ArenaBuilding.Instance.ShowTooltip(MatchDataRef);
    }

    public void CloseTooltip()
    {
        ArenaBuilding.Instance.CloseTooltip();
    }
}
