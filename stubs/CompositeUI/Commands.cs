// Stand-in for the commands of the Composite UI Application Block
// (Microsoft.Practices.CompositeUI.Commands), written from their callers.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace Microsoft.Practices.CompositeUI.Commands
{
	/// <summary>
	/// The state of a command, shown by its invokers.
	/// </summary>
	public enum CommandStatus
	{
		/// <summary>Shown and enabled.</summary>
		Enabled,
		/// <summary>Shown but disabled.</summary>
		Disabled,
		/// <summary>Hidden.</summary>
		Unavailable
	}

	/// <summary>
	/// A named command: invokers run it, handlers carry it out, and its status shows on every invoker.
	/// </summary>
	public class Command
	{
		private static readonly MethodInfo InvokedMethod = typeof(Command).GetMethod("OnInvoked", BindingFlags.NonPublic | BindingFlags.Instance);
		private readonly List<object> invokers = new List<object>();
		private CommandStatus status = CommandStatus.Enabled;

		/// <summary>Raised by <see cref="Execute"/>; the [CommandHandler] methods are attached here.</summary>
		public event EventHandler ExecuteAction;

		/// <summary>The status; setting it updates Enabled and Visible of every invoker.</summary>
		public CommandStatus Status
		{
			get { return status; }
			set
			{
				status = value;
				object[] current;
				lock (invokers)
					current = invokers.ToArray();
				foreach (object invoker in current)
					Show(invoker);
			}
		}

		/// <summary>
		/// Runs the command whenever the named event of the invoker (e.g. "Click") is raised, and
		/// shows the status on the invoker.
		/// </summary>
		public void AddInvoker(object invoker, string eventName)
		{
			EventInfo invokerEvent = invoker.GetType().GetEvent(eventName);
			if (invokerEvent == null)
				throw new ArgumentException(invoker.GetType().FullName + " has no event " + eventName + ".", "eventName");
			invokerEvent.AddEventHandler(invoker, Delegate.CreateDelegate(invokerEvent.EventHandlerType, this, InvokedMethod));
			lock (invokers)
				invokers.Add(invoker);
			Show(invoker);
		}

		/// <summary>Calls every handler with this command as sender.</summary>
		public void Execute()
		{
			EventHandler handlers = ExecuteAction;
			if (handlers != null)
				handlers(this, EventArgs.Empty);
		}

		private void OnInvoked(object sender, EventArgs e)
		{
			Execute();
		}

		private void Show(object invoker)
		{
			ToolStripItem item = invoker as ToolStripItem;
			if (item != null)
			{
				item.Enabled = status == CommandStatus.Enabled;
				item.Visible = status != CommandStatus.Unavailable;
				return;
			}
			Control control = invoker as Control;
			if (control != null)
			{
				control.Enabled = status == CommandStatus.Enabled;
				control.Visible = status != CommandStatus.Unavailable;
			}
		}
	}

	/// <summary>
	/// Attaches a method <c>(object sender, EventArgs e)</c> to the named command of the work item.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class CommandHandlerAttribute : Attribute
	{
		/// <summary>Handles the command with the given name.</summary>
		public CommandHandlerAttribute(string commandName)
		{
			CommandName = commandName;
		}

		/// <summary>The command name.</summary>
		public string CommandName { get; private set; }
	}
}
