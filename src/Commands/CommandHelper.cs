using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.ApplicationBase.Interface.Commands;
using MelteRel.Infrastructure.Interface.Services;
using MelteRel.Infrastructure.Interface.UIElements;
using MelteRel.Infrastructure.Interface;
using MelteRel.Infrastructure.Libraries.UI;

namespace MelteRel.ApplicationBase.Common.Commands
{
	/// <summary>
	/// Provides a gateway to commands in one specific UI item.
	/// </summary>
	public class CommandHelper<T>
	{
		/// <summary>
		/// Helpers returned by the indexer reuse this work item and resource provider; only the
		/// site differs. The shorter constructors leave the site or the provider null, and then
		/// adding items or calling AutoBuildCommand throws NullReferenceException.
		/// </summary>
		private readonly IUIElementCreationService uiService;
		private readonly UIExtensionSite activeSite;
		private readonly WorkItem activeWorkItem;
		private readonly ICommandResourceProvider resourceProvider;

		/// <summary>
		/// Cconstructor (like described above).
		/// </summary>
		/// <param name="activeWorkItem">activeWorkItem</param>
		public CommandHelper(WorkItem activeWorkItem) : this(null, activeWorkItem, null)
		{
		}

		/// <summary>
		/// Constructor (like described above).
		/// </summary>
		/// <param name="activeSite">activeSite</param>
		/// <param name="activeWorkItem">activeWorkItem</param>
		public CommandHelper(UIExtensionSite activeSite, WorkItem activeWorkItem) : this(activeSite, activeWorkItem, null)
		{
		}

		/// <summary>
		/// Constructor (like described above), but additionally takes a command resource provider as paramter to resolve auto-commands ...
		/// </summary>
		/// <param name="activeSite">activeSite</param>
		/// <param name="activeWorkItem">activeWorkItem</param>
		/// <param name="resourceProvider">resourceProvider</param>
		public CommandHelper(UIExtensionSite activeSite, WorkItem activeWorkItem, ICommandResourceProvider resourceProvider)
		{
			// The service is resolved once here, so a creation service registered in the work item
			// later is not seen by this helper.
			this.uiService = activeWorkItem.Services.Get<IUIElementCreationService>(); 
			this.activeWorkItem = activeWorkItem;
			this.activeSite = activeSite;
			this.resourceProvider = resourceProvider;
		}

		///<summary>
		///            Returns a helper for the extension site with the specified name.
		///</summary>
		///<returns>
		///A helper for the site with the specified name, or null if no such site is registered. 
		///</returns>
		///<param name="uiSiteName">The name of the extension site. </param>
		///<filterpriority>1</filterpriority>
		public CommandHelper<T> this[string uiSiteName]
		{
			get
			{
				// An unknown name gives null rather than an exception. Every call creates a new
				// helper over the same site.
				if (this.activeWorkItem.UIExtensionSites.Contains(uiSiteName))
				{
					UIExtensionSite site = this.activeWorkItem.UIExtensionSites[uiSiteName];
					return new CommandHelper<T>(site, this.activeWorkItem, this.resourceProvider);
				}
				else
					return null;
			}
		}

		/// <summary>
		/// Builds a great new command containing all necessary aspects like shortcut = ...
		/// </summary>
		/// <param name="text">text of the item</param>
		/// <param name="commandName">unique name of the command</param>
		/// <param name="image">image of the button</param>
		/// <param name="tooltip">tooltip of the button</param>
		/// <param name="shortCut">shortcut of the command</param>
		/// <param name="commandStatus">commandstatus = available, disabled, unavailable</param>
		public Command BuildCommand(string text, string commandName, Image image, string tooltip, Keys shortCut, CommandStatus commandStatus)
		{
			// The item is added to the site before the command is looked up. With no command of
			// that name the item still appears, gets no invoker or state, and null is returned.
			T guiItem = activeSite.Add<T>(uiService.CreateVisualCommand<T>(text, image, tooltip, shortCut));
			Command foundCommand = this.activeWorkItem.RootWorkItem.Commands[commandName];
			if (foundCommand != null)
			{
				foundCommand.AddInvoker(guiItem, DEFAULT_COMMAND_INVOKER);
				foundCommand.Status = commandStatus;
				// The cast goes through object because T has no constraint, and C# does not
				// convert an unconstrained type parameter straight to a class type.
				if (guiItem is ToolStripItem) 
				{
					// Unavailable hides the item, while Disabled leaves it shown but greyed.
					// Visible is never set back to true here.
					if (foundCommand.Status == CommandStatus.Unavailable)
						((ToolStripItem)(object)guiItem).Visible = false;
					else
						((ToolStripItem)(object)guiItem).Enabled = (foundCommand.Status == CommandStatus.Enabled);
				}
			}
			return foundCommand;
		}

