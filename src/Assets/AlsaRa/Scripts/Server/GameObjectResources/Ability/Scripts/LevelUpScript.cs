/*
 * One-shot burst that knocks down every non-friend within a square range in front of the caster
 * and stuns them after they get up. Enemies are flung along the full direction away from the
 * caster. The object destroys itself on its first Update.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class LevelUpScript : BaseScript
    {
        private UseAbilityEventData SavedAbilityArgs;
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                SavedAbilityArgs = eventArgs as UseAbilityEventData;
                var data = DataRef as LevelUpScriptData;
                // Range is used both horizontally and vertically.
                List<Creature> enemies = FindAllNonFriendsInForwardAttackRange(SavedAbilityArgs.CasterRef, data.Range, data.Range);
                if (enemies.Count > 0)
                {
                    PlayVisualEffect("DefaultShakeEffect", SavedAbilityArgs.CasterRef);
                }

                for (int i = 0; i < enemies.Count; i++)
                {
                    // Unlike the kick, the vertical component is kept, so enemies above or below
                    // fly off at an angle. No dead or fly-fall checks apply here.
                    Vector2 kickDirection = (enemies[i].Position - SavedAbilityArgs.CasterRef.Position).normalized;
                    kickDirection.Normalize();
                    enemies[i].FaceDirectionBasedOnPoint(SavedAbilityArgs.CasterRef.Position);
                    enemies[i].FlyFall(SavedAbilityArgs.CasterRef, data.TimeToStayOnGround, kickDirection, data.Speed, data.PushBackDistance, data.TimeToStunAfterGetUp[GetComponent<Ability>().Level]);
                }
                SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayKick();
            }
        }

        /// <summary>
        /// One frame suffices, since all the work happens in OnEventTriggered.
        /// </summary>
        private void Update()
        {
            Destroy(gameObject);
        }
    }

}
