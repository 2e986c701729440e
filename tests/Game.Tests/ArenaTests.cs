/*
 * xUnit tests that play whole arena matches through the ArenaWorld helpers. Each test loads a
 * match, advances game time with RunSeconds, RunUntil and FightUntil, and feeds keys through
 * EngineHost. Kill and direct damage resolve fights. The asserts cover wave counts and UI text
 * from the wave manager, AI behaviour, campaign records and rewards, the end screen and the saved
 * profile. RunUntil and FightUntil return whether the condition came true within the given seconds
 * of game time.
 */
using System;
using AlsaRa.Server;
using AlsaRa.Server.Scripts;
using AlsaRa.Server.Triggers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class ArenaTests : ArenaWorld
    {
        [Fact]
        public void BattleAgainstTheWavesOfTheFirstMatchIsWonWithTheAttackKey()
        {
            // With false as the last argument the movement tutorial is still shown, which the
            // asserts below rely on; the other arena tests pass true.
            LoadMatch(0, 0, false);

            var start = SingletonMonoBehaviour<ZoneManager>.Instance.GetTrigger<WorldStartLocationTrigger>();
            Assert.Same(Hero, start.SpawnedGladiator);
            Assert.Same(Server.Players[0], Hero.PlayerRef);
            Assert.Equal((Vector2)start.MoveToLocation.transform.position, Hero.Position);
            Assert.Equal(200f, Hero.Attributes.MaxHealth);

            // The movement tutorial pauses the battle until the player closes it (the scroll's exit clip resumes the game).
            var tutorials = SingletonMonoBehaviour<TutorialManager>.Instance;
            Assert.True(tutorials.IsThereActiveTutorial());
            Assert.Equal(0f, Time.timeScale);
            // A second of game time passes before the key press.
            RunSeconds(1f);
            EngineHost.PressKeys(KeyCode.L);
            Assert.True(RunUntil(() => !tutorials.IsThereActiveTutorial(), 2f));
            Assert.Equal(1f, Time.timeScale);

            var game = SingletonMonoBehaviour<UIGame>.Instance;
            // The first wave of this match holds one enemy gladiator.
            Assert.True(RunUntil(() => AI.AliveGladiators.Count == 1, 10f));
            Assert.Same(Waves.FactionRef, AI.AliveGladiators[0].CreatureDataRef.FactionReference);
            Assert.Equal("1 / 2", game.WaveInfoText.text);
            // Four gladiators across both waves: one in the first wave, as the single kill at 2 /
            // 2 shows, and three in the second.
            Assert.Equal(4, Waves.TotalGladiatorsToFight);

            Assert.True(FightUntil(() => game.WaveInfoText.text == "2 / 2", 60f));
            Assert.Equal(1, Waves.Stats_GladiatorsKilled);
            Assert.True(FightUntil(() => Server.State != GameServer.StateId.Playing, 120f));

            Assert.Equal(GameServer.StateId.Completed, Server.State);
            Assert.True(Hero.State != StateId.Dead);
            Assert.Equal(4, Waves.Stats_GladiatorsKilled);
            var record = Campaign.GetMatch(PlayerProfile.MatchId.GreekMatch1);
            Assert.Equal(1, record.TimesVictorious);
            int stars = SingletonMonoBehaviour<ZoneManager>.Instance.GetTrigger<VictoryWhenAllWavesClearTrigger>().GetStarRating();
            Assert.Equal(stars, record.StarRating);
            // Stars add 0 to 0.2 and full health adds 0.1; for example, three stars at full health
            // gives 1.3, so 130 gold is expected from the base of 100.
            float multiplier = (stars == 3 ? 1.2f : stars == 2 ? 1.1f : 1f) + (Hero.Attributes.Health >= Hero.Attributes.MaxHealth ? 0.1f : 0f);
            Assert.Equal((int)(100 * multiplier), Campaign.Dinari);

            // The victory screen counts the kills, the gold and the score, then credits the battle's experience.
            Assert.True(RunUntil(() => Server.State == GameServer.StateId.CompletedAndReadyToExit, 30f));
            Assert.True(EndScreen.Root.activeSelf);
            Assert.True(EndScreen.VictorySpecificUI[0].activeSelf);
            Assert.False(EndScreen.DefeatSpecificUI[0].activeSelf);
            Assert.True(EndScreen.StarRatings[stars - 1].activeSelf);
            Assert.Equal("4", EndScreen.KilledText.GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(Campaign.Dinari.ToString(), EndScreen.GoldText.GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(10, Campaign.MyGladiator.Experience);
            Assert.True(EndScreen.MenuRoot.activeSelf);
            // On victory the second menu button starts selected; the defeat test expects the
            // first.
            Assert.Same(EndScreen.MenuButtons[1], SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector);

            // Its Village button takes the hero home to Rome, the victory saved.
            EngineHost.PressKeys(KeyCode.J);
            var scenes = SingletonMonoBehaviour<GameSceneManager>.Instance;
            Assert.True(RunUntil(() => scenes.IsVillageLoaded() && !scenes.IsGameLoaded(), 15f));
            // Waits for the save to be written, then loads the first profile file found under
            // Home.
            RunSeconds(3f);
            var saved = (PlayerProfile.ProfileData)AbstractStorage.Load(System.IO.Directory.GetFiles(Home, "GladiatorProfile*", System.IO.SearchOption.AllDirectories)[0]);
            Assert.Equal(1, saved.Campaign[0].GetMatch(PlayerProfile.MatchId.GreekMatch1).TimesVictorious);
        }

        [Fact]
        public void HeroDeathIsADefeat()
        {
            LoadMatch(0, 0, true);
            Assert.True(RunUntil(() => AI.AliveGladiators.Count == 1, 10f));

            // Kill takes the victim first and the killer second, so here a gladiator kills the
            // hero.
            Kill(Hero, AI.AliveGladiators[0]);
            Assert.Equal(GameServer.StateId.Completed, Server.State);
            // A defeat slows time below a quarter, and the end screen restores it to 1.
            Assert.True(Time.timeScale < 0.25f);
            var record = Campaign.GetMatch(PlayerProfile.MatchId.GreekMatch1);
            Assert.Equal(1, record.TimesLost);
            Assert.Equal(0, record.TimesVictorious);
            Assert.Equal(0, record.StarRating);
            Assert.Equal(0, Campaign.LionModeLives);

            Assert.True(RunUntil(() => Server.State == GameServer.StateId.CompletedAndReadyToExit, 60f));
            Assert.Equal(1f, Time.timeScale);
            Assert.True(EndScreen.DefeatSpecificUI[0].activeSelf);
            Assert.False(EndScreen.VictorySpecificUI[0].activeSelf);
            Assert.Equal(0, Campaign.Dinari);
            Assert.Equal(0, Campaign.MyGladiator.Experience);
            Assert.Same(EndScreen.MenuButtons[0], SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector);
        }

        /// <summary>
        /// Match (0, 1) has 3 waves and 12 gladiators, with 4 in the first wave.
        /// </summary>
        [Fact]
        public void AWaveEndsWhenAllItsGladiatorsAreDeadAndADefeatPaysForTheKillsMade()
        {
            LoadMatch(0, 1, true);
            var game = SingletonMonoBehaviour<UIGame>.Instance;
            Assert.True(RunUntil(() => AI.AliveGladiators.Count == 4, 10f));
            Assert.Equal(12, Waves.TotalGladiatorsToFight);
            Assert.Equal("1 / 3", game.WaveInfoText.text);

            var firstWave = AI.AliveGladiators.ToArray();
            for (int i = 0; i < 3; i++)
            {
                Kill(firstWave[i], Hero);
            }
            // Four seconds covers more than the 3 s wave pause, so the unchanged text shows the
            // wave really waits for its last gladiator.
            RunSeconds(4f);
            Assert.Equal("1 / 3", game.WaveInfoText.text);
            Assert.Single(AI.AliveGladiators);

            Kill(firstWave[3], Hero);
            Assert.True(RunUntil(() => game.WaveInfoText.text == "2 / 3", 4f));
            // The remaining count reads 12 − 4 = 8.
            Assert.Equal("8", game.GladiatorsRemainingText.text);
            Assert.True(RunUntil(() => AI.AliveGladiators.Count == 5, 10f));
            Assert.False(Waves.IsGameFinished());

            // With 4 of 12 killed, a defeat pays 16 gold and 4 experience, and a victory would pay
            // the full 100.
            Assert.Equal(16, Waves.TotalGoldEearned(false));
            Assert.Equal(4, Waves.TotalExperienceEarned(false));
            Assert.Equal(100, Waves.TotalGoldEearned(true));
        }

        [Fact]
        public void TheBossCallsInHisReinforcementsAsHeLosesHealthAndHisFallWinsTheBattle()
        {
            LoadMatch(0, 11, true);
            Campaign.AttemptedMatches.Add(new PlayerProfile.CompletedMatchData { Id = PlayerProfile.MatchId.GreekMatch1, TimesVictorious = 1 });
            var game = SingletonMonoBehaviour<UIGame>.Instance;
            // The boss banner comes within 4 s, as the first wave's banner is shown half a second
            // before the 3 s pause ends.
            Assert.True(RunUntil(() => game.BossBanner.activeSelf, 4f));
            Assert.Equal("Boss - Wave 1", game.BossBannerText.text);
            Assert.False(SingletonMonoBehaviour<UIUltimate>.Instance.IsUltimatePossible());
            // Seven gladiators to fight: the boss and two manual waves of three.
            Assert.Equal(7, Waves.TotalGladiatorsToFight);

            Assert.True(RunUntil(() => AI.AliveGladiators.Count == 1, 5f));
            var boss = AI.AliveGladiators[0];
            Assert.Equal(CreatureType.Boss, boss.Attributes.CreatureTypeId);
            // One frame passes before the health bar is checked, after the boss was bound to it at
            // spawn.
            RunFrames(1);
            Assert.True(game.BossHealthBar.activeSelf);

            // Below two thirds of his health the first manual wave (three gladiators) comes in, below one third the second.
            boss.ReceiveDamageSource(boss.Attributes.MaxHealth / 2f, Hero, DamageType.Physical, true);
            Assert.True(RunUntil(() => AI.AliveGladiators.Count == 4, 15f));
            boss.ReceiveDamageSource(boss.Attributes.MaxHealth / 4f, Hero, DamageType.Physical, true);
            Assert.True(RunUntil(() => AI.AliveGladiators.Count == 7, 15f));
            Assert.Equal(GameServer.StateId.Playing, Server.State);

            // His fall makes his men surrender and wins the battle.
            Kill(boss, Hero);
            Assert.Empty(AI.AliveGladiators);
            Assert.True(RunUntil(() => Server.State == GameServer.StateId.Completed, 2f));
            Assert.Equal(1, Campaign.GetMatch(PlayerProfile.MatchId.GreekMatch12).TimesVictorious);
        }

        // Brutus's reinforcements bring allied gladiators too: only his eighteen men and he are the gladiators to fight.
        [Fact]
        public void TheAlliesInTheRomanBossReinforcementsAreNotCountedAmongTheGladiatorsToFight()
        {
            // Match (2, 11) reports 19 gladiators to fight, which the on-screen remaining count
            // matches before any kill.
            LoadMatch(2, 11, true);
            var game = SingletonMonoBehaviour<UIGame>.Instance;
            Assert.True(RunUntil(() => game.BossBanner.activeSelf, 4f));
            Assert.Equal(19, Waves.TotalGladiatorsToFight);
            Assert.Equal("19", game.GladiatorsRemainingText.text);
        }

        [Fact]
        public void EveryReinforcementWaveComesBeforeTheAfricanBossFalls()
        {
            LoadMatch(1, 11, true);
            Assert.True(RunUntil(() => AI.AliveGladiators.Count == 1, 5f));
            var boss = AI.AliveGladiators[0];
            // A set, so each gladiator seen is counted once however long it stays alive.
            var seen = new System.Collections.Generic.HashSet<Creature> { boss };

            // Struck with the hero's heaviest blow (a critical strike: twice his most damage) until he falls, each of his seven waves comes in.
            while (boss.State != StateId.Dead)
            {
                boss.ReceiveDamageSource(2f * Hero.Attributes.MaxDamage, Hero, DamageType.Physical, true);
                // The condition always returns false, so each blow is followed by a full 3 s of
                // game time spent collecting the living gladiators.
                RunUntil(() =>
                {
                    seen.UnionWith(AI.AliveGladiators);
                    return false;
                }, 3f);
            }
            int reinforcements = 0;
            foreach (var wave in SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[0].ManualWaves)
            {
                // Every manual wave's count is added, neutral entries included, so the final
                // assert needs every reinforcement to have appeared while the boss lived.
                wave.GladiatorsToAppearThisWave.ForEach(kind => reinforcements += kind.MaxGladiatorsToSpawnThisWave);
            }
            Assert.Equal(1 + reinforcements, seen.Count);
        }

        [Fact]
        public void AFormationMemberWaitsAfterHisStrikeBeforeTheNext()
        {
            LoadMatch(2, 0, true);
            Assert.True(RunUntil(() => AI.AliveGladiators.Count == 4, 10f));
            var formation = AI.AliveGladiators.ToArray();
            // The wait is read from the first member's settings and applied to all four.
            float wait = formation[0].GetComponent<AIBaseGladiator>().BehaviourSettings.MinTimeToWaitToKeepAttacking;
            var striking = new System.Collections.Generic.HashSet<Creature>();
            var strikeEnded = new System.Collections.Generic.Dictionary<Creature, float>();
            int strikesAfterAStrike = 0;

            // The hero walks up to the line and stands there while its members strike.
            Assert.True(RunUntil(() =>
            {
                // While the first member is more than 1.2 units away, the hero steps toward him on
                // both axes: D or A by x, W or S by y.
                if (Vector2.Distance(formation[0].Position, Hero.Position) > 1.2f)
                {
                    EngineHost.PressKeys(formation[0].Position.x > Hero.Position.x ? KeyCode.D : KeyCode.A, formation[0].Position.y > Hero.Position.y ? KeyCode.W : KeyCode.S);
                }
                foreach (var member in formation)
                {
                    if (member.State != StateId.Attack)
                    {
                        if (striking.Remove(member))
                        {
                            strikeEnded[member] = Time.time;
                        }
                    }
                    else if (striking.Add(member) && strikeEnded.TryGetValue(member, out float ended))
                    {
                        // A 1 ms tolerance absorbs frame timing; the message gives the measured
                        // gap if it fails.
                        Assert.True(Time.time - ended >= wait - 0.001f, "struck again " + (Time.time - ended) + " s after his strike");
                        strikesAfterAStrike++;
                    }
                }
                // Six timed re-strikes across the formation are needed within 40 s.
                return strikesAfterAStrike >= 6;
            }, 40f));
        }

        [Fact]
        public void FormationWavesMarchInLineUpAndStrikeAndTheirFallWinsTheBattle()
        {
            LoadMatch(2, 0, true);
            // Match (2, 0) has two formation waves of four, and each is checked the same way
            // before it is killed off.
            for (int wave = 0; wave < 2; wave++)
            {
                Assert.True(RunUntil(() => AI.AliveGladiators.Count == 4, 10f));
                var formation = AI.AliveGladiators.ToArray();
                Assert.All(formation, g => Assert.Equal(AIGladiatorWhatIAmDoingNowId.EnteringArena, g.GetComponent<AIBaseGladiator>().WhatIAmDoingNow));

                // Lined up at the gate, they march to a group waypoint and strike the hero who walks up to them.
                float health = Hero.Attributes.Health;
                // All four must go from EnteringArena to MovingToStrategicLocation within 15 s.
                Assert.True(RunUntil(() => Array.TrueForAll(formation, g => g.GetComponent<AIBaseGladiator>().WhatIAmDoingNow == AIGladiatorWhatIAmDoingNowId.MovingToStrategicLocation), 15f));
                Assert.True(RunUntil(() =>
                {
                    EngineHost.PressKeys(formation[0].Position.x > Hero.Position.x ? KeyCode.D : KeyCode.A, formation[0].Position.y > Hero.Position.y ? KeyCode.W : KeyCode.S);
                    return Hero.Attributes.Health < health;
                }, 20f));
                foreach (var gladiator in formation)
                {
                    Kill(gladiator, Hero);
                }
            }
            // The log must show that a formation reported ready at least once.
            Assert.Contains("Formation ready to fight", Log.ToString());
            Assert.True(RunUntil(() => Server.State == GameServer.StateId.Completed, 5f));
            Assert.Equal(1, Campaign.GetMatch(PlayerProfile.MatchId.RomanMatch1).TimesVictorious);
        }

        [Fact]
        public void ADogBoughtInRomeWalksInWithTheHeroAndFightsForHim()
        {
            // The hero owns the dog bought at the pet shop; sent from Rome to battle as the arena building does, the dog walks in
            // after him, then goes for the gladiator while the hero stands still.
            BootToMenu();
            // A fresh campaign with the dog as its pet; marking the first match played and both
            // tutorials done keeps them from interrupting.
            var profile = SingletonMonoBehaviour<PlayerProfile>.Instance;
            profile.CreateNewCampaign(0, ProfileDifficultyId.Normal, GladiatorRaceId.Greek);
            profile.PlayCampaign(0);
            Campaign.PlayedFirstMatch = true;
            Campaign.Pet = "Dog";
            Campaign.UnlockedPets.Add("Dog");
            Campaign.CompletedTutorials.AddRange(new[] { TutorialId.Movement, TutorialId.WinFavorOfCrownd });
            var scenes = SingletonMonoBehaviour<GameSceneManager>.Instance;
            scenes.LoadVillageFromMenu();
            // Eight seconds lets the village load before the arena is chosen.
            RunSeconds(8f);
            var arena = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance;
            arena.ActiveMatch = arena.Chapters[0].Matches[0];
            scenes.LoadGameFromVillage(arena.ActiveMatch.ArenaScene);
            Assert.True(RunUntil(() => Server != null && Server.State == GameServer.StateId.Playing, 15f));
            var dog = InputManager.Instance.MyPet.GetComponent<Creature>();
            var start = SingletonMonoBehaviour<ZoneManager>.Instance.GetTrigger<WorldStartLocationTrigger>();
            // The dog must get more than 1 unit to the right of the start point within 5 s.
            Assert.True(RunUntil(() => dog.Position.x > start.transform.position.x + 1f, 5f));
            Assert.True(RunUntil(() => AI.AliveGladiators.Count == 1, 10f));
            var gladiator = AI.AliveGladiators[0];
            // No key is pressed, so the hero stands still and only the dog can be wounding the
            // gladiator.
            Assert.True(RunUntil(() => gladiator.Attributes.Health < gladiator.Attributes.MaxHealth, 20f));
        }

        [Fact]
        public void AGladiatorStrikesTheHeroOnlyWhenTheHeroIsInReachOnTheSideHeLooksAt()
        {
            LoadMatch(0, 0, true);
            Assert.True(RunUntil(() => AI.AliveGladiators.Count == 1, 10f));
            // The AI manager's coroutines are stopped and the gladiator halted, so he holds the
            // position the test sets.
            AI.StopAllCoroutines();
            var gladiator = AI.AliveGladiators[0];
            var ai = gladiator.GetComponent<AIBaseGladiator>();
            gladiator.Stop();
            gladiator.Position = Hero.Position + new Vector2(1.2f, 0f);

            gladiator.FaceDirection(CreatureForwardDirectionId.Left);
            // At 1.2 units to the hero's right, facing left finds the hero; facing right, (true,
            // false) finds no one, while (false, true) still finds him. At 4 units neither call
            // finds him.
            Assert.Same(Hero, ai.IsThereAnEnemyThatICanAttackRightNow(true, false));
            gladiator.FaceDirection(CreatureForwardDirectionId.Right);
            Assert.Null(ai.IsThereAnEnemyThatICanAttackRightNow(true, false));
            Assert.Same(Hero, ai.IsThereAnEnemyThatICanAttackRightNow(false, true));
            gladiator.Position = Hero.Position + new Vector2(4f, 0f);
            Assert.Null(ai.IsThereAnEnemyThatICanAttackRightNow(true, true));

            gladiator.Position = Hero.Position + new Vector2(1.2f, 0f);
            // MakeAttack turns the gladiator toward the hero, puts him in Attack, and the hero is
            // hurt within a second.
            ai.MakeAttack(Hero);
            Assert.Equal(CreatureForwardDirectionId.Left, gladiator.ForwardDirection);
            Assert.Equal(StateId.Attack, gladiator.State);
            Assert.True(RunUntil(() => Hero.Attributes.Health < Hero.Attributes.MaxHealth, 1f));
            Assert.Equal(StateId.Hurt, Hero.State);
        }

        [Fact]
        public void EliteGladiatorsBlockTheHerosStrikesAndRollInToAttack()
        {
            // The fifth Greek match opens with an elite swordsman, who blocks and rolls.
            LoadMatch(0, 4, true);
            bool blocked = false, rolled = false;
            // A block is recorded when any of the hero's basic attacks lists at least one creature
            // that blocked it.
            Hero.SubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, (sender, args) => blocked |= ((PerformBasicAttackEventData)args).CreaturesWhoBlockedAttack.Count > 0);
            Assert.True(FightUntil(() =>
            {
                // A roll is recorded when any living gladiator is seen in the RollDodge state;
                // both must happen within 60 s of fighting.
                rolled |= AI.AliveGladiators.Exists(gladiator => gladiator.IsInModifiedState(ModifiedStateId.RollDodge));
                return blocked && rolled;
            }, 60f));
        }
}
}