		/// <summary>
		/// Adds a seperator into the toolstrip-command-bar
		/// </summary>
		public void AddSeparator()
		{
			this.activeSite.Add<ToolStripSeparator>(new ToolStripSeparator());
		}


		/// <summary>
		/// This method builds a separator into the menu or command-bar that later on can be called and put some commands after this separator
		/// </summary>
		/// <param name="insertionPointName">the name of the command-insertion-point</param>
		/// <param name="visible">the insertion-point is visible or not ?</param>
		public void CreateInsertionPoint(string insertionPointName, bool visible)
		{
			// The separator is added even when hidden, because the site registered below is built
			// on it.
			ToolStripSeparator separator = new ToolStripSeparator();
			this.activeSite.Add<ToolStripSeparator>(separator);
			separator.Visible = visible;
			// The name goes into the helper's work item, which is the root one in CommandBuilder,
			// and is then reachable through the indexer.
			this.activeWorkItem.UIExtensionSites.RegisterSite(insertionPointName, new MelteRel.Infrastructure.Libraries.UI.AfterSeparatorUIAdapter(separator,!visible));
		}

		/// <summary>
		/// Calls createInsertionPoint. Puts no visible command (no separator). creates logical seperator -> so commands can be put after this separator-item
		/// </summary>
		/// <param name="insertionPointName">the name of the insertionpoint.</param>
		public void CreateInsertionPoint(string insertionPointName)
		{
			CreateInsertionPoint(insertionPointName, false);
		}



		/// <summary>
		/// Build a command "just" containing further commands
		/// </summary>
		/// <param name="extensionName">the extension-name of the command with further commands</param>
		/// <param name="text">the text of the command with extended commands</param>
		public T BuildContainerCommand(string extensionName, string text)
		{
			return BuildContainerCommand(extensionName, text, string.Empty, null, null);
		}

		/// <summary>
		/// Build a command "just" containing further commands
		/// </summary>
		/// <param name="extensionName">the extension-name of the command with further commands</param>
		/// <param name="text">the text of the command with extended commands</param>
		/// <param name="tooltipText">tooltipText of the command with extended commands</param>
		public T BuildContainerCommand(string extensionName, string text, string tooltipText)
		{
			return BuildContainerCommand(extensionName, text, tooltipText, null, null);
		}

		/// <summary>
		/// Build a command "just" containing further commands, but has a special non-standard invoker like "DropDownOpening" instead of "Click"
		/// </summary>
		/// <param name="extensionName">the extension-name of the command with further commands</param>
		/// <param name="text">the text of the command with extended commands</param>
		/// <param name="tooltipText">tooltipText of the command with extended commands</param>
		/// <param name="image">image of the command</param>
		/// <param name="commandInvoker">the (high-transparent-UI-element-name-free) command invoker for specialized functionality (like DropDownOpening instread of click)</param>
		public T BuildContainerCommand(string extensionName, string text, string tooltipText, Image image, string commandInvoker)
		{
			T guiItem = activeSite.Add<T>(uiService.CreateVisualCommand<T>(text,
											   image,
											   tooltipText,
											   Keys.None));
			// Only a ToolStripMenuItem gets the command wired and its drop-down registered. For
			// any other item type the command is untouched and no site exists, so the indexer
			// returns null for that name.
			ToolStripMenuItem menuItem = guiItem as ToolStripMenuItem;
			if (menuItem != null)
			{
				Command cmd = this.activeWorkItem.RootWorkItem.Commands[extensionName];
				// A null or empty invoker falls back to "Click". For example, "DropDownOpening"
				// runs the command when the drop-down opens.
				cmd.AddInvoker(menuItem, (commandInvoker == null || commandInvoker.Equals(string.Empty)) ? DEFAULT_COMMAND_INVOKER : commandInvoker);
				// The status is always Enabled here; callers that need another status set it after
				// this call.
				cmd.Status = CommandStatus.Enabled;
				// The extension name serves as both command name and site name. For example,
				// "Attachments" is then reachable as helper["Attachments"].
				this.activeWorkItem.UIExtensionSites.RegisterSite(extensionName,  menuItem.DropDownItems);
			}
			return guiItem;
		}

