/*
 * Stand-in for StrangeIoC's MVCS context and context view. A context owns an injection binder,
 * an event dispatcher, a command binder (signals and events) and a mediation binder. The first
 * context made becomes MVCSContext.firstContext, which owns the views under no context view.
 * Start runs mapBindings, registers views that arrived early, then Launch dispatches
 * ContextEvent.START on the context dispatcher.
 */
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.api
{
    public enum ContextKeys
    {
        CONTEXT_VIEW,
        CONTEXT_DISPATCHER
    }

    public enum ContextEvent
    {
        START
    }

    public interface IContext
    {
        IContext Start();
        void Launch();
        void AddView(MonoBehaviour view);
        void RemoveView(MonoBehaviour view);
        void OnRemove();
    }
}

namespace strange.extensions.context.impl
{
    public class MVCSContext : IContext
    {
        /// <summary>The first live context; set to null when its context view is destroyed.</summary>
        public static MVCSContext firstContext;

        readonly List<MonoBehaviour> pendingViews = new List<MonoBehaviour>();
        bool mapped;

        public MVCSContext(MonoBehaviour view)
        {
            contextView = view;
            if (firstContext == null || firstContext.contextView == null)
            {
                firstContext = this;
            }
            addCoreComponents();
            Start();
        }

        public MonoBehaviour contextView { get; private set; }
        public IInjectionBinder injectionBinder { get; set; }
        public ICommandBinder commandBinder { get; set; }
        public IMediationBinder mediationBinder { get; set; }
        public IEventDispatcher dispatcher { get; set; }

        /// <summary>
        /// Makes the binders and binds IInjectionBinder, ICommandBinder, IMediationBinder, the view's
        /// GameObject (CONTEXT_VIEW) and IEventDispatcher (CONTEXT_DISPATCHER).
        /// </summary>
        protected virtual void addCoreComponents()
        {
            InjectionBinder binder = new InjectionBinder();
            injectionBinder = binder;
            dispatcher = new EventDispatcher();
            commandBinder = new CommandBinder(binder, dispatcher);
            mediationBinder = new MediationBinder(binder);
            binder.Bind<GameObject>().ToValue(contextView.gameObject).ToName(ContextKeys.CONTEXT_VIEW);
            binder.Bind<IEventDispatcher>().ToValue(dispatcher).ToName(ContextKeys.CONTEXT_DISPATCHER);
        }

        public virtual IContext Start()
        {
            mapBindings();
            postBindings();
            Launch();
            return this;
        }

        protected virtual void mapBindings()
        {
        }

        /// <summary>
        /// Registers views that asked before the bindings were made, and the unregistered views
        /// under the context view whose nearest ContextView is this context's.
        /// </summary>
        protected virtual void postBindings()
        {
            mapped = true;
            foreach (MonoBehaviour view in pendingViews.ToArray())
            {
                mediationBinder.RegisterView(view);
            }
            pendingViews.Clear();
            foreach (View view in contextView.GetComponentsInChildren<View>())
            {
                ContextView owner = view.FindContextView();
                bool mine = owner == null ? firstContext == this : owner == contextView || owner.context == this;
                if (!view.registeredWithContext && mine)
                {
                    AddView(view);
                }
            }
        }

        public virtual void Launch()
        {
            dispatcher.Dispatch(ContextEvent.START);
        }

        /// <summary>Injects and mediates the view now, or after mapBindings if Start has not run.</summary>
        public virtual void AddView(MonoBehaviour view)
        {
            if (view is IView)
            {
                ((IView)view).registeredWithContext = true;
            }
            if (mapped)
            {
                mediationBinder.RegisterView(view);
            }
            else if (!pendingViews.Contains(view))
            {
                pendingViews.Add(view);
            }
        }

        public virtual void RemoveView(MonoBehaviour view)
        {
            if (view is IView)
            {
                ((IView)view).registeredWithContext = false;
            }
            pendingViews.Remove(view);
            mediationBinder.RemoveView(view);
        }

        /// <summary>Called when the context view is destroyed: forgets firstContext.</summary>
        public virtual void OnRemove()
        {
            if (firstContext == this)
            {
                firstContext = null;
            }
        }
    }

    public class ContextView : MonoBehaviour
    {
        public IContext context { get; set; }

        protected virtual void OnDestroy()
        {
            if (context != null)
            {
                context.OnRemove();
            }
        }
    }
}
