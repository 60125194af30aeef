/*
 * Stand-in for StrangeIoC's event dispatcher: listeners keyed by any object (usually an enum
 * value), taking no argument or the dispatched IEvent (type, target and data).
 */
using System;
using System.Collections.Generic;

namespace strange.extensions.dispatcher.api
{
    public interface IDispatcher
    {
        void Dispatch(object eventType);
        void Dispatch(object eventType, object data);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.api
{
    using strange.extensions.dispatcher.api;

    public interface IEvent
    {
        object type { get; set; }
        IEventDispatcher target { get; set; }
        object data { get; set; }
    }

    public interface IEventDispatcher : IDispatcher
    {
        void AddListener(object evt, Action callback);
        void AddListener(object evt, Action<IEvent> callback);
        void RemoveListener(object evt, Action callback);
        void RemoveListener(object evt, Action<IEvent> callback);
        bool HasListener(object evt, Action callback);
        bool HasListener(object evt, Action<IEvent> callback);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
    using strange.extensions.dispatcher.eventdispatcher.api;

    public class TmEvent : IEvent
    {
        public TmEvent(object type, IEventDispatcher target, object data)
        {
            this.type = type;
            this.target = target;
            this.data = data;
        }

        public object type { get; set; }
        public IEventDispatcher target { get; set; }
        public object data { get; set; }
    }

    public class EventDispatcher : IEventDispatcher
    {
        readonly Dictionary<object, List<Delegate>> listeners = new Dictionary<object, List<Delegate>>();

        public void AddListener(object evt, Action callback) { Add(evt, callback); }
        public void AddListener(object evt, Action<IEvent> callback) { Add(evt, callback); }
        public void RemoveListener(object evt, Action callback) { Remove(evt, callback); }
        public void RemoveListener(object evt, Action<IEvent> callback) { Remove(evt, callback); }
        public bool HasListener(object evt, Action callback) { return Has(evt, callback); }
        public bool HasListener(object evt, Action<IEvent> callback) { return Has(evt, callback); }

        public void Dispatch(object eventType)
        {
            Dispatch(eventType, null);
        }

        /// <summary>Listeners run in the order added, on a copy of the list.</summary>
        public void Dispatch(object eventType, object data)
        {
            List<Delegate> list;
            if (!listeners.TryGetValue(eventType, out list))
            {
                return;
            }
            IEvent evt = new TmEvent(eventType, this, data);
            foreach (Delegate callback in list.ToArray())
            {
                if (callback is Action)
                {
                    ((Action)callback)();
                }
                else
                {
                    ((Action<IEvent>)callback)(evt);
                }
            }
        }

        void Add(object evt, Delegate callback)
        {
            List<Delegate> list;
            if (!listeners.TryGetValue(evt, out list))
            {
                list = new List<Delegate>();
                listeners[evt] = list;
            }
            if (!list.Contains(callback))
            {
                list.Add(callback);
            }
        }

        void Remove(object evt, Delegate callback)
        {
            List<Delegate> list;
            if (listeners.TryGetValue(evt, out list))
            {
                list.Remove(callback);
            }
        }

        bool Has(object evt, Delegate callback)
        {
            List<Delegate> list;
            return listeners.TryGetValue(evt, out list) && list.Contains(callback);
        }
    }
}
