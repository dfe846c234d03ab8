/*
 * Connects shell menu commands and project and device events to named actions and to the enabled
 * state of menu commands. Most command handlers may refresh the main client area and then run one
 * action from the ActionCatalog by name. The project event handlers switch command statuses on
 * open, create, modify and close, and the status of the UnlockProject command is read back as the
 * project's lock flag. Device state and sync events change the connect and disconnect commands and
 * the Recent Projects menu, and the isDisconnectCalled field passes a flag from OnDisconnect to
 * the sync-lost handling. The window title is rebuilt from the tool identity and the project path
 * carried by project events.
 */
using MelteRel.ApplicationBase.Interface;
using MelteRel.ApplicationBase.Common.Properties;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using JaldeMex.Cet.Shell;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.ApplicationBase.Interface.ProjectManagement;
using MelteRel.ApplicationBase.Module.Commands;
using JaldeMex.Cet.LookAndFeel;



namespace MelteRel.ApplicationBase.Common.Commands
{
    /// <summary>
    /// WorkItem and ActionCatalog are not declared in this class, so they come from
    /// ServiceInjectionBase. Command handlers bind by the command name in their attribute and event
    /// handlers by topic name, so renaming a method changes nothing, but changing a string unbinds
    /// it.
    /// </summary>
    public class DefaultCommandHandler : ServiceInjectionBase
    {
        #region Delegates With Event Naming Conventions

        /// <summary>
        /// Has the same signature as UpdateMenuSyncStates, so OnDeviceSynchronizedChanged can pass
        /// that method to BeginInvoke on the shell form.
        /// </summary>
        private delegate void UpdateDeviceSyncState(DeviceSyncEventArgs state);

        /// <summary>
        ///     Callback delegate definition for managed events that occur outside the user interface thread.
        ///     No naming convention should be applied since the individual events will define the actual name.
        /// </summary>
        /// <param name="state">The change state information for a DTM.</param> 
        private delegate void UpdateState(DeviceEventArgs state);

        #endregion

        #region Services Injections (Dependencies)

        /// <summary>
        /// Supplies the open project, its active device node, the dirty flag and the default
        /// connection point. Many handlers use it without a null check.
        /// </summary>
        [ServiceDependency]
        public IProjectService ProjectService { get; set; }

        /// <summary>
        /// Supplies the shell form handle used as dialog owner and for thread marshalling, and sets
        /// the window title.
        /// </summary>
        [ServiceDependency]
        public IShellUIService ShellUIService { get; set; }

        /// <summary>
        /// Used only by UpdateTitle, for the program name and version.
        /// </summary>
        [ServiceDependency]
        public IToolIdentity ToolIdentity { get; set; }

        #endregion

        #region Private attributes

        /// <summary>
        /// Starts with a backslash because GetActiveDeviceMenus joins it directly to
        /// ShellConstants.TOOL_EXE_DIR.
        /// </summary>
        private const string MENU_TEMPLATE_PATH = "\\Data\\Xml\\DTMMenuTemplate.xml";
        /// <summary>
        /// Function identifier sent to the active device's ExecuteFunction when a protected project
        /// opens in the locked state. UNLOCK_PROJECT is sent in the unlocked case.
        /// </summary>
        private const string LOCK_PROJECT = "1235";
        private const string UNLOCK_PROJECT = "1236";
        /// <summary>
        /// Holds the device menu from the last DeviceFunctionsCommandHandler call, so its items can
        /// be cleared before a new one is built.
        /// </summary>
        private ToolStripMenuItem menu;

        /// <summary>
        /// OnDisconnect sets this flag. UpdateMenuSyncStates reads and clears it on sync loss, so a
        /// disconnect the user asked for does not also call DisConnect on the default connection
        /// point.
        /// </summary>
        private bool isDisconnectCalled = false;

        /// <summary>
        /// Runs the named action on this WorkItem with both extra arguments null. This is the path
        /// taken by nearly every menu command below.
        /// </summary>
        private void ExecuteNullParamAction(string actionName)
        {
            ActionCatalog.Execute(actionName, WorkItem, null, null);
        }

        #endregion

        #region Command Handlers

