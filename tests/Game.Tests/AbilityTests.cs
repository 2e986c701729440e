/*
 * Checks the hero's abilities inside a real arena match, driven through the ArenaWorld base class.
 * Each test loads chapter 0, match 0, and can edit the campaign when the "Game" scene loads.
 * GladiatorAt then freezes the only gladiator at a chosen distance in front of the hero. The test
 * presses keys through EngineHost and advances frames or seconds. It asserts on states, positions,
 * energy, cooldowns and health, and on the damage events Hits records. Bonus turns a base damage
 * into the amount the gladiator should lose, so health checks can be exact to three decimals.
 */
using System;
using System.Collections.Generic;
using AlsaRa.Server;
using AlsaRa.Server.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class AbilityTests : ArenaWorld
    {
        // Loads a match with the campaign as the village left it: skills learned at the trainer, a god favoured at the temple.
        static void LoadMatch(int chapter, int match, Action<PlayerProfile.CampaignData> village)
        {
            // The handler is added before the load so that it runs when the Game scene arrives.
            // The name check makes any other scene loaded along the way pass through untouched.
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name == "Game")
                {
                    village(Campaign);
                }
            };
            LoadMatch(chapter, match, true);
        }

        static void Learn(PlayerProfile.CampaignData campaign, long skill)
        {
            campaign.UpgradedSkills.Add(new AssetId(skill));
        }

        static MemorizedAbility Slot(long skill)
        {
            // Gives null when no memorized slot carries the skill. This is why the critical strike
            // test checks the slot with NotNull before using it.
            return Hero.MemorizedAbilities.Find(slot => slot.DataRef.UniqueAssetId == new AssetId(skill));
        }

        // The first gladiator, left without orders and standing dx from the hero, who looks right.
        static Creature GladiatorAt(float dx)
        {
            // Each test assumes a single opponent, so wait (with a limit of 10) until exactly one
            // gladiator is alive before taking index 0.
            Assert.True(RunUntil(() => AI.AliveGladiators.Count == 1, 10f));
            // With the AI's coroutines stopped and the gladiator's current action halted, it stays
            // where it is put until a test moves it or it is hit.
            AI.StopAllCoroutines();
            Creature gladiator = AI.AliveGladiators[0];
            gladiator.Stop();
            // The hero faces right first, so a positive dx puts the gladiator in front and a
            // negative one behind. The last test uses -1 to put it behind.
            Hero.FaceDirection(CreatureForwardDirectionId.Right);
            gladiator.Position = Hero.Position + new Vector2(dx, 0f);
            return gladiator;
        }

        static List<DamageSourceEventArgs> Hits(Creature creature)
        {
            var hits = new List<DamageSourceEventArgs>();
            // Only damage received after this call is caught, and the subscription lasts for the
            // rest of the test.
            creature.SubscribeEvent(GameServerObjectEventId.OnAfterReceiveDamageSource, (sender, args) => hits.Add((DamageSourceEventArgs)args));
            return hits;
        }

        static float Bonus(float damage, float percent)
        {
            // This is the damage after the hero's total bonus plus an extra percent. For example,
            // damage 5 with a total bonus of 10 and percent 20 gives 5 × (1 + 30 / 100) = 6.5.
            return damage * (1f + (Hero.Attributes.TotalBonusPercentDamage + percent) / 100f);
        }

        [Fact]
        public void ALearnedKickIsCastWithItsHotkeyAndFloorsTheGladiatorInFront()
        {
            LoadMatch(0, 0, campaign => Learn(campaign, AbilityPrefabs.KickId));
            MemorizedAbility kick = Slot(AbilityPrefabs.KickId);
            // A freshly learned skill starts at level 0.
            Assert.Equal(0, kick.SkillLevel);
            Creature gladiator = GladiatorAt(1f);
            float health = gladiator.Attributes.Health;
            float x = gladiator.Position.x;

            // K: two energy slots spent at once, the kick lands at the clip's hit point and the cooldown starts.
            EngineHost.PressKeys(KeyCode.K);
            RunFrames(1);
            Assert.Equal(StateId.UseAbility, Hero.State);
            Assert.InRange(Hero.Attributes.Energy, 19.9f, 20f);
            Assert.True(RunUntil(() => gladiator.State == StateId.FlyFall, 1f));
            // The cooldown started when the kick landed, so a little under eight seconds remains.
            Assert.InRange(kick.CooldownInSecondsRemaining, 7.9f, 8f);
            // The expected loss is built with Helper.Percent from the hero's MaxHealth and 5. It
            // is then raised by Bonus with no extra percent and compared to three decimals.
            Assert.Equal(health - Bonus(Helper.Percent(Hero.Attributes.MaxHealth, 5f), 0f), gladiator.Attributes.Health, 3);

            // Thrown two steps back, half a second on the ground, then stunned for a second.
            Assert.True(RunUntil(() => gladiator.State == StateId.Stunned, 2f));
            // The gladiator started x away. Being pushed back two steps puts it between x + 2 and
            // x + 2.1.
            Assert.InRange(gladiator.Position.x, x + 2f, x + 2.1f);
            // At 0.9 seconds into the one-second stun the gladiator must still be stunned, and it
            // must leave the stun within the next 0.2 seconds. Together these bound the stun to
            // about one second.
            RunSeconds(0.9f);
            Assert.Equal(StateId.Stunned, gladiator.State);
            Assert.True(RunUntil(() => gladiator.State != StateId.Stunned, 0.2f));

            // On cooldown the hotkey does nothing.
            float energy = Hero.Attributes.Energy;
            EngineHost.PressKeys(KeyCode.K);
            RunFrames(1);
            Assert.NotEqual(StateId.UseAbility, Hero.State);
            Assert.True(Hero.Attributes.Energy < energy);
        }

        [Fact]
        public void ALearnedCriticalStrikeIsOnFromTheBattleStartAndCritsOnTheRollsItDeals()
        {
            LoadMatch(0, 0, campaign => Learn(campaign, AbilityPrefabs.CriticalStrikeId));
            Assert.NotNull(Slot(AbilityPrefabs.CriticalStrikeId).PassiveAbilityRef);
            Creature gladiator = GladiatorAt(1f);
            // The health is raised to 1000 so that five strikes cannot kill the gladiator and cut
            // the series short.
            gladiator.Attributes.Health = gladiator.Attributes.MaxHealth = 1000f;
            List<DamageSourceEventArgs> hits = Hits(gladiator);

            // Five strikes: the roll deals one critical strike every three to five attacks.
            for (int i = 1; i <= 5; i++)
            {
                // The gladiator is put back one step in front before every swing, wherever the
                // last hit left it.
                gladiator.Position = Hero.Position + new Vector2(1f, 0f);
                EngineHost.PressKeys(KeyCode.J);
                // The test waits for the i-th hit and for the hero to leave Attack, so the next J
                // is not pressed mid-swing.
                Assert.True(RunUntil(() => hits.Count == i && Hero.State != StateId.Attack, 3f));
            }
            List<DamageSourceEventArgs> crits = hits.FindAll(hit => hit.DamageModifiers.Contains(DamageSourceModifierId.CriticalStrike));
            // Five attacks with one critical strike every three to five attacks give either one or
            // two critical strikes.
            Assert.InRange(crits.Count, 1, 2);
            foreach (DamageSourceEventArgs hit in hits)
            {
                // A critical strike adds 50 on top of the total bonus, and a plain hit carries
                // only the bonus. With a bonus of 10, the hits read 60 and 10.
                Assert.Equal(Hero.Attributes.TotalBonusPercentDamage + (crits.Contains(hit) ? 50f : 0f), hit.PercentDamageModifier);
            }
        }

        [Fact]
        public void JupitersEarthquakeIsCastWithTheUltimateKeyOnceTheCrowdIsBehindTheHero()
        {
            // The first entry of GodUltimateIds is used as Jupiter's ultimate.
            var jupiter = new AssetId(VillageScene.GodUltimateIds[0]);
            LoadMatch(0, 0, campaign =>
            {
                campaign.AttemptedMatches.Add(new PlayerProfile.CompletedMatchData { Id = PlayerProfile.MatchId.GreekMatch1, TimesVictorious = 1 });
                campaign.GodBonusId = TempleGodId.Jupiter;
                campaign.MyGladiator.UltimateAbility = jupiter;
            });
            UIUltimate ultimate = SingletonMonoBehaviour<UIUltimate>.Instance;
            ArenaCrowndManager crowd = SingletonMonoBehaviour<ArenaCrowndManager>.Instance;
            Assert.True(ultimate.Root.activeSelf);
            Assert.Equal(jupiter, Hero.UltimateAbility.DataRef.UniqueAssetId);
            Creature gladiator = GladiatorAt(3f);

            // A quiet crowd: the gods do not hear him.
            EngineHost.PressKeys(KeyCode.LeftShift);
            RunFrames(1);
            // Pressing the ultimate key with an uncharged bar must not use the ultimate.
            Assert.False(Hero.UsedUltimate);

            // The crowd cheers four triple kills: the bar charges to 32.
            for (int i = 0; i < 4; i++)
            {
                crowd.ModifyCrowdPleasure(CrowdPleasureId.HeroTripleKillAndAbove);
            }
            // A second of frames passes before the bar and the icon are read.
            RunSeconds(1f);
            Assert.True(ultimate.InnerBar.GetComponent<Image>().fillAmount > 0.25f);
            Assert.True(ultimate.IsUltimateAvailableIcon.activeSelf);

            // Left shift: the earth shakes for 32% of its ten seconds; the gladiators are stunned and, Jupiter favoured, lose 7% of their health each second.
            float health = gladiator.Attributes.Health;
            // The expected loss per tick is built with Helper.Percent from the gladiator's
            // MaxHealth and 7, then raised by the hero's Bonus.
            float tick = Bonus(Helper.Percent(gladiator.Attributes.MaxHealth, 7f), 0f);
            EngineHost.PressKeys(KeyCode.LeftShift);
            RunFrames(2);
            Assert.True(Hero.UsedUltimate);
            Assert.Equal(3.2f, crowd.UltimateMaxTime, 3);
            Assert.Equal(StateId.Stunned, gladiator.State);
            // One tick has already landed in the frames right after the cast.
            Assert.Equal(health - tick, gladiator.Attributes.Health, 3);
            Assert.True(CameraRandomMovementAnimation.Instance.enabled);

            // The limit of 4 seconds leaves room beyond the 3.2 seconds the quake lasts.
            Assert.True(RunUntil(() => crowd.IsUltimateActiveTimer == null, 4f));
            // Four ticks in all: one at the cast and one at each of 1, 2 and 3 seconds, before the
            // timer ends at 3.2.
            Assert.Equal(health - 4 * tick, gladiator.Attributes.Health, 3);
            // The UI root and the camera shake switch off within the next two frames after the
            // timer clears.
            RunFrames(2);
            Assert.False(ultimate.Root.activeSelf);
            Assert.False(CameraRandomMovementAnimation.Instance.enabled);
        }

        [Fact]
        public void MoraleAddsItsDamageOnlyInHighMorale()
        {
            LoadMatch(0, 0, campaign => Learn(campaign, AbilityPrefabs.MoraleId));
            Creature gladiator = GladiatorAt(1f);

            float health = gladiator.Attributes.Health;
            // Damage dealt straight from the hero, outside high morale, loses only the hero's
            // bonus. This is Bonus(5, 0).
            gladiator.ReceiveDamageSource(5f, Hero, DamageType.Physical);
            Assert.Equal(Bonus(5f, 0f), health - gladiator.Attributes.Health, 3);

            Hero.AddModifiedState(ModifiedStateId.HighMorale);
            health = gladiator.Attributes.Health;
            gladiator.ReceiveDamageSource(5f, Hero, DamageType.Physical);
            // In high morale the same 5 damage carries 20 more percent. With a total bonus of 0
            // the gladiator loses 5 × 1.2 = 6.
            Assert.Equal(Bonus(5f, 20f), health - gladiator.Attributes.Health, 3);
        }

        [Fact]
        public void DecapitationAddsItsDamageFactorOnceToItsStrike()
        {
            LoadMatch(0, 0, campaign => Learn(campaign, AbilityPrefabs.DecapitationId));
            Creature gladiator = GladiatorAt(1.4f);
            // The health is raised to 1000 so that the strike cannot kill the gladiator before its
            // hit is recorded.
            gladiator.Attributes.Health = gladiator.Attributes.MaxHealth = 1000f;
            List<DamageSourceEventArgs> hits = Hits(gladiator);

            EngineHost.PressKeys(KeyCode.I);
            Assert.True(RunUntil(() => hits.Count == 1, 2f));
            // Exactly 25 more than the bonus: adding the factor twice would read 50.
            Assert.Equal(Hero.Attributes.TotalBonusPercentDamage + 25f, hits[0].PercentDamageModifier);
        }

        [Fact]
        public void ALearnedRollDodgeRollsTheHeroForwardUntouchable()
        {
            LoadMatch(0, 0, campaign => Learn(campaign, AbilityPrefabs.RollDodgeId));
            // The gladiator stands 2.5 in front and faces the hero, so AttackForward strikes
            // toward him.
            Creature gladiator = GladiatorAt(2.5f);
            gladiator.FaceDirection(CreatureForwardDirectionId.Left);
            float health = Hero.Attributes.Health;
            float x = Hero.Position.x;

            // Space: the hero rolls two and a half steps the way he looks, up to the gladiator in front, whose strike lands on him mid-roll and does him no harm.
            EngineHost.PressKeys(KeyCode.Space);
            RunFrames(1);
            Assert.True(Hero.IsInModifiedState(ModifiedStateId.RollDodge));
            // The strike is made after the roll has begun, so it lands while RollDodge is still
            // on.
            gladiator.AttackForward();
            Assert.True(RunUntil(() => !Hero.IsInModifiedState(ModifiedStateId.RollDodge), 1f));
            // A roll of two and a half steps, allowed 0.2 either way.
            Assert.InRange(Hero.Position.x, x + 2.3f, x + 2.7f);
            // The health must be exactly unchanged, since the roll made the hero untouchable.
            Assert.Equal(health, Hero.Attributes.Health);
        }

        [Fact]
        public void ForwardAttackRangeLooksBehindTheAttackerOnlyWhenTheCallerAllowsIt()
        {
            // A plain load with no campaign edits: no skills are needed to search for targets in
            // range.
            LoadMatch(0, 0, true);
            Creature gladiator = GladiatorAt(-1f);
            // Without the flag, a gladiator one step behind is not found. The call with true below
            // gives the same result.
            Assert.Empty(BaseScript.FindAllNonFriendsInForwardAttackRange(Hero, 1.5f, 0.3f));
            Assert.Empty(BaseScript.FindAllNonFriendsInForwardAttackRange(Hero, 1.5f, 0.3f, true));
            // Only with the flag false does the search also look behind the attacker and find the
            // gladiator.
            Assert.Equal(new[] { gladiator }, BaseScript.FindAllNonFriendsInForwardAttackRange(Hero, 1.5f, 0.3f, false));
        }
    }
}
