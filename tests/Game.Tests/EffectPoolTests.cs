/*
 * Checks that the effects manager keeps recycled effects apart by prefab, even when both pools
 * start with a size of zero. It also checks that a reused effect is moved to the position of the
 * call that reuses it.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EffectPoolTests : TestWorld
    {
        /// <summary>
        /// Builds an inactive effect prefab with one 4×4 texture and registers it under "Effects/"
        /// plus its name, so the engine host can find it as a resource.
        /// </summary>
        static GameObject EffectPrefab(string name)
        {
            var prefab = new GameObject(name);
            prefab.SetActive(false);
            prefab.AddComponent<VisualEffectClientObject>().Textures = new[] { new Texture2D(4, 4) };
            EngineHost.RegisterResource("Effects/" + name, prefab);
            return prefab;
        }

        [Fact]
        public void EffectMadeOnAnEmptyPoolIsRecycledIntoItsOwnPool()
        {
            var dust = EffectPrefab("DustImpact");
            var blood = EffectPrefab("BloodHit");
            var effects = new GameObject("Effects");
            // The object stays inactive while the prefabs and pool sizes are set, so both are in
            // place before the manager is first activated.
            effects.SetActive(false);
            var manager = effects.AddComponent<VisualEffectsManagement>();
            manager.EffectPrefabs = new[] { dust, blood };
            manager.MaxPoolItems = new[] { 0, 0 };
            effects.SetActive(true);

            var first = manager.PlayEffect(blood, Vector2.zero);
            manager.Recycle(first);

            // Recycling the blood effect must not feed the dust pool: a dust request gets a
            // different object, and the next blood request gets the recycled one, now at (1, 1).
            Assert.NotSame(first, manager.PlayEffect(dust, Vector2.zero));
            Assert.Same(first, manager.PlayEffect(blood, Vector2.one));
            Assert.Equal(new Vector3(1f, 1f, 1f), first.transform.position);
        }
    }
}
