/*
 * Plays the end-of-match sequence for an arena game as one long coroutine: sound, star ratings,
 * count-ups of kills, gold and score on a sliding banner, then an experience bar that can raise
 * the gladiator's level. ShowVictory and ShowDefeat both start ShowLoot, and the victory flag
 * decides which widgets show, which bonuses apply and which menu follows. AnimateLeafs runs beside
 * it for the rest of the object's life. The coroutine writes experience, level and stat points
 * into the active campaign and saves the profile. It then either leaves for the village or an
 * outro scene, or slides the banner aside, builds the next-step menu and marks the game server
 * ready to exit.
 */
using System.Collections;
using System.Collections.Generic;
using AlsaRa.Server;
using AlsaRa.Server.Triggers;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Inspector-wired singleton screen; every animation below reads Time.unscaledTime, so the tweens
/// follow real time rather than the game's time scale.
/// </summary>
public class UIVictoryDefeatMenu : SingletonMonoBehaviour<UIVictoryDefeatMenu>
{
    public GameObject Root;
    public GameObject VictoryDefeatRoot;
    /// <summary>
    /// Objects switched on only for a victory; the matching DefeatSpecificUI set is switched on
    /// only for a defeat, so each showing displays exactly one of the two sets.
    /// </summary>
    public GameObject[] VictorySpecificUI;
    public GameObject[] DefeatSpecificUI;
    public GameObject LeftScreen;
    public GameObject RightScreen;
    /// <summary>
    /// Anchored Y applied to VictoryDefeatRoot (with X forced to 0), chosen by outcome at the start
    /// of ShowLoot.
    /// </summary>
    public float VerticalCenterForVictory;
    public float VerticalCenterForDefeat;

    public GameObject GoldText;
    public GameObject ExperienceText;
    public GameObject KilledText;
    public GameObject ToalScoreText;
    public GameObject LevelText;
    public GameObject ExperienceBar;
    public GameObject[] LevelUpParticleEffects;
    public AudioClip[] LevelUpAudioClip;

    public AudioClip VictorySfx;
    public AudioClip DefeatSfx;

    public GameObject[] StarRatings;

    public GameObject BannerWithStats;
    /// <summary>
    /// The stats banner starts at BannerStartAnimationY, slides to BannerEndAnimationY over
    /// BannerAnimationLength seconds, and later slides back and in again to switch from the stats
    /// to the level display.
    /// </summary>
    public float BannerStartAnimationY;
    public float BannerEndAnimationY;
    public float BannerAnimationLength;

    public GameObject[] Leafs;
    /// <summary>
    /// Bounds for the leaves' Y scale in AnimateLeafs.
    /// </summary>
    public float LeafAnimationMinScale;
    public float LeafAnimationMaxScale;

    /// <summary>
    /// Each star pops from this scale down to 1 over StarAnimationLength seconds.
    /// </summary>
    public float StarStartAnimationScale;
    public float StarAnimationLength;

    public RectTransform EntireBannerRoot;
    public GameObject[] MenuButtons;
    public GameObject MenuSelector;

    public Vector2 LeftLocationForBanner;
    public Vector2 LeftScaleForBanner;
    public float LeftAnimationLength;
    public GameObject MenuRoot;
    /// <summary>
    /// Holds the outcome of the last ShowLoot call.
    /// </summary>
    public bool WasVictorious;

    public AudioClip[] AchieveStarClips;

    public GameObject WhatWouldYouLikeToDoNextGladiatorText;

    /// <summary>
    /// When set before ShowLoot reaches its menu stage, the sequence returns to the village instead
    /// of showing the menu.
    /// </summary>
    public bool IsAbandon;

    /// <summary>
    /// Both entry points run the same coroutine and differ only in the victory flag.
    /// </summary>
    public void ShowVictory(GameCompletedTrigger gameData)
    {
        StartCoroutine(ShowLoot(true, gameData));
    }