        /// <summary>
        /// Rebuilds the device functions menu. It fires DeviceFunctionsRequested first, then
        /// replaces the extension site's contents with the items of a freshly built device menu.
        /// </summary>
        [CommandHandler("SoMove::File::Loader::DeviceFunctionsCommand")]
        public void DeviceFunctionsCommandHandler(
            object sender,
            EventArgs e)
        {
            // The topic lookup can return null, and then no event is fired before the menu is
            // rebuilt.
            EventTopic eventTopic = WorkItem.EventTopics["DeviceFunctionsRequested"];

            if (eventTopic != null)
            {
                // Fired with global scope, so subscribers outside this WorkItem also receive it.
                eventTopic.Fire(this, EventArgs.Empty, WorkItem, PublicationScope.Global);
            }

            if (menu != null)
            {
                // Empties the old menu before the field is overwritten, so no items of the
                // previous device stay attached to it.
                menu.DropDownItems.Clear();
            }

            menu = GetActiveDeviceMenus();
            // The site is cleared even when the new menu is null. For example, with no template
            // file or no active node, the site ends up empty.
            WorkItem.UIExtensionSites["SoMove::File::Loader::DeviceFunctionsCommand"].Clear();
            if (menu != null)
            {
                // Always reads index 0 because the loop counts on each Add taking that item out of
                // menu.DropDownItems (a ToolStripItem has one owner at a time). This is what
                // shrinks the count to zero.
                while (menu.DropDownItems.Count != 0)
                {
                    WorkItem.UIExtensionSites["SoMove::File::Loader::DeviceFunctionsCommand"].Add(menu.DropDownItems[0]);
                }
            }
        }

        #region Status Strip

        [CommandHandler("SoMove::File::CreateProjectOnline")]
        public void CreateProjectOnlineCommandHandler(object sender, EventArgs e)
        {
             ExecuteNullParamAction("SoMove:\\Common\\CreateProjectOnlineAction");
        }

        [CommandHandler("SoMove::Device::EditConnection")]
        public void EditConnectionCommandHandler(object sender, EventArgs e)
        {
            // Refreshes the main client area before the action runs. Handlers without this call
            // leave the area as it is.
            RefreshMainClientArea();
            ExecuteNullParamAction("SoMove:\\Common\\EditConnectionAction");
        }

        #endregion

        #region Tools Menu

        [CommandHandler("SoMove::Tools::ExternalTools")]
        public void ExternalToolsCommandHandler(object sender, EventArgs e)
        {
            RefreshMainClientArea();
            ExecuteNullParamAction("SoMove:\\Common\\DisplayExternalToolsWindowAction");
        }

        [CommandHandler("SoMove::Tools::UpdateCatalog")]
        public void UpdateCatalogCommandHandler(object sender, EventArgs e)
        {
            RefreshMainClientArea();
            ExecuteNullParamAction("SoMove:\\Common\\UpdateCatalogAction");
        }

        #endregion

        #region File Menu

        [CommandHandler("SoMove::File::NewProject")]
        public void NewProjectCommandHandler(object sender, EventArgs e)
        {
            RefreshMainClientArea();
            ExecuteNullParamAction("SoMove:\\Common\\CreateProjectAction");
        }

        [CommandHandler("SoMove::File::OpenProject")]
        public void OpenProjectCommandHandler(object sender, EventArgs e)
        {
            RefreshMainClientArea();
            ExecuteNullParamAction("SoMove:\\Common\\OpenProjectAction");
        }

        [EventSubscription("HistoryItemSelected")]
        public void HistoryItemSelectedHandler(object sender, ProjectEventArgs e)
        {
            RefreshMainClientArea();
            // Unlike the OpenProject command, this passes e.Data, the project chosen from the
            // history list, as the action's last argument rather than null.
            ActionCatalog.Execute("SoMove:\\Common\\OpenProjectAction", WorkItem, null, e.Data);
        }

        [CommandHandler("SoMove::File::CloseProject")]
        public void CloseProjectCommandHandler(object sender, EventArgs e)
        {
            RefreshMainClientArea();
            ExecuteNullParamAction("SoMove:\\Common\\CloseProjectAction");
        }

        [CommandHandler("SoMove::File::Save")]
        public void SaveProjectCommandHandler(object sender, EventArgs e)
        {
            RefreshMainClientArea();
            ExecuteNullParamAction("SoMove:\\Common\\SaveProjectAction");
        }

        [CommandHandler("SoMove::File::SaveAs")]
        public void SaveAsProjectCommandHandler(object sender, EventArgs e)
        {
            RefreshMainClientArea();
            ExecuteNullParamAction("SoMove:\\Common\\SaveAsProjectAction");
        }

        [CommandHandler("SoMove::File::ProjectProperties")]
        public void ProjectPropertiesCommandHandler(object sender, EventArgs e)
        {
            ExecuteNullParamAction("SoMove:\\Common\\DisplayProjectPropertiesAction");
        }

