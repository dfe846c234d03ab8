using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using MelteRel.Infrastructure.Interface.Services;
using MelteRel.ApplicationBase.Interface.Services; 
using MelteRel.ApplicationBase.Common.Commands;
using MelteRel.Infrastructure.Libraries.UI.WorkSpaces; 
using MelteRel.Infrastructure.Interface;
using MelteRel.Infrastructure.Interface.UIElements;
using MelteRel.ApplicationBase.Common.Properties; 

namespace MelteRel.ApplicationBase.Common
{
    /// <summary>
    /// Defines the module. Creates the root work item. 
    /// You could also add some initialization logic in this class, but as we say in compoentn programming: the on off switch should be plug'n'play !!!
    /// </summary>
    public class ApplicationModule : ModuleInit
    {
        private readonly WorkItem rootWorkItem;
        private IUIElementCreationService uiElementCreationService;

        private IShellUIService shellUIService;


        // Constructor with injected parameters.
        [InjectionConstructorAttribute]
        public ApplicationModule([ServiceDependency] WorkItem rootWorkItem)
        {
            this.rootWorkItem = rootWorkItem; 
        } 

        // Public write only properties.
        [ServiceDependency]
        public IUIElementCreationService UIElementCreationService
        {
            set { this.uiElementCreationService = value; }
        }

        /// <summary>
        /// Both services arrive by property injection after the constructor has run, so they are
        /// not set in the constructor. Load checks shellUIService for null.
        /// </summary>
        [ServiceDependency]
        public IShellUIService ShellUIService
        {
            set { this.shellUIService = value; }
        }

        /// <summary>
        /// This method is called by the Smartclient Software factory when the module is loaded. 
        /// </summary>
        public override void Load()
        {
            base.Load();

            // Setup a form-Workspace for modal windows
            if (this.shellUIService != null && this.shellUIService.GetShellHandle() != null)
            {
                // The modal workspace is created only when a shell service is present and returns
                // a handle. Otherwise no "ModalWindows" workspace is registered.
                FormWorkspace workSpace = new FormWorkspace(this.shellUIService.GetShellHandle());
                rootWorkItem.Workspaces.Add(workSpace, "ModalWindows");
            }


            // Setup the Application Controller.
            ControlledWorkItem<ApplicationController> ApplicationWorkItem =
                this.rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ApplicationController>>("PSCORE"); 
            // Run is called only after AddNew has placed the controller's work item under the root
            // as "PSCORE", so the controller starts inside that hierarchy.
            ApplicationWorkItem.Controller.Run(); 
        } 
    } 
}
