/*
 * Stand-in for StrangeIoC signals: typed multicast events with zero to four arguments. Game code
 * subclasses them (class ChangeGasSignal : Signal<BigDouble, bool> {}). Listeners run in the order
 * added, then OnDispatched hands the arguments on, which is how the command binder runs commands.
 */
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
    public abstract class BaseSignal
    {
        readonly List<Delegate> listeners = new List<Delegate>();
        readonly List<Delegate> onceListeners = new List<Delegate>();

        protected BaseSignal(params Type[] types)
        {
            this.types = types;
        }

        /// <summary>The declared argument types, in order.</summary>
        public Type[] types { get; private set; }

        /// <summary>Raised after the listeners with the signal and the dispatched arguments.</summary>
        public event Action<BaseSignal, object[]> OnDispatched;

        public void RemoveAllListeners()
        {
            listeners.Clear();
            onceListeners.Clear();
        }

        protected void Add(Delegate listener, bool once)
        {
            if (!listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
            if (once)
            {
                onceListeners.Add(listener);
            }
        }

        protected void Remove(Delegate listener)
        {
            listeners.Remove(listener);
            onceListeners.Remove(listener);
        }

        /// <summary>Works on a copy, so listeners may add or remove listeners while called.</summary>
        protected void Invoke(object[] args, Action<Delegate> call)
        {
            foreach (Delegate listener in listeners.ToArray())
            {
                if (onceListeners.Remove(listener))
                {
                    listeners.Remove(listener);
                }
                call(listener);
            }
            if (OnDispatched != null)
            {
                OnDispatched(this, args);
            }
        }
    }

    public class Signal : BaseSignal
    {
        public void AddListener(Action listener) { Add(listener, false); }
        public void AddOnce(Action listener) { Add(listener, true); }
        public void RemoveListener(Action listener) { Remove(listener); }

        public void Dispatch()
        {
            Invoke(new object[0], d => ((Action)d)());
        }
    }

    public class Signal<T> : BaseSignal
    {
        public Signal() : base(typeof(T))
        {
        }

        public void AddListener(Action<T> listener) { Add(listener, false); }
        public void AddOnce(Action<T> listener) { Add(listener, true); }
        public void RemoveListener(Action<T> listener) { Remove(listener); }

        public void Dispatch(T a)
        {
            Invoke(new object[] { a }, d => ((Action<T>)d)(a));
        }
    }

    public class Signal<T, U> : BaseSignal
    {
        public Signal() : base(typeof(T), typeof(U))
        {
        }

        public void AddListener(Action<T, U> listener) { Add(listener, false); }
        public void AddOnce(Action<T, U> listener) { Add(listener, true); }
        public void RemoveListener(Action<T, U> listener) { Remove(listener); }

        public void Dispatch(T a, U b)
        {
            Invoke(new object[] { a, b }, d => ((Action<T, U>)d)(a, b));
        }
    }

    public class Signal<T, U, V> : BaseSignal
    {
        public Signal() : base(typeof(T), typeof(U), typeof(V))
        {
        }

        public void AddListener(Action<T, U, V> listener) { Add(listener, false); }
        public void AddOnce(Action<T, U, V> listener) { Add(listener, true); }
        public void RemoveListener(Action<T, U, V> listener) { Remove(listener); }

        public void Dispatch(T a, U b, V c)
        {
            Invoke(new object[] { a, b, c }, d => ((Action<T, U, V>)d)(a, b, c));
        }
    }

    public class Signal<T, U, V, W> : BaseSignal
    {
        public Signal() : base(typeof(T), typeof(U), typeof(V), typeof(W))
        {
        }

        public void AddListener(Action<T, U, V, W> listener) { Add(listener, false); }
        public void AddOnce(Action<T, U, V, W> listener) { Add(listener, true); }
        public void RemoveListener(Action<T, U, V, W> listener) { Remove(listener); }

        public void Dispatch(T a, U b, V c, W e)
        {
            Invoke(new object[] { a, b, c, e }, d => ((Action<T, U, V, W>)d)(a, b, c, e));
        }
    }
}