        /// <summary>
        /// Changes the open project's password through ModifyProtection; the project takes the
        /// new protection only when the dialog ends with OK.
        /// </summary>
        [CommandHandler("SoMove::File::ModifyPassword")]
        public void ModifyPasswordCommandHandler(object sender, EventArgs e)
        {
            // The dialog starts from the project's current protection type and hash. The using
            // block disposes it once any changes have been copied back.
            using (ModifyProtection modifyProtection = new ModifyProtection(ProjectService.Project.ProtectionType))
            {
                modifyProtection.ProtectionHash = ProjectService.Project.ProtectionHash;
                // Preset to true, so any way of closing the dialog that does not clear the flag
                // counts as a cancel and leaves the project unchanged.
                modifyProtection.IsCancel = true;
                modifyProtection.ShowDialog(ShellUIService.GetShellHandle());
                if (!modifyProtection.IsCancel)
                {
                    ProjectService.Project.ProtectionHash = modifyProtection.ProtectionHash;
                    ProjectService.Project.ProtectionType = modifyProtection.ProtectionType;
                    ProjectService.Project.IsProtected = modifyProtection.IsProtected;
                    // Marking the project dirty lets Save apply the change, and UpdateTitle shows
                    // the asterisk on the next ProjectModified or similar event.
                    ProjectService.IsDirty = true;
                }
            }
        }

        #endregion

        #region Device Menu

        [CommandHandler("SoMove::Device::DeviceCatalog")]
        public void ShowDeviceCatalogCommandHandler(object sender, EventArgs e)
        {
            ExecuteNullParamAction("SoMove:\\Common\\DisplayDeviceCatalogAction");
        }

        #endregion

        #region Print Submenu

        [CommandHandler("SoMove::File::Print")]
        public void PrintCommandHandler(object sender, EventArgs e)
        {
            RefreshMainClientArea();
            ExecuteNullParamAction("SoMove:\\Common\\PrintAction");
        }

        [CommandHandler("SoMove::File::PrintPreview")]
        public void PrintPreviewCommandHandler(object sender, EventArgs e)
        {
            RefreshMainClientArea();
            ExecuteNullParamAction("SoMove:\\Common\\PrintPreviewAction");
        }

        [CommandHandler("SoMove::File::PageSetup")]
        public void PageSetupCommandHandler(object sender, EventArgs e)
        {
            RefreshMainClientArea();
            ExecuteNullParamAction("SoMove:\\Common\\PrintPageSetupAction");
        }

        [CommandHandler("SoMove::File::PrinterSettings")]
        public void PrintSettingsCommandHandler(object sender, EventArgs e)
        {
            ExecuteNullParamAction("SoMove:\\Common\\PrintSettingsAction");
        }

        [CommandHandler("SoMove::File::PrintCard")]
        public void PrintCardCommandHandler(object sender, EventArgs e)
        {
            ExecuteNullParamAction("SoMove:\\Common\\PrintCardAction");
        }

        #endregion

        #region Other Commands

        [CommandHandler("SoMove::Help::ApplicationHelp")]
        public void DisplayApplicationHelpCommandHandler(object sender, EventArgs e)
        {
            ExecuteNullParamAction("SoMove:\\Common\\DisplayApplicationHelpAction");
        }

        [CommandHandler("SoMove::Help::ShowTutorials")]
        public void ShowTutorialsCommandHandler(object sender, EventArgs e)
        {
            RefreshMainClientArea();
            ExecuteNullParamAction("SoMove:\\Common\\DisplayTutorialsAction");
        }

        [CommandHandler("SoMove::Help::GettingStarted")]
        public void GettingStartedCommandHandler(object sender, EventArgs e)
        {
            ExecuteNullParamAction("SoMove:\\Common\\DisplayGettingStartedAction");
        }

        [CommandHandler("SoMove::File::ExportToPDF")]
        public void ExportToPdfCommandHandler(object sender, EventArgs e)
        {
            RefreshMainClientArea();
            ExecuteNullParamAction("SoMove:\\Common\\ExportToPdfAction");
        }

        [CommandHandler("SoMove::File::WiringDiagram")]
        public void WiringDiagramCommandHandler(object sender, EventArgs e)
        {
            RefreshMainClientArea();
            ExecuteNullParamAction("SoMove:\\Common\\WiringDiagramAction");
        }

        [CommandHandler("SoMove::File::ExportToTextFile")]
        public void ExportToTextCommandHandler(object sender, EventArgs e)
        {
            RefreshMainClientArea();
            ExecuteNullParamAction("SoMove:\\Common\\ExportToTextFileAction");
        }

        [CommandHandler("SoMove::File::ExportToExcelFile")]
        public void FileExportToExcelCommandHandler(object sender, EventArgs e)
        {
            RefreshMainClientArea();
            ExecuteNullParamAction("SoMove:\\Common\\ExportToExcelFileAction");
        }

        [CommandHandler("SoMove::File::ExportToXHTMLFile")]
        public void ExportToXHTMLCommandHandler(object sender, EventArgs e)
        {
            ExecuteNullParamAction("SoMove:\\Common\\ExportToXHTMLAction");
        }

