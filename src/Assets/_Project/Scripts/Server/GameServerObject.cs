/*
 * Base for server-side scene objects, giving each one its own event bus. Listeners register per
 * event id with SubscribeEvent. RaiseEvent first lets the subclass react through OnEventTriggered,
 * then calls each matching listener with the object as sender. Start announces creation with three
 * events, and the private Update forwards to OnTick, where subclasses hook the frame loop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AlsaRa.Server
{
    public abstract class GameServerObject : MonoBehaviour, IClientServerUniqueId
    {
        /// <summary>
        /// Duplicates are allowed; a callback subscribed twice for the same id is called twice per
        /// raise.
        /// </summary>
        private List<EventListenerData> EventListeners = new List<EventListenerData>();
        public ClientServerUniqueId Identifier { get; set; }
        public class EventListenerData
        {
            public GameServerObjectEventId EventId;
            public OnEvenTriggeredDelegate Callback;
        }
        protected virtual void Awake()
        {
            
        }
        /// <summary>
        /// Order is fixed: Created, then OnObjectCreated, then OnStart, all with null args.
        /// </summary>
        protected virtual void Start()
        {
            RaiseEvent(GameServerObjectEventId.Created, null);
            RaiseEvent(GameServerObjectEventId.OnObjectCreated, null);
            RaiseEvent(GameServerObjectEventId.OnStart, null);
        }
        void Update()
        {
            OnTick();
        }
        protected virtual void OnTick()
        {

        }
        public virtual void Destroy()
        {
            
        }

        public void SubscribeEvent(GameServerObjectEventId eventId, OnEvenTriggeredDelegate callback)
        {
            EventListeners.Add(new EventListenerData { EventId = eventId, Callback = callback });
        }
        /// <summary>
        /// Removes only the first matching entry. Its Callback is nulled first, so a dispatch
        /// already iterating a snapshot that holds this entry skips it.
        /// </summary>
        public void UnsubscribeEvent(GameServerObjectEventId eventId, OnEvenTriggeredDelegate callback)
        {
            for (int i = 0; i < EventListeners.Count; i++)
            {
                if (EventListeners[i].EventId == eventId && EventListeners[i].Callback == callback)
                {
                    EventListeners[i].Callback = null;
                    EventListeners.RemoveAt(i);
                    return;
                }
            }
        }
        /// <summary>
        /// Listeners run from a snapshot array, so callbacks may subscribe or unsubscribe during
        /// dispatch. A listener added during a raise is first called on the next raise.
        /// </summary>
        public void RaiseEvent(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs = null)
        {
            OnEventTriggered(eventId, eventArgs);
            EventListenerData[] listeners = EventListeners.ToArray();
            for (int i = 0; i < listeners.Length; i++)
            {
                if (listeners[i].EventId == eventId && listeners[i].Callback != null)
                {
                    listeners[i].Callback(this, eventArgs);
                }
            }
        }
        protected virtual void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            
        }
    }
}
