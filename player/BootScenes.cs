// What the boot scenes hold ("Splash", "Boot", "SteamPlatform", "Menu"), built the way Unity would load them, with the serialized references the code reads on the way to and through the main menu. Missing art is blank placeholders.
using System.Collections.Generic;
using System.Reflection;
using AlsaRa.Server;
using Spine.Unity;
using Thinksquirrel.CShake;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Scene builders registered by name with EngineHost. Make, Ui, Prefab and Skeleton are shared, and
/// AbilityPrefabs uses Prefab to put its abilities into the same database.
/// </summary>
public static class BootScenes
{

	/// <summary>
	/// Maps each scene name to its builder. Both Outro and OutroDeath build with false, while
	/// GreekOutro and AfrikanOutro build with true. ArenaScene registers its own scenes.
	/// </summary>
	public static void Register()
	{
		EngineHost.RegisterScene("Splash", BuildSplash);
		EngineHost.RegisterScene("Boot", BuildBoot);
		EngineHost.RegisterScene("SteamPlatform", BuildSteamPlatform);
		EngineHost.RegisterScene("Menu", BuildMenu);
		EngineHost.RegisterScene("Village", VillageScene.Build);
		ArenaScene.Register();
		EngineHost.RegisterScene("introNew", StoryScenes.BuildIntro);
		EngineHost.RegisterScene("Outro", () => StoryScenes.BuildOutro(false));
		EngineHost.RegisterScene("OutroDeath", () => StoryScenes.BuildOutro(false));
		EngineHost.RegisterScene("GreekOutro", () => StoryScenes.BuildOutro(true));
		EngineHost.RegisterScene("AfrikanOutro", () => StoryScenes.BuildOutro(true));
	}

	static void BuildSplash()
	{
		GameObject splash = new GameObject("BootSplash");
		splash.AddComponent<BootSplash>();
		// The splash canvas is created inactive under the BootSplash object.
		Ui("SplashCanvas", splash, false);
	}