        [CommandHandler("SoMove::File::Loader::ToolPreferences")]
        public void ToolPreferencesCommandHandler(object sender, EventArgs e)
        {
            RefreshMainClientArea();
            ExecuteNullParamAction("SoMove:\\Common\\DisplayToolPreferencesAction");
        }

        [CommandHandler("SoMove::File::Loader::DeviceConversion")]
        public void DeviceConversionCommandHandler(object sender, EventArgs e)
        {
            RefreshMainClientArea();
            ExecuteNullParamAction("SoMove:\\Common\\DeviceConversionAction");
        }

        [CommandHandler("SoMove::Help::UpdateSoftware")]
        public void UpdateSoftwareCommandHandler(object sender, EventArgs e)
        {
            RefreshMainClientArea();
            ExecuteNullParamAction("SoMove:\\Common\\SoftwareUpdateAction");
        }

        #endregion

        #region Application Event Handling

        [EventSubscription("topic://Tool/Exit")]
        public void ApplicationExitHandler(object sender, EventArgs e)        
        {
            // Only a FormClosingEventArgs is passed on to the exit action. Any other argument type
            // makes this handler do nothing.
            FormClosingEventArgs arg = e as FormClosingEventArgs;

            if (arg != null)
            {
                ActionCatalog.Execute("SoMove:\\Common\\ExitApplicationAction", WorkItem, null, arg);
            }
         }

        [EventSubscription("Project.ProjectModified")]
        public void OnProjectModified(object sender, ProjectEventArgs args)
        {
            // Nothing changes while there is no active node.
            if (ProjectService.ActiveNode != null)
			{   
                //Save cannot be executed if Project is Locked
                if (WorkItem.Commands["SoMove::File::UnlockProject"].Status == CommandStatus.Disabled)
                {
                    WorkItem.Commands["SoMove::File::Save"].Status = CommandStatus.Enabled;
                }
                WorkItem.Commands["SoMove::File::SaveAs"].Status = CommandStatus.Enabled;
            }
        }

        /// <summary>
        /// Sets the command statuses for an opened or created project. The UnlockProject status
        /// left by earlier code decides whether the project opens locked or unlocked.
        /// </summary>
        [EventSubscription("Project.ProjectOpen")]
        [EventSubscription("Project.ProjectCreated")]
        public void OnProjectAvailable(object sender, ProjectEventArgs args)
        {
           //M413348 - Display the status of the project as available when it is opened.
            if (WorkItem.Commands.Contains("SoMove::File::Loader::DeviceFunctionsCommand"))
            {
                // Guarded with Contains because this command is not always registered. The other
                // commands are indexed directly.
                WorkItem.Commands["SoMove::File::Loader::DeviceFunctionsCommand"].Status = CommandStatus.Enabled;
            }
            WorkItem.Commands["SoMove::File::CloseProject"].Status = CommandStatus.Enabled;
            WorkItem.Commands["SoMove::File::Save"].Status = CommandStatus.Enabled;
            WorkItem.Commands["SoMove::File::SaveAs"].Status = CommandStatus.Enabled;
            WorkItem.Commands["SoMove::Device::ConnectToDevice"].Status = CommandStatus.Enabled;
            WorkItem.Commands["SoMove::Device::StoreValuesToDevice"].Status = CommandStatus.Enabled;
            WorkItem.Commands["SoMove::Device::LoadValuesFromDevice"].Status = CommandStatus.Enabled;
            WorkItem.Commands["SoMove::Device::DisconnectFromDevice"].Status = CommandStatus.Disabled;
            WorkItem.Commands["SoMove::File::PrintPreview"].Status = CommandStatus.Enabled;
            WorkItem.Commands["SoMove::File::Print"].Status = CommandStatus.Enabled;
            WorkItem.Commands["SoMove::File::PageSetup"].Status = CommandStatus.Enabled;
            WorkItem.Commands["SoMove::File::ExportToPDF"].Status = CommandStatus.Enabled;
            WorkItem.Commands["SoMove::File::WiringDiagram"].Status = CommandStatus.Enabled;   
            // Catalog update stays disabled while a project is open. OnProjectClosed enables it
            // again.
            WorkItem.Commands["SoMove::Tools::UpdateCatalog"].Status = CommandStatus.Disabled;


            WorkItem.Commands["SoMove::File::CreatePassword"].Status = CommandStatus.Enabled;
            // An empty or null hash means the project has no password. Then only CreatePassword is
            // enabled among the password commands, and the project counts as unlocked.
            if (String.IsNullOrEmpty(ProjectService.Project.ProtectionHash))
            {
                WorkItem.Commands["SoMove::File::ModifyPassword"].Status = CommandStatus.Disabled;
                WorkItem.Commands["SoMove::File::RemovePassword"].Status = CommandStatus.Disabled;
                WorkItem.Commands["SoMove::File::UnlockProject"].Status = CommandStatus.Disabled;
            }
            else
            {
                // With a password present, creating another one is not offered. Modify and Remove
                // are enabled here but may be disabled again just below.
                WorkItem.Commands["SoMove::File::CreatePassword"].Status = CommandStatus.Disabled;
                
                WorkItem.Commands["SoMove::File::ModifyPassword"].Status = CommandStatus.Enabled;
                WorkItem.Commands["SoMove::File::RemovePassword"].Status = CommandStatus.Enabled;


                //If the unlock command is enabled, the project is locked
                if (WorkItem.Commands["SoMove::File::UnlockProject"].Status == CommandStatus.Enabled)
                {
                    // Locked project: every password command is disabled, and the lock function is
                    // sent to the active node, which is cast to IDeviceBase without a check.
                    WorkItem.Commands["SoMove::File::CreatePassword"].Status = CommandStatus.Disabled;
                    WorkItem.Commands["SoMove::File::ModifyPassword"].Status = CommandStatus.Disabled;
                    WorkItem.Commands["SoMove::File::RemovePassword"].Status = CommandStatus.Disabled;
                    ((IDeviceBase)ProjectService.ActiveNode).ExecuteFunction(LOCK_PROJECT);
                    // Must run after the statuses set above, because it turns off Save and
                    // LoadValuesFromDevice, which this method enabled earlier.
                    ProjectLocked_DisableMenus();
                }
                else
                {
                    // Unlocked project: UnlockProject is disabled, which also records the unlocked
                    // state that OnProjectModified and OnDeviceStateFinished read.
                    WorkItem.Commands["SoMove::File::UnlockProject"].Status = CommandStatus.Disabled;
                    WorkItem.Commands["SoMove::File::ModifyPassword"].Status = CommandStatus.Enabled;
                    WorkItem.Commands["SoMove::File::RemovePassword"].Status = CommandStatus.Enabled;
                    ((IDeviceBase)ProjectService.ActiveNode).ExecuteFunction(UNLOCK_PROJECT);
                }
            }                
        }