		/// <summary>
		/// builds a new command for this helper with default-settings ...
		/// </summary>
		/// <param name="text">text of the item</param>
		/// <param name="commandName">unique name of the command</param>
		/// <param name="image">image of the button</param>
		public Command BuildCommand(string text, string commandName, Image image)
		{
			// Defaults are no tooltip, no shortcut and Enabled.
			return BuildCommand(text, commandName, image, string.Empty, Keys.None, CommandStatus.Enabled);
		}

		/// <summary>
		/// builds a new command for this helper , but status not defined by default (enable/disable ...)
		/// </summary>
		/// <param name="text">text of the item</param>
		/// <param name="commandName">unique name of the command</param>
		/// <param name="image">image of the button</param>
		/// <param name="commandStatus">status of the command (enabled, disabled, unavailable)</param>
		public Command BuildCommand(string text, string commandName, Image image, CommandStatus commandStatus)
		{
			return BuildCommand(text, commandName, image, string.Empty, Keys.None, commandStatus);
		}

		/// <summary>
		/// builds a new command for this helper , but with custom shortcuts
		/// </summary>
		/// <param name="text">text of the item</param>
		/// <param name="commandName">unique name of the command</param>
		/// <param name="image">image of the button</param>
		/// <param name="shortCut">the key combination for the menu-item ... like Keys.S|Keys.Control</param>
		public Command BuildCommand(string text, string commandName, Image image, Keys shortCut, CommandStatus commandStatus)
		{
			return BuildCommand(text, commandName, image, string.Empty, shortCut, commandStatus);
		}

		/// <summary>
		/// builds a new command for this helper , but with custom shortcuts.
		/// </summary>
		/// <param name="text">text of the item</param>
		/// <param name="commandName">unique name of the command</param>
		/// <param name="image">image of the button</param>
		/// <param name="shortCut">the key combination for the menu-item ... like Keys.S|Keys.Control</param>
		public Command BuildCommand(string text, string commandName, Image image, Keys shortCut)
		{
			return BuildCommand(text, commandName, image, string.Empty, shortCut, CommandStatus.Enabled);
		}

		/// <summary>
		/// builds a new command for this helper , but with custom tooltip
		/// </summary>
		/// <param name="text">text of the item</param>
		/// <param name="commandName">unique name of the command</param>
		/// <param name="image">image of the button</param>
		/// <param name="tooltip">the tooltip for the command that will be shown while hovering the item</param>
		public Command BuildCommand(string text, string commandName, Image image, string tooltip)
		{
			return BuildCommand(text, commandName, image, tooltip, Keys.None, CommandStatus.Enabled);
		}

		/// <summary>
		/// Automatically build the command by the textdefinition inside of the resourcementioned inside of the commandcommandresouceprovider-set ...
		/// </summary>
		/// <param name="commandName">name of the command</param>
		public Command AutoBuildCommand(string commandName, Keys shortCut, CommandStatus status)
		{
			CommandItemInfo info = this.resourceProvider[commandName]; 
			// On a miss the item takes the command name as text and the not-found image, with the
			// given shortcut and status.
			if (info == null)
				return BuildCommand(commandName, commandName,  MelteRel.ApplicationBase.Common.Properties.Resources.Image_Command_ApplicationNotFound, shortCut, status);

			return BuildCommand(info.Text, commandName, info.Image, info.ToolTipText, shortCut, status);
		}

		/// <summary>
		/// Automatically build the command by the textdefinition inside of the resourcementioned inside of the commandcommandresouceprovider-set ...
		/// </summary>
		/// <param name="commandName">name of the command</param>
		public Command AutoBuildCommand(string commandName, CommandStatus status)
		{
			return AutoBuildCommand(commandName, Keys.None, status);
		}

		/// <summary>
		/// Automatically build the command by the textdefinition inside of the resourcementioned inside of the commandcommandresouceprovider-set ...
		/// </summary>
		/// <param name="commandName">name of the command</param>
		public Command AutoBuildCommand(string commandName)
		{
			return AutoBuildCommand(commandName, Keys.None, CommandStatus.Enabled);
		}

		/// <summary>
		/// Automatically build the command by the textdefinition inside of the resourcementioned inside of the commandcommandresouceprovider-set ...
		/// </summary>
		/// <param name="commandName">name of the command</param>
		public Command AutoBuildCommand(string commandName, Keys shortCut)
		{
			return AutoBuildCommand(commandName, shortCut, CommandStatus.Enabled);
		}
		


		#region Constants

		/// <summary>
		/// Name of the ToolStripItem event that invokes the command by default.
		/// </summary>
		private const string DEFAULT_COMMAND_INVOKER = "Click";

		#endregion 
	} 
}
