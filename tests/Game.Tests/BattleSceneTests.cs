/*
 * Checks battle-scene effects in Greek matches: the portrait health bar after a hit on the hero,
 * and the fourth match's spike pole and burning ground. Each test loads with LoadMatch, moves a
 * creature by keys or Move, and runs frames until the effect shows.
 */
using AlsaRa.Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BattleSceneTests : ArenaWorld
    {
        [Fact]
        public void TheHealthBarFollowsAHitOnTheHero()
        {
            LoadMatch(0, 0, true);
            var portrait = SingletonMonoBehaviour<UIPortait>.Instance;
            RectTransform inner = portrait.InnerBar.GetComponent<RectTransform>();
            // Outer width is HealthBaseForBar plus max health (base plus 200 here), and a full
            // inner bar matches it.
            float full = portrait.OutBar.GetComponent<RectTransform>().rect.width;
            Assert.Equal(portrait.HealthBaseForBar + Hero.Attributes.MaxHealth, full);
            Assert.Equal(full, inner.sizeDelta.x);
            Assert.Equal("200 / 200", portrait.HealthInText.GetComponent<Text>().text);

            // A gladiator's hit shortens the bar to the health left, and the part lost shows as the last hit.
            Assert.True(RunUntil(() => AI.AliveGladiators.Count > 0, 10f));
            Hero.ReceiveDamageSource(50f, AI.AliveGladiators[0], DamageType.Physical, true);
            RunFrames(1);
            // The inner bar scales by health over max: if all 50 land, 150 of 200 gives three
            // quarters of the width. The text truncates health to int, and the last-hit bar starts
            // where the inner bar ends.
            Assert.Equal(full * Hero.Attributes.Health / Hero.Attributes.MaxHealth, inner.sizeDelta.x, 3);
            Assert.Equal((int)Hero.Attributes.Health + " / 200", portrait.HealthInText.GetComponent<Text>().text);
            Assert.True(portrait.LastHitDamageBar.activeSelf);
            Assert.Equal(inner.sizeDelta.x, portrait.LastHitDamageBar.GetComponent<RectTransform>().anchoredPosition.x, 3);
        }

        [Fact]
        public void TheSpikePoleOfTheFourthMatchHurtsAndPushesBackTheHeroWhoWalksIntoIt()
        {
            LoadMatch(0, 3, true);
            // Walking right, the hero loses exactly DamagePerImpact, and a second later stands
            // over a unit left of the pole.
            var pole = Object.FindObjectOfType<TrapSpikePole>();
            float health = Hero.Attributes.Health;
            Assert.True(RunUntil(() =>
            {
                EngineHost.PressKeys(KeyCode.D);
                return Hero.Attributes.Health < health;
            }, 5f));
            Assert.Equal(health - pole.DamagePerImpact, Hero.Attributes.Health);
            RunSeconds(1f);
            Assert.True(Hero.Position.x < pole.transform.position.x - 1f);
        }

        [Fact]
        public void TheBurningGroundOfTheFourthMatchBurnsAGladiatorWhoWalksOntoIt()
        {
            LoadMatch(0, 3, true);
            Assert.True(RunUntil(() => AI.AliveGladiators.Count > 0, 10f));
            // With AI coroutines stopped and the gladiator halted, Move sends him straight onto
            // the fire.
            AI.StopAllCoroutines();
            var gladiator = AI.AliveGladiators[0];
            var fire = Object.FindObjectOfType<TrapBurningGround>();
            float health = gladiator.Attributes.Health;
            gladiator.Stop();
            gladiator.Move(fire.transform.position);
            Assert.True(RunUntil(() => gladiator.Attributes.Health < health, 5f));
        }
    }
}
