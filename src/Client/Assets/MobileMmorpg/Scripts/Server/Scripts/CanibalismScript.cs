/*
 * Passive that, when activated, first runs the base hook and then subscribes a damage-dealt
 * handler on the creature. The handler only casts DataRef to its data type.
 */
namespace AlsaRa.Server.Scripts
{
    public class CanibalismScript : BaseScript
    {
        protected override void Activate(Creature creatureRef)
        {
            base.Activate(creatureRef);
            creatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterIApplyDamageSourceToEnemy, OnAfterIApplyDamageSourceToEnemy);
        }

        protected void OnAfterIApplyDamageSourceToEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = DataRef as CanibalismScriptData;
        }

        protected override void Deactivate(Creature creatureRef)
        {
            base.Deactivate(creatureRef);
        }
    }
}