	// UIBlackFade comes first: BootGame.Awake uses it. The rest are the managers that outlive every scene change.
	static void BuildBoot()
	{
		UIBlackFade fade = Make<UIBlackFade>();
		fade.BlackImage = Ui("BlackImage", fade.gameObject, false);
		// BlackImage is given a black Image. ManualWhiteImage gets an Image with the UI default
		// colour.
		fade.BlackImage.AddComponent<Image>().color = Color.black;
		fade.ManualWhiteImage = Ui("ManualWhiteImage", fade.gameObject, false);
		fade.ManualWhiteImage.AddComponent<Image>();
		// In Unity, Awake runs inside AddComponent on an active object, so both fade images must
		// be assigned before this line.
		Make<BootGame>();

		Make<GameSceneManager>();
		Make<GameSettings>();
		Make<PlayerProfile>();
		Make<KeyboardInputManager>();
		Make<GamepadManager>();
		Make<AchievementManager>();
		Make<RichPresenceManager>();
		Make<SelectorManager>();
		Make<CursorManager>();

		PrefabDatabase database = ScriptableObject.CreateInstance<PrefabDatabase>();
		// The database is handed to GameDataManager before any prefab is added. Every later Prefab
		// call in this method and in AbilityPrefabs fills this same instance.
		Make<GameDataManager>().PrefabDatabaseRef = database;
		// The two skills the scripts name by id alone (a new hero's free one first): what they do is not known, so a cast only plays out.
		foreach (long skill in new[] { 131680390409050537L, 131763423319484357L })
		{
			// These two get only AbilityData and Ability, with no data or script components, and
			// an unlock cost of one.
			AbilityData data = Prefab<AbilityData>(database, skill);
			data.UnlockCost = 1;
			data.gameObject.AddComponent<Ability>();
		}
		// Abilities are built first, then the store potions, both into the database just given to
		// GameDataManager.
		AbilityPrefabs.Add(database);
		AbilityPrefabs.AddStoreWares(database);

		ArenaBattleGenerator arena = Make<ArenaBattleGenerator>();
		arena.DefaultGladiatorTexture = new Texture2D(Clothes.AtlasSize, Clothes.AtlasSize);
		// The body texture arrays are empty, not null, so code looping over them sees zero
		// entries.
		arena.AfrikanBodyTextures = new Texture2D[0];
		arena.EgyptBodyTextures = new Texture2D[0];
		// Two hero skins, with the health values set just below by index.
		arena.PreloadedHeroSkins = new[] { Prefab<HeroGladiatorWeaponArmorSkin>(database, 131874508197317004L), Prefab<HeroGladiatorWeaponArmorSkin>(database, 131875117835239710L) };
		arena.PreloadedHeroSkins[0].Health = 200;
		arena.PreloadedHeroSkins[1].Health = 250; // the Lorica, a level above the tunic
		// This array order matters. Indices 0 and 2, the starting shield and the scutum, are the
		// two entries configured as shields next.
		arena.PreloadedHeroWeaponsAndShields = new[] { Equipment(database, VillageScene.StartingShieldId), Equipment(database, VillageScene.StartingWeaponId), Equipment(database, VillageScene.ScutumId), Equipment(database, 131835601736045265L), Equipment(database, VillageScene.GladiusId), Equipment(database, VillageScene.SpathaId) };
		// The starting shield blocks 50 to 80 percent; the scutum on the next line blocks 60 to
		// 90.
		Shield(arena.PreloadedHeroWeaponsAndShields[0], 50f, 80f);
		Shield(arena.PreloadedHeroWeaponsAndShields[2], 60f, 90f);
		// Dressing runs after the skins and the weapon and shield list are set on the generator.
		Clothes.Dress(arena);
		// The list must exist before the chapter builders run. They are private instance methods
		// found by name, so a renamed method makes GetMethod return null and the Invoke call
		// throw.
		arena.Chapters = new List<ArenaBattleGenerator.BattleChapter>();
		foreach (string chapter in new[] { "CreateGreekChapter", "CreateAfrikanChapter", "CreateRomanChapter" })
		{
			typeof(ArenaBattleGenerator).GetMethod(chapter, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(arena, null);
		}
		// Each battle's experience reward, as the scene holds it.
		int battle = 0;
		// The counter runs across all chapters. If the first chapter held seven matches, the next
		// chapter's first match would get GetExperienceForMatch(8).
		foreach (ArenaBattleGenerator.BattleChapter chapter in arena.Chapters)
		{
			foreach (ArenaBattleGenerator.MatchGenerationData match in chapter.Matches)
			{
				match.ExperienceReward = ArenaBattleGenerator.GetExperienceForMatch(++battle);
			}
		}

		AudioManager audio = Make<AudioManager>();
		// Four separate AudioSources on the same object keep music, one-off sounds, crowd sounds
		// and footsteps from cutting each other off.
		audio.MusicSource = audio.gameObject.AddComponent<AudioSource>();
		audio.OneOffSource = audio.gameObject.AddComponent<AudioSource>();
		audio.OneOffSourceForCrowds = audio.gameObject.AddComponent<AudioSource>();
		audio.FootstepsSource = audio.gameObject.AddComponent<AudioSource>();
		audio.ThunderBoltSfxSources = new[] { audio.gameObject.AddComponent<AudioSource>(), audio.gameObject.AddComponent<AudioSource>(), audio.gameObject.AddComponent<AudioSource>(), audio.gameObject.AddComponent<AudioSource>() };
		foreach (AudioSource thunder in audio.ThunderBoltSfxSources)
		{
			// Each of the four thunder sources gets its own clip, named "Thunder".
			thunder.clip = new AudioClip { name = "Thunder" };
		}
		// The three UI clip arrays each hold one clip, so any pick from them lands on index 0.
		audio.UISelectorMoveClip = new[] { new AudioClip() };
		audio.UISelectAcceptClip = new[] { new AudioClip() };
		audio.UIErrorClip = new[] { new AudioClip() };
		audio.CrowdSourceVolumeAdjust = 1f;

		UILoading loading = Make<UILoading>();
		loading.ArenaLoadingRoot = Ui("ArenaLoading", loading.gameObject, false);
		loading.VillageLoadingRoot = Ui("VillageLoading", loading.gameObject, false);
		// The gate is active, but under the inactive arena root, so it only shows once that root
		// is turned on.
		loading.Gate = Ui("Gate", loading.ArenaLoadingRoot, true);
		loading.Gate.AddComponent<MeshRenderer>();
		// The gate's MeshRenderer is paired with a DefaultMeshRenderer whose fallback material
		// uses an unlit texture shader.
		loading.Gate.AddComponent<DefaultMeshRenderer>().DefaultMaterial = new Material(new Shader("Unlit/Texture"));
		loading.GateSfx = new AudioClip();
		loading.AnimateVLength = 1f;

		// The fullscreen tutorial pauses the game: its backdrop and scroll animate on unscaled time, the scroll holds the live tutorial (RootUI), and its exit clip ends with the AnimationEventsCallbacks event.
		TutorialManager tutorials = Make<TutorialManager>();
		tutorials.BlackTransparent = Ui("BlackTransparent", tutorials.gameObject, false);
		tutorials.BlackTransparent.AddComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
		tutorials.BigScrollRoot = Ui("BigScroll", tutorials.gameObject, false);
		tutorials.BigScrollRoot.AddComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
		// StateEvent links the scroll's exit state name to the DisableFullTutorialScreenObjects
		// callback on the same object.
		StateEvent scrollExit = tutorials.BigScrollRoot.AddComponent<StateEvent>();
		scrollExit.State = "BigScrollAnimationExit";
		scrollExit.Event = tutorials.BigScrollRoot.AddComponent<AnimationEventsCallbacks>().DisableFullTutorialScreenObjects;
		tutorials.RootUI = Ui("TutorialRoot", tutorials.BigScrollRoot, true);
		// No fullscreen tutorial screens are defined; only the timed banners below have entries.
		tutorials.Screens = new TutorialManager.TutorialScreenData[0];
		// These five hotkeys fill {0} to {4} in the movement text, in the order up, left, down,
		// right, attack.
		tutorials.UISteamPlatofrm_HotkeyParams = new[] { HotkeyId.MoveUp, HotkeyId.MoveLeft, HotkeyId.MoveDown, HotkeyId.MoveRight, HotkeyId.MainActionButton };
		tutorials.PCMovementTutorialText = "Move with {0} {1} {2} {3}, attack with {4}";
		tutorials.PCMovementTextObject = Ui("MovementText", tutorials.RootUI, true);
		tutorials.PCMovementTextObject.AddComponent<Text>();
		// The shadow is a child Text under the movement text, the same layout as ShadowedText.
		Ui("Shadow", tutorials.PCMovementTextObject, true).AddComponent<Text>();
		tutorials.TimerUIRoot = Ui("TimedTutorial", tutorials.gameObject, false);
		NewShopBanners(tutorials);

		UIScreenFader fader = Make<UIScreenFader>();
		// The fader starts at 1.2 scale with an inner scale of 0.8. The chained assignment gives
		// all four fade speeds a value of 4.
		fader.UIStartScale = 1.2f;
		fader.UIInnerScale = 0.8f;
		fader.FadeInSpeed = fader.FadeOutSpeed = fader.FadeInsideInSpeed = fader.FadeInsideOutSpeed = 4f;

		// Options and the camera rig are built last, after every manager above.
		BuildOptions();
		BuildCameraRig();
	}

	// The "new shop" banner after a first win, one entry per shop a match opens (PlayerProfile's Is*Unlocked): its title and message (each over a shadow), the hands that smash in and the mask between them.
	static void NewShopBanners(TutorialManager tutorials)
	{
		// There are seven banners, each keyed by the match after which it shows. Message holds the
		// shop's title, and the ShopId picks which shop gets the exclamation mark.
		tutorials.ScreensForTimeBased = new[]
		{
			Banner(PlayerProfile.MatchId.GreekMatch1, "The combat trainer", ShopId.Training),
			Banner(PlayerProfile.MatchId.GreekMatch2, "The blacksmith", ShopId.WeaponsArmor),
			Banner(PlayerProfile.MatchId.GreekMatch4, "The temple", ShopId.Temple),
			Banner(PlayerProfile.MatchId.GreekMatch5, "The amulets of Egypt", ShopId.Amulets),
			Banner(PlayerProfile.MatchId.GreekMatch6, "The butcher", ShopId.Butcher),
			Banner(PlayerProfile.MatchId.GreekMatch7, "The general store", ShopId.GeneralStore),
			Banner(PlayerProfile.MatchId.AfrikanMatch1, "The wild animals", ShopId.Petshop)
		};
		// Title and message each get a child named "Shadow" with its own Text, through
		// ShadowedText.
		tutorials.TimedTutorialTitleTextUI = ShadowedText("Title", tutorials.TimerUIRoot);
		tutorials.TimedTutorialMessageTextUI = ShadowedText("Message", tutorials.TimerUIRoot);
		tutorials.WaveHandLeft = Ui("HandLeft", tutorials.TimerUIRoot, true);
		tutorials.WaveHandRight = Ui("HandRight", tutorials.TimerUIRoot, true);
		tutorials.WaveMiddleMask = Ui("Mask", tutorials.TimerUIRoot, true);
		// The hands and mask sit under TimerUIRoot, which is created inactive, so they only show
		// along with the banner.
		tutorials.HandSmashInAnimationLength = 0.4f;
	}

	static TutorialManager.TutorialTimedScreenData Banner(PlayerProfile.MatchId match, string shop, ShopId mark)
	{
		return new TutorialManager.TutorialTimedScreenData { ShowAfterMatch = match, Message = shop, ShowExclamationMark = mark };
	}

	static GameObject ShadowedText(string name, GameObject parent)
	{
		GameObject text = Ui(name, parent, true);
		text.AddComponent<Text>();
		Ui("Shadow", text, true).AddComponent<Text>();
		return text;
	}

	// The options screen: main page, graphics (a dropdown per row), audio, and the keyboard and gamepad pages sharing one scroll view.
	static void BuildOptions()
	{
		OptionsManager options = Make<OptionsManager>();
		options.Root = Ui("OptionsCanvas", options.gameObject, false);
		// The selector uses the options canvas itself as its root canvas.
		options.SelectorRootCanvas = options.Root;
		options.MainSubMenuRoot = Ui("Main", options.Root, true);
		// List inserts a child named "List" with a VerticalLayoutGroup, so the buttons are laid
		// out under it in name order.
		options.MainMenu_Buttons = Buttons(List(options.MainSubMenuRoot), "Resume", "Graphics", "Audio", "Keyboard", "Gamepad", "SwitchControllers", "Abandon", "ExitGame");
		options.SettingsSubMenuRoot = Ui("Graphics", options.Root, false);
		// Rows<Dropdown> puts a Dropdown at child 1 of each row, which is what Choices reads. The
		// Settings_Buttons indices then follow the names listed here.
		options.Settings_Buttons = Rows<Dropdown>(List(options.SettingsSubMenuRoot), "Resolution", "Fullscreen", "Antialiasing", "TextureQuality", "Anisotropic", "VSync");
		// With no choices passed, the resolution dropdown's option list is left as created.
		options.ResolutionDropdown = Choices(options.Settings_Buttons[0]);
		options.FullscreenDropDown = Choices(options.Settings_Buttons[1], "Fullscreen", "Windowed");
		options.AntialisingDropDown = Choices(options.Settings_Buttons[2], "Off", "2x", "4x", "8x");
		options.TextureQualityDropDown = Choices(options.Settings_Buttons[3], "Full", "Half", "Quarter", "Eighth");
		options.AnisotropicTexturesDropDown = Choices(options.Settings_Buttons[4], "Off", "On", "Forced");
		options.VSyncDropDown = Choices(options.Settings_Buttons[5], "Off", "Every frame", "Every second frame");
		options.AudioSubMenuRoot = Ui("Audio", options.Root, false);
		options.Audio_Buttons = Rows<Text>(List(options.AudioSubMenuRoot), "Music", "Ambient", "Sound", "Footsteps");
		// HotkeysContentLayout is the List inside the scroll rect, so the keyboard and gamepad
		// pages are both children of one scrolling layout.
		options.HotkeysContentLayout = List(Ui("HotkeysScrollRect", options.Root, true));
		options.HotkeysSubMenuRoot = Ui("Keyboard", options.HotkeysContentLayout, false);
		// Rows is called on the page root directly, with no List layer. Row 0 is "Defaults", and
		// the hotkey rows follow.
		options.Hotkeys_Buttons = Rows<Text>(options.HotkeysSubMenuRoot, "Defaults", "Hotkey1", "Hotkey2", "Hotkey3", "Hotkey4", "Hotkey5", "Hotkey6", "Hotkey7", "Hotkey8", "Hotkey9", "Hotkey10", "Hotkey11");
		options.GamepadSubMenuRoot = Ui("Gamepad", options.HotkeysContentLayout, false);
		// Gamepad values use TextMeshProUGUI, while keyboard values use Text.
		options.Gamepad_Buttons = Rows<TextMeshProUGUI>(options.GamepadSubMenuRoot, "Defaults", "Button1", "Button2", "Button3", "Button4", "Button5", "Button6", "Button7");
		options.Selector = Ui("Selector", options.Root, true);
		options.SelectorFullLine = Ui("SelectorFullLine", options.Root, false);
		options.ArrowCanScrollUp = Ui("ArrowUp", options.Root, false);
		options.ArrowCanScrollDown = Ui("ArrowDown", options.Root, false);
	}

	static void BuildCameraRig()
	{
		WorldCameraManager cameras = Make<WorldCameraManager>();
		// Both cameras are children of the manager, each with a blur effect that starts disabled.
		cameras.CameraRef = Ui("WorldCamera", cameras.gameObject, true).AddComponent<Camera>();
		cameras.CameraRef.gameObject.AddComponent<BlurOptimized>().enabled = false;
		cameras.UICameraRef = Ui("UICamera", cameras.gameObject, true).AddComponent<Camera>();
		cameras.UICameraRef.gameObject.AddComponent<BlurOptimized>().enabled = false;
		cameras.ShakeEffect = Make<CameraShake>();
		Make<CameraTarget>();
		Make<CameraPositionEffect>();
		Make<CameraRandomMovementAnimation>().enabled = false; // the earthquake's shake turns it on
		Make<WorldCameraZoomEffect>();
	}

	static void BuildSteamPlatform()
	{
		Make<SteamManager>();
		Make<SteamAchievements>();
	}

	static void BuildMenu()
	{
		UIMainMenu menu = Make<UIMainMenu>();
		menu.MusicTrack = new AudioClip();
		menu.StoryVocalSfx = new AudioClip();
		menu.DeleteSaveMessage = "Press {0} to delete a save";
		// These three tooltips follow the difficulty button order: Easy, Normal, Lion.
		menu.TooltipDifficultyMessages = new[] { "Easy: double health and +50% damage", "Normal: the arena as it is", "Lion: one life" };
		// Each race bonus has a {0} placeholder for its number, in the race button order.
		menu.TooltipRaceBonusMessages = new[] { "+{0}% damage", "+{0}% health", "+{0} skill point" };

		// The canvas has no parent and is active. The same object also serves as MenuScrollObject.
		GameObject canvas = menu.RootCanvas = Ui("MainMenuCanvas", null, true);
		menu.MenuScrollObject = canvas;
		menu.SplashScreenStuff = Ui("Splash", canvas, true);
		menu.MainMenuStuff = Ui("MainMenu", canvas, false);
		menu.ToSelect_MainMenuButtons = Buttons(menu.MainMenuStuff, "Play", "Intro", "Options", "Credits", "Exit");
		menu.ProfileSlotsScreen = Ui("SaveSlots", canvas, false);
		menu.SaveSlots_MainMenuButtons = Buttons(menu.ProfileSlotsScreen, "Slot1", "Slot2", "Slot3");
		// Each save slot gets a portrait child and a TextMeshProUGUI info child.
		foreach (GameObject slot in menu.SaveSlots_MainMenuButtons)
		{
			Ui("Portrait", slot, true);
			Ui("Info", slot, true).AddComponent<TextMeshProUGUI>();
		}
		menu.DeleteTextUI = Ui("DeleteText", menu.ProfileSlotsScreen, true);
		menu.DeleteTextUI.AddComponent<TextMeshProUGUI>();
		menu.ConfirmDeleteScreen = Ui("ConfirmDelete", canvas, false);
		menu.ConfirmDeleteButtons = Buttons(menu.ConfirmDeleteScreen, "No", "Yes");
		menu.DifficultyScreen = Ui("Difficulty", canvas, false);
		menu.Difficulty_MainMenuButtons = Buttons(menu.DifficultyScreen, "Easy", "Normal", "Lion");
		menu.TooltipForDifficulty = Ui("DifficultyTooltip", menu.DifficultyScreen, true);
		menu.TooltipForDifficulty.AddComponent<TextMeshProUGUI>();
		menu.RacesScreen = Ui("Races", canvas, false);
		menu.Races = Buttons(menu.RacesScreen, "Greek", "African", "Egyptian");
		menu.TooltipForRaces = Ui("RaceTooltip", menu.RacesScreen, true);
		menu.TooltipForRaces.AddComponent<TextMeshProUGUI>();
		menu.GameModeScreen = Ui("GameMode", canvas, false);
		menu.CreditsScreen = Ui("Credits", canvas, false);
		menu.PlayGameMessage = Ui("PlayGameMessage", canvas, false);
		menu.MainMenuSelector = Ui("Selector", canvas, false);

		GameObject gladiatorRoot = new GameObject("MenuGladiator");
		AvatarClothesSystem clothes = gladiatorRoot.AddComponent<AvatarClothesSystem>();
		menu.Gladiator = new GameObject("Gladiator");
		menu.Gladiator.transform.SetParent(gladiatorRoot.transform);
		// The gladiator's world position is set directly; its parent sits at the origin.
		menu.Gladiator.transform.position = new Vector3(2.496593f, 0f, 0f);
		// The clothes system's renderer is the Spine skeleton added to the gladiator child, not to
		// the root.
		clothes.SkeletonRendererRef = Skeleton(menu.Gladiator);

		Make<MainMenuInputManager>();
	}

	internal static T Make<T>() where T : Component
	{
		// The new GameObject is named after the component type.
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}

	internal static GameObject Ui(string name, GameObject parent, bool active)
	{
		// Each UI object starts with a RectTransform. The false in SetParent keeps local values
		// rather than world position, and the active state is set only after parenting.
		GameObject ui = new GameObject(name, typeof(RectTransform));
		if (parent != null)
		{
			ui.transform.SetParent(parent.transform, false);
		}
		ui.SetActive(active);
		return ui;
	}

	static GameObject List(GameObject parent)
	{
		GameObject list = Ui("List", parent, true);
		list.AddComponent<VerticalLayoutGroup>();
		return list;
	}

	static GameObject[] Buttons(GameObject parent, params string[] names)
	{
		// Buttons are created one per name, all active, so each array index matches its name's
		// position.
		GameObject[] buttons = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			buttons[i] = Ui(names[i], parent, true);
		}
		return buttons;
	}

