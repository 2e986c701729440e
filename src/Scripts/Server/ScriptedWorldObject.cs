/*
 * Attaches every script component found on the same object at Awake, then passes each lifecycle or
 * world event to them in component order, after the base handling has already raised it as a world
 * event.
 */
using System.Collections.Generic;
using AlsaRa.Server.Scripts;
using UnityEngine;

namespace AlsaRa.Server
{
    [System.Serializable]
    public class ScriptedWorldObject : WorldServerObject
    {
        protected List<BaseScript> Scripts = new List<BaseScript>();

        protected override void Awake()
        {
            base.Awake();
            BaseScript[] scripts = GetComponents<BaseScript>();
            if (scripts.Length > 0)
            {
                this.Scripts.AddRange(scripts);
            }
        }

        protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            base.OnEventTriggered(eventId, eventArgs);

            for (int i = 0; i < this.Scripts.Count; i++)
            {
                this.Scripts[i].OnEventTriggered(eventId, eventArgs);
            }
        }
    }
}
