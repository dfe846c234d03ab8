/*
 * Registers the application-wide project and device commands in the File, View, Tools and Help
 * menus and on the main toolbar. BuildDefaultCommands fills the File menu first, then the toolbar,
 * through CommandHelper instances whose command lookups and site registrations go to
 * this.WorkItem.RootWorkItem. A CommandSet over this assembly's resources supplies texts, images
 * and tooltips for auto-built commands. The device commands instead get explicit resource texts
 * and bitmaps. Container commands and insertion points register new extension sites along the way,
 * so later indexer calls and other code can place items into them; each such site must be
 * registered before it is looked up.
 */
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using MelteRel.ApplicationBase.Interface;
using MelteRel.Infrastructure.Interface.Services;

namespace MelteRel.ApplicationBase.Common.Commands
{
    /// <summary>
    /// Builds some commands that are used throughout the application. Like ConnectTo, LoadFromDevice, StoreToDevice...
    /// These commands do not have to be defined in an XML-file since they are always available throughout the application !
    /// So these commands are defined and built here !
    /// </summary>
    public class CommandBuilder : ServiceInjectionBase
    {
        /// <summary>
        /// This method constructs the defaults like the Devicecommands and put them either in the menu of in the toolbar !
        /// </summary>
        public void BuildDefaultCommands()
        {
            // The menu is built first and the toolbar second. Both pass a status for the same
            // named commands, and each BuildCommand call overwrites it, so the toolbar call
            // decides the final status. Both give LoadValuesFromDevice and StoreValuesToDevice
            // Disabled.
            BuildDefaultMenuCommands();
            BuildDefaultToolBarCommands();
        }

        /// <summary>
        /// Items are added to the toolbar site in call order, so the separators and insertion
        /// points split the strip into groups: start point, project, save, print, then the device
        /// commands.
        /// </summary>
        private void BuildDefaultToolBarCommands()
        {
            // The extension site comes from this work item, while the helper resolves commands and
            // registers new sites on the root work item.
            UIExtensionSite ExtensionSite = this.WorkItem.UIExtensionSites["MainToolStrip"];
            // This CommandSet is the resource provider that AutoBuildCommand reads. A name it
            // cannot resolve yields an item captioned with the command name and showing the
            // not-found image.
            CommandSet commandSet = new CommandSet(Properties.Resources.ResourceManager);

            CommandHelper<IToolBarItem> builder = new CommandHelper<IToolBarItem>(ExtensionSite, 
                                                                                this.WorkItem.RootWorkItem, 
                                                                                commandSet);


            // Adds a hidden separator and registers it as the site MainToolBarStart, at the very
            // start of the toolbar.
            builder.CreateInsertionPoint("MainToolBarStart");
            builder.AddSeparator();

            // Default project commands
            builder.AutoBuildCommand("SoMove::File::NewProject");
            builder.AutoBuildCommand("SoMove::File::OpenProject");
            builder.AddSeparator();

            // Save and SaveAs start Disabled here and in the File menu. Both items are invokers of
            // the same root Command, so any later status change on that command reaches both.
            builder.AutoBuildCommand("SoMove::File::Save",CommandStatus.Disabled);
            builder.AutoBuildCommand("SoMove::File::SaveAs",CommandStatus.Disabled);
            builder.AddSeparator();

            builder.AutoBuildCommand("SoMove::File::PageSetup",  CommandStatus.Disabled);
            builder.AutoBuildCommand("SoMove::File::PrintPreview",CommandStatus.Disabled);
            builder.AutoBuildCommand("SoMove::File::Print", CommandStatus.Disabled);

            // Passing true makes this separator visible and hands false to the
            // AfterSeparatorUIAdapter, unlike the hidden insertion points elsewhere.
            builder.CreateInsertionPoint("DeviceOptionsStart",true);

            // Connect takes the Enabled default here; Disconnect, Load and Store start Disabled,
            // as in the menu.
            builder.BuildCommand(Properties.Resources.Command_ConnectToDevice, "SoMove::Device::ConnectToDevice", Properties.Resources.Image_Connect.ToBitmap());
            builder.BuildCommand(Properties.Resources.Command_DisconnectFromDevice, "SoMove::Device::DisconnectFromDevice", Properties.Resources.Image_End_Connection.ToBitmap(),CommandStatus.Disabled);
            builder.BuildCommand(Properties.Resources.Command_LoadValuesFromDevice, "SoMove::Device::LoadValuesFromDevice", Properties.Resources.Image_Load_Values_From_Device.ToBitmap(), CommandStatus.Disabled);
            builder.BuildCommand(Properties.Resources.Command_StoreValuestoDevice, "SoMove::Device::StoreValuesToDevice", Properties.Resources.Image_Store_Values_To_Device.ToBitmap(), CommandStatus.Disabled);  
        }

