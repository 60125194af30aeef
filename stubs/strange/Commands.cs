/*
 * Stand-in for StrangeIoC's commands and command binder, for both signal and event triggers.
 * Binding a signal type makes it a singleton in the injection binder; dispatching it (or
 * dispatching a bound event key on the context dispatcher) creates a new instance of each bound
 * command, injects it with the dispatched values first, calls Execute and drops it unless it was
 * retained.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;

namespace strange.extensions.command.api
{
    public interface ICommand
    {
        void Execute();
        void Retain();
        void Release();
        bool retain { get; }
    }

    public interface ICommandBinding
    {
        ICommandBinding To<T>() where T : ICommand;
        ICommandBinding Once();
        ICommandBinding InSequence();
    }

    public interface ICommandBinder
    {
        ICommandBinding Bind<T>();
        ICommandBinding Bind(object key);
        void ReleaseCommand(ICommand command);
    }
}

namespace strange.extensions.command.impl
{
    using strange.extensions.command.api;

    public class Command : ICommand
    {
        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        [Inject]
        public ICommandBinder commandBinder { get; set; }

        public bool retain { get; private set; }

        public virtual void Execute()
        {
        }

        /// <summary>Keeps the command alive (and its sequence waiting) after Execute returns.</summary>
        public void Retain()
        {
            retain = true;
        }

        public void Release()
        {
            retain = false;
            if (commandBinder != null)
            {
                commandBinder.ReleaseCommand(this);
            }
        }
    }

    public class CommandBinding : ICommandBinding
    {
        internal readonly List<Type> commands = new List<Type>();
        internal Delegate hook;

        public CommandBinding(object key)
        {
            this.key = key;
        }

        public object key { get; private set; }
        public bool isOnce { get; private set; }
        public bool isSequence { get; private set; }

        public ICommandBinding To<T>() where T : ICommand
        {
            commands.Add(typeof(T));
            return this;
        }

        public ICommandBinding Once()
        {
            isOnce = true;
            return this;
        }

        public ICommandBinding InSequence()
        {
            isSequence = true;
            return this;
        }
    }

    public class CommandBinder : ICommandBinder
    {
        readonly InjectionBinder injectionBinder;
        readonly IEventDispatcher dispatcher;
        readonly Dictionary<object, CommandBinding> bindings = new Dictionary<object, CommandBinding>();
        /// <summary>Retained commands, with what to run when each is released (may be null).</summary>
        readonly Dictionary<ICommand, Action> retained = new Dictionary<ICommand, Action>();

        /// <summary>dispatcher: where bound event keys are listened for (may be null).</summary>
        public CommandBinder(InjectionBinder injectionBinder, IEventDispatcher dispatcher)
        {
            this.injectionBinder = injectionBinder;
            this.dispatcher = dispatcher;
            injectionBinder.Bind<ICommandBinder>().ToValue(this);
        }

        /// <summary>
        /// For a signal type, binds it as a singleton unless already bound and keys the binding on that instance; any other type is an event key.
        /// </summary>
        public ICommandBinding Bind<T>()
        {
            if (typeof(BaseSignal).IsAssignableFrom(typeof(T)))
            {
                if (injectionBinder.GetBinding(typeof(T), null) == null)
                {
                    injectionBinder.Bind<T>().ToSingleton();
                }
                return Bind(injectionBinder.GetInstance<T>());
            }
            return Bind(typeof(T));
        }

        /// <summary>Binding the same key again returns the same binding, so To adds commands.</summary>
        public ICommandBinding Bind(object key)
        {
            CommandBinding binding;
            if (bindings.TryGetValue(key, out binding))
            {
                return binding;
            }
            binding = new CommandBinding(key);
            bindings[key] = binding;
            BaseSignal signal = key as BaseSignal;
            if (signal != null)
            {
                Action<BaseSignal, object[]> hook = (s, args) => Trigger(binding, args, s.types);
                binding.hook = hook;
                signal.OnDispatched += hook;
            }
            else if (dispatcher != null)
            {
                Action<IEvent> hook = evt => Trigger(binding,
                    evt.data == null ? new object[] { evt } : new object[] { evt, evt.data },
                    evt.data == null ? new[] { typeof(IEvent) } : new[] { typeof(IEvent), evt.data.GetType() });
                binding.hook = hook;
                dispatcher.AddListener(key, hook);
            }
            return binding;
        }

        void Unbind(object key)
        {
            CommandBinding binding;
            if (!bindings.TryGetValue(key, out binding))
            {
                return;
            }
            bindings.Remove(key);
            if (key is BaseSignal)
            {
                ((BaseSignal)key).OnDispatched -= (Action<BaseSignal, object[]>)binding.hook;
            }
            else if (dispatcher != null)
            {
                dispatcher.RemoveListener(key, (Action<IEvent>)binding.hook);
            }
        }

        public void ReleaseCommand(ICommand command)
        {
            Action next;
            if (!retained.TryGetValue(command, out next))
            {
                return;
            }
            retained.Remove(command);
            if (next != null)
            {
                next();
            }
        }

        void Trigger(CommandBinding binding, object[] values, Type[] types)
        {
            if (binding.isOnce)
            {
                Unbind(binding.key);
            }
            if (binding.isSequence)
            {
                Run(binding.commands, 0, values, types);
                return;
            }
            foreach (Type type in binding.commands.ToArray())
            {
                Execute(type, values, types, null);
            }
        }

        void Run(List<Type> commands, int index, object[] values, Type[] types)
        {
            if (index >= commands.Count)
            {
                return;
            }
            Execute(commands[index], values, types, () => Run(commands, index + 1, values, types));
        }

        void Execute(Type type, object[] values, Type[] types, Action next)
        {
            ICommand command = (ICommand)Activator.CreateInstance(type, true);
            injectionBinder.injector.Inject(command, values, types);
            command.Execute();
            if (command.retain)
            {
                retained[command] = next;
            }
            else if (next != null)
            {
                next();
            }
        }
    }
}
