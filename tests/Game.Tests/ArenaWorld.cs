using System;
using AlsaRa.Server;
using AlsaRa.Server.Scripts;
using AlsaRa.Server.Triggers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // An arena battle loaded the game's way, with the hero and the gladiators at hand.
    public abstract class ArenaWorld : TestWorld
    {
        /// <summary>
        /// Each property looks up its singleton on every read, so it follows whatever scene is
        /// loaded at the time.
        /// </summary>
        protected static PlayerProfile.CampaignData Campaign => SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign;
        protected static GameServer Server => SingletonMonoBehaviour<GameServer>.Instance;
        protected static GameAIManager AI => SingletonMonoBehaviour<GameAIManager>.Instance;
        protected static GladiatorWaveManagerTrigger Waves => SingletonMonoBehaviour<ZoneManager>.Instance.GetTrigger<GladiatorWaveManagerTrigger>();
        protected static Avatar Hero => SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Avatar>();
        protected static UIVictoryDefeatMenu EndScreen => SingletonMonoBehaviour<UIVictoryDefeatMenu>.Instance;

        // Boots to the main menu, starts a campaign in slot 1 as the menu does, picks a match as the arena building does and
        // loads it the game's way; runs until the hero has walked in and the battle is on.
        protected static void LoadMatch(int chapter, int match, bool tutorialSeen)
        {
            BootToMenu();
            var profile = SingletonMonoBehaviour<PlayerProfile>.Instance;
            profile.CreateNewCampaign(0, ProfileDifficultyId.Normal, GladiatorRaceId.Gladiator);
            profile.PlayCampaign(0);
            if (tutorialSeen)
            {
                Campaign.CompletedTutorials.AddRange(new[] { TutorialId.Movement, TutorialId.WinFavorOfCrownd });
            }
            var arena = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance;
            arena.ActiveMatch = arena.Chapters[chapter].Matches[match];
            SingletonMonoBehaviour<GameSceneManager>.Instance.LoadGameFromMenu(arena.ActiveMatch.ArenaScene);
            // Server is null until the game scene has loaded, so it is checked first.
            Assert.True(RunUntil(() => Server != null && Server.State == GameServer.StateId.Playing, 15f));
            RunSeconds(1f);
        }

        protected static bool RunUntil(Func<bool> done, float seconds)
        {
            // One step per frame at 1/60 s, so 10 seconds is 600 frames. The condition is tried
            // before each frame and once more after the last.
            for (float t = 0f; t < seconds; t += 1f / 60f)
            {
                if (done())
                {
                    return true;
                }
                RunFrames(1);
            }
            return done();
        }

        // The player taps the attack key towards a gladiator that is within the hero's reach.
        protected static bool FightUntil(Func<bool> done, float seconds)
        {
            int frame = 0;
            return RunUntil(() =>
            {
                // A tap every sixth frame, which is ten a second at 60 frames.
                if (frame++ % 6 == 0)
                {
                    foreach (var gladiator in AI.AliveGladiators)
                    {
                        if (gladiator.State != StateId.Dead && BaseScript.IsCreatureInHitRange(Hero, gladiator, Hero.Attributes.HorizontalRange, Hero.Attributes.VerticalRange))
                        {
                            EngineHost.PressKeys(gladiator.Position.x > Hero.Position.x ? KeyCode.D : KeyCode.A, KeyCode.J);
                            // One gladiator per tap.
                            break;
                        }
                    }
                }
                return done();
            }, seconds);
        }

        // Strikes until the victim falls: a gladiator's block or damage reduction may take part of a blow.
        protected static void Kill(Creature victim, Creature attacker)
        {
            // At most ten blows, so the victim may still stand when this returns.
            for (int blow = 0; blow < 10 && victim.State != StateId.Dead; blow++)
            {
                victim.ReceiveDamageSource(victim.Attributes.MaxHealth, attacker, DamageType.Physical, true);
            }
        }
    }
}
