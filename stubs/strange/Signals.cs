/*
 * Stand-in for StrangeIoC signals: typed multicast events with zero to two arguments. Game code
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

        protected BaseSignal(params Type[] types)
        {
            this.types = types;
        }

        /// <summary>The declared argument types, in order.</summary>
        public Type[] types { get; private set; }

        /// <summary>Raised after the listeners with the signal and the dispatched arguments.</summary>
        public event Action<BaseSignal, object[]> OnDispatched;

        protected void Add(Delegate listener)
        {
            if (!listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        /// <summary>Works on a copy, so listeners may add listeners while called.</summary>
        protected void Invoke(object[] args, Action<Delegate> call)
        {
            foreach (Delegate listener in listeners.ToArray())
            {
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
        public void AddListener(Action listener) { Add(listener); }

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

        public void AddListener(Action<T> listener) { Add(listener); }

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

        public void Dispatch(T a, U b)
        {
            Invoke(new object[] { a, b }, d => ((Action<T, U>)d)(a, b));
        }
    }
}
