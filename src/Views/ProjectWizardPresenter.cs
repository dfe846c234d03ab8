/*
 * Drives the project wizard view. When the view is attached, it shows the device page and fills it
 * with catalog device types of DTMType.Both for each bus protocol. Creating either publishes the
 * chosen type on the global DeviceSelected topic or, through NavigateScreen, creates a temporary
 * project, installs this presenter as the environment GUI callback and runs the device's topology
 * function. Its OpenWindow places a DeviceView2 into the wizard. Close and Presenter_ViewClosed
 * share the closed flag so one close does not run the cleanup twice.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using OEMFDTContainer.Runtime.Callbacks;
using OEMFDTContainer.Runtime.DTMCatalogData;
using MelteRel.Infrastructure.Interface;
using MelteRel.Infrastructure.Interface.Services;
using MelteRel.ApplicationBase.Interface;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.ApplicationBase.Common.Constants;
using MelteRel.ApplicationBase.Common.Helpers;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.ApplicationBase.Interface.DeviceManagement;
using HelpNavigator = System.Windows.Forms.HelpNavigator;
using Microsoft.Practices.CompositeUI.EventBroker;
using MelteRel.ApplicationBase.Interface.ProjectManagement;
using MelteRel.ApplicationBase.Interface.PropertyManagement;


namespace MelteRel.ApplicationBase.Common.Views
{
    public class ProjectWizardPresenter : Presenter<IProjectWizard>, IEnvironmentGui
    {
        #region Service Dependencies

        /// <summary>
        /// The container injects these services; the members below use them without null checks.
        /// </summary>
        [ServiceDependency]
        public IMessageBoxService MessageService { get; set; }

        [ServiceDependency]
        public ICatalogService CatalogService { get; set; }

        [ServiceDependency]
        public ICommunicationProtocolService ProtocolService { get; set; }

        [ServiceDependency]
        public IHelpService HelpService { get; set; }

        /// <summary>
        /// Set by Close and by Presenter_ViewClosed; the next ViewClosed event checks it, clears it
        /// and skips its own cleanup.
        /// </summary>
        private bool closed;
        /// <summary>
        /// Function id that NavigateScreen treats as invalid and reports as an error.
        /// </summary>
        private const String INVALID_FUNCTION_ID = "-1";
        const string HELP_TOPIC_ID = "3";
        #endregion

        #region Overrides

        /// <summary>
        /// The page is set up before loading, so DisplayDevices finds the device panel ready.
        /// </summary>
        protected override void OnViewSet()
        {
            base.OnViewSet();
            View.ShowDeviceSelectionScreen();
            //To display the device list
            UpdateDeviceList(true);
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Publishes the selected device type so that a project is created for it.
        /// </summary>
        /// <param name="deviceTypeInfo">Selected device type.</param>
        public void Create(DeviceTypeInfo deviceTypeInfo)
        {
            // A null device shows an information message and publishes nothing.
            if (deviceTypeInfo == null)
            {
                MessageService.Show(Resources.Message_SelectDevice,
                                    Resources.Message_Title_SelectDevice,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                return;
            }

            var args = new EventArgs<DeviceTypeInfo>(deviceTypeInfo);
            // Fired with global scope, so subscribers outside this WorkItem also receive the
            // selected device type.
            EventTopic topic = WorkItem.EventTopics["DeviceSelected"];
            if (topic != null)
            {
                topic.Fire(this, args, WorkItem, PublicationScope.Global);
            }
        }

        /// <summary>
        /// Updates the catalogue.
        /// </summary>
        public void UpdateCatalogue()
        {
            // Runs the catalog update action registered with the action catalog service, then
            // reloads the list so the view shows the result.
            WorkItem.Services.Get<IActionCatalogService>().Execute("SoMove:\\Common\\UpdateCatalogAction", WorkItem, null, true);
            UpdateDeviceList(true);
        }

        ///<summary>
        ///Navigate to the slected Page
        ///</summary>
        public void NavigateScreen(WizardPageEnum activeScreen, DeviceTypeInfo deviceTypeInfo)
        {
            if (activeScreen == WizardPageEnum.Devices)
            {
                // The environment must be an EnvironmentCallBack so this presenter can take over
                // GUI callbacks; any other type raises an exception.
                IProjectService projectService = WorkItem.Services.Get<IProjectService>();
                var callbackProvider = projectService.Environment as EnvironmentCallBack;
                if (callbackProvider == null)
                {
                    throw new Exception(Resources.DT_Exception_CallBackIsNull);
                }
                // GUI requests from the DTM, such as OpenWindow, come to this presenter until
                // Close or Presenter_ViewClosed reverts to the default callback.
                callbackProvider.SetEnviromentGUICallback(this);
                var projectPath = FileHelper.CheckAndGetProjectTempPath();

                // When a project already exists, the method returns before a project is created or
                // the topology function is run.
                if (projectService.Project != null)
                {
                    //Don't create a new project if already has one.
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;
                var result = projectService.CreateProject(projectPath, deviceTypeInfo);
                // Pending window messages are processed before the creation result is checked.
                System.Windows.Forms.Application.DoEvents();
                if (result && projectService.Project != null)
                {
                    // The active node's topology function id is executed; INVALID_FUNCTION_ID
                    // shows an error, resets the cursor and returns instead.
                    string runTimeFunctionId = projectService.ActiveNode.GetTopologyFunctionID();
                    if (runTimeFunctionId == INVALID_FUNCTION_ID)
                    {
                        MessageService.Show(Resources.Message_UnexpectedError,
                                            Resources.Title_Dialog_Device,
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Error);
                        Cursor.Current = Cursors.Default;
                        return;
                    }
                    
                    ((IDeviceBase)projectService.ActiveNode).ExecuteFunction(runTimeFunctionId);
                }
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Updates the device type info list
        /// </summary>
        /// <param name="filterNonSupportedDevices"></param>
        public void UpdateDeviceList(bool filterNonSupportedDevices)
        {
            var deviceInfos = new List<DeviceTypeInfo>();
            // load devices which match with DTM supported protocols
           var protocolsList = ProtocolService.BusProtocols;
            // Only DTMType.Both types are kept. A type returned for two protocols is added once.
            foreach (var protocol in protocolsList)
            {
                // Each protocol is queried separately; the Id check keeps only the first
                // occurrence of a type, so a type returned for two protocols appears once and
                // keeps its first position.
                var list = CatalogService.QueryForDeviceTypeRequiringProtocol(protocol);
                foreach (DeviceTypeInfo deviceInfo in list)
                {
                    if (deviceInfo.DTMType == DTMType.Both && !deviceInfos.Exists(d => d.Id == deviceInfo.Id))
                    {
                        deviceInfos.Add(deviceInfo);
                    }
                }
            }
            // The view rebuilds its thumbnails and selects the first one.
            View.DisplayDevices(deviceInfos);
        }


        /// <summary>
        /// Displays help.
        /// </summary>
        /// <param name="helpTopic"> Help topic to display.</param>
        public void ShowHelp(string helpTopic)
        {
            // Opens help at the given topic id.
            HelpService.DisplayHelp(HelpNavigator.TopicId, helpTopic);
        }

        /// <summary>
        /// Clean up before exiting from project wizard.
        /// </summary>
        public void Close()
        {
            // closed is set first, so a later ViewClosed from the topology view skips the cleanup
            // done here.
            closed = true;
            CloseView();
            IProjectService projectService = WorkItem.Services.Get<IProjectService>();
            IContextService contextService = WorkItem.Services.Get<IContextService>();
            //restore the default environment callback
            var callbackProvider = projectService.Environment as EnvironmentCallBack;
            if (callbackProvider != null)
            {                
                // Reverts the GUI callback installed in NavigateScreen.
                callbackProvider.RevertToDefaultCallback();
            }
            //unregister the context that was created during the wizard.
            var node = projectService.ActiveNode as IContext;
            // The active node's context is unregistered only when the node is an IContext and the
            // context is still registered.
            if (node != null && contextService.ContextExists(node.ContextId))
            {                
                contextService.UnRegisterContext(node.ContextId);               
            }

            if (projectService.Project != null)
            {
                // Closes the temporary project that NavigateScreen created, if one is open.
                projectService.CloseProject(true);
            }
        }

        #endregion

        #region FDT callback functions

        /// <summary>
        /// Only OpenWindow is supported in full: the caption is always the default one, OpenDialog
        /// throws, and ShowDialog always shows an OK box and returns resultOk whatever buttons were
        /// requested.
        /// </summary>
        public string GetWindowCaption(string dtmID, string defaultCaption, bool defaultCaptionIsApplicationID)
        {
            return defaultCaption;
        }

        public IEnvironmentDialog OpenDialog(string dtmID, string caption, bool captionIsApplicationID, bool sizable, IEnvironmentWindowCallback callback)
        {
            throw new Exception(Resources.DT_Exception_NotImplemented);
        }

        public IEnvironmentWindow OpenWindow(string dtmID, string caption, bool captionIsApplicationID, bool sizable, IEnvironmentWindowCallback callback)
        {
            // Each window gets a unique smart part id. Its presenter's ViewClosed is routed to
            // Presenter_ViewClosed, and the callback is handed to that presenter before it is
            // returned to the caller.
            var topologyWindow = WorkItem.SmartParts.AddNew<DeviceView2>("DeviceView" + Interface.Helper.GenerateUniqueId("W"));
            topologyWindow.Presenter.ViewClosed += Presenter_ViewClosed;
            View.ShowTopologyScreen(topologyWindow);
            topologyWindow.Presenter.CloseCallBack = callback;
            return topologyWindow.Presenter;
        }

        public DTMDialog.ResultMessageEnum ShowDialog(string dtmID, string text, string caption, DTMDialog.MessageButtonsEnum buttons, DTMDialog.MessageTypeEnum icon, DTMDialog.DefaultMessageButtonsEnum defaultButton, string helpFile, string helpContext)
        {
            MessageService.Show(text, caption, MessageBoxButtons.OK);
            return DTMDialog.ResultMessageEnum.resultOk;
        }


        #endregion

        /// <summary>
        /// Uses QueryInterface to check whether the DTM instance provided by the user is valid. 
        /// </summary>
        /// <param name="deviceTypeInfo"> device catalog struc</param>
        /// <returns> true if the instance is valid </returns>
        public bool ValidateInstance(DeviceTypeInfo deviceTypeInfo)
        {
            // Shows the not-installed message and returns false when Utility.ValidDtmInstance
            // rejects the device type.
            if (!Utility.ValidDtmInstance(deviceTypeInfo))
            {
                MessageService.Show(Resources.Message_DTMNotInstalled, Resources.Title_Dialog_Device,
                                   MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        #region Local Functions

        private void Presenter_ViewClosed(object sender, System.EventArgs e)
        {
            // When Close already ran, this event only clears the flag.
            if (closed)
            {
                closed = false;
                return;
            }
            // Otherwise the topology screen is removed, the wizard closed and the default callback
            // restored; closed is set again only when a callback was actually reverted.
            View.ReleaseTopologyScreen();
            CloseView();
            IProjectService projectService = WorkItem.Services.Get<IProjectService>();
            var callbackProvider = projectService.Environment as EnvironmentCallBack;
            if (callbackProvider != null)
            {                              
                callbackProvider.RevertToDefaultCallback();
               
                closed = true;
            }
        }

        #endregion
    }
}
