using AlsaRa.Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SmallTypesTests : TestWorld
    {
        [Theory]
        [InlineData(InterpolationTypeId.BackEaseIn)]
        [InlineData(InterpolationTypeId.BackEaseOut)]
        [InlineData(InterpolationTypeId.ExpotentialEaseIn)]
        [InlineData(InterpolationTypeId.ExpotentialEaseOut)]
        [InlineData(InterpolationTypeId.SineEaseInOut)]
        [InlineData(InterpolationTypeId.SineEaseOut)]
        public void InterpolationStartsAtFromEndsAtToAndStaysThere(InterpolationTypeId curve)
        {
            RunFrames(3);
            float start = Time.unscaledTime;
            Time.timeScale = 0f;

            Assert.Equal(2f, Interpolations.GetValue(2f, 8f, curve, start, 1f), 2);
            RunSeconds(0.5f);
            float middle = Interpolations.GetValue(2f, 8f, curve, start, 1f);
            Assert.NotEqual(2f, middle);
            Assert.NotEqual(8f, middle);
            RunSeconds(0.6f);
            Assert.Equal(8f, Interpolations.GetValue(2f, 8f, curve, start, 1f));
            RunSeconds(3f);
            Assert.Equal(new Vector3(8f, 8f, 8f), Interpolations.GetValue(Vector3.one * 2f, Vector3.one * 8f, curve, start, 1f));
        }

        [Fact]
        public void PseudoRandomRollsTrueOncePerWindowAndNeverWithAnEmptyWindow()
        {
            var roller = new PseudoRandom();
            roller.Seed(4, 4);
            for (int window = 0; window < 5; window++)
            {
                int hits = 0;
                for (int i = 0; i < 4; i++)
                {
                    if (roller.Roll())
                        hits++;
                }
                Assert.Equal(1, hits);
            }

            roller.Seed(2, 5);
            int total = 0;
            for (int i = 0; i < 1000; i++)
            {
                if (roller.Roll())
                    total++;
            }
            Assert.InRange(total, 1000 / 5, 1000 / 2 + 1);

            var never = new PseudoRandom();
            never.Seed(0, 0);
            for (int i = 0; i < 10; i++)
                Assert.False(never.Roll());
        }

        [Fact]
        public void FactionsAreEnemiesOnlyWhenPairedAndNeverWithThemselves()
        {
            var romans = ScriptableObject.CreateInstance<FactionData>();
            var greeks = ScriptableObject.CreateInstance<FactionData>();
            var animals = ScriptableObject.CreateInstance<FactionData>();
            var relations = new FactionRelationshipData();
            relations.Enemies.Add(new FactionRelationshipData.EnemyPairData { FactionA = romans, FactionB = greeks });

            Assert.True(relations.AreEnemies(greeks, romans));
            Assert.False(relations.AreFriends(romans, greeks));
            Assert.True(relations.AreFriends(romans, animals));
            Assert.False(relations.AreEnemies(romans, romans));
            Assert.True(relations.AreFriends(greeks, greeks));
        }
    }
}