	// Buttons that show a label (child 0) and a value (child 1).
	static GameObject[] Rows<T>(GameObject list, params string[] names) where T : Component
	{
		// Child 0 is a Text label showing the row's name; child 1 is the value component of type
		// T.
		GameObject[] rows = Buttons(list, names);
		foreach (GameObject row in rows)
		{
			Ui("Label", row, true).AddComponent<Text>().text = row.name;
			Ui("Value", row, true).AddComponent<T>();
		}
		return rows;
	}

	static Dropdown Choices(GameObject row, params string[] choices)
	{
		// This relies on Rows' layout. If child 1 holds no Dropdown, GetComponent returns null and
		// adding options throws.
		Dropdown dropdown = row.transform.GetChild(1).GetComponent<Dropdown>();
		foreach (string choice in choices)
		{
			dropdown.options.Add(new Dropdown.OptionData(choice));
		}
		return dropdown;
	}

	// A prefab asset: Resources.Load answers it at the AssetPath the PrefabDatabase lists for its id.
	internal static T Prefab<T>(PrefabDatabase database, long id) where T : WorldObjectData
	{
		// The prefab is named by its id. For example, id 131874508197317004 gets the resource path
		// "Prefabs/131874508197317004".
		GameObject prefab = new GameObject(id.ToString());
		T data = prefab.AddComponent<T>();
		data.UniqueAssetId = new AssetId(id);
		string path = "Prefabs/" + id;
		// The database entry and the registered resource share one path, so loading by AssetPath
		// finds this GameObject.
		database.Prefabs.Add(new PrefabDatabase.WorldPrefabData { AssetPath = path, UniqueAssetId = data.UniqueAssetId, PrefabName = prefab.name });
		EngineHost.RegisterResource(path, prefab);
		return data;
	}

