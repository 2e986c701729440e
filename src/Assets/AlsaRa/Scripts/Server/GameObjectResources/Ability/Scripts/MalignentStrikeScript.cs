/*
 * Declares an ability script whose event handler ignores every event.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class MalignentStrikeScript : BaseScript
    {
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
        }
    }
}
