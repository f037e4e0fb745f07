// Stand-in for the StrangeIoC framework: property injection by [Inject], event dispatchers, event
// commands bound to events, views that register with the context and the mediators made for them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.mediation.impl;
using UnityEngine;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class InjectAttribute : Attribute { }

namespace strange.extensions.dispatcher.api { public interface IDispatcher { } }
namespace strange.extensions.signal.impl { public class Signal { } }
namespace strange.extensions.command.api { public interface ICommand { } }
namespace strange.extensions.mediation.api { public interface IView { } }

namespace strange.extensions.dispatcher.eventdispatcher.api
{
	public interface IEvent
	{
		object type { get; set; }
		object data { get; set; }
	}
	public delegate void EventCallback(IEvent payload);
	public delegate void EmptyCallback();

	public interface IEventDispatcher
	{
		void Dispatch(object eventType);
		void Dispatch(object eventType, object data);
		void UpdateListener(bool toAdd, object evt, EventCallback callback);
		void UpdateListener(bool toAdd, object evt, EmptyCallback callback);
	}
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
	public class TmEvent : IEvent
	{
		public object type { get; set; }
		public object data { get; set; }
	}

	public class EventDispatcher : IEventDispatcher
	{
		readonly List<(object key, Delegate callback)> listeners = new List<(object, Delegate)>();
		/// <summary>Called for every event before the listeners: the context's command binder.</summary>
		internal Action<IEvent> trigger;

		public void Dispatch(object eventType) { Dispatch(eventType, null); }
		public void Dispatch(object eventType, object data)
		{
			TmEvent e = new TmEvent { type = eventType, data = data };
			trigger?.Invoke(e);
			foreach ((object key, Delegate cb) in listeners.ToList())
			{
				if (!Equals(key, eventType)) continue;
				if (cb is EventCallback ec) ec(e); else ((EmptyCallback)cb)();
			}
		}
		public void UpdateListener(bool toAdd, object evt, EventCallback callback) { Update(toAdd, evt, callback); }
		public void UpdateListener(bool toAdd, object evt, EmptyCallback callback) { Update(toAdd, evt, callback); }
		void Update(bool toAdd, object evt, Delegate cb)
		{
			if (toAdd) listeners.Add((evt, cb));
			else listeners.RemoveAll(l => Equals(l.key, evt) && l.callback.Equals(cb));
		}
	}
}

namespace strange.extensions.command.impl
{
	public class EventCommand
	{
		public IEvent evt;
		public IEventDispatcher dispatcher;
		public virtual void Execute() { }
	}
}

namespace strange.extensions.context.api
{
	public enum ContextEvent { START }
	public interface IContext { }
}

namespace strange.extensions.context.impl
{
	public class ContextView : MonoBehaviour
	{
		public IContext context;
	}

	public class Binding
	{
		internal Type value;
		internal object instance;
		internal bool singleton;
		public Binding To<T>() { value = typeof(T); return this; }
		public Binding ToSingleton() { singleton = true; return this; }
	}

	public class InjectionBinder
	{
		readonly Dictionary<Type, Binding> bindings = new Dictionary<Type, Binding>();
		public Binding Bind<T>() { Binding b = new Binding { value = typeof(T) }; bindings[typeof(T)] = b; return b; }

		public object GetInstance(Type t)
		{
			// A binding made for IEventDispatcher is never used. Every request for it gets a new,
			// empty dispatcher, unlike StrangeIoC, where the injection binder's own binding
			// decides what is injected.
			if (t == typeof(IEventDispatcher)) return new EventDispatcher();
			if (!bindings.TryGetValue(t, out Binding b)) throw new Exception("injection: nothing bound to " + t.Name);
			if (b.instance != null) return b.instance;
			object o = Activator.CreateInstance(b.value);
			if (b.singleton) b.instance = o;
			Inject(o);
			return o;
		}