        /// <summary>
        /// Disables the two commands that must not run on a locked project. Both OnProjectAvailable
        /// and OnProjectModified depend on Save staying disabled in that state.
        /// </summary>
        void ProjectLocked_DisableMenus()
        {
            WorkItem.Commands["SoMove::File::Save"].Status = CommandStatus.Disabled;
            WorkItem.Commands["SoMove::Device::LoadValuesFromDevice"].Status = CommandStatus.Disabled;
 
        }

       [EventSubscription("ProjectActive")]
       [EventSubscription("Project.ProjectOpen")]
        public void OnProjectActive(object sender, ProjectEventArgs args) 
        {
            // Device conversion is available only while no project is open. OnProjectClosed
            // enables it again.
            WorkItem.Commands["SoMove::File::Loader::DeviceConversion"].Status = CommandStatus.Disabled;
        }

        /// <summary>
        /// Largely the reverse of OnProjectAvailable. The connect, store and load device commands
        /// are not changed here.
        /// </summary>
        [EventSubscription("Project.ProjectClosed")]
        public void OnProjectClosed(object sender, ProjectEventArgs args)
        {
            //Hide the Device menu when project is closed
            if (WorkItem.Commands.Contains("SoMove::File::Loader::DeviceFunctionsCommand"))
            {
                // Set to Unavailable rather than Disabled, which hides the device menu entry
                // instead of greying it out.
                WorkItem.Commands["SoMove::File::Loader::DeviceFunctionsCommand"].Status = CommandStatus.Unavailable;
            }
            WorkItem.Commands["SoMove::File::CloseProject"].Status = CommandStatus.Disabled;
            WorkItem.Commands["SoMove::File::Save"].Status = CommandStatus.Disabled;
            WorkItem.Commands["SoMove::File::SaveAs"].Status = CommandStatus.Disabled;
            WorkItem.Commands["SoMove::Device::DisconnectFromDevice"].Status = CommandStatus.Disabled;
            WorkItem.Commands["SoMove::File::PageSetup"].Status = CommandStatus.Disabled;
            WorkItem.Commands["SoMove::File::PrintPreview"].Status = CommandStatus.Disabled;
            WorkItem.Commands["SoMove::File::Print"].Status = CommandStatus.Disabled;
            WorkItem.Commands["SoMove::File::ExportToPDF"].Status = CommandStatus.Disabled;
            WorkItem.Commands["SoMove::File::WiringDiagram"].Status = CommandStatus.Disabled;
            WorkItem.Commands["SoMove::File::Loader::DeviceConversion"].Status = CommandStatus.Enabled;
           
            WorkItem.Commands["SoMove::Tools::UpdateCatalog"].Status = CommandStatus.Enabled;

            WorkItem.Commands["SoMove::File::CreatePassword"].Status = CommandStatus.Disabled;
            WorkItem.Commands["SoMove::File::ModifyPassword"].Status = CommandStatus.Disabled;
            WorkItem.Commands["SoMove::File::RemovePassword"].Status = CommandStatus.Disabled;
            // Disabling UnlockProject also resets the lock flag, so the next project starts out
            // unlocked unless other code enables it.
            WorkItem.Commands["SoMove::File::UnlockProject"].Status = CommandStatus.Disabled;
        }

