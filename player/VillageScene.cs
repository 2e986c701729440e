// What the "Village" scene holds: the village managers, the hero and his pet, and the shops of Rome with the UI pages and serialized references their code reads. Missing art is blank placeholders.
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class VillageScene
{

	// The blacksmith's weapons: the starting sword, one for sale, one locked behind it.
	public const long StartingWeaponId = 131733357027471198L;
	/// <summary>
	/// The Gladius slot at 655 costs 100 dinari, and the Spatha slot is locked behind it through
	/// RequiresItemUnlocked.
	/// </summary>
	public const long GladiusId = 131733357027471300L;
	/// <summary>
	/// The Spatha is cheaper than the Gladius (50 against 100), but its slot stays locked until the
	/// Gladius slot is unlocked.
	/// </summary>
	public const long SpathaId = 131733357027471301L;

	// The shields: the starting one and the one the menu's showcase gladiator carries.
	public const long StartingShieldId = 131733356995752264L;
	/// <summary>
	/// The Scutum goes into the shields grid at 659 with a cost of 150, after the starting shield
	/// at cost 0.
	/// </summary>
	public const long ScutumId = 131835601596745904L;

	// The ultimates of Jupiter, Mars and Juno, in the temple's order (Jupiter's id is not named in the scripts).
	public static readonly long[] GodUltimateIds = { 131866286411000000L, 131866286411001163L, 132070961801011540L };

	/// <summary>
	/// The order inside Build matters. The hero must exist before TriggerContacts is added to it at
	/// 460, and every building must be in AllBuildings before the loop reads its collider.
	/// Blacksmith reads the ArenaBattleGenerator singleton's PreloadedHeroSkins, and every Ability
	/// call reads the GameDataManager singleton, so both must be live before Build runs.
	/// </summary>
	public static void Build()
	{
		GameObject canvas = BootScenes.Ui("VillageCanvas", null, true);
		GameObject inside = BootScenes.Ui("InsideBuilding", canvas, true);

		VillageActionsManager village = BootScenes.Make<VillageActionsManager>();
		village.InsideBuildingUIRoot = inside;
		village.InsideBuildingUIRootPages = BootScenes.Ui("Pages", inside, true);
		// The Dinari label is then passed as the parent of a second label named Shadow, so the
		// coin count has two TextMeshProUGUI objects.
		village.DinariTextUI = Label("Dinari", canvas);
		Label("Shadow", village.DinariTextUI);
		village.MusicTrack = new AudioClip();
		village.RunFootsteps = new[] { new AudioClip() };
		village.MovementSpeed = 4f;
		village.MinimumTimeBeforeSayRandomThing = 5f;
		village.MaximumTimeBeforeSayRandomThing = 10f;
		// Waypoint x values line up with other places in the village. EnterRome at -6 is the
		// camera start given at 467, Arena at 12 is the arena shop's x at 585, and TavernEntry at
		// 3 is the tavern's x at 719.
		village.EnterRomeWaypoint = Point("EnterRome", -6f, 0f);
		village.ArriveRomeWaypoint = Point("ArriveRome", -3f, 0f);
		village.ArenaWaypoint = Point("Arena", 12f, 1f);
		village.ArenaMoveAfterExitWaypoint = Point("ArenaExit", 10f, 0f);
		village.TavernEntrytWaypoint = Point("TavernEntry", 3f, 1f);
		village.TavernArriveWaypoint = Point("TavernArrive", 3f, 0f);
		// MyGladiator gets its Rigidbody2D and BoxCollider2D in Hero, so the shops' trigger
		// colliders have a body to meet.
		village.MyGladiator = Hero();
		village.MyPet = Pet();
		// The input manager is created with no fields set; Build assigns nothing to it.
		BootScenes.Make<VillageInputManager>();

		GameObject pages = village.InsideBuildingUIRootPages;
		// There are nine buildings, each placed at y = 1 by Shop: arena 12, blacksmith 0, tavern
		// 3, pet shop 6, amulets 4.5, temple -1.5, training -4.5, general store 8 and library 10.
		village.AllBuildings = new VillageBuilding[]
		{
			Arena(pages), Blacksmith(pages), Tavern(pages), PetShop(pages), Amulets(pages), Temple(pages), Training(pages),
			GeneralStore(pages), Shop<LibraryBuilding>(pages, 10f)
		};
		// Each building's Collider2D is the trigger BoxCollider2D that Shop added, so GetComponent
		// finds it. The contacts list ends up holding exactly one collider per building.
		TriggerContacts contacts = village.MyGladiator.AddComponent<TriggerContacts>();
		foreach (VillageBuilding building in village.AllBuildings)
		{
			contacts.Triggers.Add(building.GetComponent<Collider2D>());
		}
		// The shader is registered under the key "GrayscaleShader"; nothing else in Build uses it.
		EngineHost.RegisterResource("GrayscaleShader", new Shader("GrayscaleShader"));
		Citizens();
		// The camera starts at (-6, 0), the same x as the EnterRome waypoint.
		ArenaScene.CameraSetup(4f, new Vector2(-6f, 0f), new Vector2(-10f, 5f), new Vector2(16f, -4f)); // Rome's street, from the gate to past the arena
	}

	// The hero: a skinned skeleton that runs and stands, with a body the shops' triggers meet.
	static GameObject Hero()
	{
		GameObject hero = new GameObject("MyGladiator");
		hero.AddComponent<Rigidbody2D>();
		hero.AddComponent<BoxCollider2D>();
		// A Visuals child holds the skeleton so CreatureClientObject can be given it as
		// VisualsRoot apart from the physics body.
		GameObject visuals = new GameObject("Visuals");
		visuals.transform.SetParent(hero.transform, false);
		SkeletonAnimation skeleton = BootScenes.Skeleton(visuals);
		// The clothes system and the animation component share one SkeletonAnimation, so textures
		// painted by the clothes system show on the animated skeleton.
		hero.AddComponent<AvatarClothesSystem>().SkeletonRendererRef = skeleton;
		hero.AddComponent<CreatureAnimationClientObject>().SkeletonAnimationRef = skeleton;
		CreatureClientObject creature = hero.AddComponent<CreatureClientObject>();
		creature.VisualsRoot = visuals;
		// An empty child named Overhead is the healthbar anchor; it sits at the hero's origin
		// because SetParent keeps its local zero position.
		creature.HealthbarPositionRef = new GameObject("Overhead");
		creature.HealthbarPositionRef.transform.SetParent(hero.transform, false);

		// The speech object is inactive only while RegisterResource runs and is active again
		// afterwards. Citizens uses the same order for its citizen prefab.
		GameObject speech = Talk("OverheadText");
		speech.SetActive(false);
		EngineHost.RegisterResource("Village/OverheadText", speech);
		speech.SetActive(true);
		// The same registered object, not a copy made here, becomes the hero's OverheadTextPrefab.
		creature.OverheadTextPrefab = speech;
		return hero;
	}

	// The pet that follows the hero: a skeleton that stands and walks, skinned with the bought animal's texture.
	static VillagePet Pet()
	{
		VillagePet pet = BootScenes.Make<VillagePet>();
		GameObject visuals = new GameObject("Visuals");
		visuals.transform.SetParent(pet.transform, false);
		SkeletonAnimation skeleton = BootScenes.Skeleton(visuals);
		// The pet's skeleton data gets a "walk" animation lasting 1 second; Hero adds none.
		skeleton.skeletonDataAsset.GetSkeletonData(false).Animations.Add(new Spine.Animation("walk", 1f));
		pet.gameObject.AddComponent<AvatarClothesSystem>().SkeletonRendererRef = skeleton;
		pet.gameObject.AddComponent<CreatureAnimationClientObject>().SkeletonAnimationRef = skeleton;
		return pet;
	}

	// Life in the street: citizens walk along a path below the shops once the third greek battle is won, and a goat pen
	// (a village object shown once the fourth greek battle can be fought) holds a goat that wanders inside it.
	static void Citizens()
	{
		// The path root sits at (-6, -1), and its three waypoint children at x -6, 3 and 12 run
		// from the gate to the arena, one unit below the waypoints the hero uses.
		RomanCitizen citizens = BootScenes.Make<RomanCitizen>();
		GameObject path = Point("CitizenPath", -6f, -1f);
		foreach (float x in new[] { -6f, 3f, 12f })
		{
			// Passing true to SetParent keeps each waypoint's world position, so the children stay
			// at the x values listed rather than being offset by the root.
			Point("Waypoint", x, -1f).transform.SetParent(path.transform, true);
		}
		citizens.Paths = new[] { path };
		// There is one match per path, GreekMatch3 for path 0, so the two arrays stay
		// index-aligned.
		citizens.PathsAvailableAfterMatch = new[] { PlayerProfile.MatchId.GreekMatch3 };
		// The citizen and soldier skins are blank 64 x 64 textures from Skin, matching the Clothes
		// atlas size.
		citizens.CitizenSkins = new[] { Skin("Citizen1"), Skin("Citizen2") };
		citizens.RomanSoldier = Skin("RomanSoldier");
		citizens.RomanCenturion = Skin("RomanCenturion");
		citizens.CommonRomanSoldiers = new[] { Skin("Legionary") };
		GameObject citizen = Walker("Citizen");
		citizen.SetActive(false);
		EngineHost.RegisterResource("Village/Citizen", citizen);
		citizen.SetActive(true);
		citizens.CitizenPrefab = citizen;

		// The pen is a VillageAvailableObject shown after GreekMatch4; its box collider is the
		// area the goat may wander.
		VillageAvailableObject pen = BootScenes.Make<VillageAvailableObject>();
		pen.VisibleAfterMatch = PlayerProfile.MatchId.GreekMatch4;
		pen.transform.position = new Vector3(1.5f, -2f, 0f);
		BoxCollider2D area = pen.gameObject.AddComponent<BoxCollider2D>();
		// With the pen at (1.5, -2) and a 3 x 1 box, the area spans x 0 to 3 and y -2.5 to -1.5,
		// just below the citizens' path at y = -1.
		area.size = new Vector2(3f, 1f);
		GameObject goat = Walker("Goat");
		// SetParent with false keeps the goat at local zero, so it starts at the centre of the
		// box.
		goat.transform.SetParent(pen.transform, false);
		VillageCharacterMoveAround wander = goat.AddComponent<VillageCharacterMoveAround>();
		wander.BoxAreaToMove = area;
		wander.SfxToPlayWhenHeroInRange = new[] { new AudioClip() };
	}

	// Someone who walks about the village: a skeleton that stands and walks under its visuals root (child 0).
	static GameObject Walker(string name)
	{
		GameObject walker = new GameObject(name);
		GameObject visuals = new GameObject("Visuals");
		visuals.transform.SetParent(walker.transform, false);
		SkeletonAnimation skeleton = BootScenes.Skeleton(visuals);
		// Every walker gets the same 1 second "walk" animation that the pet gets.
		skeleton.skeletonDataAsset.GetSkeletonData(false).Animations.Add(new Spine.Animation("walk", 1f));
		walker.AddComponent<AvatarClothesSystem>().SkeletonRendererRef = skeleton;
		walker.AddComponent<CreatureAnimationClientObject>().SkeletonAnimationRef = skeleton;
		return walker;
	}

	static Texture2D Skin(string name)
	{
		// The texture is sized to Clothes.AtlasSize on both sides so it covers the whole 64 x 64
		// atlas the skeletons' regions are cut from.
		return new Texture2D(Clothes.AtlasSize, Clothes.AtlasSize) { name = name };
	}

	// A shop: its trigger range, the NPC's speech, and its page inside the building UI (list, selector, tooltip).
	static T Shop<T>(GameObject pages, float x) where T : VillageBuilding
	{
		// Every shop is placed at height 1 with only x varying, so the hero meets the shops one by
		// one as he walks along the street.
		T shop = BootScenes.Make<T>();
		shop.transform.position = new Vector3(x, 1f, 0f);
		// The collider is a trigger, so the hero passes through the building while still being
		// reported to TriggerContacts.
		shop.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		shop.ExclamationMark = new GameObject("ExclamationMark");
		shop.ExclamationMark.transform.SetParent(shop.transform, false);
		shop.OverheadTalk = Talk("OverheadTalk");
		shop.OverheadTalk.transform.SetParent(shop.transform, false);
		shop.RandomTalk = new[] { "Ave, gladiator!", "Come in, come in." };
		// The page is named after the shop's type, for example "ArenaBuilding". Each type is built
		// once, so the page names differ.
		shop.UIPageRoot = BootScenes.Ui(typeof(T).Name, pages, false);
		shop.Selector = BootScenes.Ui("Selector", shop.UIPageRoot, false);
		// SelectorRootCanvas is the page itself, while the arena and blacksmith point their own
		// selectors at deeper roots.
		shop.SelectorRootCanvas = shop.UIPageRoot;
		shop.RootChildrenToBeSelected = BootScenes.Ui("Items", shop.UIPageRoot, true);
		shop.ActiveItemGraphicUI = BootScenes.Ui("ActiveItem", shop.UIPageRoot, false);
		shop.TooltipRootUI = BootScenes.Ui("Tooltip", shop.UIPageRoot, false);
		shop.TooltipTitle = Label("Title", shop.TooltipRootUI);
		shop.TooltipText = Label("Text", shop.TooltipRootUI);
		shop.TooltipWarningText = Label("Warning", shop.TooltipRootUI);
		return shop;
	}

	// The arena: the three chapters (child 0 the lit backdrop, child 1 the statue), then a page of twelve battle slots, four to a row.
	static ArenaBuilding Arena(GameObject pages)
	{
		ArenaBuilding arena = Shop<ArenaBuilding>(pages, 12f);
		arena.ChaptersRootCanvas = BootScenes.Ui("Chapters", arena.UIPageRoot, true);
		// The chapters reuse the shop's Selector, while the battles page gets its own selector at
		// 599.
		arena.SelectorForChapters = arena.Selector;
		arena.SelectorContentRootForChapters = arena.ChaptersRootCanvas;
		// There are three chapters, matching the three ArenaTitles at 604, one per arena.
		arena.Chapters = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			arena.Chapters[i] = BootScenes.Ui("Chapter" + i, arena.ChaptersRootCanvas, true);
			BootScenes.Ui("Backdrop", arena.Chapters[i], false).AddComponent<RawImage>().texture = new Texture2D(16, 16);
			BootScenes.Ui("Statue", arena.Chapters[i], true).AddComponent<RawImage>().texture = new Texture2D(16, 16);
		}
		arena.StoryRootCanvas = BootScenes.Ui("Story", arena.UIPageRoot, false);

		arena.ArenaBattlesRootCanvas = BootScenes.Ui("Battles", arena.UIPageRoot, false);
		arena.SelectorForBattles = BootScenes.Ui("Selector", arena.ArenaBattlesRootCanvas, false);
		arena.SelectorContentRootForBattles = arena.ArenaBattlesRootCanvas;
		arena.ArenaTitleTextUI = BootScenes.Ui("ArenaTitle", arena.ArenaBattlesRootCanvas, true);
		arena.ArenaTitleTextUI.AddComponent<Text>();
		BootScenes.Ui("Shadow", arena.ArenaTitleTextUI, true).AddComponent<Text>();
		arena.ArenaTitles = new[] { "Arena of Capua", "Arena of Neapolis", "Colosseum" };
		arena.UIBattlesContentRoot = BootScenes.Ui("Slots", arena.ArenaBattlesRootCanvas, true);
		// Each battle slot gets an icon, a number label, three stars each with a Won child, and
		// one boss icon per chapter.
		for (int i = 0; i < ArenaScene.MatchesPerChapter; i++)
		{
			UIArenaBattleSlot slot = BootScenes.Ui("Battle" + (i + 1), arena.UIBattlesContentRoot, true).AddComponent<UIArenaBattleSlot>();
			slot.Icon = BootScenes.Ui("Icon", slot.gameObject, true);
			slot.Icon.AddComponent<RawImage>();
			slot.TextIcon = Label("Number", slot.gameObject);
			slot.Stars = new GameObject[3];
			for (int star = 0; star < 3; star++)
			{
				slot.Stars[star] = BootScenes.Ui("Star" + star, slot.gameObject, true);
				BootScenes.Ui("Won", slot.Stars[star], false);
			}
			slot.NumberIcon = BootScenes.Ui("NumberIcon", slot.gameObject, true);
			slot.HardLevelIcon = BootScenes.Ui("HardLevel", slot.gameObject, false);
			slot.GreekBossIcon = BootScenes.Ui("GreekBoss", slot.gameObject, false);
			slot.AfrikaBossIcon = BootScenes.Ui("AfrikaBoss", slot.gameObject, false);
			slot.RomeBossIcon = BootScenes.Ui("RomeBoss", slot.gameObject, false);
		}
		return arena;
	}

	// Categories (armor, shields, weapons), then a page of slots per category; a second hero skeleton dresses in the shop.
	static WeaponsArmorBuilding Blacksmith(GameObject pages)
	{
		WeaponsArmorBuilding smith = Shop<WeaponsArmorBuilding>(pages, 0f);
		// Each category object (Armor, Shields, Weapons) carries Selected and Unselected children
		// for the selector to switch.
		smith.RootUI_Categories = BootScenes.Ui("Categories", smith.UIPageRoot, true);
		smith.SelectWhatToShowUIRoot = BootScenes.Ui("SelectWhatToShow", smith.RootUI_Categories, true);
		GameObject categories = BootScenes.Ui("List", smith.SelectWhatToShowUIRoot, true);
		foreach (string name in new[] { "Armor", "Shields", "Weapons" })
		{
			GameObject category = BootScenes.Ui(name, categories, true);
			BootScenes.Ui("Selected", category, false);
			BootScenes.Ui("Unselected", category, true);
		}
		smith.SelectorForCategories = smith.Selector;
		smith.SelectorContentRootForCategories = smith.RootUI_Categories;

		smith.RootUI_WeaponsArmorShields = BootScenes.Ui("WeaponsArmorShields", smith.UIPageRoot, false);
		smith.TitleText = BootScenes.Ui("Title", smith.RootUI_WeaponsArmorShields, true);
		smith.TitleText.AddComponent<Text>();
		smith.SelectorForWeaponArmorShield = BootScenes.Ui("Selector", smith.RootUI_WeaponsArmorShields, false);
		smith.SelectorContentRootForWeaponArmorShield = smith.RootUI_WeaponsArmorShields;
		smith.SelectorContentRootForSubskinArmor = smith.RootUI_WeaponsArmorShields;
		smith.AllAvailableArmorUIRoot = Grid("Armor", smith.RootUI_WeaponsArmorShields);
		smith.AllAvailableShieldsAndNetsUIRoot = Grid("Shields", smith.RootUI_WeaponsArmorShields);
		smith.AllAvailableArmorSkinParts = Grid("ArmorParts", smith.RootUI_WeaponsArmorShields);
		smith.AllAvailableWeaponsUIRoot = Grid("Weapons", smith.RootUI_WeaponsArmorShields);
		// The slots go under child 0 of the grid root, the Grid object made by Grid, not under the
		// root itself.
		GameObject weapons = smith.AllAvailableWeaponsUIRoot.transform.GetChild(0).gameObject;
		// ItemLevel counts the grid's children before the new button is added. The weapons are
		// therefore levels 1, 2 and 3 in this order, and the shields levels 1 and 2.
		Slot<WeaponItemData>(weapons, StartingWeaponId, "Rusty sword", 0);
		UISelectWeaponArmorToEquipSlot gladius = Slot<WeaponItemData>(weapons, GladiusId, "Gladius", 100);
		Slot<WeaponItemData>(weapons, SpathaId, "Spatha", 50).RequiresItemUnlocked = gladius;
		GameObject shields = smith.AllAvailableShieldsAndNetsUIRoot.transform.GetChild(0).gameObject;
		Slot<EquipmentItemData>(shields, StartingShieldId, "Wooden shield", 0);
		Slot<EquipmentItemData>(shields, ScutumId, "Scutum", 150);
		// Skins 0 and 1 are the tunic and lorica that Clothes.Dress paints, so the array needs at
		// least two entries. This code sets only their names, costs and levels.
		HeroGladiatorWeaponArmorSkin[] skins = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.PreloadedHeroSkins;
		ArmorSlot(smith.AllAvailableArmorUIRoot, skins[0], "Tunic", 0);
		ArmorSlot(smith.AllAvailableArmorUIRoot, skins[1], "Lorica", 200);
		// Two part frames are made, one for each of the two SkinParts (bare and helmet) that
		// Clothes.Dress gives every armour.
		for (int i = 0; i < 2; i++)
		{
			GameObject frame = BootScenes.Ui("Frame", BootScenes.Ui("Part" + i, smith.AllAvailableArmorSkinParts.transform.GetChild(0).gameObject, true), true);
			BootScenes.Ui("Back", frame, true);
			BootScenes.Ui("Preview", frame, true).AddComponent<RawImage>();
			BootScenes.Ui("Worn", frame, false);
		}
		// The chained assignment sets all three page counts to 1.
		smith.MaxArmorPages = smith.MaxShieldPages = smith.MaxWeaponPages = 1;

		// ClothesRT starts inactive. GladiatorRT under it gets its own skeleton and clothes
		// system, apart from the hero's, for dressing previews in the shop.
		smith.ClothesRT = new GameObject("ClothesRT");
		smith.ClothesRT.SetActive(false);
		smith.GladiatorRT = new GameObject("GladiatorRT");
		smith.GladiatorRT.transform.SetParent(smith.ClothesRT.transform, false);
		smith.GladiatorRT.AddComponent<AvatarClothesSystem>().SkeletonRendererRef = BootScenes.Skeleton(smith.GladiatorRT);
		return smith;
	}

	static GameObject Grid(string name, GameObject parent)
	{
		GameObject root = BootScenes.Ui(name, parent, false);
		BootScenes.Ui("Grid", root, true).AddComponent<GridLayoutGroup>();
		return root;
	}

	static UISelectWeaponArmorToEquipSlot Slot<T>(GameObject grid, long id, string name, int cost) where T : EquipmentItemData
	{
		// The item's GameObject is not put under any UI. It is registered under "Village/" plus
		// the name, so the display name also becomes the resource key and the button name.
		GameObject asset = new GameObject(name);
		T item = asset.AddComponent<T>();
		item.UniqueAssetId = new AssetId(id);
		item.DisplayName = name;
		// The level is read before the button is added, so the first slot in an empty grid gets
		// level 1.
		item.ItemLevel = grid.transform.childCount + 1;
		item.UpgradeCost = cost;
		item.Icon = new Texture2D(16, 16);
		EngineHost.RegisterResource("Village/" + name, asset);

		GameObject button = BootScenes.Ui(name, grid, true);
		UISelectWeaponArmorToEquipSlot slot = button.AddComponent<UISelectWeaponArmorToEquipSlot>();
		slot.ItemRef = item;
		slot.IconRef = BootScenes.Ui("Icon", button, true);
		slot.IconRef.AddComponent<RawImage>();
		slot.LockedIcon = BootScenes.Ui("Locked", button, false);
		return slot;
	}

	// An armor on sale is one of the ArenaBattleGenerator's hero skins (with its helmet, Clothes.Dress).
	static void ArmorSlot(GameObject grid, HeroGladiatorWeaponArmorSkin skin, string name, int cost)
	{
		skin.DisplayName = name;
		skin.Cost = cost;
		// This counts the armour grid's child 0 as the item slots do, giving the Tunic level 1 and
		// the Lorica level 2.
		skin.Level = grid.transform.GetChild(0).childCount + 1;
		BootScenes.Ui(name, grid.transform.GetChild(0).gameObject, true).AddComponent<UIHeroArmorSlot>().Skin = skin;
	}

	// The butcher's five meals: two on the top row, three below, as its MoveUp/MoveDown expect.
	static TavernBuilding Tavern(GameObject pages)
	{
		TavernBuilding tavern = Shop<TavernBuilding>(pages, 3f);
		// The order sets the rows: Apple and Potatoes on top, then Water, Chicken and RoastPig.
		UITavernMealSlot.MealId[] meals = { UITavernMealSlot.MealId.Apple, UITavernMealSlot.MealId.Potatoes, UITavernMealSlot.MealId.Water, UITavernMealSlot.MealId.Chicken, UITavernMealSlot.MealId.RoastPig };
		foreach (UITavernMealSlot.MealId meal in meals)
		{
			UITavernMealSlot slot = BootScenes.Ui(meal.ToString(), tavern.RootChildrenToBeSelected, true).AddComponent<UITavernMealSlot>();
			slot.Id = meal;
			// All five meals unlock together after GreekMatch6.
			slot.UnlocksAfterMatch = PlayerProfile.MatchId.GreekMatch6;
			slot.LockedIcon = BootScenes.Ui("Locked", slot.gameObject, false);
			slot.DefaultIcon = BootScenes.Ui("Icon", slot.gameObject, true);
		}
		return tavern;
	}

	// The animals for sale (Resources "Gladiators/Animals/<pet>"), shown on the render-texture stage (animals 0-2, temple statues 4) that its camera scrolls along.
	static PetShopBuilding PetShop(GameObject pages)
	{
		PetShopBuilding shop = Shop<PetShopBuilding>(pages, 6f);
		// Each animal is also registered under "Gladiators/Animals/" plus its name, and the prices
		// rise 150, 300, 500.
		shop.Animals = new[] { Animal("Dog", 150), Animal("Wolf", 300), Animal("Bear", 500) };
		shop.AnimalScroller = BootScenes.Ui("AnimalScroller", BootScenes.Ui("Animals", shop.UIPageRoot, true), true);
		shop.RTRoot = new GameObject("RTRoot");
		// Five stage children are made under RTRoot, which is then deactivated.
		for (int i = 0; i < 5; i++)
		{
			new GameObject("Stage" + i).transform.SetParent(shop.RTRoot.transform, false);
		}
		shop.RTRoot.SetActive(false);
		shop.RTCamera = new GameObject("RTCamera");
		shop.RTCamera.AddComponent<Camera>();
		// There are three scroll offsets, one per animal, stepping 4 units each: 0, 4, 8.
		shop.HorizontalScrollPerGod = new[] { 0f, 4f, 8f };
		GameObject food = BootScenes.Ui("Food", shop.UIPageRoot, true);
		// The five food arrays are index-aligned and two long: index 0 is the Bone at 20 dinari,
		// index 1 the Meat at 40.
		shop.SelectionList = new[] { BootScenes.Ui("Bone", food, true), BootScenes.Ui("Meat", food, true) };
		shop.FoodNames = new[] { "Bone", "Meat" };
		shop.FoodDescriptions = new[] { "Keeps your pet keen.", "Makes your pet strong." };
		shop.FoodBonusPerItem = new[] { (PetFoodBonusId)0, (PetFoodBonusId)1 };
		shop.CostPerFood = new[] { 20, 40 };
		return shop;
	}

	static GladiatorTemplateData Animal(string name, int price)
	{
		GladiatorTemplateData animal = ScriptableObject.CreateInstance<GladiatorTemplateData>();
		animal.name = name;
		animal.DisplayName = name;
		animal.Description = "A loyal beast of the arena.";
		animal.Price = price;
		// Fresh attributes and AI settings give the animal non-null objects for any code that
		// reads them.
		animal.StartingAttributes = new CreatureAttributes();
		animal.AIBehaviour = new AlsaRa.Server.AIGladiatorBehaviourSettings();
		animal.GeneratedTexture = new Texture2D(Clothes.AtlasSize, Clothes.AtlasSize);
		EngineHost.RegisterResource("Gladiators/Animals/" + name, animal);
		return animal;
	}

	static AmuletStoreBuilding Amulets(GameObject pages)
	{
		AmuletStoreBuilding store = Shop<AmuletStoreBuilding>(pages, 4.5f);
		// Each amulet's minimum stars, stars per level and maximum level come from
		// AmuletStoreBuilding's own static getters, so the slots follow the building's table
		// rather than values set here.
		ArtifactAmuletOfEgyptId[] amulets = { ArtifactAmuletOfEgyptId.TheChosenOne, ArtifactAmuletOfEgyptId.BonusSkillPoint, ArtifactAmuletOfEgyptId.BonusStartingEnergy, ArtifactAmuletOfEgyptId.ExtraGoldAmulet, ArtifactAmuletOfEgyptId.ExtraTimeForGods };
		foreach (ArtifactAmuletOfEgyptId id in amulets)
		{
			UIEgyptAmuletSlot slot = BootScenes.Ui(id.ToString(), store.RootChildrenToBeSelected, true).AddComponent<UIEgyptAmuletSlot>();
			slot.Id = id;
			slot.DisplayName = id.ToString();
			slot.DisplayDescription = "An amulet of Egypt";
			slot.MinimumStars = AmuletStoreBuilding.GetMinimumStarsForAmulet(id);
			slot.StarsRequiredPerLevel = AmuletStoreBuilding.GetStarsPerLevelForAmulet(id);
			slot.MaxLevels = AmuletStoreBuilding.GetMaximumLevelForAmulet(id);
		}
		return store;
	}

	// One statue button per god (child 0: the active glow, whose child 1 marks the favoured god), with the god's ultimate.
	static TempleBuilding Temple(GameObject pages)
	{
		TempleBuilding temple = Shop<TempleBuilding>(pages, -1.5f);
		temple.AbilityListContentRoot = temple.RootChildrenToBeSelected;
		// The gods, HorizontalScrollPerGod, AbilityPerGod and GodUltimateIds are index-aligned:
		// Jupiter 0, Mars 1, Juno 2, with scroll offsets stepping -300 per god.
		temple.AllAvailableGods = new[] { TempleGodId.Jupiter, TempleGodId.Mars, TempleGodId.Juno };
		temple.HorizontalScrollPerGod = new[] { 0f, -300f, -600f };
		temple.AbilityPerGod = new AbilityData[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject statue = BootScenes.Ui(temple.AllAvailableGods[i].ToString(), temple.AbilityListContentRoot, true);
			statue.AddComponent<RawImage>().texture = new Texture2D(16, 16);
			// The Active glow holds Fire as child 0 and Favoured as child 1, as the method comment
			// describes.
			GameObject glow = BootScenes.Ui("Active", statue, false);
			BootScenes.Ui("Fire", glow, true);
			BootScenes.Ui("Favoured", glow, false);
			temple.AbilityPerGod[i] = Ability(GodUltimateIds[i]);
		}
		return temple;
	}

	// The trainer's skills, each slot with its icon and level pips.
	static CombatTrainingBuilding Training(GameObject pages)
	{
		CombatTrainingBuilding training = Shop<CombatTrainingBuilding>(pages, -4.5f);
		// There are fourteen skills, the first two given as bare ids. Each one is resolved through
		// Ability, so every id must be in the prefab database.
		long[] skills = { 131680390409050537L, 131763423319484357L, AbilityPrefabs.KickId, AbilityPrefabs.DecapitationId, AbilityPrefabs.CriticalStrikeId, AbilityPrefabs.MoraleId, AbilityPrefabs.BlockId, AbilityPrefabs.RollDodgeId,
			AbilityPrefabs.PassiveRunId, AbilityPrefabs.ShieldPushbackId, AbilityPrefabs.PowerJumbAttackId, AbilityPrefabs.BackstabStrikeId, AbilityPrefabs.AthleticsId, AbilityPrefabs.FasterAttackSpeedId };
		training.Skills = System.Array.ConvertAll(skills, Ability);
		for (int i = 0; i < training.Skills.Length; i++)
		{
			UIAbilityBrowserSlot slot = BootScenes.Ui("Skill" + i, training.RootChildrenToBeSelected, true).AddComponent<UIAbilityBrowserSlot>();
			slot.IconRef = BootScenes.Ui("Icon", slot.gameObject, false).AddComponent<RawImage>();
			slot.EmptySlotIcon = BootScenes.Ui("Empty", slot.gameObject, true);
			slot.DinariTextUI = Label("Dinari", slot.gameObject);
			slot.AbilityLevelUI = BootScenes.Ui("Levels", slot.gameObject, true);
			// Each skill slot gets three level objects, each with a Learned child.
			for (int level = 0; level < 3; level++)
			{
				BootScenes.Ui("Learned", BootScenes.Ui("Level" + level, slot.AbilityLevelUI, true), false);
			}
		}
		return training;
	}

	// The general store's wares on one shelf, a slot each.
	static GeneralStoreBuilding GeneralStore(GameObject pages)
	{
		GeneralStoreBuilding store = Shop<GeneralStoreBuilding>(pages, 8f);
		// The number of wares follows StoreWareIds. Unlike the trainer's slots, these slots get no
		// Dinari label or level pips.
		store.Wares = new AbilityData[AbilityPrefabs.StoreWareIds.Length];
		for (int i = 0; i < store.Wares.Length; i++)
		{
			store.Wares[i] = Ability(AbilityPrefabs.StoreWareIds[i]);
			UIAbilityBrowserSlot slot = BootScenes.Ui("Ware" + i, store.RootChildrenToBeSelected, true).AddComponent<UIAbilityBrowserSlot>();
			slot.IconRef = BootScenes.Ui("Icon", slot.gameObject, false).AddComponent<RawImage>();
			slot.EmptySlotIcon = BootScenes.Ui("Empty", slot.gameObject, true);
		}
		return store;
	}

	static AbilityData Ability(long id)
	{
		// Looks the id up in the GameDataManager singleton's prefab database and loads the
		// AbilityData on that prefab, the same lookup GladiatorTactics uses.
		return SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.GetPrefab(id).LoadComponentFromGameObject<AbilityData>();
	}

	// Speech over a head: a 3D text that fades in when spoken and out after a while.
	static GameObject Talk(string name)
	{
		GameObject talk = new GameObject(name);
		OverheadTextClientObject text = talk.AddComponent<OverheadTextClientObject>();
		text.TextRef = talk.AddComponent<TextMeshPro>();
		// The fader starts Hidden, so both the hero's speech prefab and every shop's OverheadTalk
		// begin unseen.
		talk.AddComponent<UIAlphaFader>().InitialState = UIAlphaFader.StateId.Hidden;
		return talk;
	}

	static GameObject Label(string name, GameObject parent)
	{
		GameObject label = BootScenes.Ui(name, parent, true);
		label.AddComponent<TextMeshProUGUI>();
		return label;
	}

	static GameObject Point(string name, float x, float y)
	{
		// The point has no parent, so the position set here is its world position; Citizens
		// reparents waypoints afterwards without moving them.
		GameObject point = new GameObject(name);
		point.transform.position = new Vector3(x, y, 0f);
		return point;
	}
}
