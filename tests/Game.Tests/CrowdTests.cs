using System.Linq;
using AlsaRa.Server;
using AlsaRa.Server.Triggers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CrowdTests : ArenaWorld
    {
        static ArenaCrowndManager Crowd => SingletonMonoBehaviour<ArenaCrowndManager>.Instance;

        // What the player's campaign holds when the battle scene comes up: the matches won (3 stars each) and the amulet worn.
        static void BeforeTheBattle(ArtifactAmuletOfEgyptId amulet, params PlayerProfile.MatchId[] won)
        {
            // The changes are applied when the Game scene loads, after LoadMatch has created the
            // campaign; set before, they would land on no campaign. The handler adds the matches
            // on every load of a scene named Game.
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name == "Game")
                {
                    Campaign.AttemptedMatches.AddRange(won.Select(id => new PlayerProfile.CompletedMatchData { Id = id, TimesVictorious = 1, StarRating = 3 }));
                    Campaign.MyGladiator.AmuletWearing = amulet;
                }
            };
        }

        static GoldBagLoot[] Thrown()
        {
            return Object.FindObjectsOfType<GoldBagLoot>();
        }

        // The player walks the hero with the movement keys until the item is picked up.
        static bool WalkOnto(GoldBagLoot item)
        {
            Vector2 spot = item.RootObjectParent.transform.position;
            return RunUntil(() =>
            {
                Vector2 way = spot - Hero.Position;
                // A 0.1 dead zone on each axis keeps the hero from stepping back and forth past
                // the spot.
                EngineHost.PressKeys(way.x > 0.1f ? KeyCode.D : way.x < -0.1f ? KeyCode.A : KeyCode.None, way.y > 0.1f ? KeyCode.W : way.y < -0.1f ? KeyCode.S : KeyCode.None);
                // Unity reports a destroyed object as null, so this holds once the item is picked
                // up.
                return item == null;
            }, 20f);
        }

        [Fact]
        public void KillsWinTheCrowdWhoThrowsAGoldBagThatTheHeroPicksUpAndTheVictoryPays()
        {
            // A fixed seed keeps the crowd's random throws the same on every run.
            Seed(6);
            BeforeTheBattle(ArtifactAmuletOfEgyptId.None, PlayerProfile.MatchId.GreekMatch1);
            // GreekMatch1 is won and the tutorials are unseen, so the crowd tutorial opens here.
            LoadMatch(0, 1, false);

            // The second match teaches the crowd: the battle pauses on its tutorial until the player closes it.
            var tutorials = SingletonMonoBehaviour<TutorialManager>.Instance;
            Assert.Equal(TutorialId.WinFavorOfCrownd, tutorials.ActiveTutorial);
            Assert.Equal(0f, Time.timeScale);
            RunSeconds(1f);
            EngineHost.PressKeys(KeyCode.L);
            Assert.True(RunUntil(() => !tutorials.IsThereActiveTutorial(), 2f));
            var bar = SingletonMonoBehaviour<UIUltimate>.Instance;
            Assert.True(bar.Root.activeSelf);
            Assert.Equal(0f, Crowd.CrowndFavor);

            // Each kill by the hero pleases the crowd (+4); past the first favour threshold (10) the crowd throws a gold bag in.
            GoldBagLoot bag = null;
            // The loop stops once a bag is seen, or when no gladiator appears within 20 seconds.
            while (bag == null && RunUntil(() => AI.AliveGladiators.Count > 0, 20f))
            {
                Kill(AI.AliveGladiators[0], Hero);
                Assert.Equal(4f * Waves.Stats_GladiatorsKilled, Crowd.CrowndFavor);
                RunFrames(2);
                bag = Thrown().FirstOrDefault(item => item.ItemType == ArenaItemToThrowId.GoldBag);
            }
            Assert.NotNull(bag);
            // Three kills: 8 was under the threshold of 10, and 12 passes it.
            Assert.Equal(12f, Crowd.CrowndFavor);
            Assert.True(bag.IsReadyToPickup);
            Assert.Contains((Vector2)bag.RootObjectParent.transform.position, SingletonMonoBehaviour<ZoneManager>.Instance.CrowdThrowItemsToArenaFrom.Select(from => (Vector2)from.transform.position));
            RunSeconds(3f);
            // 12 of 100 favour gives a fill of 0.12.
            Assert.InRange(bar.InnerBar.GetComponent<Image>().fillAmount, 0.11f, 0.12f);

            // The gladiators in the arena down, the hero walks onto the bag: its gold (4-6% of the match's reward) joins the arena's gold.
            while (AI.AliveGladiators.Count > 0)
            {
                Kill(AI.AliveGladiators[0], Hero);
            }
            int gold = bag.Gold;
            // That is 4-6% of the 100 reward.
            Assert.InRange(gold, 4, 6);
            Assert.True(WalkOnto(bag));
            Assert.Equal(gold, Waves.ExtraGoldEarnedDuringArena);

            // The victory credits the match's reward plus the crowd's gold, and the victory screen counts it.
            while (RunUntil(() => AI.AliveGladiators.Count > 0 || Server.State != GameServer.StateId.Playing, 20f) && Server.State == GameServer.StateId.Playing)
            {
                Kill(AI.AliveGladiators[0], Hero);
            }
            Assert.Equal(GameServer.StateId.Completed, Server.State);
            int stars = SingletonMonoBehaviour<ZoneManager>.Instance.GetTrigger<VictoryWhenAllWavesClearTrigger>().GetStarRating();
            float multiplier = (stars == 3 ? 1.2f : stars == 2 ? 1.1f : 1f) + (Hero.Attributes.Health >= Hero.Attributes.MaxHealth ? 0.1f : 0f);
            // Example: 5 gold from the crowd, three stars and full health give 105 × 1.3 = 136.5,
            // truncated to 136.
            Assert.Equal((int)((100 + Waves.ExtraGoldEarnedDuringArena) * multiplier), Campaign.Dinari);
            Assert.True(RunUntil(() => Server.State == GameServer.StateId.CompletedAndReadyToExit, 30f));
            Assert.Equal(Campaign.Dinari.ToString(), EndScreen.GoldText.GetComponent<Text>().text);
        }

        [Fact]
        public void FavourCountsOnlyOnceTheCrowdIsWonFallsWhenTheHeroIsFelledAndTopsAtAHundredWithThreeThrows()
        {
            // The amulet of starting energy gives favour from the start; before the first match is won there is no crowd to please.
            Seed(2);
            BeforeTheBattle(ArtifactAmuletOfEgyptId.BonusStartingEnergy);
            LoadMatch(0, 1, true);
            // The amulet gives six favour before any kill.
            Assert.Equal(6f, Crowd.CrowndFavor);
            Assert.False(SingletonMonoBehaviour<UIUltimate>.Instance.Root.activeSelf);
            Assert.True(RunUntil(() => AI.AliveGladiators.Count > 0, 20f));
            var gladiator = AI.AliveGladiators[0];
            Kill(gladiator, Hero);
            // No match is won yet, so the kill adds nothing.
            Assert.Equal(6f, Crowd.CrowndFavor);

            // Recording the match as won mid-battle makes the next kill count.
            Campaign.AttemptedMatches.Add(new PlayerProfile.CompletedMatchData { Id = PlayerProfile.MatchId.GreekMatch1, TimesVictorious = 1 });
            Assert.True(RunUntil(() => AI.AliveGladiators.Count > 0, 20f));
            Kill(AI.AliveGladiators[0], Hero);
            Assert.Equal(10f, Crowd.CrowndFavor);
            // Being felled costs 2 favour: 10 to 8.
            Hero.FlyFall(gladiator, 0.5f, new Vector2(-1f, 0f), 2f, 0.5f, 0.2f);
            Assert.Equal(8f, Crowd.CrowndFavor);
            // Damage with no attacker leaves the favour alone.
            Hero.ReceiveDamageSource(10f, null, DamageType.Physical, true);
            Assert.Equal(8f, Crowd.CrowndFavor);

            // Favour stops at 100; passing the top threshold always throws three items.
            Crowd.CrowndFavor = 97f;
            int before = Thrown().Length;
            Assert.True(RunUntil(() => AI.AliveGladiators.Count > 0, 20f));
            Kill(AI.AliveGladiators[0], Hero);
            Assert.Equal(100f, Crowd.CrowndFavor);
            RunFrames(2);
            // At least three more, since earlier items may still lie in the arena.
            Assert.True(Thrown().Length >= before + 3);
        }

        [Fact]
        public void ThrownFoodHealsTheHeroAndThrownGoldJoinsTheArenaGoldThatTheGoldAmuletRaises()
        {
            Seed(3);
            BeforeTheBattle(ArtifactAmuletOfEgyptId.ExtraGoldAmulet, PlayerProfile.MatchId.GreekMatch1);
            LoadMatch(0, 1, true);
            // 100 damage leaves room for the apple's 10 and the cabbage's 20 under the maximum.
            Hero.ReceiveDamageSource(100f, null, DamageType.Physical, true);

            // The crowd throws until the hero has eaten an apple and a cabbage; he steps where each item lies.
            bool apple = false, cabbage = false;
            for (int i = 0; i < 40 && !(apple && cabbage); i++)
            {
                // The hero is moved off each time, so he picks up nothing before the new item is
                // read.
                Hero.Position = new Vector2(0f, -1f);
                Crowd.DropItemInArena();
                RunFrames(2);
                // The previous item was picked up, so only the new one lies there.
                GoldBagLoot item = Thrown().Single();
                float health = Hero.Attributes.Health;
                int gold = Waves.ExtraGoldEarnedDuringArena;
                Hero.Position = item.RootObjectParent.transform.position;
                RunFrames(1);
                Assert.True(item == null);
                // Its item type is read after pickup, when the object already compares equal to
                // null.
                switch (item.ItemType)
                {
                    case ArenaItemToThrowId.Apple:
                        apple = true;
                        Assert.Equal(health + 10f, Hero.Attributes.Health);
                        break;
                    case ArenaItemToThrowId.Cabbage:
                        cabbage = true;
                        Assert.Equal(health + 20f, Hero.Attributes.Health);
                        break;
                    default:
                        Assert.True(Waves.ExtraGoldEarnedDuringArena > gold);
                        break;
                }
            }
            Assert.True(apple && cabbage);
            int total = 100 + Waves.ExtraGoldEarnedDuringArena;
            Assert.True(total > 100);
            // The gold amulet adds 4% in integer division: 150 gives 150 + 6 = 156.
            Assert.Equal(total + total * 4 / 100, Waves.TotalGoldEearned(true));
        }

        [Fact]
        public void TheCrowdStonesTheGladiatorsAndTheChosenOneAmuletBringsTheStonesSooner()
        {
            // A veteran (every match won with three stars) wears the Chosen One at its top level: a stone every 8 to 13 seconds.
            Seed(4);
            // Every match below TestArenaMatch counts as won with three stars.
            BeforeTheBattle(ArtifactAmuletOfEgyptId.TheChosenOne, System.Enum.GetValues(typeof(PlayerProfile.MatchId)).Cast<PlayerProfile.MatchId>().Where(id => id < PlayerProfile.MatchId.TestArenaMatch).ToArray());
            LoadMatch(0, 1, true);
            Assert.Equal(new Vector2(8f, 13f), AmuletStoreBuilding.GetTimesToThrowStonesAmulet());

            // The hero does not fight: only stones hurt gladiators, each by a fifth of his health.
            System.Func<int> stoned = () => AI.AliveGladiators.Sum(g => (int)((g.Attributes.MaxHealth - g.Attributes.Health) / (g.Attributes.MaxHealth / 5f)));
            Assert.True(RunUntil(() => stoned() == 1, 40f));
            // After the first stone, the second must come within 16 seconds, past the 13-second
            // upper bound.
            Assert.True(RunUntil(() => stoned() == 2, 16f));
            // A stone takes only a fifth of a gladiator's health, so none has been killed.
            Assert.Equal(0, Waves.Stats_GladiatorsKilled);
        }
    }
}