	static EquipableItem Equipment(PrefabDatabase database, long id)
	{
		// An equipment item is an EquipmentItemData prefab plus an EquipableItem on the same
		// GameObject. Shield later reads the data back from it.
		return Prefab<EquipmentItemData>(database, id).gameObject.AddComponent<EquipableItem>();
	}

	// The hero's shields (the wooden one he starts with, the scutum): blocking takes this share, in percent, of a strike from the front.
	static void Shield(EquipableItem shield, float min, float max)
	{
		EquipmentItemData data = shield.GetComponent<EquipmentItemData>();
		// Setting the class to Shield goes with the block range; the other items keep their
		// default class.
		data.Class = EquipmentClass.Shield;
		data.ShieldDamageBlockPercentageMin = min;
		data.ShieldDamageBlockPercentageMax = max;
	}

	// A Spine skeleton that stands and runs, with its renderer's material.
	internal static SkeletonAnimation Skeleton(GameObject owner)
	{
		SkeletonAnimation skeleton = owner.AddComponent<SkeletonAnimation>();
		skeleton.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
		// One empty atlas asset is given before the skeleton data is read, and the "default" skin
		// is added before Clothes.Rig runs.
		skeleton.skeletonDataAsset.atlasAssets = new[] { ScriptableObject.CreateInstance<AtlasAsset>() };
		Spine.SkeletonData data = skeleton.skeletonDataAsset.GetSkeletonData(false);
		data.Skins.Add(new Spine.Skin("default"));
		Clothes.Rig(skeleton.skeletonDataAsset);
		// Two animations, named "stand" and "run", are added after the rig.
		data.Animations.Add(new Spine.Animation("stand", 1f));
		data.Animations.Add(new Spine.Animation("run", 0.6f));
		Material material = new Material(new Shader("Spine/Skeleton"));
		// The material's texture is a blank square of Clothes.AtlasSize, the same size as the
		// arena's default gladiator texture.
		material.mainTexture = new Texture2D(Clothes.AtlasSize, Clothes.AtlasSize);
		owner.AddComponent<MeshRenderer>().sharedMaterial = material;
		return skeleton;
	}
}
