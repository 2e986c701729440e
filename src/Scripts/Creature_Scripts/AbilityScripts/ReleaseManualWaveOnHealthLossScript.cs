/*
 * Ties a creature's health and death to the gladiator wave trigger. After each damage source it
 * checks the next threshold in HealthPercentToTrigger; once health falls below it, the wave with
 * that index is released and Counter moves on. Before the creature dies, every other active,
 * living creature of the same faction surrenders, and then the battle is ended manually.
 */
using AlsaRa.Server.Triggers;
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class ReleaseManualWaveOnHealthLossScript : BaseScript
    {
        private Creature CreatureRef = null;
        /// <summary>
        /// Index of the next threshold to check; it advances by one per qualifying hit, so at most
        /// one wave is released per damage event.
        /// </summary>
        private int Counter = 0;

        private void Update()
        {
        }

        protected override void Activate(Creature creatureRef)
        {
            base.Activate(creatureRef);
            this.CreatureRef = creatureRef;
            var data = this.DataRef as ReleaseManualWaveOnHealthLossScriptData;
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterReceiveDamageSource, this.OnAfterReceiveDamageSource);
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeDeath, this.OnBeforeDeath);
        }

        protected override void Deactivate(Creature creatureRef)
        {
            base.Deactivate(creatureRef);
            this.CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnAfterReceiveDamageSource, this.OnAfterReceiveDamageSource);
            this.CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforeDeath, this.OnBeforeDeath);
        }


        private void OnBeforeDeath(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            // Scans every child of CreaturesRoot; children without a Creature component are
            // skipped.
            for (int i = 0; i < SingletonMonoBehaviour<ZoneManager>.Instance.CreaturesRoot.transform.childCount; i++)
            {
                Creature c = SingletonMonoBehaviour<ZoneManager>.Instance.CreaturesRoot.transform.GetChild(i).GetComponent<Creature>();
                if (c != null)
                {
                    if (c.gameObject.activeInHierarchy && c != this.CreatureRef
                        && c.CreatureDataRef.FactionReference == this.CreatureRef.CreatureDataRef.FactionReference
                        && c.State != StateId.Dead)
                    {
                        c.Die(null, DeathType.Surrender, null);
                    }
                }
            }
            var trigger = SingletonMonoBehaviour<ZoneManager>.Instance.GetTrigger<GladiatorWaveManagerTrigger>();
            trigger.ManuallyEndBattle();
          
        }

        private void OnAfterReceiveDamageSource(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = this.DataRef as ReleaseManualWaveOnHealthLossScriptData;
            // Compares Health / MaxHealth * 100 with the current threshold; thresholds are checked
            // in array order, and each needs its own damage event, so one large hit passes only
            // one.
            if (this.CreatureRef.State != StateId.Dead && this.Counter < data.HealthPercentToTrigger.Length && this.CreatureRef.Attributes.Health / this.CreatureRef.Attributes.MaxHealth * 100 < data.HealthPercentToTrigger[Counter])
            {
                var trigger = SingletonMonoBehaviour<ZoneManager>.Instance.GetTrigger<GladiatorWaveManagerTrigger>();
                // An inactive trigger releases nothing, but Counter still advances, so that
                // threshold is spent.
                if (trigger.gameObject.activeInHierarchy)
                {
                    trigger.ReleaseManualWave(Counter);
                }
                Counter++;
            }
        }

    }
}
