// Stand-in for StrangeIoC's commands (strange.extensions.command.*): Command/EventCommand, the
// command binder that makes, injects and executes a new command per dispatch of a bound key.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.impl;

namespace strange.extensions.command.api
{
	public enum CommandExceptionType
	{
		EXECUTE_OVERRIDE,
	}

	public interface ICommand
	{
		void Execute();
		void Retain();
		void Release();
		bool retain { get; }
	}
}

namespace strange.extensions.command.impl
{
	public class CommandException : Exception
	{
		public CommandExceptionType type { get; set; }

		public CommandException(string message, CommandExceptionType exceptionType) : base(message)
		{
			type = exceptionType;
		}
	}

	public class Command : ICommand
	{
		public bool retain { get; private set; }

		public virtual void Execute()
		{
			throw new CommandException("You must override the Execute method in every Command", CommandExceptionType.EXECUTE_OVERRIDE);
		}

		/// Keeps the command alive after Execute returns (for asynchronous work).
		public virtual void Retain()
		{
			retain = true;
		}

		/// Ends a retained command. Nothing is pooled here: the instance stays usable by its own
		/// callbacks and is simply not reused for another dispatch.
		public virtual void Release()
		{
			retain = false;
		}
	}

	public class EventCommand : Command
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		[Inject]
		public IEvent evt { get; set; }
	}

	public class CommandBinding
	{
		internal readonly object key;
		internal readonly List<Type> commands = new List<Type>();
		internal bool once;

		internal CommandBinding(object key)
		{
			this.key = key;
		}

		public CommandBinding To<T>() where T : ICommand
		{
			commands.Add(typeof(T));
			return this;
		}

		/// The binding is removed the first time its key fires.
		public CommandBinding Once()
		{
			once = true;
			return this;
		}
	}

	public class CommandBinder : ITriggerable
	{
		private readonly List<CommandBinding> _bindings = new List<CommandBinding>();
		private readonly InjectionBinder _injectionBinder;

		internal CommandBinder(InjectionBinder injectionBinder)
		{
			_injectionBinder = injectionBinder;
		}

		/// Binding a key twice gives back the same binding (commands added with To accumulate).
		public CommandBinding Bind(object key)
		{
			CommandBinding binding = _Find(key);
			if (binding == null)
			{
				binding = new CommandBinding(key);
				_bindings.Add(binding);
			}
			return binding;
		}

		/// For each command bound to key: a new instance, its [Inject] properties set (evt = data),
		/// then Execute. A command not retained at the end of Execute is done with.
		public bool Trigger(object key, object data)
		{
			CommandBinding binding = _Find(key);
			if (binding == null)
				return false;
			if (binding.once)
				_bindings.Remove(binding);
			foreach (Type type in binding.commands.ToArray())
			{
				ICommand command = (ICommand)Activator.CreateInstance(type);
				_injectionBinder.Inject(command, data);
				command.Execute();
			}
			return true;
		}

		private CommandBinding _Find(object key)
		{
			foreach (CommandBinding binding in _bindings)
				if (object.Equals(binding.key, key))
					return binding;
			return null;
		}
	}
}
