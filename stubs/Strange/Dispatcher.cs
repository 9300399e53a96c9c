// Stand-in for StrangeIoC's event dispatcher (strange.extensions.dispatcher.*): events keyed by any
// object (compared with object.Equals), bound commands triggered first, then listeners.
using System;
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace strange.extensions.dispatcher.api
{
	public interface IDispatcher
	{
		void Dispatch(object eventType);
		void Dispatch(object eventType, object data);
	}

	/// Something a dispatcher hands each event to before its listeners (the command binder).
	public interface ITriggerable
	{
		bool Trigger(object key, object data);
	}
}

namespace strange.extensions.dispatcher.eventdispatcher.api
{
	using strange.extensions.dispatcher.api;

	public delegate void EventCallback(IEvent payload);
	public delegate void EmptyCallback();

	public interface IEvent
	{
		object type { get; set; }
		IEventDispatcher target { get; set; }
		object data { get; set; }
	}

	public interface IEventDispatcher : IDispatcher
	{
		void AddListener(object evt, EventCallback callback);
		void AddListener(object evt, EmptyCallback callback);
		void RemoveListener(object evt, EventCallback callback);
		void RemoveListener(object evt, EmptyCallback callback);
	}
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
	using strange.extensions.dispatcher.api;

	public class TmEvent : IEvent
	{
		public object type { get; set; }
		public IEventDispatcher target { get; set; }
		public object data { get; set; }

		public TmEvent() {}

		public TmEvent(object type, IEventDispatcher target, object data)
		{
			this.type = type;
			this.target = target;
			this.data = data;
		}
	}

	public class EventDispatcher : IEventDispatcher
	{
		// Keys are looked up with object.Equals: boxed enums of different types never match.
		private readonly List<KeyValuePair<object, List<Delegate>>> _listeners = new List<KeyValuePair<object, List<Delegate>>>();
		private readonly List<ITriggerable> _triggerClients = new List<ITriggerable>();

		public void AddTriggerable(ITriggerable client)
		{
			if (!_triggerClients.Contains(client))
				_triggerClients.Add(client);
		}

		public void Dispatch(object eventType)
		{
			Dispatch(eventType, null);
		}

		/// Bound commands run first, then the listeners registered when the dispatch began (a copy,
		/// so listeners may add or remove listeners while it runs).
		public void Dispatch(object eventType, object data)
		{
			if (eventType == null)
				throw new ArgumentNullException("eventType");
			IEvent evt = eventType as IEvent;
			if (evt == null)
				evt = new TmEvent(eventType, this, data);
			object key = evt.type;

			foreach (ITriggerable client in _triggerClients.ToArray())
				client.Trigger(key, evt);

			List<Delegate> list = _Find(key, false);
			if (list == null)
				return;
			foreach (Delegate callback in list.ToArray())
			{
				EventCallback full = callback as EventCallback;
				if (full != null)
					full(evt);
				else
					((EmptyCallback)callback)();
			}
		}

		public void AddListener(object evt, EventCallback callback) { _Add(evt, callback); }
		public void AddListener(object evt, EmptyCallback callback) { _Add(evt, callback); }
		public void RemoveListener(object evt, EventCallback callback) { _Remove(evt, callback); }
		public void RemoveListener(object evt, EmptyCallback callback) { _Remove(evt, callback); }

		private void _Add(object key, Delegate callback)
		{
			if (callback == null)
				return;
			List<Delegate> list = _Find(key, true);
			// Adding the same callback twice keeps one, as in Strange.
			if (!list.Contains(callback))
				list.Add(callback);
		}

		private void _Remove(object key, Delegate callback)
		{
			List<Delegate> list = _Find(key, false);
			if (list != null)
				list.Remove(callback);
		}

		private List<Delegate> _Find(object key, bool create)
		{
			foreach (KeyValuePair<object, List<Delegate>> pair in _listeners)
				if (object.Equals(pair.Key, key))
					return pair.Value;
			if (!create)
				return null;
			List<Delegate> list = new List<Delegate>();
			_listeners.Add(new KeyValuePair<object, List<Delegate>>(key, list));
			return list;
		}
	}
}
