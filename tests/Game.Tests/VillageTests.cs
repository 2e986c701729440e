/*
 * Tests the village of Rome end to end. Each test boots to the menu and makes a Normal Greek
 * campaign in slot 0 with chosen dinari and won battles. It then enters the village and drives its
 * buildings with key presses, checking the campaign data, the UI and, in some tests, the save file
 * or a battle that follows. The helpers fake the trigger contact that puts a shop in range, wait
 * for the game server to reach Playing, and read the name of the selected button. Press gives each
 * key a short run of frames, longer where a page has to open.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using MatchId = PlayerProfile.MatchId;

namespace Game.Tests
{
    public class VillageTests : TestWorld
    {
        /// <summary>
        /// The gladius and the trainer's second skill, by asset id, compared by value against the
        /// campaign's lists.
        /// </summary>
        static readonly AssetId Gladius = new AssetId(VillageScene.GladiusId);
        static readonly AssetId SecondSkill = new AssetId(131763423319484357L);

        /// <summary>
        /// Both singletons are looked up on each use, so they follow the engine reset done in the
        /// Lorica test.
        /// </summary>
        static PlayerProfile Profile => SingletonMonoBehaviour<PlayerProfile>.Instance;
        static VillageActionsManager Village => SingletonMonoBehaviour<VillageActionsManager>.Instance;

        // A campaign in slot 0 past its first match, with these battles won (3 stars each).
        static PlayerProfile.CampaignData Campaign(int dinari, params MatchId[] won)
        {
            Profile.CreateNewCampaign(0, ProfileDifficultyId.Normal, GladiatorRaceId.Greek);
            PlayerProfile.CampaignData campaign = Profile.Data.Campaign[0];
            campaign.PlayedFirstMatch = true;
            campaign.Dinari = dinari;
            foreach (MatchId match in won)
            {
                // Each listed battle counts as won once with three stars. The unlock checks in the
                // tests below depend on this, such as the butcher opening only after the sixth
                // Greek battle.
                campaign.AttemptedMatches.Add(new PlayerProfile.CompletedMatchData { Id = match, TimesVictorious = 1, StarRating = 3 });
            }
            return campaign;
        }

        // The menu's scene change into Rome for a campaign that has seen the village before; the hero walks in from the gate.
        static void GoToVillage(PlayerProfile.CampaignData campaign)
        {
            // Marking the movement tutorial as done keeps it from appearing. The first test, which
            // enters through the menu without this, sees that tutorial pause the game.
            campaign.CompletedTutorials.Add(TutorialId.Movement);
            Profile.PlayCampaign(0);
            SingletonMonoBehaviour<GameSceneManager>.Instance.LoadVillageFromMenu();
            // Eight seconds of frames cover the scene load and the hero's walk in from the gate.
            RunSeconds(8f);
        }

        static void Press(KeyCode key, float seconds = 0.2f)
        {
            EngineHost.PressKeys(key);
            RunSeconds(seconds);
        }

        // The hero's body meets the shop's trigger, as physics would report it.
        static void Approach(VillageBuilding shop)
        {
            // Invokes the building's private trigger callback by reflection with the hero's
            // collider, so the shop comes into range without walking there.
            typeof(VillageBuilding).GetMethod("OnTriggerEnter2D", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(shop, new object[] { Village.MyGladiator.GetComponent<Collider2D>() });
        }

        static AlsaRa.Server.GameServer Server => SingletonMonoBehaviour<AlsaRa.Server.GameServer>.Instance;

        // Runs until the battle is on (a dead server from an earlier world is no server: Unity null, not ?.).
        static void WaitForBattle()
        {
            // Runs at most 900 frames, which is 15 s at 60 fps. Server is compared with == rather
            // than ?., so a destroyed instance left from an earlier world counts as missing.
            for (int frame = 0; frame < 900 && (Server == null || Server.State != AlsaRa.Server.GameServer.StateId.Playing); frame++)
            {
                RunFrames(1);
            }
        }

        static string Selected()
        {
            // The name of the button the shared selector is on; tests compare it with ware, skill
            // and battle button names.
            return SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.name;
        }

        static void OpenWeapons()
        {
            // The shared way into the blacksmith's weapon list: Return opens the categories, then
            // two rights and Return open the weapons page, as the first test checks step by step.
            Approach(WeaponsArmorBuilding.Instance);
            Press(KeyCode.Return, 1f);
            Press(KeyCode.RightArrow);
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return, 1.5f);
        }

        [Fact]
        public void MenuTakesTheCampaignToRomeWhereTheBlacksmithSellsASword()
        {
            BootToMenu();
            // 300 dinari and two Greek wins.
            PlayerProfile.CampaignData campaign = Campaign(300, MatchId.GreekMatch1, MatchId.GreekMatch2);
            // Two Returns on the main menu continue the campaign, and ten seconds of frames let
            // Rome load.
            Press(KeyCode.Return, 1f);
            Press(KeyCode.Return, 10f);

            GameSceneManager scenes = SingletonMonoBehaviour<GameSceneManager>.Instance;
            Assert.True(scenes.IsVillageLoaded());
            Assert.False(scenes.IsMenuLoaded());
            Assert.Same(campaign, Profile.ActiveCampaign);
            // Without GoToVillage's walk, the hero is expected to stand exactly on the Rome
            // arrival waypoint.
            Assert.Equal(Village.ArriveRomeWaypoint.transform.position, Village.MyGladiator.transform.position);

            // The movement tutorial greets him and pauses the game; the menu key closes its scroll, whose exit clip ends with the event.
            TutorialManager tutorials = SingletonMonoBehaviour<TutorialManager>.Instance;
            Assert.True(tutorials.IsThereActiveTutorial());
            // A time scale of 0 shows that the tutorial has paused the game.
            Assert.Equal(0f, Time.timeScale);
            Press(KeyCode.Escape, 1.5f);
            Assert.False(tutorials.IsThereActiveTutorial());

            // He walks right past the temple into the blacksmith's range, as physics reports it.
            WeaponsArmorBuilding smith = WeaponsArmorBuilding.Instance;
            bool passedTemple = false;
            // At most 120 one-frame presses of D. The loop stops as soon as the smith is in range,
            // and passedTemple records whether the temple came into range on the way.
            for (int frame = 0; frame < 120 && Village.BuildingInShopingRange != smith; frame++)
            {
                Press(KeyCode.D, 1f / 60f);
                passedTemple |= Village.BuildingInShopingRange == TempleBuilding.Instance;
            }
            Assert.True(passedTemple);
            Assert.Same(smith, Village.BuildingInShopingRange);
            // Return opens the smith's categories; two rights and Return then open the weapons
            // list.
            Press(KeyCode.Return, 1f);
            Assert.Same(smith, Village.BuildingCurrentlyShopping);
            Assert.True(smith.RootUI_Categories.activeInHierarchy);
            Press(KeyCode.RightArrow);
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return, 1.5f);
            Assert.True(smith.AllAvailableWeaponsUIRoot.activeInHierarchy);

            Press(KeyCode.RightArrow);
            Assert.Equal("Gladius", Selected());
            Press(KeyCode.Return);
            // 300 − 200 = 100 is the gladius's price. The sword is also expected to be equipped at
            // once, and the purse text to show the new sum.
            Assert.Equal(200, campaign.Dinari);
            Assert.Contains(Gladius, campaign.PurchasedEquipment);
            Assert.Equal(Gladius, campaign.MyGladiator.WeapongUsing);
            Assert.Equal("200", Village.DinariTextUI.GetComponent<TMPro.TextMeshProUGUI>().text);

            // The first Escape only leaves the shop.
            Press(KeyCode.Escape);
            Assert.Null(Village.BuildingCurrentlyShopping);
            Assert.False(smith.UIPageRoot.activeInHierarchy);

            // Outside a shop the menu key opens the options; closing them saves the profile.
            OptionsManager options = SingletonMonoBehaviour<OptionsManager>.Instance;
            // The second Escape, with no shop open, opens the options.
            Press(KeyCode.Escape, 1f);
            Assert.True(options.IsVisible());
            Press(KeyCode.Escape, 0.5f);
            Assert.False(options.IsVisible());
            // Single fails unless exactly one profile save exists anywhere under Home.
            string save = Directory.GetFiles(Home, "GladiatorProfile*", SearchOption.AllDirectories).Single();
            PlayerProfile.CampaignData saved = ((PlayerProfile.ProfileData)AbstractStorage.Load(File.ReadAllBytes(save))).Campaign[0];
            Assert.Equal(200, saved.Dinari);
            Assert.Contains(Gladius, saved.PurchasedEquipment);
        }

        [Fact]
        public void BuyingTheLoricaPaintsItOverTheTunicInTheHerosAtlasAndTheSaveContinuesInIt()
        {
            BootToMenu();
            PlayerProfile.CampaignData campaign = Campaign(300, MatchId.GreekMatch1, MatchId.GreekMatch2);
            GoToVillage(campaign);
            // Reads the dynamic atlas at the UV of the slot's first attachment, so the test checks
            // what is drawn and not only what the campaign data says.
            Color Pixel(string slot)
            {
                AvatarClothesSystem clothes = Village.MyGladiator.GetComponent<AvatarClothesSystem>();
                Vector4 uv = clothes.GetUV(clothes.GetSlot(slot).Attachments[0]);
                return clothes.DynamicAtlas.GetPixel((int)(uv.x * clothes.DynamicAtlas.width), (int)(uv.y * clothes.DynamicAtlas.height));
            }
            HeroGladiatorWeaponArmorSkin[] armours = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.PreloadedHeroSkins;
            // At first the body is expected to show the first armour skin's texture.
            Assert.Equal(armours[0].Textures[0].GetPixel(0, 0), Pixel("body"));

            Approach(WeaponsArmorBuilding.Instance);
            Press(KeyCode.Return, 1f);
            // Return on the first category opens the armour list, where right and Return buy
            // armours[1] and put it on.
            Press(KeyCode.Return, 1.5f);
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return, 1f);
            Assert.Equal(armours[1].UniqueAssetId, campaign.MyGladiator.ArmorWearing);
            Assert.Equal(armours[1].Textures[0].GetPixel(0, 0), Pixel("body"));
            // Right and Return then buy the helmet.
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return);

            // With its helmet on, saved (as closing the options menu saves) and the game restarted: Play continues the campaign in Rome, both drawn.
            Profile.SaveForUser();
            EngineHost.Reset();
            BootToMenu();
            Press(KeyCode.Return, 1f);
            Press(KeyCode.Return, 10f);
            Assert.True(SingletonMonoBehaviour<GameSceneManager>.Instance.IsVillageLoaded());
            armours = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.PreloadedHeroSkins;
            Assert.Equal(armours[1].Textures[0].GetPixel(0, 0), Pixel("body"));
            Assert.Equal(armours[1].Subskins[0].SkinParts[1].Textures[0].GetPixel(0, 0), Pixel("helmet"));
        }

        [Fact]
        public void TempleGivesMarsUltimateAndFavouringHimTithesTheDinari()
        {
            BootToMenu();
            PlayerProfile.CampaignData campaign = Campaign(1000, MatchId.GreekMatch1, MatchId.GreekMatch4, MatchId.AfrikanMatch8);
            GoToVillage(campaign);
            TempleBuilding temple = TempleBuilding.Instance;
            Approach(temple);
            Press(KeyCode.Return, 1f);
            // Opening the temple is expected to set the first god's ability as the ultimate.
            Assert.Equal(temple.AbilityPerGod[0].UniqueAssetId, campaign.MyGladiator.UltimateAbility);

            Press(KeyCode.RightArrow);
            Press(KeyCode.Return);
            AssetId mars = temple.AbilityPerGod[1].UniqueAssetId;
            // Right and Return choose Mars's ability, with one charge, but they do not set a god
            // bonus.
            Assert.Equal(mars, campaign.MyGladiator.UltimateAbility);
            Assert.Equal(1, campaign.MyGladiator.UltimateChargesRemaining);
            Assert.Equal(TempleGodId.None, campaign.GodBonusId);

            // Two presses of I, the second action key, favour Mars. With 1000 dinari the tithe
            // leaves 950, so it took 50.
            Press(KeyCode.I);
            Press(KeyCode.I);
            Assert.Equal(TempleGodId.Mars, campaign.GodBonusId);
            Assert.Equal(950, campaign.Dinari);

            // Juno is not unlocked yet: choosing her changes nothing.
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return);
            Assert.Equal(mars, campaign.MyGladiator.UltimateAbility);
            Assert.Equal(TempleGodId.Mars, campaign.GodBonusId);

            Press(KeyCode.Escape);
            Assert.Null(Village.BuildingCurrentlyShopping);
            // After leaving the temple, the pet shop's RTRoot is also expected to be inactive.
            Assert.False(PetShopBuilding.Instance.RTRoot.activeSelf);
        }

        [Fact]
        public void PetShopSellsAWolfThatAppearsBesideTheHero()
        {
            BootToMenu();
            PlayerProfile.CampaignData campaign = Campaign(1000, MatchId.GreekMatch1, MatchId.AfrikanMatch1);
            GoToVillage(campaign);
            VillagePet pet = Village.MyPet;
            // The village pet is inactive until a pet has been bought.
            Assert.False(pet.gameObject.activeSelf);

            Approach(PetShopBuilding.Instance);
            Press(KeyCode.Return, 1f);
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return, 1f);
            // Animals[1] is the wolf that a single right press selects.
            GladiatorTemplateData wolf = PetShopBuilding.Instance.Animals[1];
            Assert.Equal("Wolf", campaign.Pet);
            Assert.Contains("Wolf", campaign.UnlockedPets);
            Assert.Equal(1000 - wolf.Price, campaign.Dinari);
            Assert.True(pet.gameObject.activeInHierarchy);
            Assert.Equal(Village.MyGladiator.transform.position, pet.transform.position);
            SkeletonAnimation skin = pet.GetComponentInChildren<SkeletonAnimation>();
            // The pet's skeleton is expected to draw the wolf's generated texture through the
            // material override for its renderer's shared material.
            Assert.Same(wolf.GeneratedTexture, skin.CustomMaterialOverride[skin.GetComponent<MeshRenderer>().sharedMaterial].mainTexture);

            // Down moves to the food row, and right and Return buy the second food. The purse
            // drops by a further 40, so it holds 1000 minus the wolf's price minus 40.
            Press(KeyCode.DownArrow);
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return);
            Assert.Equal(new[] { PetShopBuilding.Instance.FoodBonusPerItem[1] }, campaign.PetBonuses);
            Assert.Equal(1000 - wolf.Price - 40, campaign.Dinari);
        }

        [Fact]
        public void TrainerTeachesASkillForTheSkillPointOfANewLevel()
        {
            BootToMenu();
            PlayerProfile.CampaignData campaign = Campaign(0, MatchId.GreekMatch1);
            // At level 2 with only the starting skill learned, one skill point is free; the
            // exclamation mark shows this until the trainer is opened.
            campaign.MyGladiator.Level = 2;
            GoToVillage(campaign);
            CombatTrainingBuilding trainer = CombatTrainingBuilding.Instance;
            Assert.True(trainer.ExclamationMark.activeSelf);

            Approach(trainer);
            Press(KeyCode.Return, 1f);
            Assert.False(trainer.ExclamationMark.activeSelf);
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return);
            Assert.Contains(SecondSkill, campaign.UpgradedSkills);
            // Learning the second skill spends that point, leaving 0.
            Assert.Equal(0, campaign.GetSkillPointsAvailable());
        }

        [Fact]
        public void TrainerUnlearnsASkillWithTheSecondActionKeyAndGivesItsPointBack()
        {
            BootToMenu();
            PlayerProfile.CampaignData campaign = Campaign(0, MatchId.GreekMatch1);
            campaign.MyGladiator.Level = 2;
            // With SecondSkill already learned, the level 2 point is spent before the visit.
            campaign.UpgradedSkills.Add(SecondSkill);
            GoToVillage(campaign);
            Assert.Equal(0, campaign.GetSkillPointsAvailable());

            Approach(CombatTrainingBuilding.Instance);
            Press(KeyCode.Return, 1f);
            Press(KeyCode.RightArrow);
            Press(KeyCode.I);
            Assert.DoesNotContain(SecondSkill, campaign.UpgradedSkills);
            Assert.Equal(1, campaign.GetSkillPointsAvailable());
        }

        [Fact]
        public void GeneralStoreSellsAPotionWhoseChargesTheHeroSpendsInBattle()
        {
            BootToMenu();
            PlayerProfile.CampaignData campaign = Campaign(120, MatchId.GreekMatch1, MatchId.GreekMatch7);
            GoToVillage(campaign);
            GeneralStoreBuilding store = GeneralStoreBuilding.Instance;
            Approach(store);
            Press(KeyCode.Return, 1f);

            // The elixir costs more than the purse holds; the potion does not.
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return);
            Assert.Equal(AssetId.Nill, campaign.MyGladiator.GeneralStoreItem);
            Press(KeyCode.LeftArrow);
            Press(KeyCode.Return);
            AbilityData potion = store.Wares[0];
            Assert.Equal(potion.UniqueAssetId, campaign.MyGladiator.GeneralStoreItem);
            Assert.Equal(potion.Charges, campaign.MyGladiator.GeneralStoreItemCharges);
            Assert.Equal(120 - potion.UnlockCost, campaign.Dinari);
            Press(KeyCode.Escape);
            campaign.CompletedTutorials.Add(TutorialId.WinFavorOfCrownd);

            // In battle the potion is the hero's first memory slot: H drinks it, healing him and spending a charge.
            ArenaBattleGenerator arena = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance;
            // Matches[1] is the second battle of the first chapter, loaded directly from the
            // village.
            arena.ActiveMatch = arena.Chapters[0].Matches[1];
            SingletonMonoBehaviour<GameSceneManager>.Instance.LoadGameFromVillage(arena.ActiveMatch.ArenaScene);
            WaitForBattle();
            RunSeconds(1f);
            AlsaRa.Server.Creature hero = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<AlsaRa.Server.Creature>();
            // The potion is expected in the hero's first memorized ability slot.
            Assert.Equal(potion.UniqueAssetId, hero.MemorizedAbilities[0].DataRef.UniqueAssetId);
            // The hero is set to half health. After one drink, health is expected at 0.75 of max,
            // so the potion healed a quarter of max, and one charge is spent.
            hero.Attributes.Health = hero.Attributes.MaxHealth / 2f;
            Press(KeyCode.H, 1f);
            Assert.Equal(potion.Charges - 1, campaign.MyGladiator.GeneralStoreItemCharges);
            Assert.Equal(hero.Attributes.MaxHealth * 0.75f, hero.Attributes.Health, 3);
        }

        [Fact]
        public void SkillPointAmuletPaysForASkillOnlyWhileWorn()
        {
            BootToMenu();
            PlayerProfile.CampaignData campaign = Campaign(0, MatchId.GreekMatch1, MatchId.GreekMatch5);
            GoToVillage(campaign);
            AmuletStoreBuilding store = AmuletStoreBuilding.Instance;
            Approach(store);
            Press(KeyCode.Return, 1f);
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return);
            // Wearing BonusSkillPoint gives this level 1 gladiator, who has only the starting
            // skill, one point to spend.
            Assert.Equal(ArtifactAmuletOfEgyptId.BonusSkillPoint, campaign.MyGladiator.AmuletWearing);
            Assert.Equal(1, campaign.GetSkillPointsAvailable());
            Press(KeyCode.Escape);

            Approach(CombatTrainingBuilding.Instance);
            Press(KeyCode.Return, 1f);
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return);
            // The trainer spends that amulet point on SecondSkill.
            Assert.Contains(SecondSkill, campaign.UpgradedSkills);
            Press(KeyCode.Escape);

            Approach(store);
            Press(KeyCode.Return, 1f);
            // Return on the first amulet puts on TheChosenOne instead. On leaving, SecondSkill is
            // expected to be unlearned, since the point that paid for it is gone, and 0 points
            // remain.
            Press(KeyCode.Return);
            Assert.Equal(ArtifactAmuletOfEgyptId.TheChosenOne, campaign.MyGladiator.AmuletWearing);
            Press(KeyCode.Escape);
            Assert.DoesNotContain(SecondSkill, campaign.UpgradedSkills);
            Assert.Equal(0, campaign.GetSkillPointsAvailable());
        }

        [Fact]
        public void LockedShopsAndWaresAreRefused()
        {
            BootToMenu();
            PlayerProfile.CampaignData campaign = Campaign(1000, MatchId.GreekMatch1, MatchId.GreekMatch2);
            GoToVillage(campaign);

            // The butcher opens after the sixth greek battle.
            Approach(TavernBuilding.Instance);
            Press(KeyCode.Return, 1f);
            Assert.Null(Village.BuildingCurrentlyShopping);
            Assert.False(TavernBuilding.Instance.UIPageRoot.activeInHierarchy);

            // The spatha needs the gladius first.
            OpenWeapons();
            // With no gladius bought, two rights reach the spatha, which is refused and costs
            // nothing: the purse stays at 1000.
            Press(KeyCode.RightArrow);
            Press(KeyCode.RightArrow);
            Assert.Equal("Spatha", Selected());
            Press(KeyCode.Return);
            Assert.DoesNotContain(new AssetId(VillageScene.SpathaId), campaign.PurchasedEquipment);
            Assert.Equal(1000, campaign.Dinari);
            Press(KeyCode.Escape);

            // With the starting skill learned, a level 1 gladiator has no skill point left.
            Approach(CombatTrainingBuilding.Instance);
            Press(KeyCode.Return, 1f);
            // Right lands on the button named Skill1. With no point left, Return is expected not
            // to add SecondSkill.
            Press(KeyCode.RightArrow);
            Assert.Equal("Skill1", Selected());
            Press(KeyCode.Return);
            Assert.DoesNotContain(SecondSkill, campaign.UpgradedSkills);
        }

        [Fact]
        public void WaresDearerThanThePurseAreRefused()
        {
            BootToMenu();
            // 30 dinari is less than the gladius costs.
            PlayerProfile.CampaignData campaign = Campaign(30, MatchId.GreekMatch2, MatchId.GreekMatch6);
            GoToVillage(campaign);

            OpenWeapons();
            Press(KeyCode.RightArrow);
            Assert.Equal("Gladius", Selected());
            Press(KeyCode.Return);
            Assert.DoesNotContain(Gladius, campaign.PurchasedEquipment);
            Press(KeyCode.Escape);

            // An apple costs 40; once the purse holds it, he eats.
            Approach(TavernBuilding.Instance);
            Press(KeyCode.Return, 1f);
            Assert.Equal("Apple", Selected());
            Press(KeyCode.Return);
            Assert.Equal(UITavernMealSlot.MealId.None, campaign.MyGladiator.ActiveMeal);
            Assert.Equal(30, campaign.Dinari);
            campaign.Dinari = 100;
            Press(KeyCode.Return);
            Assert.Equal(UITavernMealSlot.MealId.Apple, campaign.MyGladiator.ActiveMeal);
            Assert.Equal(60, campaign.Dinari);
        }

        [Fact]
        public void ArenaSendsTheHeroToTheChosenBattle()
        {
            BootToMenu();
            PlayerProfile.CampaignData campaign = Campaign(0, MatchId.GreekMatch1);
            GoToVillage(campaign);
            ArenaBuilding arena = ArenaBuilding.Instance;
            // At most 600 one-frame presses of D to walk right until the arena is in range.
            for (int frame = 0; frame < 600 && Village.BuildingInShopingRange != arena; frame++)
            {
                Press(KeyCode.D, 1f / 60f);
            }
            Assert.Same(arena, Village.BuildingInShopingRange);

            // Return opens the chapters; Return on the greek one lists its battles, the right arrow picks the second.
            Press(KeyCode.Return, 1f);
            Assert.True(arena.ChaptersRootCanvas.activeInHierarchy);
            // Return on the Greek chapter lists its battles, starting on Battle1.
            Press(KeyCode.Return, 1.5f);
            Assert.True(arena.ArenaBattlesRootCanvas.activeInHierarchy);
            Assert.Equal("Battle1", Selected());
            Press(KeyCode.RightArrow);
            Assert.Equal("Battle2", Selected());
            // The tooltip title is expected to name the second battle's arena.
            Assert.StartsWith("Arena of Capua", arena.TooltipTitle.GetComponent<TMPro.TextMeshProUGUI>().text);

            // Taken before Return, so the test can check that the generator's active match is this
            // same object.
            ArenaBattleGenerator.MatchGenerationData second = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.Chapters[0].Matches[1];
            Press(KeyCode.Return);
            GameSceneManager scenes = SingletonMonoBehaviour<GameSceneManager>.Instance;
            WaitForBattle();
            Assert.Same(second, SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch);
            // The campaign is expected to record GreekMatch2 as last played. Game and the battle's
            // arena scene replace the village, and the server reaches Playing.
            Assert.Equal(MatchId.GreekMatch2, campaign.LastPlayedMatch);
            Assert.True(scenes.IsGameLoaded());
            Assert.True(scenes.IsSceneLoaded(second.ArenaScene));
            Assert.False(scenes.IsVillageLoaded());
            Assert.Equal(AlsaRa.Server.GameServer.StateId.Playing, Server.State);
        }
    }
}
