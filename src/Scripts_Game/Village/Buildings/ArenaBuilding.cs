/*
 * Drives the arena building's menus, which move between three canvases: a chapter picker, a battle
 * grid for the chosen chapter, and a story page for each campaign. OnActivate captures each
 * canvas's child states once and then starts ActivateChapters. PerformAction routes hotkeys by
 * whichever canvas is active in the hierarchy, and it starts ActivateBattles or ActivateChapters
 * as coroutines. Each switch shrinks or grows the outgoing canvas through UIScreenFader, waits for
 * the fade flag to clear, swaps the active canvases and fades the next one in with its cached
 * object list. The inherited Selector and SelectorRootCanvas fields are repointed on each switch,
 * and the battle tooltip reads match availability and results from PlayerProfile's active
 * campaign.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ArenaBuilding : VillageBuilding
{
    /// <summary>
    /// Holds one grayscale material per chapter index for the image in child 1, built the first
    /// time it is needed. The array size of 3 limits the index EnableGrayscale accepts to 0 through
    /// 2.
    /// </summary>
    private Material[] GrayscaleChapterStatueMaterials = new Material[3];

    /// <summary>
    /// Holds the same kind of material for the image in child 0. The materials stay cached after
    /// DisableGrayscale, so a chapter that is grayed again reuses them.
    /// </summary>
    private Material[] GrayscaleChapterMaterials = new Material[3];

    /// <summary>
    /// Each list is a snapshot of the UI object states under one root canvas. It is filled once in
    /// OnActivate and passed to every UIScreenFader prepare call for that canvas.
    /// </summary>
    private List<UIScreenFader.StoredUIObject> CachedBattlesFadeObjects = new List<UIScreenFader.StoredUIObject>();

    private List<UIScreenFader.StoredUIObject> CachedStoryObjects = new List<UIScreenFader.StoredUIObject>();

    private List<UIScreenFader.StoredUIObject> CachedChaptersObjects = new List<UIScreenFader.StoredUIObject>();

    public GameObject UIBattlesContentRoot;

    public GameObject SelectorForChapters;

    public GameObject SelectorForBattles;

    public GameObject SelectorContentRootForChapters;

    public GameObject SelectorContentRootForBattles;

    /// <summary>
    /// Chapter entries in selector order. Indexes 0, 1 and 2 line up with
    /// ArenaBattleGenerator.Chapters and with the Greek, Afrikan and Roman unlock checks in
    /// PerformAction.
    /// </summary>
    public GameObject[] Chapters;

    public GameObject ArenaBattlesRootCanvas;

    public GameObject ChaptersRootCanvas;

    public GameObject StoryRootCanvas;

    public GameObject[] StoryPerCampaign;

    public LocalizedPropertyString[] LocalizedArenaTitles;

    /// <summary>
    /// Read by position to match the active chapter, so it needs an entry for each of the three
    /// chapters that can be opened.
    /// </summary>
    public string[] ArenaTitles;

    public GameObject ArenaTitleTextUI;

    /// <summary>
    /// The chapter highlighted on the chapter canvas. SetChapterSelectorTo keeps it between 0 and
    /// Chapters.Length - 1.
    /// </summary>
    private int CurrentChapterSelectorIndex;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null before the building wakes and
    /// after it is destroyed.
    /// </summary>
    private static ArenaBuilding _instance;

    public static ArenaBuilding Instance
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

    /// <summary>
    /// Creates the two grayscale materials for the chapter on first use and assigns them to the
    /// RawImages in children 0 and 1. It then copies each image's own texture into its material's
    /// mainTexture, so the material draws the same picture. The shadow on child 1 is switched off
    /// while the chapter is gray.
    /// </summary>
    public void EnableGrayscale(int index)
    {
        if (GrayscaleChapterMaterials[index] == null)
        {
            GrayscaleChapterMaterials[index] = new Material(Resources.Load<Shader>("GrayscaleShader"));
            GrayscaleChapterMaterials[index].color = new Color(1f, 1f, 1f, 1f);
        }
        if (GrayscaleChapterStatueMaterials[index] == null)
        {
            GrayscaleChapterStatueMaterials[index] = new Material(Resources.Load<Shader>("GrayscaleShader"));
            GrayscaleChapterStatueMaterials[index].color = new Color(1f, 1f, 1f, 1f);
        }

        Chapters[index].transform.GetChild(0).GetComponent<RawImage>().material = GrayscaleChapterMaterials[index];
        // The texture is copied on every call, so a texture that changed on the RawImage since the
        // last call is picked up.
        GrayscaleChapterMaterials[index].mainTexture = Chapters[index].transform.GetChild(0).GetComponent<RawImage>().texture;
        Chapters[index].transform.GetChild(1).GetComponent<RawImage>().material = GrayscaleChapterStatueMaterials[index];
        GrayscaleChapterStatueMaterials[index].mainTexture = Chapters[index].transform.GetChild(1).GetComponent<RawImage>().texture;

        if (Chapters[index].transform.GetChild(1).GetComponent<Shadow>() != null)
        {
            Chapters[index].transform.GetChild(1).GetComponent<Shadow>().enabled = false;
        }
    }

    /// <summary>
    /// Setting the material to null returns the RawImages to their default UI material, and the
    /// shadow on child 1 comes back on. The cached grayscale materials are kept for reuse.
    /// </summary>
    public void DisableGrayscale(int index)
    {
        Chapters[index].transform.GetChild(0).GetComponent<RawImage>().material = null;
        Chapters[index].transform.GetChild(1).GetComponent<RawImage>().material = null;

        if (Chapters[index].transform.GetChild(1).GetComponent<Shadow>() != null)
        {
            Chapters[index].transform.GetChild(1).GetComponent<Shadow>().enabled = true;
        }
    }

    /// <summary>
    /// A list that is already filled is never captured again, so the snapshot taken on the first
    /// visit is the one every later fade restores from.
    /// </summary>
    public override void OnActivate()
    {
        //Cache Ui components activation states for later transitions
        if (CachedChaptersObjects.Count == 0)
        {
            UIScreenFader.Instance.GetStateOfObjectsNow(ChaptersRootCanvas, CachedChaptersObjects);
        }
        if (CachedStoryObjects.Count == 0)
        {
            UIScreenFader.Instance.GetStateOfObjectsNow(StoryRootCanvas, CachedStoryObjects);
        }
        if (CachedBattlesFadeObjects.Count == 0)
        {
            UIScreenFader.Instance.GetStateOfObjectsNow(ArenaBattlesRootCanvas, CachedBattlesFadeObjects);
        }

        // Reset scales
        ArenaBattlesRootCanvas.transform.localScale = Vector3.one;
        ChaptersRootCanvas.transform.localScale = Vector3.one;
        ArenaBattlesRootCanvas.transform.localScale = Vector3.one;

        // Reset components active state
        StoryRootCanvas.SetActive(false);
        ChaptersRootCanvas.SetActive(false);
        StoryRootCanvas.SetActive(false);

        // base.OnActivate runs after the canvases are switched off and before the chapter canvas
        // is shown.
        base.OnActivate();

        // The battles canvas is off by this point, so ActivateChapters fades only if the story
        // canvas is still active. Otherwise it just closes the tooltip and shows the chapters.
        ArenaBattlesRootCanvas.SetActive(false);
        ChaptersRootCanvas.SetActive(true);
        ShowUI(CachedChaptersObjects);

        StartCoroutine(ActivateChapters());
    }

    /// <summary>
    /// Shows the story page for storyIndex without a selector. Selector and SelectorRootCanvas are
    /// cleared and every other story object is hidden. The chapter or battle canvas that is visible
    /// then shrinks before the story canvas grows in from big to normal.
    /// </summary>
    IEnumerator ActivateStory(int storyIndex)
    {
        Selector = null;
        SelectorRootCanvas = null;
        for (int i = 0; i < StoryPerCampaign.Length; i++)
        {
            StoryPerCampaign[i].SetActive(false);
        }
        StoryPerCampaign[storyIndex].SetActive(true);

        // When both canvases are active, the chapter canvas is the one prepared, because it is
        // checked first.
        if (ChaptersRootCanvas.activeInHierarchy)
        {
            UIScreenFader.Instance.PrepareToFadeFromNormalToSmallOrSmallToNormal(
                ChaptersRootCanvas, CachedChaptersObjects);
        }
        else if (ArenaBattlesRootCanvas.activeInHierarchy)
        {
            UIScreenFader.Instance.PrepareToFadeFromNormalToSmallOrSmallToNormal(
                ArenaBattlesRootCanvas, CachedBattlesFadeObjects);
        }
        UIScreenFader.Instance.FadeFromNormalToSmall();
        // Waits one frame at a time until the fader clears its flag, so the canvases swap only
        // after the shrink has finished.
        while (UIScreenFader.Instance.IsFadingFromNormalToSmall)
        {
            yield return null;
        }

        ArenaBattlesRootCanvas.SetActive(false);
        ChaptersRootCanvas.SetActive(false);
        StoryRootCanvas.SetActive(true);

        CloseTooltip();

        UIScreenFader.Instance.PrepareToFadeFromBigToNormal(StoryRootCanvas, CachedStoryObjects);
        UIScreenFader.Instance.FadeFromBigToNormal();
        while (UIScreenFader.Instance.IsFadingFromBigToNormal)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Fills the battle grid for ArenaBattleGenerator's ActiveChapter, then shrinks the chapter
    /// canvas and fades the battle canvas in from big to normal. Last, it places the selector on
    /// the first slot and shows that slot's tooltip. ActiveChapter must be set before this starts,
    /// as PerformAction does.
    /// </summary>
    IEnumerator ActivateBattles()
    {
        Selector = SelectorForBattles;
        SelectorRootCanvas = SelectorContentRootForBattles;
        ChaptersRootCanvas.SetActive(true); //This assures that when fading ChaptersRootCanvas is disabled and not another private contents

        Selector.gameObject.SetActive(false); // Fancy animation always activates selector by hand, good to desactivate it for safety

        //Setup slots to activate only the ones that are active defined by chapter
        for (int i = 0; i < UIBattlesContentRoot.transform.childCount; i++)
        {
            UIBattlesContentRoot.transform.GetChild(i).GetComponent<UIArenaBattleSlot>().gameObject.SetActive(false);
        }

        // Remap data from resource generator to UiSlots
        for (int i = 0; i < ArenaBattleGenerator.Instance.ActiveChapter.Matches.Count; i++)
        {
            var uiArenaBattleSlot = UIBattlesContentRoot.transform.GetChild(i).GetComponent<UIArenaBattleSlot>();
            uiArenaBattleSlot.MatchDataRef = ArenaBattleGenerator.Instance.ActiveChapter.Matches[i];
            uiArenaBattleSlot.gameObject.SetActive(true);

            // Color is a struct, so these are copies. The alpha changes below reach the UI only
            // when they are written back after the branch.
            var iconColor = uiArenaBattleSlot.Icon.GetComponent<RawImage>().color;
            var iconNumberColor = uiArenaBattleSlot.TextIcon.GetComponent<TextMeshProUGUI>().color;
            var mactCompletedData = PlayerProfile.Instance.ActiveCampaign.GetMatch(uiArenaBattleSlot.MatchDataRef.MatchId);
            // A locked match is dimmed to half alpha, loses its stars and stops being a raycast
            // target, so pointer clicks pass over it. An open match gets full alpha and the star
            // rating stored for it, or 0 stars when no completion data exists.
            if (!PlayerProfile.Instance.ActiveCampaign.IsMatchAvailable(uiArenaBattleSlot.MatchDataRef.MatchId))
            {
                uiArenaBattleSlot.Icon.GetComponent<RawImage>().raycastTarget = false;
                iconNumberColor.a = iconColor.a = 0.5f;
                uiArenaBattleSlot.HideStars();
            }
            else
            {
                uiArenaBattleSlot.Icon.GetComponent<RawImage>().raycastTarget = true;
                iconNumberColor.a = iconColor.a = 1f;
                if (mactCompletedData != null)
                {
                    uiArenaBattleSlot.SetStarRating(mactCompletedData.StarRating);
                }
                else
                {
                    uiArenaBattleSlot.SetStarRating(0);
                }
            }
            uiArenaBattleSlot.Icon.GetComponent<RawImage>().color = iconColor;
            uiArenaBattleSlot.TextIcon.GetComponent<TextMeshProUGUI>().color = iconNumberColor;

            // The icons are reset on every slot before one is chosen, so a reused slot keeps no
            // boss icon from another chapter. Each region's match-12 id shows that region's boss
            // icon in place of the number. The campaign's last played match overrides every other
            // choice with the hard-level icon.
            uiArenaBattleSlot.GreekBossIcon.SetActive(false);
            uiArenaBattleSlot.AfrikaBossIcon.SetActive(false);
            uiArenaBattleSlot.RomeBossIcon.SetActive(false);
            uiArenaBattleSlot.HardLevelIcon.SetActive(false);
            uiArenaBattleSlot.NumberIcon.SetActive(true);

            if (uiArenaBattleSlot.MatchDataRef.MatchId == PlayerProfile.MatchId.GreekMatch12)
            {
                uiArenaBattleSlot.GreekBossIcon.SetActive(true);
                uiArenaBattleSlot.NumberIcon.SetActive(false);
            }
            if (uiArenaBattleSlot.MatchDataRef.MatchId == PlayerProfile.MatchId.AfrikanMatch12)
            {
                uiArenaBattleSlot.AfrikaBossIcon.SetActive(true);
                uiArenaBattleSlot.NumberIcon.SetActive(false);
            }
            if (uiArenaBattleSlot.MatchDataRef.MatchId == PlayerProfile.MatchId.RomanMatch12)
            {
                uiArenaBattleSlot.RomeBossIcon.SetActive(true);
                uiArenaBattleSlot.NumberIcon.SetActive(false);
            }
            if (uiArenaBattleSlot.MatchDataRef.MatchId == PlayerProfile.Instance.ActiveCampaign.LastPlayedMatch)
            {
                uiArenaBattleSlot.GreekBossIcon.SetActive(false);
                uiArenaBattleSlot.AfrikaBossIcon.SetActive(false);
                uiArenaBattleSlot.RomeBossIcon.SetActive(false);
                uiArenaBattleSlot.HardLevelIcon.SetActive(true);
                uiArenaBattleSlot.NumberIcon.SetActive(false);
            }

            // The title is chosen by comparing ActiveChapter by reference with the generator's
            // first three chapters. The same string is written to the text and to its first child.
            if (ArenaBattleGenerator.Instance.ActiveChapter == ArenaBattleGenerator.Instance.Chapters[0])
            {
                ArenaTitleTextUI.GetComponent<Text>().text = ArenaTitles[0];
                ArenaTitleTextUI.transform.GetChild(0).GetComponent<Text>().text = ArenaTitles[0];
            }
            else if (ArenaBattleGenerator.Instance.ActiveChapter == ArenaBattleGenerator.Instance.Chapters[1])
            {
                ArenaTitleTextUI.GetComponent<Text>().text = ArenaTitles[1];
                ArenaTitleTextUI.transform.GetChild(0).GetComponent<Text>().text = ArenaTitles[1];
            }
            else if (ArenaBattleGenerator.Instance.ActiveChapter == ArenaBattleGenerator.Instance.Chapters[2])
            {
                ArenaTitleTextUI.GetComponent<Text>().text = ArenaTitles[2];
                ArenaTitleTextUI.transform.GetChild(0).GetComponent<Text>().text = ArenaTitles[2];
            }
        }

        // The slots are filled before the shrink begins, so the battle canvas is complete when it
        // fades in.
        UIScreenFader.Instance.PrepareToFadeFromNormalToSmallOrSmallToNormal(ChaptersRootCanvas, CachedChaptersObjects);
        UIScreenFader.Instance.FadeFromNormalToSmall();
        while (UIScreenFader.Instance.IsFadingFromNormalToSmall)
        {
            yield return null;
        }

        // Change canvases
        ChaptersRootCanvas.SetActive(false);
        ArenaBattlesRootCanvas.SetActive(true);
        StoryRootCanvas.SetActive(false);

        UIScreenFader.Instance.PrepareToFadeFromBigToNormal(ArenaBattlesRootCanvas, CachedBattlesFadeObjects);
        UIScreenFader.Instance.FadeFromBigToNormal();
        while (UIScreenFader.Instance.IsFadingFromBigToNormal)
        {
            yield return null;
        }

        // ActivateStory sets Selector to null, and this check skips the selection if that happened
        // while the fades ran.
        if (Selector != null)
        {
            Selector.SetActive(true);
            SelectorManager.Instance.SetSelectorTo(Selector, UIBattlesContentRoot.transform.GetChild(0).gameObject,
                SelectorRootCanvas, false);
            ShowTooltip(UIBattlesContentRoot.transform.GetChild(0).GetComponent<UIArenaBattleSlot>().MatchDataRef);
        }
    }

    /// <summary>
    /// Returns to the chapter picker from whichever canvas is showing. The story or battle canvas
    /// grows from normal to big, the tooltip closes, the canvases swap and the chapters grow from
    /// small to normal. If neither canvas is showing, the chapters appear at once. Chapters 1 and 2
    /// are then grayed when locked, and the highlight resets to chapter 0, which is never grayed
    /// here.
    /// </summary>
    IEnumerator ActivateChapters()
    {
        Selector = SelectorForChapters;
        SelectorRootCanvas = SelectorContentRootForChapters;

        // The chapter picker marks its choice through SetChapterSelectorTo, and this coroutine
        // leaves the selector inactive.
        Selector.SetActive(false);

        // activeSelf is checked instead of activeInHierarchy, so a canvas switched on under an
        // inactive parent still takes the fade branch.
        if (StoryRootCanvas.activeSelf)
        {
            UIScreenFader.Instance.PrepareToFadeFromNormalToBig(StoryRootCanvas, CachedStoryObjects);
            UIScreenFader.Instance.FadeFromNormalToBig();
            while (UIScreenFader.Instance.IsFadingFromNormalToBig)
            {
                yield return null;
            }
            CloseTooltip();

            ArenaBattlesRootCanvas.SetActive(false);
            ChaptersRootCanvas.SetActive(true);
            StoryRootCanvas.SetActive(false);

            UIScreenFader.Instance.PrepareToFadeFromNormalToSmallOrSmallToNormal(ChaptersRootCanvas, CachedChaptersObjects);
            UIScreenFader.Instance.FadeFromSmallToNormal();
            while (UIScreenFader.Instance.IsFadingFromSmallToNormal)
            {
                yield return null;
            }
        }
        else if (ArenaBattlesRootCanvas.activeSelf)
        {
            UIScreenFader.Instance.PrepareToFadeFromNormalToBig(ArenaBattlesRootCanvas, CachedBattlesFadeObjects);
            UIScreenFader.Instance.FadeFromNormalToBig();
            while (UIScreenFader.Instance.IsFadingFromNormalToBig)
            {
                yield return null;
            }

            CloseTooltip();

            ArenaBattlesRootCanvas.SetActive(false);
            ChaptersRootCanvas.SetActive(true);
            StoryRootCanvas.SetActive(false);

            UIScreenFader.Instance.PrepareToFadeFromNormalToSmallOrSmallToNormal(ChaptersRootCanvas, CachedChaptersObjects);
            UIScreenFader.Instance.FadeFromSmallToNormal();
            while (UIScreenFader.Instance.IsFadingFromSmallToNormal)
            {
                yield return null;
            }
        }
        else
        {
            CloseTooltip();
            ChaptersRootCanvas.SetActive(true);
        }

        // Grayscale is reapplied each time the picker opens, so a chapter unlocked since the last
        // visit shows in color.
        if (PlayerProfile.Instance.ActiveCampaign.IsAfrikanChapterUnlocked())
        {
            DisableGrayscale(1);
        }
        else
        {
            EnableGrayscale(1);
        }

        if (PlayerProfile.Instance.ActiveCampaign.IsRomanChapterUnlocked())
        {
            DisableGrayscale(2);
        }
        else
        {
            EnableGrayscale(2);
        }

        if (Selector != null)
        {
            SetChapterSelectorTo(0);
        }
    }

    /// <summary>
    /// Clamps instead of wrapping. From 0, MoveLeft asks for -1 and stays at 0; with three
    /// chapters, MoveRight from 2 asks for 3 and stays at 2. Only the chosen chapter's child 0
    /// stays active, and that is the same child whose RawImage EnableGrayscale recolors.
    /// </summary>
    private void SetChapterSelectorTo(int index)
    {
        CurrentChapterSelectorIndex = index;
        if (CurrentChapterSelectorIndex < 0)
        {
            CurrentChapterSelectorIndex = 0;
        }
        if (CurrentChapterSelectorIndex > Chapters.Length - 1)
        {
            CurrentChapterSelectorIndex = Chapters.Length - 1;
        }

        for (int i = 0; i < Chapters.Length; i++)
        {
            Chapters[i].transform.GetChild(0).gameObject.SetActive(false);
        }
        Chapters[CurrentChapterSelectorIndex].transform.GetChild(0).gameObject.SetActive(true);
    }

    /// <summary>
    /// CloseUI runs after the base leave logic.
    /// </summary>
    public override void OnLeave(bool callEnterRange = true)
    {
        base.OnLeave(callEnterRange);
        CloseUI();
    }

    /// <summary>
    /// Routes a hotkey by the active canvas, checking story first, then battles, then chapters.
    /// Input is dropped while any fade runs, so a second transition coroutine cannot start in the
    /// middle of one.
    /// </summary>
    public override void PerformAction(HotkeyId id, GamepadInput controller)
    {
        if (UIScreenFader.Instance.IsPerformingAnyKindOfFade())
        {
            return;
        }

        if (StoryRootCanvas.activeInHierarchy)
        {
            // On the story canvas, the main action, Menu, and Secondary (only when a controller is
            // passed) all go back to the chapters.
            if (id == HotkeyId.MainActionButton)
            {
                AudioManager.Instance.PlaySfx(SoundFxId.UISelectorAccept);
                StartCoroutine(ActivateChapters());
            }
            else if ((id == HotkeyId.Menu || (controller != null && id == HotkeyId.SecondaryActionButton)))
            {
                AudioManager.Instance.PlaySfx(SoundFxId.UISelectorAccept);
                StartCoroutine(ActivateChapters());
            }
        }
        else if (ArenaBattlesRootCanvas.activeInHierarchy)
        {
            // The list holds every child, hidden ones included, and SelectorManager decides which
            // of them the selector can land on.
            List<GameObject> battles = new List<GameObject>();
            for (int i = 0; i < UIBattlesContentRoot.transform.childCount; i++)
            {
                battles.Add(UIBattlesContentRoot.transform.GetChild(i).gameObject);
            }

            if (id == HotkeyId.MoveLeft)
            {
                SelectorManager.Instance.SetSelectToPrevious(Selector,
                    battles.ToArray(), SelectorRootCanvas, playAudio: false);
                var activeSlot = SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UIArenaBattleSlot>();
                ShowTooltip(activeSlot.MatchDataRef);
            }
            else if (id == HotkeyId.MoveRight)
            {
                SelectorManager.Instance.SetSelectToNext(Selector,
                    battles.ToArray(), SelectorRootCanvas, playAudio: false);

                var activeSlot = SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UIArenaBattleSlot>();
                ShowTooltip(activeSlot.MatchDataRef);
            }
            else if (id == HotkeyId.MoveUp)
            {
                // Moves four slots back by repeating the single-step move four times. Wrap is
                // passed as true only on the fourth call.
                for (int i = 0; i < 4; i++)
                {
                    SelectorManager.Instance.SetSelectToPrevious(Selector,
                        battles.ToArray(), SelectorRootCanvas, playAudio: false, wrap: (i == 3));
                }

                var activeSlot = SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UIArenaBattleSlot>();
                ShowTooltip(activeSlot.MatchDataRef);
            }
            else if (id == HotkeyId.MoveDown)
            {
                // The mirror of MoveUp: four single steps forward, with wrap allowed only on the
                // last.
                for (int i = 0; i < 4; i++)
                {
                    SelectorManager.Instance.SetSelectToNext(Selector,
                        battles.ToArray(), SelectorRootCanvas, playAudio: false, wrap: (i == 3));
                }

                var activeSlot = SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UIArenaBattleSlot>();
                ShowTooltip(activeSlot.MatchDataRef);

            }
            else if (id == HotkeyId.MainActionButton)
            {
                AudioManager.Instance.PlaySfx(SoundFxId.UISelectorAccept);
                // Starts the match through the selected slot's own OnActivate. No availability
                // check happens here.
                SelectorManager.Instance.SelectedButtonForSelector.GetComponent<UIArenaBattleSlot>().OnActivate();
            }
            else if (id == HotkeyId.FourthActionButton)
            {
                AudioManager.Instance.PlaySfx(SoundFxId.UISelectorAccept);
                TutorialManager.Instance.ShowFullscreenTutorial(TutorialId.LearnAboutArena);
            }
            else if ((id == HotkeyId.Menu || (controller != null && id == HotkeyId.SecondaryActionButton)))
            {
                AudioManager.Instance.PlaySfx(SoundFxId.UISelectorAccept);
                StartCoroutine(ActivateChapters());
            }
        }
        else if (ChaptersRootCanvas.activeInHierarchy)
        {
            if (id == HotkeyId.MoveLeft)
            {
                SetChapterSelectorTo(CurrentChapterSelectorIndex - 1);
            }
            else if (id == HotkeyId.MoveRight)
            {
                SetChapterSelectorTo(CurrentChapterSelectorIndex + 1);
            }
            else if (id == HotkeyId.MainActionButton)
            {
                AudioManager.Instance.PlaySfx(SoundFxId.UISelectorAccept);
                // The accept sound plays even when the chosen chapter is locked and nothing else
                // happens.
                if (CurrentChapterSelectorIndex == 0)
                {
                    if (PlayerProfile.Instance.ActiveCampaign.IsGreekChapterUnlocked())
                    {
                        // ActiveChapter is set before ActivateBattles starts, because that
                        // coroutine reads it at once to fill the slots.
                        ArenaBattleGenerator.Instance.ActiveChapter = ArenaBattleGenerator.Instance.Chapters[0];
                        StartCoroutine(ActivateBattles());
                    }
                }
                else if (CurrentChapterSelectorIndex == 1)
                {
                    if (PlayerProfile.Instance.ActiveCampaign.IsAfrikanChapterUnlocked())
                    {
                        ArenaBattleGenerator.Instance.ActiveChapter = ArenaBattleGenerator.Instance.Chapters[1];
                        StartCoroutine(ActivateBattles());
                    }
                }
                else if (CurrentChapterSelectorIndex == 2)
                {
                    if (PlayerProfile.Instance.ActiveCampaign.IsRomanChapterUnlocked())
                    {
                        ArenaBattleGenerator.Instance.ActiveChapter = ArenaBattleGenerator.Instance.Chapters[2];
                        StartCoroutine(ActivateBattles());
                    }
                }
            }
            else if (id == HotkeyId.FourthActionButton)
            {
                AudioManager.Instance.PlaySfx(SoundFxId.UISelectorAccept);
                TutorialManager.Instance.ShowFullscreenTutorial(TutorialId.LearnAboutArena);
            }
            else if ((id == HotkeyId.Menu || (controller != null && id == HotkeyId.SecondaryActionButton)))
            {
                // Leaves through whichever building VillageActionsManager holds as in range, not
                // by calling this instance's OnLeave directly.
                VillageActionsManager.Instance.BuildingInShopingRange.OnLeave();
            }
        }
    }

    /// <summary>
    /// Fills the shared tooltip for one match. A locked match shows only the question-mark text and
    /// the Locked warning, then returns early. Otherwise the title names the arena and day, and the
    /// body lists rewards, enemy count, waves, past results and, on Lion difficulty, a replay
    /// warning.
    /// </summary>
    public void ShowTooltip(ArenaBattleGenerator.MatchGenerationData data)
    {
        TooltipTitle.transform.parent.gameObject.SetActive(true);

        TooltipTitle.gameObject.SetActive(true);
        TooltipText.gameObject.SetActive(true);
        TooltipWarningText.SetActive(false);

        if (!PlayerProfile.Instance.ActiveCampaign.IsMatchAvailable(data.MatchId))
        {
            TooltipTitle.GetComponent<TextMeshProUGUI>().text = string.Empty;

            TooltipText.GetComponent<TextMeshProUGUI>().text = GetLockedQuestionMark();
            TooltipWarningText.gameObject.SetActive(true);

            TooltipWarningText.GetComponent<TextMeshProUGUI>().text = "Locked";
            return;
        }

        var congratulationsString = "Arena of Capua";

        // The day number comes from the enum name. For example, GreekMatch7 loses its 10-character
        // prefix, leaving "7", which is parsed and passed to GetRomanNumber.
        string fixedIndex = data.MatchId.ToString();
        if (fixedIndex.Contains("GreekMatch"))
        {
            fixedIndex = fixedIndex.Remove(0, "GreekMatch".Length);
        }
        else if (fixedIndex.Contains("AfrikanMatch"))
        {
            fixedIndex = fixedIndex.Remove(0, "AfrikanMatch".Length);
        }
        else if (fixedIndex.Contains("RomanMatch"))
        {
            fixedIndex = fixedIndex.Remove(0, "RomanMatch".Length);
        }
        fixedIndex = GetRomanNumber(int.Parse(fixedIndex));

        // The arena name follows the same prefix and falls back to the Capua string set above.
        if (data.MatchId.ToString().Contains("GreekMatch"))
        {
            congratulationsString = "Arena of Capua";
        }
        else if (data.MatchId.ToString().Contains("AfrikanMatch"))
        {
            congratulationsString = "Arena of Neapolis";
        }
        else if (data.MatchId.ToString().Contains("RomanMatch"))
        {
            congratulationsString = "Colosseum";
        }
        TooltipTitle.GetComponent<TextMeshProUGUI>().text = congratulationsString;

        // Final matches replace the body with a boss line and leave the day off the title. Every
        // other match adds the day at 80% size and starts with an empty body, which the += lines
        // below build up.
        if (data.MatchId == PlayerProfile.MatchId.GreekMatch12)
        {
            TooltipText.GetComponent<TextMeshProUGUI>().text = "Final Day\nDimitri the giant\n\n";
        }
        else if (data.MatchId == PlayerProfile.MatchId.AfrikanMatch12)
        {
            TooltipText.GetComponent<TextMeshProUGUI>().text = "Final Day\nThe beast of carthage\n\n";
        }
        else if (data.MatchId == PlayerProfile.MatchId.RomanMatch12)
        {
            TooltipText.GetComponent<TextMeshProUGUI>().text = "Final Day\nBrutus the champion\n\n";
        }
        else
        {
            TooltipTitle.GetComponent<TextMeshProUGUI>().text += "\n<size=80%>Day " + fixedIndex;
            TooltipText.GetComponent<TextMeshProUGUI>().text = string.Empty;
        }

        // Counts spawn capacity, not distinct enemy types: each entry adds its
        // MaxGladiatorsToSpawnThisWave. For example, a wave with entries of 3 and 2 plus a
        // formation entry of 1 adds 6. A null Formation is skipped.
        var numberOfGladiators = 0;
        var gladiators = new List<string>();
        for (int i = 0; i < data.Waves.Count; i++)
        {
            for (int j = 0; j < data.Waves[i].GladiatorsToAppearThisWave.Count; j++)
            {
                numberOfGladiators += data.Waves[i].GladiatorsToAppearThisWave[j].MaxGladiatorsToSpawnThisWave;
                if (!gladiators.Contains(data.Waves[i].GladiatorsToAppearThisWave[j].GladiatorDisplayName))
                {
                    gladiators.Add(data.Waves[i].GladiatorsToAppearThisWave[j].GladiatorDisplayName);
                }
            }
            if (data.Waves[i].Formation != null)
            {
                for (int j = 0; j < data.Waves[i].Formation.Count; j++)
                {
                    numberOfGladiators += data.Waves[i].Formation[j].MaxGladiatorsToSpawnThisWave;
                    if (!gladiators.Contains(data.Waves[i].Formation[j].GladiatorDisplayName))
                    {
                        gladiators.Add(data.Waves[i].Formation[j].GladiatorDisplayName);
                    }
                }
            }
        }

        TooltipText.GetComponent<TextMeshProUGUI>().text += "Coins: " + ColorCodeOrange(data.DenariiReward.ToString());
        TooltipText.GetComponent<TextMeshProUGUI>().text += "\nExperience: " + ColorCodeOrange("+" + data.ExperienceReward);
        TooltipText.GetComponent<TextMeshProUGUI>().text += "\n\n" + numberOfGladiators.ToString() + " Gladiators";
        TooltipText.GetComponent<TextMeshProUGUI>().text += "\n" + data.Waves.Count.ToString() + " waves";

        // Victories, defeats and best score appear only for matches that have stored completion
        // data.
        var playedMatchCompletionData = PlayerProfile.Instance.ActiveCampaign.GetMatch(data.MatchId);
        if (playedMatchCompletionData != null)
        {
            TooltipText.GetComponent<TextMeshProUGUI>().text += "\n\nVictories: " + ColorCodeOrange(
                playedMatchCompletionData.TimesVictorious.ToString());
            TooltipText.GetComponent<TextMeshProUGUI>().text += "\nDefeats: " + ColorCodeOrange(
                playedMatchCompletionData.TimesLost.ToString());
            TooltipText.GetComponent<TextMeshProUGUI>().text += "\nBest Score: " + ColorCodeOrange(
                playedMatchCompletionData.BestScoreSoFar.ToString());
        }

        // Warn player if its impossible to challenge that match again
        if (PlayerProfile.Instance.ActiveCampaign.Difficulty == ProfileDifficultyId.Lion
            && PlayerProfile.Instance.ActiveCampaign.IsMatchCompleted(data.MatchId))
        {
            TooltipWarningText.SetActive(true);
            TooltipWarningText.GetComponent<TextMeshProUGUI>().text = "You can't play this battle again in lion mode";
        }
    }
}
