/*
 * While active, every basic attack aimed at the caster is marked as a complete miss. Using the
 * ability subscribes that handler on the caster and starts a countdown from the data's
 * milliseconds. When Update brings the countdown to zero, the handler is removed and the script's
 * GameObject is destroyed.
 */
namespace AlsaRa.Server.Scripts
{
    public class BlindingRayScript : BaseScript
    {
        private Creature CreatureRef;
        private float Timer;
        
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            switch (eventId)
            {
                case GameServerObjectEventId.OnUseAbility:
                {
                    var data = DataRef as BlindingRayScriptData;
                    var args = eventArgs as UseAbilityEventData;
                    this.PlayUseAbilityEffect(args.CasterRef);
                    args.CasterRef.SubscribeEvent(GameServerObjectEventId.OnBeforeReceiveBasicAttackFromEnemy, OnBeforeReceiveBasicAttackFromEnemy);
                    this.CreatureRef = args.CasterRef;
                    Timer = data.Milliseconds / 1000f;
                    break;
                }
            }
        }
        
        void OnBeforeReceiveBasicAttackFromEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = DataRef as BlindingRayScriptData;
            var args = eventArgs as PerformBasicAttackEventData;
            // Set for every incoming basic attack, so attacks from any side and from any attacker
            // miss for the whole duration.
            args.AttackerMissedCompletely = true;
        }
        
        private void Update()
        {
            Timer -= UnityEngine.Time.deltaTime;
            if (Timer <= 0)
            {
                this.CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforeReceiveBasicAttackFromEnemy, OnBeforeReceiveBasicAttackFromEnemy);
                Destroy(this.gameObject);
            }
        }
    }
}