		/// <summary>Sets every [Inject] property on the object's type and its bases; extra values by type first.</summary>
		public void Inject(object target, params object[] values)
		{
			for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					InjectAttribute a = p.GetCustomAttribute<InjectAttribute>();
					if (a == null || p.GetSetMethod(true) == null) continue;
					object v = values.FirstOrDefault(x => p.PropertyType.IsInstanceOfType(x));
					p.SetValue(target, v ?? GetInstance(p.PropertyType));
				}
		}
	}

	public class CommandBinder
	{
		readonly Dictionary<object, List<Type>> bindings = new Dictionary<object, List<Type>>();
		internal InjectionBinder injection;
		internal IEventDispatcher dispatcher;
		public CommandBinding Bind(object evt)
		{
			if (!bindings.ContainsKey(evt)) bindings[evt] = new List<Type>();
			return new CommandBinding { list = bindings[evt] };
		}
		internal void Trigger(IEvent e)
		{
			if (!bindings.TryGetValue(e.type, out List<Type> types)) return;
			foreach (Type t in types)
			{
				strange.extensions.command.impl.EventCommand c = (strange.extensions.command.impl.EventCommand)Activator.CreateInstance(t);
				c.evt = e;
				c.dispatcher = dispatcher;
				injection.Inject(c);
				// Execute runs inside Engine.Call, so an exception in one command is printed and
				// the commands bound after it still run; in StrangeIoC it would propagate out of
				// Dispatch.
				Engine.Call(c.Execute);
			}
		}
	}

	public class CommandBinding
	{
		internal List<Type> list;
		public CommandBinding To<T>() { list.Add(typeof(T)); return this; }
	}

	public class MediationBinder
	{
		readonly Dictionary<Type, Type> bindings = new Dictionary<Type, Type>();
		internal InjectionBinder injection;
		internal IEventDispatcher dispatcher;
		public MediationBinding Bind<T>() { return new MediationBinding { view = typeof(T), binder = this }; }
		/// <summary>
		/// Binding a view again, or chaining a second To, replaces its mediator, so one mediator at
		/// most is added to a view; StrangeIoC adds every mediator bound to the view.
		/// </summary>
		internal void Map(Type view, Type mediator) { bindings[view] = mediator; }

		internal void Register(View view)
		{
			injection.Inject(view);
			if (!bindings.TryGetValue(view.GetType(), out Type mt)) return;
			EventMediator m = (EventMediator)view.gameObject.AddComponent(mt);
			m.dispatcher = dispatcher;
			injection.Inject(m, view);
			view.mediator = m;
			m.OnRegister();
		}
	}

	public class MediationBinding
	{
		internal Type view;
		internal MediationBinder binder;
		public MediationBinding To<T>() { binder.Map(view, typeof(T)); return this; }
	}

	/// <summary>A context with injection, command and mediation binders; START goes out when it launches.</summary>
	public class MVCSContext : IContext
	{
		public static MVCSContext firstContext;
		public InjectionBinder injectionBinder = new InjectionBinder();
		public CommandBinder commandBinder = new CommandBinder();
		public MediationBinder mediationBinder = new MediationBinder();
		public IEventDispatcher dispatcher;

		/// <summary>
		/// The view argument is ignored and no contextView is kept, unlike StrangeIoC, where the
		/// MonoBehaviour passed in becomes the context's contextView.
		/// </summary>
		public MVCSContext(MonoBehaviour view, bool autoStartup = true)
		{
			if (firstContext == null) firstContext = this;
			EventDispatcher d = new EventDispatcher();
			dispatcher = d;
			d.trigger = commandBinder.Trigger;
			commandBinder.injection = mediationBinder.injection = injectionBinder;
			commandBinder.dispatcher = mediationBinder.dispatcher = d;
			if (autoStartup) Start();
		}

		public void Start()
		{
			mapBindings();
			Launch();
		}
		protected virtual void mapBindings() { }
		public virtual void Launch() { dispatcher.Dispatch(ContextEvent.START); }
	}
}

namespace strange.extensions.mediation.impl
{
	using strange.extensions.context.impl;

	/// <summary>
	/// Registers with the context of a ContextView above it when it wakes; a view with none above it
	/// (a panel added under the UI layer) registers with the first context when it starts.
	/// </summary>
	public class View : MonoBehaviour
	{
		internal bool registered;
		internal EventMediator mediator;

		protected virtual void Awake()
		{
			ContextView cv = GetComponentInParent<ContextView>();
			if (cv != null && cv.context is MVCSContext c) Register(c);
		}
		protected virtual void Start()
		{
			if (!registered && MVCSContext.firstContext != null) Register(MVCSContext.firstContext);
		}
		void Register(MVCSContext c)
		{
			registered = true;
			c.mediationBinder.Register(this);
		}
		protected virtual void OnDestroy()
		{
			if (mediator != null) mediator.OnRemove();
		}
	}

	public class EventView : View
	{
		[Inject]
		public IEventDispatcher dispatcher { get; set; }
	}

	public class EventMediator : MonoBehaviour
	{
		public IEventDispatcher dispatcher;
		public virtual void OnRegister() { }
		public virtual void OnRemove() { }
	}
}
