/*
 * Creates an offline project for a device chosen in a modal wizard. Execute first runs the
 * close-project action and stops if that close is cancelled; it then lists the catalog's device
 * types and shows ProjectWizard in the ModalWindows workspace. When DeviceSelected arrives,
 * project creation is queued on the shell's thread. CreateOfflineProject then instantiates the
 * device's DTM type from its ProgID, has the project service create the project in a temp path,
 * tears the wizard down and fires ProjectActive globally. A separate DeviceContextRemoving handler
 * unregisters the ButtonPressed property callback for device contexts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelteRel.Infrastructure.Interface;
using ActionProviderAttribute = MelteRel.Infrastructure.Interface.ActionProviderAttribute;
using MelteRel.Infrastructure.Interface.Services;
using MelteRel.ApplicationBase.Interface.Actions;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Commands;
using OEMFDTContainer.Runtime.DTMCatalogData;
using OEMFDTContainer.Runtime;
using Microsoft.Practices.CompositeUI.EventBroker;
using MelteRel.ApplicationBase.Interface.ProjectManagement;
using MelteRel.ApplicationBase.Interface.PropertyManagement;
using MelteRel.ApplicationBase.Interface.Exceptions;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.ApplicationBase.Common.Helpers;
using MelteRel.ApplicationBase.Common.Views;
using Microsoft.Practices.CompositeUI.Collections;
using MelteRel.ApplicationBase.Common.Properties;
using System.Diagnostics;
using System.ComponentModel;
using JaldeMex.Cet.Shell.Extensions;

namespace MelteRel.ApplicationBase.Common.Actions
{
	[ActionProvider("SoMove:\\Common\\CreateProjectAction")]
	public class CreateProjectAction : ActionBase
	{
		private const string VIEW_PROJECT_WIZARD = "ProjectWizard";
        /// <summary>
        /// The ProjectWizard being shown. ShowDeviceSelection sets it, CreateOfflineProject may
        /// look it up again among the smart parts, and the teardown in CreateOfflineProject
        /// disposes it and sets it back to null.
        /// </summary>
        private ProjectWizard wizard;
        /// <summary>
        /// Device from the most recent DeviceSelected event, null if that event carried none.
        /// </summary>
        private DeviceTypeInfo deviceTypeInfo;
        #region Service Dependencies
        [ServiceDependency(Required = true, Type = typeof(MelteRel.ApplicationBase.Interface.Services.IShellUIService))]
        public MelteRel.ApplicationBase.Interface.Services.IShellUIService ShellService { get; set; }

        [ServiceDependency(Required = true, Type = typeof(IPropertyService))]
        public IPropertyService PropertyService { get; set; }

        #endregion

        #region ProjectAction Overrides

        public override bool Execute(object args)
        {
            // Passed to the close action, which sets Cancel when the user backs out of closing the
            // current project.
            CancelEventArgs beforeCreateProject = new CancelEventArgs(false);
            //Try to close the existing projects first. 
            //Note: The CloseProjectAction will ask for Save as Project dialog if there are any outstanding changes.
            ActionCatalog.Execute("SoMove:\\Common\\CloseProjectAction", WorkItem, null, beforeCreateProject);
            // A cancelled close leaves the current project open and shows no wizard.
            if (beforeCreateProject.Cancel)
            {
                return false;
            }

            //Display Device Selection View.
            ShowDeviceSelection();
            // True means only that the flow started. The project itself is created later, from the
            // DeviceSelected event.
            return true;
        }
        #endregion ProjectAction Overrides

        #region Event Handlers
        /// <summary>
        /// Matches CreateOfflineProject's signature so it can be queued with BeginInvoke.
        /// </summary>
        delegate void InvokeCreateProject(DeviceTypeInfo args);
        [EventSubscription("DeviceSelected")]
        public void OnDeviceSelected(object sender, MelteRel.Infrastructure.Interface.EventArgs<DeviceTypeInfo> args)
        {
            deviceTypeInfo = args.Data;
            // A null selection only clears the stored device, and no project is created.
            if (deviceTypeInfo != null)
            {
                // To allow the modal window to close. 
                ShellService.GetShellHandle().BeginInvoke(new InvokeCreateProject(CreateOfflineProject), deviceTypeInfo);
            }
        }

        /// <summary>
        /// Runs on the shell's thread, queued by OnDeviceSelected.
        /// </summary>
        private void CreateOfflineProject(DeviceTypeInfo deviceTypeInfo)
        {
            //To remove the modal window before displaying the busy window.
            Application.DoEvents();

            // Temp folder in which the project service creates the new project.
            string projectTempPath = FileHelper.CheckAndGetProjectTempPath();

            if (deviceTypeInfo != null)
            {
                try
                {
                    // When the field is null, the first ProjectWizard among the work item's smart
                    // parts is taken, so the finally block can close and dispose it.
                    if (wizard == null)
                    {
                        ICollection<object> projectWizard = WorkItem.SmartParts.FindByType(typeof(ProjectWizard));
                        if (projectWizard.Count > 0)
                        {
                            ProjectWizard[] projWizard = new ProjectWizard[projectWizard.Count];
                            projectWizard.CopyTo(projWizard, 0);
                            wizard = projWizard[0];
                        }
                    }

                    // The selected device is wrapped to get its DTM ProgID. When a type is
                    // registered for that ProgID, one instance is created and not kept; a null
                    // type skips this step.
                    DTMDeviceTypeInfo dtmDeviceTypeInfo = new DTMDeviceTypeInfo(deviceTypeInfo);
                    Type t = OEMFDTContainer.Runtime.DtmRegistration.GetTypeFromProgID(dtmDeviceTypeInfo.DTMProgID);
                    if (t != null)
                    {
                        Activator.CreateInstance(t);
                    }
                    // A false result returns early. The finally block still tears the wizard down,
                    // but ProjectActive is not fired.
                    bool state = ProjectService.CreateProject(projectTempPath, deviceTypeInfo);
                    if (state == false)
                    {
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // After an exception is reported, the method leaves after the finally block
                    // and ProjectActive is not fired.
                    Trace.WriteLine(ex.Message);
                    MessageService.Show(Resources.Message_ProjectCreationFailed,
                        Resources.Title_Project, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    // Teardown runs after success, failure and early return alike. The wizard is
                    // hidden and closed only while the modal workspace still has an active part;
                    // it is then removed from the work item, disposed and cleared.
                    if (wizard != null)
                    {
                        if (WorkItem.Workspaces["ModalWindows"].ActiveSmartPart != null)
                        {
                            WorkItem.Workspaces["ModalWindows"].Hide(wizard);
                            WorkItem.Workspaces["ModalWindows"].Close(wizard);
                        }
                        WorkItem.SmartParts.Remove(wizard);
                        wizard.Dispose();
                        wizard = null;

                    }
                }

                //Inform the Application about the Project Availability.
                //This will allow the Offline views to get the access of the Device/DTM
                WorkItem.EventTopics["ProjectActive"].Fire(this, null, WorkItem, PublicationScope.Global);
            }
        }

        /// <summary>
        /// Lists all DTM device types from the catalog. With none, a warning is shown and no wizard
        /// is opened.
        /// </summary>
        private void ShowDeviceSelection()
        {
            //GetDevices
            DeviceTypeInfo[] deviceTypes = CatalogService.GetDeviceTypes(DTMType.All);
            //Display projectWizard
            if (deviceTypes.Length > 0)
            {
                IWorkspace workspace = this.WorkItem.Workspaces["ModalWindows"];
                // Created as a smart part of this work item and shown in the ModalWindows
                // workspace, using the wizard's own smart-part info.
                wizard = WorkItem.SmartParts.AddNew<ProjectWizard>();
                workspace.Show(wizard, wizard.GetSmartPartInfo(null));
                // When a project with an active node exists after Show, the default function
                // display action runs. Otherwise the wizard is removed from the smart parts and
                // the field is cleared.
                if (ProjectService.Project != null && ProjectService.ActiveNode != null)
                {
                    ActionCatalog.Execute("DisplayDefaultFunctionAction", this.WorkItem);
                }

                else
                {
                    WorkItem.SmartParts.Remove(wizard);
                    wizard = null;
                }
            }
            else
            {
                MessageService.Show(Resources.Message_NoDevicesFound,
                  Resources.Title_Warning,
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// When a context is being removed, unregister the ButtonPressed call back with the Property Service.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [EventSubscription("DeviceContextRemoving")]
        public void ContextRemoving(object sender, ContextEventArgs e)
        {
            //Donot unregister callback for FDT context, nor for a missing one;
            if (e.Context == null || e.Context.ContextId == "FDT")
            {
                return;
            }
            try
            {
                // Callbacks are keyed by context id and callback name, so only this context's
                // ButtonPressed callback is removed.
                PropertyService.UnRegisterCallback(e.Context.ContextId, "ButtonPressed");
            }
            catch (ContextNotRegisteredException)
            {
                //Even if context not available also proceed.
            }
        }
        #endregion EventHandlers
	}
}
