/*
 * Passive that cancels the owner's death a limited number of times. Activate subscribes to the
 * before-death event, and each lethal event under the limit clears IsDead and shows floating text.
 */
namespace AlsaRa.Server.Scripts
{
    public class CheatDeathScript : BaseScript
    {
        private Creature CreatureRef;
        private int TimesTriggered;
        
        protected override void Activate(Creature creatureRef)
        {
            this.CreatureRef = creatureRef;
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeDeath, OnBeforeDeath);
        }

        void OnBeforeDeath(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            CheatDeathScriptData data = this.DataRef as CheatDeathScriptData;
            var args = eventArgs as DeathEventData;
            if (args.IsDead)
            {
                // With TimesToCheat 2, the first two lethal events are cancelled and Deactivate is
                // called on the second one. Later lethal events keep IsDead set.
                if (TimesTriggered < data.TimesToCheat)
                {
                    TimesTriggered++;
                    args.IsDead = false;
                    PlayTextInfoEvent(args.DeadUnit, "CHEAT DEATH!");

                    if (TimesTriggered >= data.TimesToCheat)
                    {
                        this.Deactivate(args.DeadUnit);
                    }
                }
            }
        }
    }
}
