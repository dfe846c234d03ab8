// Stand-in for the event broker of the Composite UI Application Block
// (Microsoft.Practices.CompositeUI.EventBroker), written from its callers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
	/// <summary>
	/// Where the handler of a subscription runs.
	/// </summary>
	public enum ThreadOption
	{
		/// <summary>Synchronously, on the thread that fires the topic.</summary>
		Publisher,
		/// <summary>On a thread-pool thread.</summary>
		Background,
		/// <summary>On the user interface thread.</summary>
		UserInterface
	}

	/// <summary>
	/// Which subscribers a firing reaches.
	/// </summary>
	public enum PublicationScope
	{
		/// <summary>Every subscriber in the tree.</summary>
		Global,
		/// <summary>Subscribers built in the firing work item.</summary>
		WorkItem,
		/// <summary>Subscribers built in the firing work item or its descendants.</summary>
		Descendants
	}

	/// <summary>
	/// A named topic; one per name in a work item tree. Subscriptions and publications are wired by
	/// the builder from the attributes.
	/// </summary>
	public class EventTopic
	{
		private readonly List<Subscription> subscriptions = new List<Subscription>();

		internal EventTopic(string name)
		{
			Name = name;
		}

		/// <summary>The topic name.</summary>
		public string Name { get; private set; }

		/// <summary>
		/// Calls the subscribers within the scope with sender and e, each on the thread its
		/// subscription asks for. An exception of a synchronous subscriber reaches the caller.
		/// </summary>
		public void Fire(object sender, EventArgs e, WorkItem workItem, PublicationScope scope)
		{
			Subscription[] current;
			lock (subscriptions)
				current = subscriptions.ToArray();
			foreach (Subscription subscription in current)
			{
				if (subscription.InScope(workItem, scope))
					subscription.Deliver(sender, e);
			}
		}

		internal object AddSubscription(object target, MethodInfo method, ThreadOption thread, WorkItem workItem)
		{
			Subscription subscription = new Subscription(target, method, thread, workItem);
			lock (subscriptions)
				subscriptions.Add(subscription);
			return subscription;
		}

		internal void RemoveSubscription(object subscription)
		{
			lock (subscriptions)
				subscriptions.Remove((Subscription)subscription);
		}

		/// <summary>A delegate of the event's handler type that fires this topic.</summary>
		internal Delegate CreatePublisher(Type handlerType, WorkItem workItem, PublicationScope scope)
		{
			Publisher publisher = new Publisher(this, workItem, scope);
			return Delegate.CreateDelegate(handlerType, publisher, typeof(Publisher).GetMethod("Raise"));
		}

		private sealed class Publisher
		{
			private readonly EventTopic topic;
			private readonly WorkItem workItem;
			private readonly PublicationScope scope;

			internal Publisher(EventTopic topic, WorkItem workItem, PublicationScope scope)
			{
				this.topic = topic;
				this.workItem = workItem;
				this.scope = scope;
			}

			public void Raise(object sender, EventArgs e)
			{
				topic.Fire(sender, e, workItem, scope);
			}
		}

		private sealed class Subscription
		{
			private readonly object target;
			private readonly MethodInfo method;
			private readonly ThreadOption thread;
			private readonly WorkItem workItem;
			private readonly SynchronizationContext context;
			private readonly int contextThread;

			internal Subscription(object target, MethodInfo method, ThreadOption thread, WorkItem workItem)
			{
				this.target = target;
				this.method = method;
				this.thread = thread;
				this.workItem = workItem;
				// The UI thread is the one that registers the subscription if it runs a Windows Forms
				// context, else the one that created the root work item.
				context = SynchronizationContext.Current as WindowsFormsSynchronizationContext;
				contextThread = Thread.CurrentThread.ManagedThreadId;
				if (context == null)
				{
					WorkItem root = workItem.RootWorkItem;
					context = root.UIContext;
					contextThread = root.UIThread;
				}
			}

			internal bool InScope(WorkItem firing, PublicationScope scope)
			{
				if (scope == PublicationScope.Global)
					return true;
				if (scope == PublicationScope.WorkItem)
					return workItem == firing;
				for (WorkItem current = workItem; current != null; current = current.Parent)
				{
					if (current == firing)
						return true;
				}
				return false;
			}

			internal void Deliver(object sender, EventArgs e)
			{
				if (thread == ThreadOption.Background)
				{
					ThreadPool.QueueUserWorkItem(delegate
					{
						// Nobody waits for a background handler, so its failure is only traced
						// (an unhandled exception would end the process).
						try
						{
							Invoke(sender, e);
						}
						catch (Exception ex)
						{
							Trace.TraceError("Event topic subscriber " + method.DeclaringType.FullName + "." + method.Name + " failed: " + ex);
						}
					});
				}
				else if (thread == ThreadOption.UserInterface && context != null && Thread.CurrentThread.ManagedThreadId != contextThread)
				{
					context.Send(delegate { Invoke(sender, e); }, null);
				}
				else
				{
					Invoke(sender, e);
				}
			}

			private void Invoke(object sender, EventArgs e)
			{
				try
				{
					method.Invoke(target, new object[] { sender, e });
				}
				catch (TargetInvocationException ex)
				{
					ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
				}
			}
		}
	}

	/// <summary>
	/// Subscribes a method <c>(object sender, TArgs e)</c> to a topic.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class EventSubscriptionAttribute : Attribute
	{
		/// <summary>Subscribes on the publisher's thread.</summary>
		public EventSubscriptionAttribute(string topic) : this(topic, ThreadOption.Publisher)
		{
		}

		/// <summary>Subscribes on the given thread.</summary>
		public EventSubscriptionAttribute(string topic, ThreadOption threadOption)
		{
			Topic = topic;
			Thread = threadOption;
		}

		/// <summary>The topic name.</summary>
		public string Topic { get; private set; }

		/// <summary>Where the handler runs.</summary>
		public ThreadOption Thread { get; private set; }
	}

	/// <summary>
	/// Makes each raise of the event fire the topic.
	/// </summary>
	[AttributeUsage(AttributeTargets.Event, AllowMultiple = true)]
	public sealed class EventPublicationAttribute : Attribute
	{
		/// <summary>Publishes the event as topic within scope.</summary>
		public EventPublicationAttribute(string topic, PublicationScope scope)
		{
			Topic = topic;
			Scope = scope;
		}

		/// <summary>The topic name.</summary>
		public string Topic { get; private set; }

		/// <summary>Which subscribers a raise reaches.</summary>
		public PublicationScope Scope { get; private set; }
	}
}
