/*
 * Stand-in for StrangeIoC's event dispatcher: listeners keyed by any object (usually an enum
 * value), taking the dispatched IEvent and its data.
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
        /// <summary>
        /// Events here carry only data; the IEvent of StrangeIoC also has type and target.
        /// </summary>
        object data { get; set; }
    }

    public interface IEventDispatcher : IDispatcher
    {
        /// <summary>
        /// Only callbacks taking an IEvent can be added; StrangeIoC also accepts parameterless
        /// callbacks.
        /// </summary>
        void AddListener(object evt, Action<IEvent> callback);
        void RemoveListener(object evt, Action<IEvent> callback);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
    using strange.extensions.dispatcher.eventdispatcher.api;

    public class TmEvent : IEvent
    {
        public TmEvent(object data)
        {
            this.data = data;
        }

        public object data { get; set; }
    }

    public class EventDispatcher : IEventDispatcher
    {
        readonly Dictionary<object, List<Action<IEvent>>> listeners = new Dictionary<object, List<Action<IEvent>>>();

        public void Dispatch(object eventType)
        {
            Dispatch(eventType, null);
        }

        /// <summary>Listeners run in the order added, on a copy of the list.</summary>
        public void Dispatch(object eventType, object data)
        {
            List<Action<IEvent>> list;
            if (!listeners.TryGetValue(eventType, out list))
            {
                return;
            }
            IEvent evt = new TmEvent(data);
            foreach (Action<IEvent> callback in list.ToArray())
            {
                callback(evt);
            }
        }

        public void AddListener(object evt, Action<IEvent> callback)
        {
            List<Action<IEvent>> list;
            if (!listeners.TryGetValue(evt, out list))
            {
                list = new List<Action<IEvent>>();
                listeners[evt] = list;
            }
            if (!list.Contains(callback))
            {
                list.Add(callback);
            }
        }

        public void RemoveListener(object evt, Action<IEvent> callback)
        {
            List<Action<IEvent>> list;
            if (listeners.TryGetValue(evt, out list))
            {
                list.Remove(callback);
            }
        }
    }
}
