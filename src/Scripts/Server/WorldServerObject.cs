/*
 * Base for objects in the zone world: it reads their data component, maps a 2D position onto the
 * transform, and forwards each object event to the zone manager as a world event.
 */
using AlsaRa.Server.Triggers;
using UnityEngine;

namespace AlsaRa.Server
{
    public abstract class WorldServerObject : GameServerObject
    {
        public WorldObjectData DataRef => GetComponent<WorldObjectData>();

        public T MyData<T>() where T : WorldObjectData
        {
            return GetComponent<T>();
        }

        public Vector2 Position
        {
            get
            {
                return new Vector2(transform.position.x, transform.position.y);
            }

            set
            {
                // z mirrors y, so depth follows vertical position; the getter ignores z.
                transform.position = new Vector3(value.x, value.y, value.y);
            }
        }

        protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            // Events raised without a zone manager are dropped instead of throwing.
            if (ZoneManager.Instance != null)
            {
                ZoneManager.Instance.RaiseWorldEvent(this, eventId, eventArgs);
            }
        }
    }
}