        #endregion

        #region MainWindow Event Subscriptions


        /// <summary>
        /// Subscribed to the shell-loaded topic on a background thread and to five project topics.
        /// Every route ends in the private UpdateTitle.
        /// </summary>
        [EventSubscription("topic://ShellFormLoaded", ThreadOption.Background)]
        [EventSubscription("Project.ProjectClosed")]
        [EventSubscription("Project.ProjectOpen")]
        [EventSubscription("Project.ProjectCreated")]
        [EventSubscription("Project.ProjectIsClean")]
        [EventSubscription("Project.ProjectModified")]
        public void UpdateTitle(object sender, EventArgs args)
        {
            UpdateTitle(args);
        }

        private void UpdateTitle(EventArgs args)
        {
            // Does nothing until all three services are injected, so an early event leaves the
            // title unchanged.
            if (ToolIdentity != null && ShellUIService != null && ProjectService != null)
            {
                // build the display title string
                string projectNameMarker = string.Empty;
                string readOnlyMarker = string.Empty;
                ProjectEventArgs eventArgs = args as ProjectEventArgs;

                // Only a ProjectEventArgs with a non-empty Data adds a project segment. Any other
                // argument, or one with empty Data, gives a title of program name and version
                // only.
                if (eventArgs != null && !string.IsNullOrEmpty(eventArgs.Data))
                {
                    string projectName = eventArgs.Data;

                    projectNameMarker = projectName;

                    FileInfo fileInfo = new FileInfo(projectNameMarker);

                    // Uses the file name without its folder and adds an asterisk when the project
                    // is dirty. For example, program "Tool", version "2.1" and Data "C:\p\a.prj"
                    // give "Tool - V2.1 - a.prj*".
                    projectNameMarker = string.Concat(" - ", fileInfo.Name, (ProjectService.IsDirty ? "*" : string.Empty));

                    //set markers
                    if ((fileInfo.IsReadOnly) && File.Exists(projectName))
                    {
                        // Added only for a file that exists and is read-only. It is appended after
                        // the name and any asterisk.
                        readOnlyMarker = string.Format(" {0}", Resources.Title_ReadOnly);
                    }
                }

                projectNameMarker += readOnlyMarker;

                // update title            
                ShellUIService.Title = string.Format("{0} - V{1}{2}", ToolIdentity.ProgramName, ToolIdentity.ProgramVersion, projectNameMarker);
            }

        }
        #endregion


        /// <summary>
        /// Returns null when the menu template file is missing or there is no active node.
        /// Otherwise it builds the device menu from the active node's DTM and the template text.
        /// </summary>
        public ToolStripMenuItem GetActiveDeviceMenus()
        {
            string menuTemplateLocal = ShellConstants.TOOL_EXE_DIR + MENU_TEMPLATE_PATH;
            string menuTemplate;

            //Read the modified menu template.
            if (File.Exists(menuTemplateLocal))
            {
                menuTemplate = File.ReadAllText(menuTemplateLocal);
            }
            else
            {                
                return null;
            }

            ToolStripMenuItem devMenu;
            ToolStripMenuItem toolMenu;
            if (ProjectService.ActiveNode != null)
            {

                // The DTM proxy is open only inside this block. The built menu is used after the
                // proxy has been disposed.
                using (OEMFDTContainer.Runtime.IDTMProxy dtm = ((IDeviceBase)ProjectService.ActiveNode).DTMListItem.OpenDTM())
                {
                    // build the menu for either online or offline DTM
                    DevicemenuBuilder mbuilder = new DevicemenuBuilder(Resources.Command_Device, menuTemplate, this.ProjectService);
                    // Builds the menu under the Resources.Command_Device title, and the builder
                    // also receives the project service.
                    devMenu = mbuilder.GetMenuFromDTM(dtm);               

                    //Change had to be done to this build menu, since module is used by so many other tools. 
                    toolMenu = new ToolStripMenuItem(Resources.Command_Device);

                    // check that its not null first
                    if (toolMenu != null)
                    {
                        // The new item takes over the built menu's drop-down, so the caller sees
                        // the same sub-items under a separate top-level item.
                        toolMenu.DropDown = devMenu.DropDown;                       
                    }

                }

            }
            else
            {
                return null;
            }


            return toolMenu;
        }