    public void ShowDefeat(GameCompletedTrigger gameData)
    {
        StartCoroutine(ShowLoot(false, gameData));
    }

    public void ReturnToVillage()
    {
        SingletonMonoBehaviour<GameSceneManager>.Instance.LoadVillageFromGame(VillageActionsManager.ArriveAtCityFromWhereId.FromArena);
    }

    public void Retry()
    {
    }

    /// <summary>
    /// Loops without end, setting every leaf's Y scale from the sine of unscaled time each frame,
    /// so all leaves pulse in the same phase. Mathf.Lerp clamps its factor to 0..1, so for the half
    /// of each cycle where the sine is negative the leaves hold at LeafAnimationMinScale.
    /// </summary>
    IEnumerator AnimateLeafs()
    {
        while (true)
        {
            for (int i = 0; i < Leafs.Length; i++)
            {
                float sinValue = Mathf.Sin(Time.unscaledTime);
                Vector3 scale = new Vector3(1.0f, Mathf.Lerp(LeafAnimationMinScale, LeafAnimationMaxScale, sinValue));
                Leafs[i].transform.localScale = scale;
            }

            yield return null;
        }
    }

    IEnumerator ShowLoot(bool victory, GameCompletedTrigger gameData)
    {
        
        // The menu stays hidden until the whole sequence has finished; it is switched on again
        // near the end.
        MenuRoot.SetActive(false);
        Root.SetActive(true);

        WasVictorious = victory;
        if (victory)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(VictorySfx);
        }
        else
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(DefeatSfx);
        }

        // Started as a separate coroutine so the leaves keep moving while this one waits on the
        // steps below.
        StartCoroutine(AnimateLeafs());

        #region VictoryDefeat
        if (victory)
        {
            VictoryDefeatRoot.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, VerticalCenterForVictory);
        }
        else
        {
            VictoryDefeatRoot.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, VerticalCenterForDefeat);
        }



        for (int i = 0; i < VictorySpecificUI.Length; i++)
        {
            VictorySpecificUI[i].SetActive(victory);
        }

        for (int i = 0; i < DefeatSpecificUI.Length; i++)
        {
            DefeatSpecificUI[i].SetActive(!victory);
        }
        #endregion //VictoryDefeat

        #region Init
        // Init hides all stars, the four stat rows (their parent objects), the experience bar and
        // the level text, and parks the banner at its start Y, so each reveal below starts from a
        // blank screen.
        for (int i = 0; i < StarRatings.Length; i++)
        {
            StarRatings[i].SetActive(false);
        }

        GoldText.transform.parent.gameObject.SetActive(false);
        ExperienceText.transform.parent.gameObject.SetActive(false);
        KilledText.transform.parent.gameObject.SetActive(false);
        ToalScoreText.transform.parent.gameObject.SetActive(false);
        ExperienceBar.SetActive(false);
        LevelText.SetActive(false);

        Vector2 myAnchoredPosition = BannerWithStats.GetComponent<RectTransform>().anchoredPosition;
        myAnchoredPosition.y = BannerStartAnimationY;
        BannerWithStats.GetComponent<RectTransform>().anchoredPosition = myAnchoredPosition;

        SingletonMonoBehaviour<UIScreenFader>.Instance.PrepareToFadeFromBigToNormal(Root);
        SingletonMonoBehaviour<UIScreenFader>.Instance.FadeFromBigToNormal();

        // Waits one frame so the fade starts before the first timed step.
        yield return null;

        float timeToWait = 0.2f;
        #endregion //Init

        #region Star Ratings
        // A defeat always shows zero stars. Stars are shown in order from index 0, so StarRatings
        // and AchieveStarClips need at least as many entries as the highest rating.
        int stars = (victory == true) ? gameData.GetStarRating() : 0;
        if (stars > 0)
        {
            yield return new WaitForSeconds(0.5f);

            for (int i = 0; i < stars; i++)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(AchieveStarClips[i]);

                float timeStarted = Time.unscaledTime;

                StarRatings[i].SetActive(true);

                // Tween loop: recomputes the scale every frame from the start time and breaks once
                // the full length has passed.
                while (true)
                {
                    float scale = Interpolations.GetValue(StarStartAnimationScale, 1.0f, InterpolationTypeId.BackEaseOut, timeStarted, StarAnimationLength);
                    StarRatings[i].transform.localScale = new Vector3(scale, scale, 1.0f);

                    if (Time.unscaledTime >= timeStarted + StarAnimationLength) break;

                    yield return null;
                }

                yield return new WaitForSeconds(0.2f);
            }

            yield return new WaitForSeconds(0.2f);
        }

        // Sums the stored star ratings of every attempted match in the campaign, not just this
        // one, and unlocks the all-stars achievement once the total reaches 90.
        int achievements = 0;
        for (int i = 0; i < SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.AttemptedMatches.Count; i++)
        {
            achievements += SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.AttemptedMatches[i].StarRating;
        }

        if (achievements >= 90)
        {
            SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.ALLSTARS_ACH);
        }
        #endregion //Star Ratings

        #region Kill Count, gold, score
        // Slides the banner in from its start Y to its end Y before any numbers appear.
        float timeStarted2 = Time.unscaledTime;
        while (true)
        {
            Vector2 tmpPos = BannerWithStats.GetComponent<RectTransform>().anchoredPosition;
            tmpPos.y = Interpolations.GetValue(BannerStartAnimationY, BannerEndAnimationY, InterpolationTypeId.BackEaseOut, timeStarted2, BannerAnimationLength);
            BannerWithStats.GetComponent<RectTransform>().anchoredPosition = tmpPos;

            if (Time.unscaledTime >= timeStarted2 + BannerAnimationLength) break;
            yield return null;
        }

        KilledText.transform.parent.gameObject.SetActive(true);

        // Count-up: each frame adds deltaTime × max × 2, so every counter takes about half a
        // second whatever its target. For example, a target of 40 at 60 fps adds about 1.33 per
        // frame and finishes in about 30 frames. The value is clamped to the target, and a target
        // of 0 shows "0" and leaves on the first pass.
        float startingValue = 0.0f;
        float maxValue = gameData.WaveManagerRef.Stats_GladiatorsKilled;

        while (startingValue <= maxValue)
        {
            startingValue += (Time.deltaTime * maxValue) * 2.0f;
            if (startingValue >= maxValue) startingValue = maxValue;

            KilledText.GetComponent<Text>().text = ((int)startingValue).ToString();

            if (startingValue >= maxValue) break;

            yield return null;
        }

        yield return new WaitForSeconds(timeToWait);



        GoldText.transform.parent.gameObject.SetActive(true);

        startingValue = 0.0f;
        // Earned gold is scaled before display: 2 stars give ×1.1, 3 stars give ×1.2, and ending
        // at or above max health adds 0.1. The result is then truncated. For example, 100 gold
        // with 3 stars and full health gives 100 × 1.3 = 130.
        maxValue = gameData.WaveManagerRef.TotalGoldEearned(victory);
        float resturantBonus = 1.0f;
        if (gameData.GetStarRating() == 2)
        {
            resturantBonus = 1.1f;
        }
        else if (gameData.GetStarRating() == 3)
        {
            resturantBonus = 1.2f;
        }
        if (SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.Health >= SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.MaxHealth) resturantBonus += 0.1f;
        maxValue *= resturantBonus;
        // Truncation keeps the counter's target whole, so the last frame shows exactly the final
        // integer.
        maxValue = (int)maxValue;

        while (startingValue <= maxValue)
        {
            startingValue += (Time.deltaTime * maxValue) * 2.0f;
            if (startingValue >= maxValue) startingValue = maxValue;

            GoldText.GetComponent<Text>().text = ((int)startingValue).ToString();

            if (startingValue >= maxValue) break;

            yield return null;
        }

        yield return new WaitForSeconds(timeToWait);



        ToalScoreText.transform.parent.gameObject.SetActive(true);

        startingValue = 0.0f;
        maxValue = gameData.GetScore();

        while (startingValue <= maxValue)
        {
            startingValue += (Time.deltaTime * maxValue) * 2.0f;
            if (startingValue >= maxValue) startingValue = maxValue;

            ToalScoreText.GetComponent<Text>().text = ((int)startingValue).ToString();

            if (startingValue >= maxValue) break;

            yield return null;
        }


        yield return new WaitForSeconds(timeToWait);

        #endregion //Kill Count, gold, score

        #region Show Player Level
        // After a one-second pause the banner slides back out to its start Y, the stat rows are
        // swapped for the level display, and the banner slides in again.
        yield return new WaitForSeconds(1.0f);
        float timeStarted3 = Time.unscaledTime;
        while (true)
        {
            Vector2 tmpPos = BannerWithStats.GetComponent<RectTransform>().anchoredPosition;
            tmpPos.y = Interpolations.GetValue(BannerEndAnimationY, BannerStartAnimationY, InterpolationTypeId.BackEaseOut, timeStarted3, BannerAnimationLength);
            BannerWithStats.GetComponent<RectTransform>().anchoredPosition = tmpPos;

            if (Time.unscaledTime >= timeStarted3 + BannerAnimationLength) break;
            yield return null;
        }

        ExperienceBar.SetActive(true);
        LevelText.SetActive(true);

        GoldText.transform.parent.gameObject.SetActive(false);
        ExperienceText.transform.parent.gameObject.SetActive(false);
        KilledText.transform.parent.gameObject.SetActive(false);
        ToalScoreText.transform.parent.gameObject.SetActive(false);


        LevelText.GetComponent<TextMeshProUGUI>().text = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.Level.ToString();

        // Records the bar's fill before experience is added, so the gain can be animated from
        // here.
        float percentageAtStart = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.GetNormalizedExperienceRequiredToNextLevel();
        ExperienceBar.transform.GetChild(0).GetComponent<Image>().fillAmount = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.GetNormalizedExperienceRequiredToNextLevel();


        // From level 15 on the bar is shown full instead of as progress.
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.Level < 15)
        {
            ExperienceBar.transform.GetChild(0).GetComponent<Image>().fillAmount = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.GetNormalizedExperienceRequiredToNextLevel();
        }
        else
        {
            ExperienceBar.transform.GetChild(0).GetComponent<Image>().fillAmount = 1.0f;
        }



        float timeStarted4 = Time.unscaledTime;
        while (true)
        {
            Vector2 tmpPos = BannerWithStats.GetComponent<RectTransform>().anchoredPosition;
            tmpPos.y = Interpolations.GetValue(BannerStartAnimationY, BannerEndAnimationY, InterpolationTypeId.BackEaseOut, timeStarted4, BannerAnimationLength);
            BannerWithStats.GetComponent<RectTransform>().anchoredPosition = tmpPos;

            if (Time.unscaledTime >= timeStarted4 + BannerAnimationLength) break;
            yield return null;
        }


        // Experience is only applied below level 15; at the cap the bar is simply set full.
        int exp = gameData.WaveManagerRef.TotalExperienceEarned(victory);

        float timeLengthMultiplier = 1.0f;

        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.Level < 15)
        {
            SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.Experience += exp;
            float percentageAtEnd = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.GetNormalizedExperienceRequiredToNextLevel();

            timeStarted4 = Time.unscaledTime;

            // The animation takes one second per full bar of progress gained, for example 0.2 →
            // 0.7 lasts 0.5 s. A zero or negative difference skips the animation.
            float timeLength = (percentageAtEnd - percentageAtStart) * timeLengthMultiplier;
            if (timeLength > 0)
            {
                while (true)
                {
                    float value = Interpolations.GetValue(percentageAtStart, percentageAtEnd, InterpolationTypeId.SineEaseInOut, timeStarted4, timeLength);
                    ExperienceBar.transform.GetChild(0).GetComponent<Image>().fillAmount = value;
                    if (Time.unscaledTime >= timeStarted4 + timeLength) break;
                    yield return null;
                }
            }

            // At most one level is added per showing. Reaching the threshold for the current level
            // grants one stat point and one level, and reaching level 15 unlocks the max-level
            // achievement.
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.Experience >= GladiatorDataStruct.GetExperienceRequiredToCompleteLevelUp(SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.Level))
            {
                SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.StatPoints++;

                SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.Level++;
                if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.Level >= 15)
                {
                    SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.MAXLEVEL_ACH);
                }

                for (int i = 0; i < LevelUpParticleEffects.Length; i++)
                {
                    LevelUpParticleEffects[i].SetActive(true);
                }

                // Plays the level-up clips one per frame rather than all at once.
                for (int i = 0; i < LevelUpAudioClip.Length; i++)
                {
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(LevelUpAudioClip[i]);
                    yield return null;
                }

                if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.Level >= 15)
                {
                    ExperienceBar.transform.GetChild(0).GetComponent<Image>().fillAmount = 1.0f;
                }
                else
                {

                    // After a level-up the bar refills from empty to the new level's progress,
                    // then is set to the exact end value because the last tween frame may stop
                    // short of it.
                    percentageAtEnd = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.GetNormalizedExperienceRequiredToNextLevel();

                    float timeStarted = Time.unscaledTime;

                    timeLengthMultiplier = 1.0f;

                    timeLength = (percentageAtEnd - 0) * timeLengthMultiplier;
                    if (timeLength > 0)
                    {
                        while (true)
                        {
                            float value = Interpolations.GetValue(0, percentageAtEnd, InterpolationTypeId.SineEaseInOut, timeStarted, timeLength);
                            ExperienceBar.transform.GetChild(0).GetComponent<Image>().fillAmount = value;
                            if (Time.unscaledTime >= timeStarted + timeLength) break;
                            yield return null;
                        }
                    }
                    ExperienceBar.transform.GetChild(0).GetComponent<Image>().fillAmount = percentageAtEnd;
                }
            }            
        }
        else
        {
            ExperienceBar.transform.GetChild(0).GetComponent<Image>().fillAmount = 1.0f;
        }


        // Refreshes the level text, since a level may have been added above.
        LevelText.GetComponent<TextMeshProUGUI>().text = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.Level.ToString();

        // Saves the profile after experience, level and stat points are updated, so the result is
        // persisted before any scene change below.
        SingletonMonoBehaviour<PlayerProfile>.Instance.SaveForUser();

        #endregion //Show Player Level

        yield return new WaitForSeconds(0.5f);

        #region "What would you like to do next" screen

        // An abandoned game goes straight back to the village after a second. It skips the menu
        // and never sets the server state at the end of this method.
        if (IsAbandon)
        {
            yield return new WaitForSeconds(1.0f);

            SingletonMonoBehaviour<GameSceneManager>.Instance.LoadVillageFromGame(VillageActionsManager.ArriveAtCityFromWhereId.FromArena);
            yield break;
        }

        // Winning one of the three final matches (Roman, Greek, Afrikan) loads that culture's
        // outro scene instead of showing the menu.
        if (victory == true && 
            SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.MatchId == PlayerProfile.MatchId.RomanMatch12)
        {
            yield return new WaitForSeconds(1.0f);

            SingletonMonoBehaviour<GameSceneManager>.Instance.LoadOutroAfterArena("Outro");
            yield break;
        }

        if (victory == true &&
            SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.MatchId == PlayerProfile.MatchId.GreekMatch12)
        {
            yield return new WaitForSeconds(1.0f);

            SingletonMonoBehaviour<GameSceneManager>.Instance.LoadOutroAfterArena("GreekOutro");
            yield break;
        }

        if (victory == true &&
            SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.MatchId == PlayerProfile.MatchId.AfrikanMatch12)
        {
            yield return new WaitForSeconds(1.0f);

            SingletonMonoBehaviour<GameSceneManager>.Instance.LoadOutroAfterArena("AfrikanOutro");
            yield break;
        }


        // startingValue is reused here as the start time of the slide. After reparenting under
        // LeftScreen, the banner's anchored position is read in the new parent's space and its X
        // is eased to 0 while Y is kept.
        startingValue = Time.unscaledTime;
        EntireBannerRoot.transform.SetParent(LeftScreen.transform);

        Vector2 startLocation = EntireBannerRoot.anchoredPosition;
        while (true)
        {
            EntireBannerRoot.anchoredPosition = Interpolations.GetValue(startLocation, new Vector2(0, startLocation.y), InterpolationTypeId.SineEaseOut, startingValue, LeftAnimationLength);
            if (Time.unscaledTime >= startingValue + LeftAnimationLength) break;
            yield return null;
        }



        // On Lion difficulty the remaining lives are appended to the prompt text.
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Difficulty == ProfileDifficultyId.Lion)
        {
            TextMeshProUGUI tmp = WhatWouldYouLikeToDoNextGladiatorText.GetComponent<TextMeshProUGUI>();
            tmp.text += string.Format("\r\n\r\nYou have ({0}) lives remaining", SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.LionModeLives);
        }

        // Victory hides the first button and selects the second. Defeat relabels the first button
        // and selects it, so MenuButtons needs at least two entries.
        if (victory == true)
        {
            MenuRoot.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "CONGRATULATIONS";

            MenuButtons[0].SetActive(false);
            

            MenuButtons[1].SetActive(true);

            MenuSelector.SetActive(true);

            // The percentage shown repeats the star and full-health bonuses already applied to the
            // gold count (10 or 20, plus 10) and adds the amulet's amount. For example, 3 stars
            // and full health with no amulet show "30%".
            int extraMoney = 0;
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.IsAmuletActive(ArtifactAmuletOfEgyptId.ExtraGoldAmulet))
            {
                extraMoney += AmuletStoreBuilding.GetExtraGoldForAmulet();
            }
            if (gameData.GetStarRating() == 2)
            {
                extraMoney += 10;
            }
            else if (gameData.GetStarRating() == 3)
            {
                extraMoney += 20;
            }

            if (SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.Health >= SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.MaxHealth)
            {
                //I am at full health
                extraMoney += 10;
            }

            if (extraMoney > 0)
            {
                TextMeshProUGUI tmp = WhatWouldYouLikeToDoNextGladiatorText.GetComponent<TextMeshProUGUI>();
                tmp.text += string.Format("\r\n\r\nYou have earned {0}% extra coins", extraMoney);
            }

            if (SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.Health >= SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Attributes.MaxHealth)
            {
                //I am at full health
                TextMeshProUGUI tmp = WhatWouldYouLikeToDoNextGladiatorText.GetComponent<TextMeshProUGUI>();
                tmp.text += "\n\nPerfect";
            }
        }
        else
        {
            MenuRoot.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "You have surrendered";

            MenuButtons[0].GetComponent<TextMeshProUGUI>().text = "Try, again!";
        }


        MenuRoot.SetActive(true);

        // Waits a frame after activating the menu before pointing the selector at a button.
        yield return null;

        if (victory == true)
        {
            SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MenuSelector, MenuButtons[1], MenuRoot, true);
        }
        else
        {
            SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MenuSelector, MenuButtons[0], MenuRoot, true);
        }

        // Marks the server state as completed and ready to exit, but only after the menu is up;
        // the abandon and outro paths return before this.
        GameServer.Instance.State = GameServer.StateId.CompletedAndReadyToExit;
        #endregion
    }
}
