// Stand-in for StrangeIoC's injector (the [Inject] attribute and injectionBinder): fills
// [Inject] properties from singleton, instance and named bindings. Not a general IoC container.
using System;
using System.Collections.Generic;
using System.Reflection;

/// [Inject] or [Inject(name)] on a public property; StrangeIoC declares it outside any namespace.
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class InjectAttribute : Attribute
{
	public object name { get; set; }

	public InjectAttribute() {}

	public InjectAttribute(object name)
	{
		this.name = name;
	}
}

namespace strange.extensions.injector.impl
{
	public class InjectionBinding
	{
		internal readonly Type type;
		internal object name;
		internal object value;
		internal bool singleton;
		internal bool hasValue;

		internal InjectionBinding(Type type)
		{
			this.type = type;
		}

		/// One shared instance, created (and injected) the first time it is asked for.
		public InjectionBinding ToSingleton()
		{
			singleton = true;
			return this;
		}

		/// This very instance is injected (it may be null).
		public InjectionBinding To(object instance)
		{
			value = instance;
			hasValue = true;
			return this;
		}
	}

	public class InjectionBinder
	{
		private readonly List<InjectionBinding> _bindings = new List<InjectionBinding>();

		public InjectionBinding Bind<T>()
		{
			// Binding a type again replaces its earlier binding.
			_bindings.RemoveAll(b => b.type == typeof(T) && b.name == null);
			InjectionBinding binding = new InjectionBinding(typeof(T));
			_bindings.Add(binding);
			return binding;
		}

		internal void BindNamed(object name, object value)
		{
			InjectionBinding binding = new InjectionBinding(value.GetType());
			binding.name = name;
			binding.To(value);
			_bindings.Add(binding);
		}

		/// Sets every [Inject] property of target. `extra` (the event for a command, the view for a
		/// mediator) goes to unnamed properties whose type it is assignable to.
		internal void Inject(object target, object extra)
		{
			foreach (PropertyInfo property in target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				InjectAttribute attribute = (InjectAttribute)Attribute.GetCustomAttribute(property, typeof(InjectAttribute), true);
				if (attribute == null)
					continue;
				MethodInfo setter = property.GetSetMethod(true);
				if (setter == null)
					throw new InvalidOperationException("[Inject] property without setter: " + target.GetType() + "." + property.Name);
				setter.Invoke(target, new object[] { _Resolve(property.PropertyType, attribute.name, extra, target) });
			}
		}

		private object _Resolve(Type type, object name, object extra, object target)
		{
			if (name != null)
			{
				foreach (InjectionBinding binding in _bindings)
					if (object.Equals(binding.name, name) && type.IsInstanceOfType(binding.value))
						return binding.value;
				throw new InvalidOperationException("Nothing bound to the name " + name + " for " + type + " in " + target.GetType());
			}
			if (extra != null && type.IsInstanceOfType(extra))
				return extra;
			foreach (InjectionBinding binding in _bindings)
			{
				if (binding.name != null || binding.type != type)
					continue;
				if (binding.singleton && !binding.hasValue)
				{
					binding.To(Activator.CreateInstance(type));
					Inject(binding.value, null);
				}
				if (binding.hasValue)
					return binding.value;
			}
			throw new InvalidOperationException("Nothing bound to " + type + " (needed by " + target.GetType() + ")");
		}
	}
}