        /// <summary>
        /// Each builder["..."] lookup returns null when that site is not registered, so
        /// ViewToolStripMenuItem, ToolsToolStripMenuItemDROPDOWN and
        /// HelpToolStripMenuItemTOPSUBMENU must exist before this runs.
        /// </summary>
        private void BuildDefaultMenuCommands()
        {
            UIExtensionSite ExtensionSite = this.WorkItem.UIExtensionSites["FileToolStripMenuItemTOPSUBMENU"];
            CommandSet commandSet = new CommandSet(MelteRel.ApplicationBase.Common.Properties.Resources.ResourceManager);

            CommandHelper<IMenuItem> builder = new CommandHelper<IMenuItem>(ExtensionSite, 
                                                                            this.WorkItem.RootWorkItem, 
                                                                            commandSet);


            // One sub-helper variable is reused. Each container command registers its drop-down
            // items as a site, and the indexer then returns a helper bound to that site.
            CommandHelper<IMenuItem> subBuilder = null;

            builder.AddSeparator();

            builder.CreateInsertionPoint("FileMenuBottom");


            // Attachments
            builder.BuildContainerCommand("Attachments",
                                         MelteRel.ApplicationBase.Common.Properties.Resources.Command_Attachments,
                                         MelteRel.ApplicationBase.Common.Properties.Resources.Tooltip_Command_Attachments);
            // The Attachments site exists only if the created item is a ToolStripMenuItem.
            // Otherwise BuildContainerCommand registers nothing and this lookup yields null.
            subBuilder = builder["Attachments"];

            subBuilder.AutoBuildCommand("AttachEmbeddedFile",  CommandStatus.Disabled);
            subBuilder.AutoBuildCommand("SoMove::File::AttachFileLink",    CommandStatus.Disabled);
            subBuilder.AutoBuildCommand("SoMove::File::ManageAttachments", CommandStatus.Disabled);

            subBuilder.AddSeparator();
            // Hidden insertion point at the end of the Attachments submenu, registered as
            // AttachmentList for items added later.
            subBuilder.CreateInsertionPoint("AttachmentList");

            // Passwords
            builder.BuildContainerCommand("PasswordManagement",
                                          MelteRel.ApplicationBase.Common.Properties.Resources.Command_PasswordManagement,
                                          MelteRel.ApplicationBase.Common.Properties.Resources.Command_PasswordManagement);
            subBuilder = builder["PasswordManagement"];
            subBuilder.AutoBuildCommand("SoMove::File::CreatePassword",    CommandStatus.Disabled);
            subBuilder.AutoBuildCommand("SoMove::File::ModifyPassword", CommandStatus.Disabled);
            subBuilder.AutoBuildCommand("SoMove::File::RemovePassword", CommandStatus.Disabled);
            subBuilder.AutoBuildCommand("SoMove::File::UnlockProject", CommandStatus.Disabled);


            builder.AutoBuildCommand( "SoMove::File::ProjectProperties", CommandStatus.Disabled);
            builder.AddSeparator();


            // Export to files
            builder.BuildContainerCommand("ExportToFiles", MelteRel.ApplicationBase.Common.Properties.Resources.Command_Export);
            subBuilder = builder["ExportToFiles"];
            subBuilder.AutoBuildCommand("SoMove::File::ExportToPDF", CommandStatus.Disabled);
            subBuilder.AutoBuildCommand("SoMove::File::WiringDiagram", CommandStatus.Disabled);

            // Print
            builder.AddSeparator();
            // Only the menu entries carry shortcuts: Ctrl+P here, F12 and Ctrl+S for the save
            // pair, and Ctrl+O and Ctrl+N for open and new. The toolbar builds the same commands
            // with Keys.None.
            builder.AutoBuildCommand("SoMove::File::Print", Keys.P|Keys.Control,CommandStatus.Disabled);
            builder.AutoBuildCommand("SoMove::File::PrintPreview", CommandStatus.Disabled  );
            builder.AutoBuildCommand("SoMove::File::PageSetup", CommandStatus.Disabled);

            // Save commands
            builder.AddSeparator();
            builder.AutoBuildCommand( "SoMove::File::SaveAs", Keys.F12,CommandStatus.Disabled);
            builder.AutoBuildCommand( "SoMove::File::Save", Keys.S | Keys.Control, CommandStatus.Disabled);


            builder.AddSeparator();

            builder.AutoBuildCommand("SoMove::File::CloseProject", CommandStatus.Disabled );

            // The RecentProjects drop-down becomes a site of that name and is left empty here.
            builder.BuildContainerCommand("RecentProjects", 
                                          MelteRel.ApplicationBase.Common.Properties.Resources.Command_OpenRecent);
            // Open and New take the Enabled default, as on the toolbar.
            builder.AutoBuildCommand( "SoMove::File::OpenProject", Keys.O|Keys.Control);
            builder.AutoBuildCommand( "SoMove::File::NewProject", Keys.N|Keys.Control);


            // View menu
            subBuilder = builder["ViewToolStripMenuItem"];
            
            //--------------------------------------------------------------------------------
            // Communication-management
            //--------------------------------------------------------------------------------
			IMenuItem subMenu  = subBuilder.BuildContainerCommand("CommunicationDropDown", 
									 MelteRel.ApplicationBase.Common.Properties.Resources.Command_CommunicationOptions);

			// Register the menus, that are outsourced from the projecthandling-section here in this class ...
			// these menues depend on each other and therefore have to be aware of each other ...
			// they share the same overall-functionality ... so I think a common place for construction ist ok
			this.WorkItem.RootWorkItem.UIExtensionSites.RegisterSite("CommunicationMenu",
																  subMenu);


			// This lookup works because BuildContainerCommand just registered
			// CommunicationDropDown as the drop-down items of subMenu, whereas CommunicationMenu
			// refers to subMenu itself.
			subBuilder = builder["CommunicationDropDown"];
			subBuilder.CreateInsertionPoint("CommunicationOptionsStart");
			// The four device commands repeat the toolbar ones with the same names, resources and
			// statuses, so each menu item and its toolbar item share one Command.
			subBuilder.BuildCommand(Properties.Resources.Command_ConnectToDevice, "SoMove::Device::ConnectToDevice", Properties.Resources.Image_Connect.ToBitmap());
			subBuilder.BuildCommand(Properties.Resources.Command_DisconnectFromDevice, "SoMove::Device::DisconnectFromDevice", Properties.Resources.Image_End_Connection.ToBitmap(), CommandStatus.Disabled);
			subBuilder.BuildCommand(Properties.Resources.Command_LoadValuesFromDevice, "SoMove::Device::LoadValuesFromDevice", Properties.Resources.Image_Load_Values_From_Device.ToBitmap(), CommandStatus.Disabled);
			subBuilder.BuildCommand(Properties.Resources.Command_StoreValuestoDevice, "SoMove::Device::StoreValuesToDevice", Properties.Resources.Image_Store_Values_To_Device.ToBitmap(), CommandStatus.Disabled);
			// CommunicationOptionsEnd is a hidden insertion point after the four device items,
			// paired with CommunicationOptionsStart before them.
			subBuilder.CreateInsertionPoint("CommunicationOptionsEnd");

			// Other tools

			subBuilder = builder["ToolsToolStripMenuItemDROPDOWN"];
            subBuilder.AddSeparator();
            // UpdateCatalog is explicitly Enabled and is passed the resource image directly rather
            // than through ToBitmap.
            subBuilder.BuildCommand(Properties.Resources.Command_UpdateCatalog, "SoMove::Tools::UpdateCatalog", Properties.Resources.Image_EmptyIcon, CommandStatus.Enabled);


            subBuilder = builder["HelpToolStripMenuItemTOPSUBMENU"];
            // DeviceHelpMenuHolder is a hidden insertion point placed ahead of UpdateSoftware in
            // the Help drop-down.
            subBuilder.CreateInsertionPoint("DeviceHelpMenuHolder");
            subBuilder.AutoBuildCommand("SoMove::Help::UpdateSoftware", CommandStatus.Enabled);
            subBuilder.AddSeparator();

            // ApplicationHelp is bound to F1 and is enabled from the start.
            subBuilder.AutoBuildCommand("SoMove::Help::ApplicationHelp", Keys.F1, CommandStatus.Enabled);

			// CommunicationMenu was registered above on the root work item with subMenu itself as
			// the site object, not its drop-down list, so the container below is added there.
			subBuilder = builder["CommunicationMenu"];
				  
			// The DropDownOpening invoker makes the command fire when the drop-down opens instead
			// of on Click. The container's drop-down is also registered as a site under this
			// command name.
			subBuilder.BuildContainerCommand("SoMove::File::Loader::DeviceFunctionsCommand", 
				Properties.Resources.Command_Device,
				string.Empty, null, "DropDownOpening");
			// This runs after BuildContainerCommand because that call sets the command it finds to
			// Enabled. Unavailable is applied afterward.
			this.WorkItem.Commands["SoMove::File::Loader::DeviceFunctionsCommand"].Status = CommandStatus.Unavailable;
        } 
    }
}
