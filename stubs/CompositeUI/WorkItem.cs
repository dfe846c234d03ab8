// Stand-in for the Composite UI Application Block (Microsoft.Practices.CompositeUI), written from its callers:
// the work item tree, its services, state, module base class and the dependency attributes.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.Practices.CompositeUI.Collections;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.UIElements;

namespace Microsoft.Practices.CompositeUI
{
	/// <summary>
	/// A node of the work item tree. It holds its objects, services, commands, topics, workspaces and
	/// extension sites; lookups of services, commands, topics, workspaces and sites go up to the parents.
	/// A work item made with <c>new WorkItem()</c> is a root.
	/// </summary>
	public class WorkItem
	{
		private WorkItem parent;
		private string id = Guid.NewGuid().ToString();
		private bool initialized;
		private readonly ServiceCollection services;
		private readonly ManagedObjectCollection<object> items;
		private readonly ManagedObjectCollection<WorkItem> workItems;
		private readonly ManagedObjectCollection<Command> commands;
		private readonly ManagedObjectCollection<EventTopic> eventTopics;
		private readonly ManagedObjectCollection<IWorkspace> workspaces;
		private readonly UIExtensionSiteCollection uiExtensionSites;
		private readonly State state = new State();

		/// <summary>The context and thread that created the work item; used by a root for UserInterface subscriptions.</summary>
		internal readonly SynchronizationContext UIContext = SynchronizationContext.Current;
		internal readonly int UIThread = Thread.CurrentThread.ManagedThreadId;

		/// <summary>Objects built in this tree (used by the root only), each with the actions that undo its wiring.</summary>
		internal readonly Dictionary<object, List<Action>> Built = new Dictionary<object, List<Action>>(ReferenceComparer.Instance);

		/// <summary>
		/// Creates a work item; it stays a root until a parent's WorkItems collection takes it.
		/// </summary>
		public WorkItem()
		{
			services = new ServiceCollection(this);
			items = new ManagedObjectCollection<object>(this, true, null, null);
			workItems = new ManagedObjectCollection<WorkItem>(this, true, null, null);
			commands = new ManagedObjectCollection<Command>(this, false, w => w.Commands, name => new Command());
			eventTopics = new ManagedObjectCollection<EventTopic>(this, false, w => w.EventTopics, name => new EventTopic(name));
			workspaces = new ManagedObjectCollection<IWorkspace>(this, true, w => w.Workspaces, null);
			uiExtensionSites = new UIExtensionSiteCollection(this);
		}

		/// <summary>The parent work item, or null for a root.</summary>
		public WorkItem Parent
		{
			get { return parent; }
		}

		/// <summary>The top of the tree.</summary>
		public WorkItem RootWorkItem
		{
			get
			{
				WorkItem workItem = this;
				while (workItem.parent != null)
					workItem = workItem.parent;
				return workItem;
			}
		}

		/// <summary>The id under which the work item was added to its parent.</summary>
		public string ID
		{
			get { return id; }
		}

		/// <summary>Services of this work item; Get searches the parents too.</summary>
		public ServiceCollection Services
		{
			get { return services; }
		}

		/// <summary>Objects built or added in this work item.</summary>
		public ManagedObjectCollection<object> Items
		{
			get { return items; }
		}

		/// <summary>The same container as <see cref="Items"/>.</summary>
		public ManagedObjectCollection<object> SmartParts
		{
			get { return items; }
		}

		/// <summary>Child work items.</summary>
		public ManagedObjectCollection<WorkItem> WorkItems
		{
			get { return workItems; }
		}

		/// <summary>Commands by name; the indexer searches the parents and creates missing ones in the root.</summary>
		public ManagedObjectCollection<Command> Commands
		{
			get { return commands; }
		}

		/// <summary>Event topics by name; the indexer searches the parents and creates missing ones in the root.</summary>
		public ManagedObjectCollection<EventTopic> EventTopics
		{
			get { return eventTopics; }
		}

		/// <summary>Workspaces by id; the indexer searches the parents.</summary>
		public ManagedObjectCollection<IWorkspace> Workspaces
		{
			get { return workspaces; }
		}

		/// <summary>UI extension sites by name; lookups search the parents.</summary>
		public UIExtensionSiteCollection UIExtensionSites
		{
			get { return uiExtensionSites; }
		}

		/// <summary>Named values of the work item.</summary>
		public State State
		{
			get { return state; }
		}

		/// <summary>
		/// Called once, after the work item has been built and attached to its parent.
		/// </summary>
		protected virtual void OnInitialized()
		{
		}

		internal void Attach(WorkItem newParent, string newId)
		{
			parent = newParent;
			id = newId;
		}

		internal void Initialize()
		{
			if (initialized)
				return;
			initialized = true;
			OnInitialized();
		}
	}

	/// <summary>
	/// The services of one work item, keyed by the type they are registered as.
	/// </summary>
	public class ServiceCollection
	{
		private readonly WorkItem workItem;
		private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

		internal ServiceCollection(WorkItem workItem)
		{
			this.workItem = workItem;
		}

		/// <summary>Builds up the service (injection and wiring) and registers it as TService.</summary>
		public TService Add<TService>(TService service)
		{
			Add(typeof(TService), service);
			return service;
		}

