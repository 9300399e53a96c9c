// Stand-in for StrangeIoC's mediation (strange.extensions.mediation.*): views that register with
// the ContextView above them when they start, and the mediators made for them.
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;

namespace strange.extensions.mediation.api
{
	public interface IView
	{
	}

	public interface IMediator
	{
		void PreRegister();
		void OnRegister();
		void OnRemove();
	}
}

namespace strange.extensions.mediation.impl
{
	public class View : MonoBehaviour, IView
	{
		private IContext _context;
		// Set at registration (never shared with a template this view was cloned from).
		internal List<IMediator> mediators;

		/// Registers with the context of the nearest ContextView up the transform parents (or the
		/// first context when there is none): view injected, mediator made, injected, OnRegister.
		protected virtual void Start()
		{
			if (_context != null)
				return;
			IContext context = null;
			for (Transform t = transform.parent; t != null && context == null; t = t.parent)
			{
				ContextView contextView = t.GetComponent<ContextView>();
				if (contextView != null)
					context = contextView.context;
			}
			if (context == null)
				context = Context.firstContext;
			if (context == null)
				return;
			_context = context;
			context.AddView(this);
		}

		/// The mediators' OnRemove.
		protected virtual void OnDestroy()
		{
			if (_context == null)
				return;
			IContext context = _context;
			_context = null;
			context.RemoveView(this);
		}

		internal virtual void PrepareRegister()
		{
			mediators = new List<IMediator>();
		}
	}

	public class EventView : View
	{
		private IEventDispatcher _dispatcher;

		/// The view's own dispatcher, which its mediator listens to.
		public IEventDispatcher dispatcher
		{
			get
			{
				if (_dispatcher == null)
					_dispatcher = new EventDispatcher();
				return _dispatcher;
			}
			set { _dispatcher = value; }
		}

		internal override void PrepareRegister()
		{
			base.PrepareRegister();
			// A fresh dispatcher at registration, so a clone never shares its template's one.
			_dispatcher = new EventDispatcher();
		}
	}

	public class Mediator : MonoBehaviour, IMediator
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		public virtual void PreRegister() {}
		public virtual void OnRegister() {}
		public virtual void OnRemove() {}
	}

	public class EventMediator : Mediator
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }
	}

	public class MediationBinding
	{
		internal readonly Type viewType;
		internal readonly List<Type> mediators = new List<Type>();

		internal MediationBinding(Type viewType)
		{
			this.viewType = viewType;
		}

		/// The interface the view is also known by (the mediator gets the view either way).
		public MediationBinding ToAbstraction<T>()
		{
			return this;
		}

		public MediationBinding To<T>() where T : Mediator
		{
			mediators.Add(typeof(T));
			return this;
		}
	}

	public class MediationBinder
	{
		private readonly Dictionary<Type, MediationBinding> _bindings = new Dictionary<Type, MediationBinding>();
		private readonly InjectionBinder _injectionBinder;

		internal MediationBinder(InjectionBinder injectionBinder)
		{
			_injectionBinder = injectionBinder;
		}

		/// Mediators are found by the view's exact type.
		public MediationBinding Bind<T>()
		{
			MediationBinding binding;
			if (!_bindings.TryGetValue(typeof(T), out binding))
			{
				binding = new MediationBinding(typeof(T));
				_bindings[typeof(T)] = binding;
			}
			return binding;
		}

		internal void Register(View view)
		{
			view.PrepareRegister();
			_injectionBinder.Inject(view, null);
			MediationBinding binding;
			if (!_bindings.TryGetValue(view.GetType(), out binding))
				return;
			foreach (Type type in binding.mediators)
			{
				Mediator mediator = (Mediator)view.gameObject.AddComponent(type);
				view.mediators.Add(mediator);
				_injectionBinder.Inject(mediator, view);
				mediator.PreRegister();
				mediator.OnRegister();
			}
		}

		internal void Unregister(View view)
		{
			if (view.mediators == null)
				return;
			IMediator[] mediators = view.mediators.ToArray();
			view.mediators = null;
			foreach (IMediator mediator in mediators)
				mediator.OnRemove();
		}
	}
}
