/*
 * Runs the main menu scene: it routes every hotkey or gamepad press through PerformAction to
 * whichever screen is active, and it swaps the menu's screens on and off. The screens are splash,
 * main menu, save slots, delete confirmation, game mode, difficulty, race, credits and
 * introduction. Choosing a save slot, difficulty and race feeds PlayerProfile calls that create or
 * load a campaign. OnPlay then hands control to a coroutine that runs the Spine gladiator off
 * screen and loads the next scene. While the menu is shown, a gladiator preview is re-dressed to
 * match the highlighted slot or race. AllowButtonActions, ScrollRoutine and
 * SaveSlotSelectedCampaignIndex are the state shared between the input handler and the coroutines.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using Spine.Unity;
public class UIMainMenu : SingletonMonoBehaviour<UIMainMenu>
{
	/// <summary>
	/// Static, so it keeps its value across scene loads for the life of the process: only the first
	/// Awake loads the profile, and later visits play the gladiator walk-in instead.
	/// </summary>
	public static bool IsFirstTimeBoot = true;
	/// <summary>
	/// Set just before the intro scene is loaded from the main menu's second button.
	/// </summary>
	public static bool IsPlayingIntroFromMainMenu = false;
	public GameObject LoadingSyncUI;
	[TextArea(3, 3)]
	public string[] TooltipDifficultyMessages;
	public GameObject TooltipForDifficulty;
	[TextArea(3, 3)]
	public string DeleteSaveMessage;
	public GameObject DeleteTextUI;
	/// <summary>
	/// Parallel to Races; each entry's {0} is filled with the race's bonus value in
	/// SetRaceBonusTooltip.
	/// </summary>
	public string[] TooltipRaceBonusMessages;
	public GameObject TooltipForRaces;
	public GameObject LetterHotKeyForSplash;
	public GameObject SplashScreenStuff;
	public GameObject MainMenuStuff;
	public GameObject CreditsScreen;
	public GameObject ProfileSlotsScreen;
	public GameObject DifficultyScreen;
	public GameObject ConfirmDeleteScreen;
	public GameObject RacesScreen;
	public GameObject GameModeScreen;
	public GameObject IntroductionScreen;
	public GameObject IntroductionPageIndex;
	public GameObject IntroductionPagesRoot;
	public GameObject Gladiator;
	public GameObject PlayGameMessage;
	public GameObject MainMenuSelector;
	public GameObject RootCanvas;
	public GameObject BlurCanvas;
	public GameObject[] ToSelect_MainMenuButtons;
	public GameObject[] SaveSlots_MainMenuButtons;
	public GameObject[] Difficulty_MainMenuButtons;
	public GameObject[] ConfirmDeleteButtons;
	public GameObject[] Races;
	public GameObject[] GameMode_Buttons;
	public GameObject MenuScrollObject;
	public Vector3 ScrollToCreditsPosition;
	public Vector3 ScrollToMainMenuPosition;
	/// <summary>
	/// Non-null while a credits scroll is running; PerformAction ignores all input until the
	/// completion callback clears it.
	/// </summary>
	private Coroutine ScrollRoutine = null;
	public AudioClip MusicTrack;
	public AudioClip StoryVocalSfx;
	public Texture2D DefaultSkinToShow;
	public Texture2D CoolSkinToShowAtBoot;
	/// <summary>
	/// Cleared when a scene change or fade starts, so stray presses cannot act on screens that are
	/// being torn down.
	/// </summary>
	private bool AllowButtonActions = true;
	private ProfileDifficultyId SelectedDificulty;
	private GladiatorRaceId SelectedRace;
	private const long DefaultCoolArmor = 131875117835239710L;
	private const long DefaultCoolShield = 131835601596745904L;
	private const long DefaultCoolWeapon = 131835601736045265L;
	/// <summary>
	/// Assigned in ShowDifficultyForSlot; campaign creation itself uses
	/// SaveSlotSelectedCampaignIndex.
	/// </summary>
	private int SlotIndexToCreateNewCampaign = 0;
	/// <summary>
	/// Slot 0 to 2 under the selector on the save slot screen, or -1 when the selector is on none
	/// of the three slot buttons.
	/// </summary>
	private int SaveSlotSelectedCampaignIndex = -1;
	public LocalizedPropertyString LocalizedEmptyText;
	public LocalizedPropertyString LocalizedEasyDifficulyText;
	public LocalizedPropertyString LocalizedNormalDifficulyText;
	public LocalizedPropertyString LocalizedHardcoreDifficultyText;
	/// <summary>
	/// Gladiator speed in world units per second, since each frame moves Time.deltaTime * runSpeed.
	/// </summary>
	private float runSpeed = 6f;
	public float ScrollRoutineTimeLength = 0.5f;
	public InterpolationTypeId ScrollRoutineStyle = InterpolationTypeId.BackEaseIn;
	/// <summary>
	/// Dresses the preview gladiator in three ways. Index -1 uses fixed item ids and the Greek
	/// race. An empty slot uses another fixed set with the currently chosen SelectedRace, which is
	/// how the race screen previews each race. A filled slot uses that campaign's armor, shield,
	/// weapon, skins and race. A non-negative index must be valid for PlayerProfile's Campaign
	/// array.
	/// </summary>
	private void UpdateGladiatorTextureFromCampaignIndex(int index)
	{
		if (index == -1)
		{
			VillageActionsManager.RefreshMyGladiator(Gladiator.GetComponentInParent<AvatarClothesSystem>(), 131875117835239710L, 131835601596745904L, 131835601736045265L, null, GladiatorRaceId.Greek);
		}
		else if (SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[index] == null)
		{
			VillageActionsManager.RefreshMyGladiator(Gladiator.GetComponentInParent<AvatarClothesSystem>(), 131874508197317004L, 131733356995752264L, 131733357027471198L, null, SelectedRace);
		}
		else
		{
			VillageActionsManager.RefreshMyGladiator(Gladiator.GetComponentInParent<AvatarClothesSystem>(), SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[index].MyGladiator.ArmorWearing.Id, SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[index].MyGladiator.ShieldNetUsing.Id, SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[index].MyGladiator.WeapongUsing.Id, SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[index].MyGladiator.ActiveSkins2, SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[index].MyGladiator.Race);
		}
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();

	}
	protected override void Awake()
	{
		base.Awake();
		// Builds the hint text for deleting a save: it starts as the keyboard key's label and is
		// replaced by a TextMeshPro sprite tag for the mapped gamepad button when a pad is
		// connected on PC.
		string actionKey = SingletonMonoBehaviour<GameSettings>.Instance.GetActionKeyText(HotkeyId.Delete);
		if (GenericGamepadInput.IsGamePadConnectedOnPC())
		{
			actionKey = string.Format("<sprite={0}>", VillageBuilding.GetButtonImageForHotkey(SingletonMonoBehaviour<GameSettings>.Instance.ConvertHotkeyToGamepadButton(HotkeyId.ThirdActionButton)));
		}
		DeleteTextUI.GetComponent<TextMeshProUGUI>().text = string.Format(DeleteSaveMessage, VillageBuilding.ColorCodeRedish(actionKey));
		// Reapplies the cached gladiator texture that Start stores on an earlier visit, so the
		// avatar is drawn before any profile data is read.
		Gladiator.GetComponentInParent<AvatarClothesSystem>().CreateMaterial_FromDynamic(AvatarClothesSystem.GetPlatformFormatForDynamicTexture(), SingletonMonoBehaviour<PlayerProfile>.Instance.LastKnownGladiatorDynamicTexture);
		SingletonMonoBehaviour<AudioManager>.Instance.PlayMusic(MusicTrack);
		// First launch waits for Steam and the profile. On a return from a game, the menu is shown
		// at once and the gladiator runs back in.
		if (IsFirstTimeBoot)
		{
			IsFirstTimeBoot = false;
			StartCoroutine(LoadProfileAndEnterMainMenu());
		}
		else
		{
			SwitchToMenu();
			StartCoroutine(MoveGladiatorAndShowMenu());
		}
	}
	private void Update()
	{

	}
	/// <summary>
	/// Hides the splash, then polls each frame until SteamManager reports Initialized. It then asks
	/// PlayerProfile to load and polls IsProfileReady before showing the menu. It is also started
	/// from the splash screen's accept press.
	/// </summary>
	private IEnumerator LoadProfileAndEnterMainMenu()
	{
		SplashScreenStuff.SetActive(false);
		yield return null;
		while (!SingletonMonoBehaviour<SteamManager>.Instance.Initialized)
		{
			yield return null;
		}
		SingletonMonoBehaviour<PlayerProfile>.Instance.LoadForUser();
		while (!SingletonMonoBehaviour<PlayerProfile>.Instance.IsProfileReady)
		{
			yield return null;
		}
		SwitchToMenu();
	}
	private void Start()
	{
		// Sets rich presence to the menu state and closes any leftover full-screen tutorial.
		SingletonMonoBehaviour<RichPresenceManager>.Instance.SetPresence(PresenceId.Menu);
		SingletonMonoBehaviour<TutorialManager>.Instance.CloseFullScreenTutorial();
		// With no cached texture, renders the default index -1 gladiator and stores its
		// DynamicAtlas, so a later Awake of this menu can reuse it.
		if (SingletonMonoBehaviour<PlayerProfile>.Instance.LastKnownGladiatorDynamicTexture == null)
		{
			UpdateGladiatorTextureFromCampaignIndex(-1);
			SingletonMonoBehaviour<PlayerProfile>.Instance.LastKnownGladiatorDynamicTexture = Gladiator.GetComponentInParent<AvatarClothesSystem>().DynamicAtlas;
		}
	}
	/// <summary>
	/// Loading indicator: each child of LoadingSyncUI lights up in turn every 0.4 s, and after the
	/// last one lights, one more 0.4 s wait clears them all. With three children, they light at
	/// 0.4, 0.8 and 1.2 s and clear at 1.6 s. The cycle repeats until LoadingSyncUI is deactivated.
	/// </summary>
	private IEnumerator AnimateDots()
	{
		int index = 0;
		float waitPerDot = 0.4f;
		LoadingSyncUI.SetActive(true);
		for (int i = 0; i < LoadingSyncUI.transform.childCount; i++)
		{
			LoadingSyncUI.transform.GetChild(i).gameObject.SetActive(false);
		}
		while (LoadingSyncUI.activeSelf)
		{
			yield return new WaitForSeconds(waitPerDot);
			LoadingSyncUI.transform.GetChild(index).gameObject.SetActive(true);
			index++;
			if (index >= LoadingSyncUI.transform.childCount)
			{
				index = 0;
				yield return new WaitForSeconds(waitPerDot);
				for (int i = 0; i < LoadingSyncUI.transform.childCount; i++)
				{
					LoadingSyncUI.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		}
	}
	/// <summary>
	/// Central input handler. The guards below drop input during fades, scrolls and scene changes.
	/// After that, the first active screen in a fixed priority order takes the press: splash, the
	/// options overlay, credits, delete confirmation, save slots, game mode, difficulty, races,
	/// then the main menu.
	/// </summary>
	public void PerformAction(HotkeyId id, GamepadButtonId buttonId, GamepadInput controller)
	{
		if (!AllowButtonActions)
		{
			return;
		}
		if (SingletonMonoBehaviour<UIBlackFade>.Instance.IsFadingIn || SingletonMonoBehaviour<UIBlackFade>.Instance.IsFadingOut)
		{
			return;
		}
		if (SingletonMonoBehaviour<UIScreenFader>.Instance.IsPerformingAnyKindOfFade())
		{
			return;
		}
		// Blocks a second ShowCredits or HideCredits while a scroll coroutine still owns
		// MenuScrollObject.
		if (ScrollRoutine != null)
		{
			return;
		}
		if (SplashScreenStuff.activeInHierarchy)
		{
			if (id == HotkeyId.MainActionButton)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
				StartCoroutine(LoadProfileAndEnterMainMenu());
			}
			return;
		}
		// When the options overlay is open, it receives the press and the menu screens behind it
		// get nothing.
		if (SingletonMonoBehaviour<OptionsManager>.Instance.IsVisible())
		{
			SingletonMonoBehaviour<OptionsManager>.Instance.PerformAction(id, buttonId, controller);
			return;
		}
		if (CreditsScreen.activeInHierarchy)
		{
			// Back is Menu on keyboard and SecondaryActionButton on a gamepad. A gamepad Menu
			// press therefore falls through to the next branch and opens options instead.
			if ((controller == null && id == HotkeyId.Menu) || (controller != null && id == HotkeyId.SecondaryActionButton))
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
				HideCredits();
			}
			else if (id == HotkeyId.Menu)
			{
				SingletonMonoBehaviour<OptionsManager>.Instance.Show();
			}
		}
		else if (ConfirmDeleteScreen.activeInHierarchy)
		{
			if (id == HotkeyId.MoveUp)
			{
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(MainMenuSelector, ConfirmDeleteButtons, RootCanvas, false, true, true);
			}
			else if (id == HotkeyId.MoveDown)
			{
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(MainMenuSelector, ConfirmDeleteButtons, RootCanvas, false, true, true);
			}
			else if (id == HotkeyId.MainActionButton)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
				// ConfirmDeleteButtons[1] confirms the delete and [0] cancels.
				if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ConfirmDeleteButtons[1])
				{
					// After the delete and save, the slot label and preview are refreshed and the
					// selector returns to the same slot.
					SingletonMonoBehaviour<PlayerProfile>.Instance.DeleteCampaign(SaveSlotSelectedCampaignIndex);
					SingletonMonoBehaviour<PlayerProfile>.Instance.SaveForUser();
					SetTextForSaveSlot(SaveSlotSelectedCampaignIndex);
					UpdateGladiatorTextureFromCampaignIndex(SaveSlotSelectedCampaignIndex);
					ConfirmDeleteScreen.SetActive(false);
					ProfileSlotsScreen.SetActive(true);
					SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, SaveSlots_MainMenuButtons[SaveSlotSelectedCampaignIndex], RootCanvas);
				}
				else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ConfirmDeleteButtons[0])
				{
					ConfirmDeleteScreen.SetActive(false);
					ProfileSlotsScreen.SetActive(true);
					SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, SaveSlots_MainMenuButtons[0], RootCanvas);
				}
			}
			else if ((controller == null && id == HotkeyId.Menu) || (controller != null && id == HotkeyId.SecondaryActionButton))
			{
				ConfirmDeleteScreen.SetActive(false);
				ProfileSlotsScreen.SetActive(true);
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, SaveSlots_MainMenuButtons[0], RootCanvas);
			}
			else if (id == HotkeyId.Menu)
			{
				SingletonMonoBehaviour<OptionsManager>.Instance.Show();
			}
		}
		else if (ProfileSlotsScreen.activeInHierarchy)
		{
			// Slot index is read from the selection before any move below, so an accept or delete
			// press acts on the slot currently highlighted.
			if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == SaveSlots_MainMenuButtons[0])
			{
				SaveSlotSelectedCampaignIndex = 0;
			}
			else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == SaveSlots_MainMenuButtons[1])
			{
				SaveSlotSelectedCampaignIndex = 1;
			}
			else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == SaveSlots_MainMenuButtons[2])
			{
				SaveSlotSelectedCampaignIndex = 2;
			}
			else
			{
				SaveSlotSelectedCampaignIndex = -1;
			}
			if (id == HotkeyId.MoveUp)
			{
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(MainMenuSelector, SaveSlots_MainMenuButtons, RootCanvas, false, true, true);
				// After the move, the new selection is searched for to re-dress the preview in
				// that slot's gladiator.
				for (int i = 0; i < SaveSlots_MainMenuButtons.Length; i++)
				{
					if (SaveSlots_MainMenuButtons[i] == SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector)
					{
						UpdateGladiatorTextureFromCampaignIndex(i);
					}
				}
			}
			else if (id == HotkeyId.MoveDown)
			{
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(MainMenuSelector, SaveSlots_MainMenuButtons, RootCanvas, false, true, true);
				for (int i = 0; i < SaveSlots_MainMenuButtons.Length; i++)
				{
					if (SaveSlots_MainMenuButtons[i] == SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector)
					{
						UpdateGladiatorTextureFromCampaignIndex(i);
					}
				}
			}
			else if (id == HotkeyId.MainActionButton)
			{
				if (SaveSlotSelectedCampaignIndex != -1)
				{
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
					// A filled slot is loaded and played at once; an empty slot starts the
					// new-campaign flow at the difficulty screen.
					if (!SingletonMonoBehaviour<PlayerProfile>.Instance.IsCampaignSlotEmpty(SaveSlotSelectedCampaignIndex))
					{
						SingletonMonoBehaviour<PlayerProfile>.Instance.PlayCampaign(SaveSlotSelectedCampaignIndex);
						OnPlay();
					}
					else
					{
						ShowDifficultyForSlot(SaveSlotSelectedCampaignIndex);
					}
				}
			}
			else if (id == HotkeyId.Delete || (controller != null && id == HotkeyId.ThirdActionButton))
			{
				if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == SaveSlots_MainMenuButtons[0])
				{
					SaveSlotSelectedCampaignIndex = 0;
				}
				else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == SaveSlots_MainMenuButtons[1])
				{
					SaveSlotSelectedCampaignIndex = 1;
				}
				else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == SaveSlots_MainMenuButtons[2])
				{
					SaveSlotSelectedCampaignIndex = 2;
				}
				else
				{
					SaveSlotSelectedCampaignIndex = -1;
				}
				// The confirmation screen opens only for a slot that holds a campaign; delete on
				// an empty slot does nothing.
				if (SaveSlotSelectedCampaignIndex != -1 && SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[SaveSlotSelectedCampaignIndex] != null)
				{
					ProfileSlotsScreen.SetActive(false);
					ConfirmDeleteScreen.SetActive(true);
					SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, ConfirmDeleteButtons[0], RootCanvas);
				}
			}
			else if ((controller == null && id == HotkeyId.Menu) || (controller != null && id == HotkeyId.SecondaryActionButton))
			{
				ProfileSlotsScreen.SetActive(false);
				MainMenuStuff.SetActive(true);
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, ToSelect_MainMenuButtons[0], RootCanvas);
			}
			else if (id == HotkeyId.Menu)
			{
				SingletonMonoBehaviour<OptionsManager>.Instance.Show();
			}
		}
		else if (GameModeScreen.activeInHierarchy)
		{
			if (id == HotkeyId.MoveUp)
			{
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(MainMenuSelector, GameMode_Buttons, RootCanvas, false, true, true);
			}
			else if (id == HotkeyId.MoveDown)
			{
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(MainMenuSelector, GameMode_Buttons, RootCanvas, false, true, true);
			}
			else if (id == HotkeyId.MainActionButton)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
				// GameMode_Buttons[0] leads to the campaign save slots; [1] starts OnPlay in mode
				// 1, the PvP arena.
				if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == GameMode_Buttons[0])
				{
					ShowSaveSlots();
				}
				else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == GameMode_Buttons[1])
				{
					OnPlay(1);
				}
			}
			else if ((controller == null && id == HotkeyId.Menu) || (controller != null && id == HotkeyId.SecondaryActionButton))
			{
				GameModeScreen.SetActive(false);
				MainMenuStuff.SetActive(true);
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, ToSelect_MainMenuButtons[0], RootCanvas);
			}
			else if (id == HotkeyId.Menu)
			{
				SingletonMonoBehaviour<OptionsManager>.Instance.Show();
			}
			SetDifficultyTooltip();
		}
		else if (DifficultyScreen.activeInHierarchy)
		{
			// Defaults to Easy if the selection matches none of the three difficulty buttons. It
			// is computed before any move, so accept takes the highlighted option.
			ProfileDifficultyId profileDifficultyId = ProfileDifficultyId.Easy;
			if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Difficulty_MainMenuButtons[0])
			{
				profileDifficultyId = ProfileDifficultyId.Easy;
			}
			else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Difficulty_MainMenuButtons[1])
			{
				profileDifficultyId = ProfileDifficultyId.Normal;
			}
			else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Difficulty_MainMenuButtons[2])
			{
				profileDifficultyId = ProfileDifficultyId.Lion;
			}
			if (id == HotkeyId.MoveUp)
			{
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(MainMenuSelector, Difficulty_MainMenuButtons, RootCanvas, false, true, true);
			}
			else if (id == HotkeyId.MoveDown)
			{
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(MainMenuSelector, Difficulty_MainMenuButtons, RootCanvas, false, true, true);
			}
			else if (id == HotkeyId.MainActionButton)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
				// The difficulty is stored and later passed to CreateNewCampaign on the race
				// screen.
				SelectedDificulty = profileDifficultyId;
				DifficultyScreen.SetActive(false);
				RacesScreen.SetActive(true);
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, Races[0], RootCanvas);
				SetRaceBonusTooltip();
			}
			else if ((controller == null && id == HotkeyId.Menu) || (controller != null && id == HotkeyId.SecondaryActionButton))
			{
				DifficultyScreen.SetActive(false);
				ProfileSlotsScreen.SetActive(true);
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, SaveSlots_MainMenuButtons[0], RootCanvas);
			}
			else if (id == HotkeyId.Menu)
			{
				SingletonMonoBehaviour<OptionsManager>.Instance.Show();
			}
			SetDifficultyTooltip();
		}
		else if (RacesScreen.activeInHierarchy)
		{
			if (id == HotkeyId.MoveUp)
			{
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(MainMenuSelector, Races, RootCanvas, false, true, true);
			}
			else if (id == HotkeyId.MoveDown)
			{
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(MainMenuSelector, Races, RootCanvas, false, true, true);
			}
			// Recomputed after the move so that SelectedRace matches the newly highlighted race.
			// The preview update below relies on it through the empty-slot branch of
			// UpdateGladiatorTextureFromCampaignIndex.
			SelectedRace = GladiatorRaceId.Greek;
			if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Races[0])
			{
				SelectedRace = GladiatorRaceId.Greek;
			}
			else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Races[1])
			{
				SelectedRace = GladiatorRaceId.African;
			}
			else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Races[2])
			{
				SelectedRace = GladiatorRaceId.Egyptian;
			}
			if (id == HotkeyId.MoveUp)
			{
				UpdateGladiatorTextureFromCampaignIndex(SaveSlotSelectedCampaignIndex);
			}
			else if (id == HotkeyId.MoveDown)
			{
				UpdateGladiatorTextureFromCampaignIndex(SaveSlotSelectedCampaignIndex);
			}
			else if (id == HotkeyId.MainActionButton)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
				// Creates the campaign in the chosen slot with the stored difficulty and race,
				// makes it active, then starts the exit run.
				SingletonMonoBehaviour<PlayerProfile>.Instance.CreateNewCampaign(SaveSlotSelectedCampaignIndex, SelectedDificulty, SelectedRace);
				SingletonMonoBehaviour<PlayerProfile>.Instance.PlayCampaign(SaveSlotSelectedCampaignIndex);
				OnPlay();
			}
			else if ((controller == null && id == HotkeyId.Menu) || (controller != null && id == HotkeyId.SecondaryActionButton))
			{
				ShowDifficultyForSlot(1);
			}
			else if (id == HotkeyId.Menu)
			{
				SingletonMonoBehaviour<OptionsManager>.Instance.Show();
			}
			SetRaceBonusTooltip();
		}
		else if (MainMenuStuff.activeInHierarchy)
		{
			if (id == HotkeyId.MoveUp)
			{
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(MainMenuSelector, ToSelect_MainMenuButtons, RootCanvas, false, true, true);
			}
			else if (id == HotkeyId.MoveDown)
			{
				SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(MainMenuSelector, ToSelect_MainMenuButtons, RootCanvas, false, true, true);
			}
			else
			{
				if (id == HotkeyId.MainActionButton)
				{
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SoundFxId.UISelectorAccept);
					if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ToSelect_MainMenuButtons[0])
					{
						ShowSaveSlots();
					}
					else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ToSelect_MainMenuButtons[1])
					{
						// Input stays disabled and the method returns at once, because the intro
						// scene load takes over.
						AllowButtonActions = false;
						IsPlayingIntroFromMainMenu = true;
						SingletonMonoBehaviour<PlayerProfile>.Instance.Data.HasViewedIntroduction = true;
						SingletonMonoBehaviour<GameSceneManager>.Instance.LoadIntroFromMenu();
						return;
					}
					else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ToSelect_MainMenuButtons[2])
					{
						ShowOptions();
					}
					else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ToSelect_MainMenuButtons[3])
					{
						ShowCredits();
					}
					else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ToSelect_MainMenuButtons[4])
					{
						OnExit();
					}
				}
				else if (id != HotkeyId.Select && id == HotkeyId.Menu)
				{
					SingletonMonoBehaviour<OptionsManager>.Instance.Show();
				}
				return;
			}
		}
	}
	/// <summary>
	/// Waits two frames before hiding the black fade.
	/// </summary>
	private IEnumerator PauseFrameAndShowIntroduction()
	{
		yield return null;
		yield return null;
		SingletonMonoBehaviour<UIBlackFade>.Instance.Hide();
	}
	/// <summary>
	/// Copies the message whose index matches the selected difficulty button. If the selection
	/// matches no difficulty button, the tooltip text is left unchanged.
	/// </summary>
	private void SetDifficultyTooltip()
	{
		for (int i = 0; i < Difficulty_MainMenuButtons.Length; i++)
		{
			if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Difficulty_MainMenuButtons[i])
			{
				TooltipForDifficulty.GetComponent<TextMeshProUGUI>().text = TooltipDifficultyMessages[i];
				break;
			}
		}
	}
	/// <summary>
	/// Fills the selected race's message with its bonus value: 8 for Greek, 5 for African, 1 for
	/// Egyptian. If SelectedRace is none of these, the text is left unchanged.
	/// </summary>
	private void SetRaceBonusTooltip()
	{
		for (int i = 0; i < Races.Length; i++)
		{
			if (!(SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Races[i]))
			{
				continue;
			}
			if (SelectedRace == GladiatorRaceId.Greek)
			{
				TooltipForRaces.GetComponent<TextMeshProUGUI>().text = string.Format(TooltipRaceBonusMessages[i], 8f);
				break;
			}
			if (SelectedRace == GladiatorRaceId.African)
			{
				TooltipForRaces.GetComponent<TextMeshProUGUI>().text = string.Format(TooltipRaceBonusMessages[i], 5f);
				break;
			}
			if (SelectedRace == GladiatorRaceId.Egyptian)
			{
				TooltipForRaces.GetComponent<TextMeshProUGUI>().text = string.Format(TooltipRaceBonusMessages[i], 1);
				break;
			}
		}
	}
	/// <summary>
	/// Callback for when the black fade has fully covered the screen: the introduction is hidden
	/// behind it, the fade is lifted and input is re-enabled.
	/// </summary>
	private void OnScreenTurnBlack_HideIntroduction()
	{
		HideIntroduction();
		SingletonMonoBehaviour<UIBlackFade>.Instance.Hide();
		AllowButtonActions = true;
	}
	/// <summary>
	/// Opens the difficulty screen from either the slot screen or the race screen, with the
	/// selector on the middle button (Normal) and its tooltip shown.
	/// </summary>
	private void ShowDifficultyForSlot(int slot)
	{
		SlotIndexToCreateNewCampaign = slot;
		RacesScreen.SetActive(false);
		ProfileSlotsScreen.SetActive(false);
		DifficultyScreen.SetActive(true);
		SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, Difficulty_MainMenuButtons[1], RootCanvas);
		SetDifficultyTooltip();
	}
	public void SwitchToSplash()
	{
		SplashScreenStuff.SetActive(true);
		MainMenuStuff.SetActive(false);
		MainMenuSelector.SetActive(false);
	}
	/// <summary>
	/// The selector is turned on one frame after MainMenuStuff is activated and is then placed on
	/// the first main menu button.
	/// </summary>
	public void SwitchToMenu()
	{
		SplashScreenStuff.SetActive(false);
		MainMenuStuff.SetActive(true);
		StartCoroutine(WaitFrameAndActivateSelector());
	}
	private IEnumerator WaitFrameAndActivateSelector()
	{
		yield return null;
		MainMenuSelector.SetActive(true);
		SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, ToSelect_MainMenuButtons[0], RootCanvas);
	}
	public void SwitchToGameMode()
	{
		ProfileSlotsScreen.SetActive(false);
		GameModeScreen.SetActive(true);
		MainMenuStuff.SetActive(false);
		MainMenuSelector.SetActive(true);
		SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, GameMode_Buttons[0], RootCanvas);
	}
	/// <summary>
	/// A filled slot shows "Difficulty - N%", where N is the number of attempted matches won at
	/// least once, divided by the total battles available and truncated. Example: 7 wins out of 40
	/// battles gives 17.5, shown as 17%.
	/// </summary>
	private void SetTextForSaveSlot(int slot)
	{
		if (SingletonMonoBehaviour<PlayerProfile>.Instance.IsCampaignSlotEmpty(slot))
		{
			SaveSlots_MainMenuButtons[slot].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "Empty";
			return;
		}
		int num = 0;
		for (int i = 0; i < SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[slot].AttemptedMatches.Count; i++)
		{
			if (SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[slot].AttemptedMatches[i].TimesVictorious > 0)
			{
				num++;
			}
		}
		// The float cast avoids integer division, which would give 0 for any partial progress.
		float num2 = (float)num / (float)SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.GetTotalBattlesAvailable() * 100f;
		SaveSlots_MainMenuButtons[slot].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = SingletonMonoBehaviour<PlayerProfile>.Instance.Data.Campaign[slot].Difficulty.ToString() + " - " + ((int)num2).ToString() + "%";
	}
	/// <summary>
	/// The preview shows slot 0 because the selector is placed on slot 0; all three labels are
	/// refreshed before the screen is shown.
	/// </summary>
	private void ShowSaveSlots()
	{
		UpdateGladiatorTextureFromCampaignIndex(0);
		SetTextForSaveSlot(0);
		SetTextForSaveSlot(1);
		SetTextForSaveSlot(2);
		GameModeScreen.SetActive(false);
		ProfileSlotsScreen.SetActive(true);
		MainMenuStuff.SetActive(false);
		SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(MainMenuSelector, SaveSlots_MainMenuButtons[0], RootCanvas);
	}
	/// <summary>
	/// Hides every menu screen, locks input and starts the exit run. Mode 0 needs ActiveCampaign to
	/// have been set by PlayCampaign beforehand. The story vocal plays in mode 1, or in mode 0 only
	/// after the campaign's first match has been played.
	/// </summary>
	public void OnPlay(int gameMode = 0)
	{
		PlayGameMessage.SetActive(true);
		GameModeScreen.SetActive(false);
		MainMenuSelector.SetActive(false);
		RacesScreen.SetActive(false);
		ProfileSlotsScreen.SetActive(false);
		DifficultyScreen.SetActive(false);
		MainMenuStuff.SetActive(false);
		AllowButtonActions = false;
		StartCoroutine(MoveGladiatorAndPlay(gameMode));
		if (gameMode == 0)
		{
			if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.PlayedFirstMatch)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(StoryVocalSfx);
			}
		}
		else if (gameMode == 1)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(StoryVocalSfx);
		}
	}
	public void OnExit()
	{
		Application.Quit();
	}
	public void ShowCredits()
	{
		CreditsScreen.SetActive(true);
		// The credits screen is enabled before scrolling so that it is visible during the scroll;
		// ScrollRoutine keeps input blocked until OnShowCreditsCompleted.
		ScrollRoutine = StartCoroutine(ScrollObjectFromTo(MenuScrollObject, ScrollToMainMenuPosition, ScrollToCreditsPosition, OnShowCreditsCompleted));
	}
	private void OnShowCreditsCompleted()
	{
		ScrollRoutine = null;
	}
	public void HideCredits()
	{
		// The credits screen is deactivated only when the scroll back ends, in
		// OnHideCreditsCompleted, so it stays visible while moving away.
		ScrollRoutine = StartCoroutine(ScrollObjectFromTo(MenuScrollObject, ScrollToCreditsPosition, ScrollToMainMenuPosition, OnHideCreditsCompleted));
	}
	private void OnHideCreditsCompleted()
	{
		ScrollRoutine = null;
		CreditsScreen.SetActive(false);
	}
	public void ShowOptions()
	{
		SingletonMonoBehaviour<OptionsManager>.Instance.Show();
	}
	public void HideIntroduction()
	{
		IntroductionScreen.SetActive(false);
	}
	/// <summary>
	/// Works on the first active page. It advances that page's storyboard sub-event if one remains;
	/// on the last page it locks input and fades to black to close the introduction; otherwise it
	/// shows the next page. Example: with three pages, a press on page two whose last sub-event is
	/// showing moves to page three.
	/// </summary>
	public void GoToNextIntroductionPage()
	{
		for (int i = 0; i < IntroductionPagesRoot.transform.childCount; i++)
		{
			if (!IntroductionPagesRoot.transform.GetChild(i).gameObject.activeInHierarchy)
			{
				continue;
			}
			UIStoryboardAnimation component = IntroductionPagesRoot.transform.GetChild(i).GetComponent<UIStoryboardAnimation>();
			if (component != null && component.SubEvents != null && component.ActiveSubEventIndex + 1 < component.SubEvents.Length)
			{
				component.ActiveSubEventIndex++;
				component.SubEvents[component.ActiveSubEventIndex].Apply(component);
			}
			else if (i == IntroductionPagesRoot.transform.childCount - 1)
			{
				AllowButtonActions = false;
				SingletonMonoBehaviour<UIBlackFade>.Instance.Show(OnScreenTurnBlack_HideIntroduction);
			}
			else
			{
				SetIntroductionPageIndex(i + 1);
			}
			break;
		}
	}
	/// <summary>
	/// Steps back a whole page, without rewinding sub-events; on the first page it does nothing.
	/// </summary>
	public void GoToPreviousIntroductionPage()
	{
		for (int i = 0; i < IntroductionPagesRoot.transform.childCount; i++)
		{
			if (IntroductionPagesRoot.transform.GetChild(i).gameObject.activeInHierarchy)
			{
				if (i != 0)
				{
					SetIntroductionPageIndex(i - 1);
				}
				break;
			}
		}
	}
	/// <summary>
	/// Deactivates all pages, resets the target page's storyboard and applies its first sub-event,
	/// then shows the page and a 1-based counter. Example: index 0 of 4 pages shows "1/4".
	/// </summary>
	private void SetIntroductionPageIndex(int index)
	{
		for (int i = 0; i < IntroductionPagesRoot.transform.childCount; i++)
		{
			IntroductionPagesRoot.transform.GetChild(i).gameObject.SetActive(false);
		}
		UIStoryboardAnimation component = IntroductionPagesRoot.transform.GetChild(index).GetComponent<UIStoryboardAnimation>();
		if (component != null && component.SubEvents != null && component.SubEvents.Length != 0)
		{
			component.ResetSubevents();
			component.SubEvents[0].Apply(component);
		}
		IntroductionPagesRoot.transform.GetChild(index).gameObject.SetActive(true);
		IntroductionPageIndex.GetComponent<Text>().text = (index + 1).ToString() + "/" + IntroductionPagesRoot.transform.childCount.ToString();
	}
	/// <summary>
	/// After 0.1 s, the gladiator starts the looping run animation and flips its x scale to face
	/// the other way. It then moves right until x reaches 6.67. From the resting x of about 2.5 at
	/// 6 units per second, this takes roughly 0.7 s.
	/// </summary>
	private IEnumerator MoveGladiatorAndPlay(int gameMode = 0)
	{
		yield return new WaitForSeconds(0.1f);
		Gladiator.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "run", true);
		Gladiator.GetComponent<SkeletonAnimation>().timeScale = 1f;
		Gladiator.transform.localScale = new Vector3(Gladiator.transform.localScale.x * -1f, Gladiator.transform.localScale.y, Gladiator.transform.localScale.z);
		yield return null;
		while (Gladiator.transform.position.x < 6.67f)
		{
			Gladiator.transform.position += new Vector3(Time.deltaTime * runSpeed, 0f, 0f);
			yield return null;
		}
		if (gameMode == 0)
		{
			// A campaign that has not played its first match stops the music, sets chapter 0 match
			// 0 as the active match and loads the intro scene. It marks the first match as played
			// and saves right away, so the next launch goes to the village.
			if (!SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.PlayedFirstMatch)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlayMusic(null);
				SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.Chapters[0].Matches[0];
				SingletonMonoBehaviour<GameSceneManager>.Instance.LoadIntroFromMenu();
				SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.PlayedFirstMatch = true;
				SingletonMonoBehaviour<PlayerProfile>.Instance.SaveForUser();
			}
			else
			{
				VillageActionsManager.ArriveId = VillageActionsManager.ArriveAtCityFromWhereId.FromMainMenu;
				SingletonMonoBehaviour<GameSceneManager>.Instance.LoadVillageFromMenu();
			}
		}
		else if (gameMode == 1)
		{
			// PvP mode clears the active match and campaign before loading the arena scene by
			// name.
			SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch = null;
			SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign = null;
			SingletonMonoBehaviour<GameSceneManager>.Instance.LoadGameFromMenu("PvPArena_Greek");
		}
	}
	/// <summary>
	/// Walk-in for returning players: the gladiator is placed at the exit x used by
	/// MoveGladiatorAndPlay and runs left to its resting x. It then switches to the stand animation
	/// and the menu is reset with the selector on the first button.
	/// </summary>
	private IEnumerator MoveGladiatorAndShowMenu()
	{
		yield return null;
		Gladiator.transform.position = new Vector3(6.67f, Gladiator.transform.position.y, Gladiator.transform.position.z);
		Gladiator.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "run", true);
		Gladiator.GetComponent<SkeletonAnimation>().timeScale = 1f;
		yield return null;
		while (Gladiator.transform.position.x > 2.496593f)
		{
			Gladiator.transform.position -= new Vector3(Time.deltaTime * runSpeed, 0f, 0f);
			yield return null;
		}
		Gladiator.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "stand", true);
		SwitchToMenu();
	}
	/// <summary>
	/// Moves target between two positions over ScrollRoutineTimeLength seconds using the chosen
	/// interpolation style. It uses unscaled time, so it still runs when Time.timeScale is 0.
	/// </summary>
	private IEnumerator ScrollObjectFromTo(GameObject target, Vector3 start, Vector3 end, Action onCompleted)
	{
		yield return null;
		float timeLength = ScrollRoutineTimeLength;
		float timeStarted = Time.unscaledTime;
		while (Time.unscaledTime - timeStarted < timeLength)
		{
			Vector3 position = Interpolations.GetValue(start, end, ScrollRoutineStyle, timeStarted, timeLength);
			target.transform.position = position;
			yield return null;
		}
		// One more evaluation after the time has run out, so the object is set at the end of the
		// curve before onCompleted runs.
		Vector3 position2 = Interpolations.GetValue(start, end, ScrollRoutineStyle, timeStarted, timeLength);
		target.transform.position = position2;
		if (onCompleted != null)
		{
			onCompleted();
		}
	}
}
