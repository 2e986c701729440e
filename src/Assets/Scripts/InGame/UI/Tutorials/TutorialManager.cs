/*
 * Runs two kinds of tutorial UI: full-screen pages shown over a darkened backdrop and a scroll
 * while scaled time is stopped, and a post-match banner where two hands and a widening mask reveal
 * a title and message. ShowFullscreenTutorial can record the id as completed and save the profile,
 * fills the hotkey text, starts the enter animations and activates the matching page.
 * PerformAction closes the page through CloseFullScreenTutorial once the scroll's enter animation
 * is far enough along. ShowTimedMessageAfterBattle picks the banner for the finished match, lights
 * a building's exclamation mark and starts a coroutine that runs on unscaled time. ActiveTutorial
 * is the state shared between the full-screen calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : SingletonMonoBehaviour<TutorialManager> {
    #region input
    /// <summary>
    /// Set by ShowFullscreenTutorial and read by IsActiveTutorialFullscreen and
    /// AutoCompleteAllTurorials; NonSerialized keeps it out of the inspector and scene data, so
    /// each run it starts at the enum's default value.
    /// </summary>
    [System.NonSerialized]
    public TutorialId ActiveTutorial;

    // fulscreen stuff
    public GameObject BlackTransparent = null;
    public GameObject BigScrollRoot = null;
    public GameObject RootUI = null;

    // time based stuff
    public GameObject TimerUIRoot;
    #endregion input

    #region public vars
    // for fulscreen based input
    public TutorialScreenData[] Screens = null;
    /// <summary>
    /// One full-screen page: ShowFullscreenTutorial activates Root only when Id equals the id it
    /// was given, and deactivates every other page.
    /// </summary>
    [System.Serializable]
    public class TutorialScreenData {
        public GameObject Root = null;
        public TutorialId Id;
    }

    // for timed based input
    public TutorialTimedScreenData[] ScreensForTimeBased = null;
    /// <summary>
    /// One post-match banner; ShowTimedMessageAfterBattle uses only the first entry whose
    /// ShowAfterMatch equals the completed match.
    /// </summary>
    [System.Serializable]
    public class TutorialTimedScreenData {
        public PlayerProfile.MatchId ShowAfterMatch;
        public string Title = "- New shop available -";
        public string Message = "What is the name of the shop";
        /// <summary>
        /// Picks which building gets its exclamation mark switched on; a value not handled by the
        /// switch in ShowTimedMessageAfterBattle marks no building.
        /// </summary>
        public ShopId ShowExclamationMark;
    }
    public GameObject TimedTutorialTitleTextUI;
    public GameObject TimedTutorialMessageTextUI;


    #endregion events

    #region fields
    private float SavedTimeSpeed;
    private float TimeTutorialBecameVisible = 0f;
    public AudioClip TutorialAppearSfx;
    #endregion fields

    private void Start() {
        // Fills slots 11 and 12 of the 19-slot SkillPerTutorial array with the AbilityData from
        // two prefabs, each looked up by asset id in the prefab database.
        SkillPerTutorial[11] = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.GetPrefab(new AssetId(131763423319484357L)).LoadComponentFromGameObject<AbilityData>();
        SkillPerTutorial[12] = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.GetPrefab(new AssetId(131680390409050537L)).LoadComponentFromGameObject<AbilityData>();
    }

    /// <summary>
    /// Reads RootUI.activeInHierarchy, so it is true only while RootUI and all of its parents are
    /// active; no code in this class changes RootUI.
    /// </summary>
    public bool IsThereActiveTutorial() {
        return RootUI.activeInHierarchy;
    }

    #region autocomplete
    /// <summary>
    /// Adds the active tutorial and every queued one to the campaign's completed tutorials, empties
    /// the queue and then starts the close animations.
    /// </summary>
    public void AutoCompleteAllTurorials() {
        SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.CompletedTutorials.Add(ActiveTutorial);
        for (int i = 0; i < QueOfTutorialsToShow.Count; i++) {
            SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.CompletedTutorials.Add(QueOfTutorialsToShow[i]);
        }
        QueOfTutorialsToShow.Clear();
        CloseFullScreenTutorial();
    }
    #endregion autocomplete

    #region fullscreen
    
    /// <summary>
    /// Format string for the PC movement page; its {0}, {1}, ... placeholders take the key text of
    /// UISteamPlatofrm_HotkeyParams, in the same order.
    /// </summary>
    [TextArea(3, 10)]
    public string PCMovementTutorialText;


    public HotkeyId[] UISteamPlatofrm_HotkeyParams = null;
    public GameObject PCMovementTextObject = null;


    /// <summary>
    /// With shouldBeShownOnlyOnceInLifetime, an id that is already completed returns before
    /// anything is shown. Otherwise the id is recorded and the profile saved before the page opens,
    /// so the page counts as seen even if it is closed at once. Without the flag the page appears
    /// on every call and nothing is recorded.
    /// </summary>
    public void ShowFullscreenTutorial(TutorialId id, bool shouldBeShownOnlyOnceInLifetime = false) {
        if (shouldBeShownOnlyOnceInLifetime) {
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.CompletedTutorials.Contains(id)) {
                return;
            }
            SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.CompletedTutorials.Add(id);
            SingletonMonoBehaviour<PlayerProfile>.Instance.SaveForUser();
        }
        ActiveTutorial = id;

        // Example: if the params are MoveUp and MoveDown, {0} and {1} become the current key
        // labels for those actions, so rebinding a key changes the page text.
        string[] paramss = new string[UISteamPlatofrm_HotkeyParams.Length];
        for (int i = 0; i < UISteamPlatofrm_HotkeyParams.Length; i++) {
            paramss[i] = SingletonMonoBehaviour<GameSettings>.Instance.GetActionKeyText(UISteamPlatofrm_HotkeyParams[i]);
        }
        PCMovementTextObject.GetComponent<Text>().text = string.Format(PCMovementTutorialText, paramss);
        // The first child has a second Text that gets the same string, which keeps both copies the
        // same.
        PCMovementTextObject.transform.GetChild(0).GetComponent<Text>().text = string.Format(PCMovementTutorialText, paramss);

        BlackTransparent.SetActive(true);
        BigScrollRoot.SetActive(true);
        BlackTransparent.GetComponent<Animator>().Play("TransparentBlackAlpha");
        BigScrollRoot.GetComponent<Animator>().Play("BigScrollAnimationEnter");
        // A timeScale of 0 pauses everything driven by scaled time while the page is up.
        Time.timeScale = 0;
        // Every page is visited. A matching page is activated and all others are hidden, so a page
        // from an earlier call cannot stay visible. If no Id matches, only the backdrop and scroll
        // appear.
        for (int i = 0; i < Screens.Length; i++) {
            if (Screens[i].Id == id) {
                Screens[i].Root.SetActive(true);
            } else {
                Screens[i].Root.SetActive(false);
            }
        }


        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(TutorialAppearSfx);
    }
    #endregion fullscreen


    #region timedmessage
    /// <summary>
    /// The return after the first match means later entries for the same match are never used; if
    /// no entry matches, nothing is shown. Each label and its first child get the same text.
    /// </summary>
    public void ShowTimedMessageAfterBattle(PlayerProfile.MatchId matchCompleted) {
        for (int i = 0; i < ScreensForTimeBased.Length; i++) {
            if (ScreensForTimeBased[i].ShowAfterMatch == matchCompleted) {
                TimedTutorialTitleTextUI.GetComponent<Text>().text = ScreensForTimeBased[i].Title;
                TimedTutorialMessageTextUI.GetComponent<Text>().text = ScreensForTimeBased[i].Message;
                TimedTutorialTitleTextUI.transform.GetChild(0).GetComponent<Text>().text = TimedTutorialTitleTextUI.GetComponent<Text>().text;
                TimedTutorialMessageTextUI.transform.GetChild(0).GetComponent<Text>().text = TimedTutorialMessageTextUI.GetComponent<Text>().text;
                StartCoroutine(PlayShashHandsAnimation());
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(TutorialAppearSfx);
                switch (ScreensForTimeBased[i].ShowExclamationMark) {
                    case ShopId.Amulets: AmuletStoreBuilding.Instance.ExclamationMark.SetActive(true); break;
                    case ShopId.Arena: ArenaBuilding.Instance.ExclamationMark.SetActive(true); break;
                    case ShopId.Butcher: TavernBuilding.Instance.ExclamationMark.SetActive(true); break;
                    case ShopId.GeneralStore: GeneralStoreBuilding.Instance.ExclamationMark.SetActive(true); break;
                    case ShopId.Library: LibraryBuilding.Instance.ExclamationMark.SetActive(true); break;
                    case ShopId.Petshop: PetShopBuilding.Instance.ExclamationMark.SetActive(true); break;
                    case ShopId.Temple: TempleBuilding.Instance.ExclamationMark.SetActive(true); break;
                    case ShopId.Training: CombatTrainingBuilding.Instance.ExclamationMark.SetActive(true); break;
                    case ShopId.WeaponsArmor: WeaponsArmorBuilding.Instance.ExclamationMark.SetActive(true); break;
                }
                return;
            }
        }
    }
    /// <summary>
    /// Hides the banner root at once; it does not stop a banner coroutine that is still running.
    /// </summary>
    public void CloseTimedTutorial() {
        TimerUIRoot.SetActive(false);
    }
    #endregion timedmessage

    public bool IsActiveTutorialFullscreen() {
        return IsFullscreenTutorial(ActiveTutorial);
    }
    /// <summary>
    /// True only for WinFavorOfCrownd and LearnAboutExchaustionAndEnergy; IsFullscreenTutorial also
    /// returns true for both.
    /// </summary>
    bool IsPauseTutorial(TutorialId id)
    {
        switch (id)
        {
            case TutorialId.WinFavorOfCrownd:
                return true;
            case TutorialId.LearnAboutExchaustionAndEnergy:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Eight ids count as full-screen; any other id returns false.
    /// </summary>
    bool IsFullscreenTutorial(TutorialId id)
    {
        switch (id)
        {
            case TutorialId.LearnAboutArena:
                return true;
            case TutorialId.LearnAboutButcher:
                return true;
            case TutorialId.LearnAboutCombatTemple:
                return true;
            case TutorialId.LearnAboutCombatTraining:
                return true;
            case TutorialId.LearnAboutWeaponsAndArmor:
                return true;
            case TutorialId.LearnAboutWildAnimals:
                return true;
            case TutorialId.WinFavorOfCrownd:
                return true;
            case TutorialId.LearnAboutExchaustionAndEnergy:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Only starts the exit animations on the backdrop and the scroll; it does not change active
    /// flags, ActiveTutorial or the time scale.
    /// </summary>
    public void CloseFullScreenTutorial() {
        BlackTransparent.GetComponent<Animator>().Play("TransparentBlackAlphaExit");
        BigScrollRoot.GetComponent<Animator>().Play("BigScrollAnimationExit");
    }

    public void CompleteActiveTutorial() {
    }

    private void Update() {
    }

    /// <summary>
    /// Closes on FourthActionButton from either source, on Menu from the keyboard (gamepad is null)
    /// or on SecondaryActionButton from a gamepad.
    /// </summary>
    public void PerformAction(HotkeyId id, GamepadInput gamepad) {
        if (id == HotkeyId.FourthActionButton || (gamepad == null && id == HotkeyId.Menu) || (gamepad != null && id == HotkeyId.SecondaryActionButton)) {
            // Uses normalizedTime of layer 0 on the scroll's Animator. A press before 80% of the
            // enter animation has played is ignored: at 0.5 nothing happens, at 0.8 or later the
            // page closes.
            if (BigScrollRoot.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.8f) {
                CloseFullScreenTutorial();
            }
        }
    }

    #region vars
    /// <summary>
    /// Records hotkeyPressed if it is one of the required keys, then succeeds once every required
    /// key has been recorded, counting earlier calls. Example: with MoveUp and MoveDown required,
    /// MoveUp returns false and a later MoveDown returns true and calls CompleteActiveTutorial. An
    /// empty array succeeds at once.
    /// </summary>
    bool VerifyAllHelperKeysPressed(HotkeyId[] hotkeysRequired, HotkeyId hotkeyPressed) {
        for (int i = 0; i < hotkeysRequired.Length; i++) {
            if (hotkeyPressed == hotkeysRequired[i] && !HelperButtonsPressedDuringTutorial.Contains(hotkeysRequired[i])) {
                HelperButtonsPressedDuringTutorial.Add(hotkeysRequired[i]);
            }
        }
        bool allOk = true;
        for (int i = 0; i < hotkeysRequired.Length; i++) {
            if (!HelperButtonsPressedDuringTutorial.Contains(hotkeysRequired[i])) {
                allOk = false;
                break;
            }
        }
        if (allOk) {
            CompleteActiveTutorial();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Filled by VerifyAllHelperKeysPressed and kept across calls; this class never clears it.
    /// </summary>
    System.Collections.Generic.List<HotkeyId> HelperButtonsPressedDuringTutorial = new System.Collections.Generic.List<HotkeyId>();
    AbilityData[] SkillPerTutorial = new AbilityData[19];
    /// <summary>
    /// AutoCompleteAllTurorials marks every entry here as completed and then clears the list.
    /// </summary>
    System.Collections.Generic.List<TutorialId> QueOfTutorialsToShow = new System.Collections.Generic.List<TutorialId>();

    public GameObject WaveHandLeft = null;
    public GameObject WaveHandRight = null;
    public GameObject WaveMiddleMask = null;

    /// <summary>
    /// Anchored x positions of the hands; the banner moves each hand from its End value to its
    /// Start value and back again.
    /// </summary>
    public float LeftHandStartX = -350.2f;
    public float LeftHandEndX = -160.2f;
    public float RightHandStartX = -351.8f;
    public float RightHandEndX = 157.8f;

    public float MaxMaskWidth = 382.2f;
    public float MaxMaskHeight = 248f;
    /// <summary>
    /// Length in unscaled seconds of both the opening and the closing hand movement.
    /// </summary>
    public float HandSmashInAnimationLength;
    public float TimeToWaitBeforeClosingHands = 3f;
    public InterpolationTypeId InterpolationStyle = InterpolationTypeId.SineEaseInOut;
    #endregion vars
    /// <summary>
    /// Waits one scaled second, shows the banner in its closed pose, opens it over
    /// HandSmashInAnimationLength, holds it for TimeToWaitBeforeClosingHands, closes it over the
    /// same length and hides it. WaitForSeconds runs on scaled time, while both loops measure
    /// unscaled time.
    /// </summary>
    System.Collections.IEnumerator PlayShashHandsAnimation() {
        yield return new WaitForSeconds(1);
        TimerUIRoot.SetActive(true);
        WaveHandLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(LeftHandEndX, 0);
        WaveHandRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(RightHandEndX, 0);
        // Closed pose: hands at their End x and a mask 30 units wide.
        WaveMiddleMask.GetComponent<RectTransform>().sizeDelta = new Vector2(30, MaxMaskHeight);
        float timeStart = Time.unscaledTime;
        while (Time.unscaledTime - timeStart <= HandSmashInAnimationLength) {
            float progress = (Time.unscaledTime - timeStart) / HandSmashInAnimationLength;
            // Each frame passes the start time and the duration to Interpolations.GetValue; the
            // local progress value is not passed.
            WaveHandLeft.GetComponent<RectTransform>().anchoredPosition = Interpolations.GetValue(new Vector2(LeftHandEndX, 0), new Vector2(LeftHandStartX, 0), InterpolationStyle, timeStart, HandSmashInAnimationLength);
            WaveHandRight.GetComponent<RectTransform>().anchoredPosition = Interpolations.GetValue(new Vector2(RightHandEndX, 0), new Vector2(RightHandStartX, 0), InterpolationStyle, timeStart, HandSmashInAnimationLength);
            WaveMiddleMask.GetComponent<RectTransform>().sizeDelta = Interpolations.GetValue(new Vector2(0, MaxMaskHeight), new Vector2(MaxMaskWidth, MaxMaskHeight), InterpolationStyle, timeStart, HandSmashInAnimationLength);
            yield return null;
        }
        yield return new WaitForSeconds(TimeToWaitBeforeClosingHands);
        timeStart = Time.unscaledTime;
        // Closing is the opening run in reverse: the hands go back to their End x and the mask
        // shrinks to 30 wide.
        while (Time.unscaledTime - timeStart <= HandSmashInAnimationLength) {
            float progress = (Time.unscaledTime - timeStart) / HandSmashInAnimationLength;
            WaveHandLeft.GetComponent<RectTransform>().anchoredPosition = Interpolations.GetValue(new Vector2(LeftHandStartX, 0), new Vector2(LeftHandEndX, 0), InterpolationStyle, timeStart, HandSmashInAnimationLength);
            WaveHandRight.GetComponent<RectTransform>().anchoredPosition = Interpolations.GetValue(new Vector2(RightHandStartX, 0), new Vector2(RightHandEndX, 0), InterpolationStyle, timeStart, HandSmashInAnimationLength);
            WaveMiddleMask.GetComponent<RectTransform>().sizeDelta = Interpolations.GetValue(new Vector2(MaxMaskWidth, MaxMaskHeight), new Vector2(30, MaxMaskHeight), InterpolationStyle, timeStart, HandSmashInAnimationLength);
            yield return null;
        }
        TimerUIRoot.SetActive(false);
    }
}
