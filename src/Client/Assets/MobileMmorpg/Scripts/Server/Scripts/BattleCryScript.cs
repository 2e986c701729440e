/*
 * When the ability is used, the script records the caster, plays the use effect and subscribes a
 * handler to the caster's incoming damage sources for a time taken from the data. Update counts
 * that time down and, at zero, unsubscribes and destroys the script's own GameObject.
 */
namespace AlsaRa.Server.Scripts
{
    public class BattleCryScript : BaseScript
    {
        private Creature CreatureRef;
        private float Timer;

        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            switch (eventId)
            {
                case GameServerObjectEventId.OnUseAbility:
                {
                    var data = DataRef as BattleCryScriptData;
                    var args = eventArgs as UseAbilityEventData;
                    this.CreatureRef = args.CasterRef;
                    this.PlayUseAbilityEffect(args.CasterRef);
                    args.CasterRef.SubscribeEvent(GameServerObjectEventId.OnBeforeReceiveDamageSource, OnBeforeReceiveDamageSource);
                    // Milliseconds are converted to seconds to match Time.deltaTime; 1500 becomes
                    // 1.5.
                    Timer = data.Milliseconds / 1000f;

                    break;
                }
            }
        }

        void OnBeforeReceiveDamageSource(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = DataRef as BattleCryScriptData;
            var args = eventArgs as DamageSourceEventArgs;

            if (!args.IsBasicAttack)
            {
                return;
            }
        }

        /// <summary>
        /// Runs every frame. The handler is unsubscribed before Destroy, so the caster keeps no
        /// handler belonging to a destroyed script.
        /// </summary>
        private void Update()
        {
            this.Timer -= UnityEngine.Time.deltaTime;
            if (this.Timer <= 0)
            {
                CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforeReceiveDamageSource, OnBeforeReceiveDamageSource);
                Destroy(this.gameObject);
            }
        }
    }
}
