// Stand-in for the object building of the Composite UI Application Block and the two ObjectBuilder
// attributes its callers use, written from those callers: constructor and property injection,
// [CreateNew], and the wiring of event subscriptions, publications and command handlers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.ObjectBuilder
{
	/// <summary>
	/// Marks the constructor the builder uses.
	/// </summary>
	[AttributeUsage(AttributeTargets.Constructor)]
	public sealed class InjectionConstructorAttribute : Attribute
	{
	}

	/// <summary>
	/// Marks a property that receives a new object, fully built in the same work item.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
	public sealed class CreateNewAttribute : Attribute
	{
	}
}

namespace Microsoft.Practices.CompositeUI
{
	/// <summary>
	/// Builds objects in a work item: chooses and calls a constructor, injects services, creates
	/// [CreateNew] members and wires the object's topics and command handlers.
	/// </summary>
	internal static class Builder
	{
		private const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance;

		/// <summary>Creates and builds up an object of the given type.</summary>
		internal static object Build(Type type, WorkItem workItem)
		{
			object built = Create(type, workItem);
			BuildUp(built, workItem);
			return built;
		}

		/// <summary>
		/// Calls the [InjectionConstructor] constructor, else the public parameterless one, else the
		/// public one with the most parameters that can all be resolved.
		/// </summary>
		internal static object Create(Type type, WorkItem workItem)
		{
			ConstructorInfo[] constructors = type.GetConstructors();
			ConstructorInfo chosen = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectionConstructorAttribute), false))
				?? type.GetConstructor(Type.EmptyTypes)
				?? constructors.Where(c => c.GetParameters().All(p => Resolve(p.ParameterType, workItem) != null))
					.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
			if (chosen == null)
				throw new InvalidOperationException("No constructor of " + type.FullName + " can be called with the services of the work item.");
			object[] arguments = chosen.GetParameters()
				.Select(p => Dependency((ServiceDependencyAttribute)Attribute.GetCustomAttribute(p, typeof(ServiceDependencyAttribute)),
					p.ParameterType, workItem, type, "constructor parameter " + p.Name))
				.ToArray();
			try
			{
				return chosen.Invoke(arguments);
			}
			catch (TargetInvocationException ex)
			{
				ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
				throw;
			}
		}

		/// <summary>
		/// Injects [ServiceDependency] and [CreateNew] properties and wires [EventSubscription],
		/// [EventPublication] and [CommandHandler] members. An object is built up only once.
		/// </summary>
		internal static void BuildUp(object target, WorkItem workItem)
		{
			Dictionary<object, List<Action>> built = workItem.RootWorkItem.Built;
			List<Action> undo = new List<Action>();
			lock (built)
			{
				if (built.ContainsKey(target))
					return;
				built.Add(target, undo);
			}
			try
			{
				Inject(target, workItem, undo);
				Wire(target, workItem, undo);
			}
			catch
			{
				TearDown(target, workItem);
				throw;
			}
		}

		/// <summary>Undoes the wiring of a built object, including that of its [CreateNew] members.</summary>
		internal static void TearDown(object target, WorkItem workItem)
		{
			Dictionary<object, List<Action>> built = workItem.RootWorkItem.Built;
			List<Action> undo;
			lock (built)
			{
				if (!built.TryGetValue(target, out undo))
					return;
				built.Remove(target);
			}
			foreach (Action action in undo)
				action();
		}

		private static void Inject(object target, WorkItem workItem, List<Action> undo)
		{
			Type type = target.GetType();
			PropertyInfo[] properties = type.GetProperties(Members);
			foreach (PropertyInfo property in properties)
			{
				ServiceDependencyAttribute dependency = (ServiceDependencyAttribute)Attribute.GetCustomAttribute(property, typeof(ServiceDependencyAttribute), true);
				if (dependency == null)
					continue;
				object value = Dependency(dependency, property.PropertyType, workItem, type, "property " + property.Name);
				if (value != null)
					Set(property, target, value);
			}
			foreach (PropertyInfo property in properties)
			{
				if (!Attribute.IsDefined(property, typeof(CreateNewAttribute), true))
					continue;
				object value = Build(property.PropertyType, workItem);
				undo.Add(() => TearDown(value, workItem));
				Set(property, target, value);
			}
		}

		private static void Wire(object target, WorkItem workItem, List<Action> undo)
		{
			Type type = target.GetType();
			foreach (MethodInfo method in type.GetMethods(Members))
			{
				foreach (EventSubscriptionAttribute subscription in method.GetCustomAttributes(typeof(EventSubscriptionAttribute), true))
				{
					EventTopic topic = workItem.EventTopics[subscription.Topic];
					object handle = topic.AddSubscription(target, method, subscription.Thread, workItem);
					undo.Add(() => topic.RemoveSubscription(handle));
				}
				foreach (CommandHandlerAttribute handler in method.GetCustomAttributes(typeof(CommandHandlerAttribute), true))
				{
					Command command = workItem.Commands[handler.CommandName];
					EventHandler execute = (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), target, method);
					command.ExecuteAction += execute;
					undo.Add(() => command.ExecuteAction -= execute);
				}
			}
			foreach (EventInfo declared in type.GetEvents(Members))
			{
				foreach (EventPublicationAttribute publication in declared.GetCustomAttributes(typeof(EventPublicationAttribute), true))
				{
					EventInfo raised = declared;
					Delegate forward = workItem.EventTopics[publication.Topic].CreatePublisher(raised.EventHandlerType, workItem, publication.Scope);
					raised.AddEventHandler(target, forward);
					undo.Add(() => raised.RemoveEventHandler(target, forward));
				}
			}
		}

		/// <summary>Resolves one dependency; throws for a missing required one.</summary>
		private static object Dependency(ServiceDependencyAttribute dependency, Type memberType, WorkItem workItem, Type owner, string member)
		{
			Type key = dependency != null && dependency.Type != null ? dependency.Type : memberType;
			object value = Resolve(key, workItem);
			if (value == null && (dependency == null || dependency.Required))
				throw new ServiceMissingException("The service " + key.FullName + " needed by the " + member + " of " + owner.FullName +
					" is not registered in the work item or its parents.");
			return value;
		}

		/// <summary>A work item type resolves to the building work item (or the nearest parent of that type); anything else is a service.</summary>
		private static object Resolve(Type key, WorkItem workItem)
		{
			if (typeof(WorkItem).IsAssignableFrom(key))
			{
				for (WorkItem current = workItem; current != null; current = current.Parent)
				{
					if (key.IsInstanceOfType(current))
						return current;
				}
				return null;
			}
			return workItem.Services.Get(key);
		}

		private static void Set(PropertyInfo property, object target, object value)
		{
			try
			{
				property.SetValue(target, value, null);
			}
			catch (TargetInvocationException ex)
			{
				ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
			}
		}
	}
}