        #region "Device Synchronization"
        /// <summary>
        /// Arrives on a background thread. Menu changes are marshalled to the shell form's UI
        /// thread before UpdateMenuSyncStates runs.
        /// </summary>
        [EventSubscription("DeviceSynchronizedChanged", ThreadOption.Background)]
        public void OnDeviceSynchronizedChanged(object sender, DeviceSyncEventArgs e)
        {
            // Make sure to update the form on the UI Thread.
            UpdateDeviceSyncState update = UpdateMenuSyncStates;
            ShellForm shellForm = ShellUIService.GetShellHandle();
            if (shellForm.InvokeRequired)
            {
                // BeginInvoke queues the update and returns at once, so it runs after this handler
                // has finished.
                shellForm.BeginInvoke(update, new object[] { e });
            }
            else
            {
                UpdateMenuSyncStates(e);
            }
        }
        #endregion




        #region "Device State Handling"
        /// <summary>
        /// State comparison to help enable/disable project menus after connection, disconnection, etc.
        /// This event fires off when we change the offline/online state of our DTM.
        /// </summary>

        private OEMFDTContainer.Runtime.DTMStateEnum previousState = OEMFDTContainer.Runtime.DTMStateEnum.Offline;


        /// <summary>
        /// Changes the device commands based on the move from previousState to the new DTM state.
        /// Only three particular transitions change anything.
        /// </summary>
        [EventSubscription("DeviceMenuSyncStateChanged", ThreadOption.UserInterface)]
        public void OnDeviceStateFinished(object sender, DeviceEventArgs dtmStateInfo)
        {
            // Ignore busy states.
            if (dtmStateInfo.DtmState == OEMFDTContainer.Runtime.DTMStateEnum.Busy)
            {
                // Busy states return before previousState is updated. So Offline_Connected, then
                // Busy, then Offline_Disconnected is still treated as a disconnect.
                return;
            }

            // Catch any exceptions that the UI may throw (i.e. can't call ConnectToDevice when not in offline connected).
            try
            {
                //Command for connecting to the Device
                if (previousState == OEMFDTContainer.Runtime.DTMStateEnum.Offline_ConnectionAvailable && dtmStateInfo.DtmState == OEMFDTContainer.Runtime.DTMStateEnum.Offline_Connected)
                {
                    WorkItem.Commands["SoMove::Device::ConnectToDevice"].Status = CommandStatus.Disabled;
                    WorkItem.Commands["SoMove::Device::StoreValuesToDevice"].Status = CommandStatus.Disabled;
                    WorkItem.Commands["SoMove::Device::LoadValuesFromDevice"].Status = CommandStatus.Disabled;
                    WorkItem.Commands["SoMove::Device::DisconnectFromDevice"].Status = CommandStatus.Enabled;
                }

                //Command for disconnecting from device
                if (previousState == OEMFDTContainer.Runtime.DTMStateEnum.Offline_Connected && dtmStateInfo.DtmState == OEMFDTContainer.Runtime.DTMStateEnum.Offline_Disconnected)
                {
                    WorkItem.Commands["SoMove::Device::ConnectToDevice"].Status = CommandStatus.Enabled;
                    WorkItem.Commands["SoMove::Device::StoreValuesToDevice"].Status = CommandStatus.Enabled;
                    WorkItem.Commands["SoMove::Device::LoadValuesFromDevice"].Status = CommandStatus.Enabled;
                    WorkItem.Commands["SoMove::Device::DisconnectFromDevice"].Status = CommandStatus.Disabled;
                }

                //Command for connecting to the Device
                if (previousState == OEMFDTContainer.Runtime.DTMStateEnum.Offline_ConnectionPending && dtmStateInfo.DtmState == OEMFDTContainer.Runtime.DTMStateEnum.Offline_ConnectionAvailable)
                {
                    WorkItem.Commands["SoMove::Device::StoreValuesToDevice"].Status = CommandStatus.Enabled;
                    WorkItem.Commands["SoMove::Device::LoadValuesFromDevice"].Status = CommandStatus.Enabled;
                    WorkItem.Commands["SoMove::Device::ConnectToDevice"].Status = CommandStatus.Enabled;
                    WorkItem.Commands["SoMove::Device::DisconnectFromDevice"].Status = CommandStatus.Disabled;
                    // Recent Projects is enabled only on the transition from
                    // Offline_ConnectionPending to Offline_ConnectionAvailable.
                    WorkItem.Commands["SoMove::File::RecentProjects"].Status = CommandStatus.Enabled;
                }

                // Runs after the transitions so a locked project, marked by an enabled
                // UnlockProject, keeps LoadValuesFromDevice disabled even when a transition just
                // enabled it.
                if (WorkItem.Commands["SoMove::File::UnlockProject"].Status == CommandStatus.Enabled)
                {
                    WorkItem.Commands["SoMove::Device::LoadValuesFromDevice"].Status = CommandStatus.Disabled;
                }
            }
            catch
            {
                // Eat exception.
            }

            // Updated even when a command lookup threw, so the next event is compared against this
            // state.
            previousState = dtmStateInfo.DtmState;
        }

