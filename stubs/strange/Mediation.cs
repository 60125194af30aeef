/*
 * Stand-in for StrangeIoC's mediation: views (MonoBehaviours) bound to mediator types. When a
 * view registers with its context, the view is injected, each bound mediator is added as a
 * component on the view's GameObject, injected (the view itself fills the mediator's first
 * unnamed [Inject] member whose type accepts the view) and gets OnRegister. Removing the view
 * destroys the mediators.
 */
using System;
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.mediation.api
{
    public interface IView
    {
        bool registeredWithContext { get; set; }
    }

    public interface IMediator
    {
        void OnRegister();
    }

    public interface IMediationBinding
    {
        IMediationBinding To<T>() where T : IMediator;
    }

    public interface IMediationBinder
    {
        IMediationBinding Bind<T>();
        IMediationBinding Bind(Type viewType);
        void RegisterView(MonoBehaviour view);
        void RemoveView(MonoBehaviour view);
    }
}

namespace strange.extensions.mediation.impl
{
    public class MediationBinding : IMediationBinding
    {
        internal readonly List<Type> mediators = new List<Type>();

        public IMediationBinding To<T>() where T : IMediator
        {
            mediators.Add(typeof(T));
            return this;
        }
    }

    public class MediationBinder : IMediationBinder
    {
        readonly InjectionBinder injectionBinder;
        readonly Dictionary<Type, MediationBinding> bindings = new Dictionary<Type, MediationBinding>();
        readonly Dictionary<MonoBehaviour, List<IMediator>> live = new Dictionary<MonoBehaviour, List<IMediator>>();

        public MediationBinder(InjectionBinder injectionBinder)
        {
            this.injectionBinder = injectionBinder;
            injectionBinder.Bind<IMediationBinder>().ToValue(this);
        }

        public IMediationBinding Bind<T>()
        {
            return Bind(typeof(T));
        }

        /// <summary>The view's exact type is the key; binding it again adds mediators.</summary>
        public IMediationBinding Bind(Type viewType)
        {
            MediationBinding binding;
            if (!bindings.TryGetValue(viewType, out binding))
            {
                binding = new MediationBinding();
                bindings[viewType] = binding;
            }
            return binding;
        }

        public void RegisterView(MonoBehaviour view)
        {
            if (live.ContainsKey(view))
            {
                return;
            }
            injectionBinder.Inject(view);
            List<IMediator> mediators = new List<IMediator>();
            live[view] = mediators;
            MediationBinding binding;
            if (!bindings.TryGetValue(view.GetType(), out binding))
            {
                return;
            }
            foreach (Type type in binding.mediators)
            {
                IMediator mediator = (IMediator)view.gameObject.AddComponent(type);
                injectionBinder.injector.Inject(mediator, new object[] { view }, new[] { view.GetType() });
                mediators.Add(mediator);
                mediator.OnRegister();
            }
        }

        public void RemoveView(MonoBehaviour view)
        {
            List<IMediator> mediators;
            if (!live.TryGetValue(view, out mediators))
            {
                return;
            }
            live.Remove(view);
            foreach (IMediator mediator in mediators)
            {
                UnityEngine.Object.Destroy((MonoBehaviour)mediator);
            }
        }
    }

    public class Mediator : MonoBehaviour, IMediator
    {
        /// <summary>Called once the mediator and its view are injected.</summary>
        public virtual void OnRegister()
        {
        }
    }

    /// <summary>
    /// Registers itself with its context on Awake (again on Start if that failed) and is removed
    /// on OnDestroy. The context is the one on the nearest ContextView up the transform parents
    /// when it has one, else MVCSContext.firstContext.
    /// </summary>
    public class View : MonoBehaviour, IView
    {
        public bool registeredWithContext { get; set; }

        protected virtual void Awake()
        {
            if (!registeredWithContext)
            {
                Register();
            }
        }

        protected virtual void Start()
        {
            if (!registeredWithContext)
            {
                Register();
            }
        }

        protected virtual void OnDestroy()
        {
            IContext context = FindContext();
            if (registeredWithContext && context != null)
            {
                context.RemoveView(this);
            }
        }

        void Register()
        {
            IContext context = FindContext();
            if (context != null)
            {
                context.AddView(this);
            }
        }

        public IContext FindContext()
        {
            ContextView contextView = FindContextView();
            if (contextView != null && contextView.context != null)
            {
                return contextView.context;
            }
            return MVCSContext.firstContext;
        }

        /// <summary>The nearest ContextView on this GameObject or up its parents, or null.</summary>
        public ContextView FindContextView()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                ContextView contextView = t.GetComponent<ContextView>();
                if (contextView != null)
                {
                    return contextView;
                }
            }
            return null;
        }
    }
}
