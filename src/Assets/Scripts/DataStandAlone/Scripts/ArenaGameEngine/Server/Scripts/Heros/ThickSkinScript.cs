/*
 * Keeps a timed hook on the caster's before-receive-damage event. On ability use, Activate sets
 * the timer from the level's time length and subscribes the handler. Update counts real seconds
 * down, and at zero Deactivate unsubscribes the handler and destroys this object.
 */
using System;
using UnityEngine;


namespace AlsaRa.Server.Scripts
{
    public class ThickSkinScript : BaseScript
    {
        private float Timer;
        private Creature CreatureRef;
        private UseAbilityEventData SavedAbilityArgs;

        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                SavedAbilityArgs = eventArgs as UseAbilityEventData;
                ThickSkinScriptData TData = (ThickSkinScriptData)DataRef;
                // The caster is stored before Activate so Update can pass it to Deactivate later.
                CreatureRef = SavedAbilityArgs.CasterRef;
                Activate(SavedAbilityArgs.CasterRef);

            }
        }

        void Update()
        {
            
            Timer -= UnityEngine.Time.deltaTime;
           
            if (Timer <= 0)
            {
                // Deactivate removes the hook and destroys this object, which ends the countdown.
                Deactivate(CreatureRef);
                
            }

        }

        protected override void Activate(Creature creatureRef)
        {
            base.Activate(creatureRef);
            ThickSkinScriptData TData = (ThickSkinScriptData)DataRef;
            // TimeLength is indexed by the ability level and counts real seconds, since Update
            // subtracts plain deltaTime.
            Timer = TData.TimeLength[SavedAbilityArgs.AbilityRef.Level];
            SavedAbilityArgs.CasterRef.SubscribeEvent(GameServerObjectEventId.OnBeforeReceiveDamageSource, OnBeforeReceiveDamageSource);
        }

        protected override void Deactivate(Creature creatureRef)
        {
            base.Deactivate(creatureRef);
            ThickSkinScriptData TData = (ThickSkinScriptData)DataRef;
            SavedAbilityArgs.CasterRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforeReceiveDamageSource, OnBeforeReceiveDamageSource);
            UnityEngine.Object.Destroy(gameObject);
        }

        private void OnBeforeReceiveDamageSource(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            
        }

        
    }
}