        #endregion

        /// <summary>
        /// IsSync is compared as a string. Only "YES" and "NO" have an effect, and any other value
        /// leaves the menus and connection as they are.
        /// </summary>
        private void UpdateMenuSyncStates(DeviceSyncEventArgs dtmStateInfo)
        {
            //If sync is updated, enable device menus
            if (dtmStateInfo.IsSync.Equals("YES"))
            {
                // Sync is restored, so the Recent Projects items are disabled.
                SetRecentProjectMenuState(false);
            }

            // If Sync is lost, then will disable device menus
            else if (dtmStateInfo.IsSync.Equals("NO"))
            {
                // Sync is lost, so Recent Projects is opened up again, the active node goes
                // offline, and the connection point is disconnected.
                WorkItem.Commands["SoMove::File::RecentProjects"].Status = CommandStatus.Enabled;
                // Enable press of file recent projects and disable project related commands
                SetRecentProjectMenuState(true);

                if (ProjectService.ActiveNode != null)
                {
                    ((IDeviceBase)ProjectService.ActiveNode).GoOffline(true);            
                }

                // Skips DisConnect when OnDisconnect already took the device offline, then clears
                // the flag so the next sync loss disconnects again.
                if (!isDisconnectCalled && ProjectService.DefaultConnectionPoint != null)
                {
                    ProjectService.DefaultConnectionPoint.DisConnect(true);
                }

                isDisconnectCalled = false;
            }
        }

        /// <summary>
        /// Switches the Recent Projects items on or off, leaving the last two entries in the site
        /// untouched. For example, with 5 entries, items 0 to 2 are set and the method returns
        /// after the third.
        /// </summary>
        private void SetRecentProjectMenuState(bool state)
        {
            //Hide Device Menu and enable RecentProject
            UIExtensionSite siteRecentMenu = WorkItem.UIExtensionSites["RecentProjects"];
            int countMenu = siteRecentMenu.Count;
            // A site with exactly one entry is left alone.
            if (countMenu == 1)
            {
                return;
            }
            int iIndexMenu = 0;
            foreach (object item in siteRecentMenu)
            {
                if (item is ToolStripMenuItem)
                {
                    ((ToolStripMenuItem)item).Enabled = state;
                }  
                iIndexMenu += 1;
                // With 3 entries only the first is set. With 2 entries, countMenu - 2 is 0, which
                // the counter never equals after its increment, so both are set. With 0 entries
                // the loop does not run.
                if (iIndexMenu == countMenu - 2)
                {
                    return;
                }

            }

        }

        private void RefreshMainClientArea()
        {
            if (ShellUIService != null)
            {
                // Skipped when the shell service has not been injected, so command handlers can
                // call this unconditionally.
                ShellUIService.RefreshMainClientArea();
            }
        }

        /// <summary>
        /// Event reposnse to set the Recent Projects menu as Disabled when connection to 
        /// the device is not happening.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [EventSubscription("SoMoveLite:\\ModbusDtmError")]
        public void OnModbusDtmError(object sender, EventArgs args)
        {
            // Passing false disables the same Recent Projects items that a restored sync disables.
            SetRecentProjectMenuState(false);
        }

        /// <summary>
        /// Takes the default connection point's DTM offline through a short-lived proxy, then sets
        /// isDisconnectCalled. The sync-lost handling that follows then skips its own DisConnect.
        /// </summary>
        [CommandHandler("SoMove::Device::DisconnectFromDevice")]
        public void OnDisconnect(object sender, EventArgs args)
        {
            using(var proxy = ProjectService.DefaultConnectionPoint.DTMListItem.OpenDTM())
            {
                ((OEMFDTContainer.Runtime.IProxyBaseOnline)proxy).GoOffline(true);
            }
            
            // Set after the proxy is disposed. If going offline throws, the flag stays false, and
            // a later sync loss disconnects as usual.
            isDisconnectCalled = true;
           
        }

        #endregion
    }
}