		/// <summary>Builds up the service (injection and wiring) and registers it as serviceType.</summary>
		public void Add(Type serviceType, object service)
		{
			Builder.BuildUp(service, workItem);
			Register(serviceType, service);
		}

		/// <summary>Builds a new TService in the work item and registers it as TService.</summary>
		public TService AddNew<TService>()
		{
			return (TService)AddNew(typeof(TService), typeof(TService));
		}

		/// <summary>Builds a new TService in the work item and registers it as TRegisterAs.</summary>
		public TRegisterAs AddNew<TService, TRegisterAs>() where TService : TRegisterAs
		{
			return (TRegisterAs)AddNew(typeof(TService), typeof(TRegisterAs));
		}

		/// <summary>The service registered as T here or in a parent, or null.</summary>
		public T Get<T>()
		{
			return (T)Get(typeof(T));
		}

		/// <summary>The service registered as serviceType here or in a parent, or null.</summary>
		public object Get(Type serviceType)
		{
			for (WorkItem current = workItem; current != null; current = current.Parent)
			{
				object service = current.Services.GetLocal(serviceType);
				if (service != null)
					return service;
			}
			return null;
		}

		/// <summary>Whether a service is registered as serviceType here or in a parent.</summary>
		public bool Contains(Type serviceType)
		{
			for (WorkItem current = workItem; current != null; current = current.Parent)
			{
				lock (current.Services.services)
				{
					if (current.Services.services.ContainsKey(serviceType))
						return true;
				}
			}
			return false;
		}

		/// <summary>Removes the service registered as T in this work item and undoes its wiring.</summary>
		public void Remove<T>()
		{
			object service;
			lock (services)
			{
				if (!services.TryGetValue(typeof(T), out service))
					return;
				services.Remove(typeof(T));
			}
			if (!(service is OnDemand))
				Builder.TearDown(service, workItem);
		}

		/// <summary>Registers a class that is built the first time it is asked for.</summary>
		internal void AddOnDemand(Type serviceType, Type registerAs)
		{
			Register(registerAs, new OnDemand(serviceType));
		}

		private object AddNew(Type serviceType, Type registerAs)
		{
			object service = Builder.Build(serviceType, workItem);
			Register(registerAs, service);
			return service;
		}

		private void Register(Type registerAs, object service)
		{
			lock (services)
			{
				if (services.ContainsKey(registerAs))
					throw new ArgumentException("A service of type " + registerAs.FullName + " is already registered in this work item.");
				services.Add(registerAs, service);
			}
		}

		private object GetLocal(Type serviceType)
		{
			object service;
			lock (services)
			{
				if (!services.TryGetValue(serviceType, out service))
					return null;
			}
			OnDemand pending = service as OnDemand;
			if (pending == null)
				return service;
			if (pending.Building)
				throw new InvalidOperationException("The service " + serviceType.FullName + " depends on itself.");
			pending.Building = true;
			try
			{
				service = Builder.Build(pending.Type, workItem);
			}
			finally
			{
				pending.Building = false;
			}
			lock (services)
				services[serviceType] = service;
			return service;
		}

		private sealed class OnDemand
		{
			internal readonly Type Type;
			internal bool Building;

			internal OnDemand(Type type)
			{
				Type = type;
			}
		}
	}

	/// <summary>
	/// Named values kept by a work item.
	/// </summary>
	public class State
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		/// <summary>The value stored under key, or null.</summary>
		public object this[string key]
		{
			get
			{
				object value;
				lock (values)
					return values.TryGetValue(key, out value) ? value : null;
			}
			set
			{
				lock (values)
					values[key] = value;
			}
		}
	}

	/// <summary>
	/// Base class of a module; the module loader builds each subclass in the work item and calls Load.
	/// </summary>
	public class ModuleInit
	{
		/// <summary>Starts the module.</summary>
		public virtual void Load()
		{
		}
	}

	/// <summary>
	/// Marks a property or constructor parameter to receive a service (or the building work item).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
	public sealed class ServiceDependencyAttribute : Attribute
	{
		private bool required = true;

		/// <summary>Whether a missing service is an error (the default) or leaves the member null.</summary>
		public bool Required
		{
			get { return required; }
			set { required = value; }
		}

		/// <summary>The type the service is registered as; null means the member's type.</summary>
		public Type Type { get; set; }
	}

	/// <summary>
	/// Marks a class that the module loader registers as a service.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		/// <summary>Registers the class as registerAs.</summary>
		public ServiceAttribute(Type registerAs)
		{
			RegisterAs = registerAs;
		}

		/// <summary>The type the service is registered as.</summary>
		public Type RegisterAs { get; private set; }
	}

	/// <summary>
	/// Thrown when a required service dependency is not registered.
	/// </summary>
	public class ServiceMissingException : Exception
	{
		/// <summary>Creates the exception with its message.</summary>
		public ServiceMissingException(string message) : base(message)
		{
		}
	}

	/// <summary>Compares objects by reference.</summary>
	internal sealed class ReferenceComparer : IEqualityComparer<object>
	{
		internal static readonly ReferenceComparer Instance = new ReferenceComparer();

		public new bool Equals(object x, object y)
		{
			return ReferenceEquals(x, y);
		}

		public int GetHashCode(object obj)
		{
			return RuntimeHelpers.GetHashCode(obj);
		}
	}
}
