// Stand-in for StrangeIoC's context (strange.extensions.context.*): ContextView, Context and
// MVCSContext, which wires the binders, calls mapBindings and dispatches ContextEvent.START.
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.impl;
using strange.extensions.mediation.impl;

namespace strange.extensions.context.api
{
	public enum ContextEvent
	{
		START,
	}

	public enum ContextKeys
	{
		/// The context view's GameObject (or the ContextView component, by property type).
		CONTEXT_VIEW,
		/// The context-wide event dispatcher, the one bound commands listen on.
		CONTEXT_DISPATCHER,
	}

	public interface IContext
	{
		IContext Start();
		void AddView(object view);
		void RemoveView(object view);
	}
}

namespace strange.extensions.context.impl
{
	/// The scene root a context is attached to; views register with the nearest one above them.
	public class ContextView : MonoBehaviour
	{
		public IContext context;
	}

	public class Context : IContext
	{
		/// The context views fall back to when none is found above them.
		public static IContext firstContext;

		public object contextView { get; set; }

		private bool _started;

		public Context(object view)
		{
			contextView = view;
			Context first = firstContext as Context;
			Object firstView = first != null ? first.contextView as Object : null;
			if (firstContext == null || firstView == null)
				firstContext = this;
			Start();
		}

		/// Builds the bindings and launches; a second call does nothing.
		public virtual IContext Start()
		{
			if (_started)
				return this;
			_started = true;
			instantiateCore();
			mapBindings();
			Launch();
			return this;
		}

		public virtual void Launch() {}
		protected virtual void instantiateCore() {}
		protected virtual void mapBindings() {}
		public virtual void AddView(object view) {}
		public virtual void RemoveView(object view) {}
	}

	public class MVCSContext : Context
	{
		protected CommandBinder commandBinder;
		protected InjectionBinder injectionBinder;
		protected MediationBinder mediationBinder;

		/// The context-wide dispatcher (CONTEXT_DISPATCHER); bound commands run on its events.
		public IEventDispatcher dispatcher { get { return _dispatcher; } }

		private EventDispatcher _dispatcher;

		/// Starts at once: core bindings, mapBindings(), then ContextEvent.START on the context
		/// dispatcher (so START's commands run inside this constructor).
		public MVCSContext(MonoBehaviour view) : base(view) {}

		protected override void instantiateCore()
		{
			MonoBehaviour view = (MonoBehaviour)contextView;
			injectionBinder = new InjectionBinder();
			_dispatcher = new EventDispatcher();
			injectionBinder.BindNamed(ContextKeys.CONTEXT_DISPATCHER, _dispatcher);
			injectionBinder.BindNamed(ContextKeys.CONTEXT_VIEW, view.gameObject);
			injectionBinder.BindNamed(ContextKeys.CONTEXT_VIEW, view);
			commandBinder = new CommandBinder(injectionBinder);
			_dispatcher.AddTriggerable(commandBinder);
			mediationBinder = new MediationBinder(injectionBinder);
		}

		public override void Launch()
		{
			dispatcher.Dispatch(ContextEvent.START);
		}

		public override void AddView(object view)
		{
			mediationBinder.Register((View)view);
		}

		public override void RemoveView(object view)
		{
			mediationBinder.Unregister((View)view);
		}
	}
}
