/*
 * Opens the project properties view in the modal workspace for the open project, then runs the
 * attachment display action. It also enables the project-related menu commands while a project is
 * open and disables them when it closes. The sender/args Execute records the page to show and
 * forwards to the one-argument Execute. That overload creates the view under the name
 * ProjectProperty, shows it, then closes it and removes it from the WorkItem.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.UIElements;

using MelteRel.ApplicationBase.Interface;
using MelteRel.ApplicationBase.Interface.Actions;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.ApplicationBase.Common.Views;
using MelteRel.ApplicationBase.Common.Properties;

using MelteRel.Infrastructure.Interface;

namespace MelteRel.ApplicationBase.Common.Actions
{
    [ActionProvider("SoMove:\\Common\\DisplayProjectPropertiesAction")]
    public class ProjectPropertyAction : ActionBase
    {
        /// <summary>
        /// Page index handed to the view before it is shown; 0 when the sender/args overload
        /// receives no argument.
        /// </summary>
        private int activePage;

        private object wizard;

        public override bool Execute(object args)
        {
            // Nothing to show without an open project; returning false reports that the action did
            // not run.
            if (ProjectService.Project == null)
            {
                return false;
            }

            IWorkspace modalWorkspace = WorkItem.Workspaces["ModalWindows"];
            if (WorkItem != null && modalWorkspace != null)
            {
                if (WorkItem.SmartParts.Get<ProjectPropertyView>("ProjectProperty") == null)
                {
                    wizard = WorkItem.SmartParts.AddNew(typeof(ProjectPropertyView),
                                                        "ProjectProperty");
                }

                // Views that supply their own smart part info are shown with it, and only on this
                // branch is the page index passed on; other objects are shown with default
                // settings.
                if (wizard is ISmartPartInfoProvider)
                {
                    (wizard as IProjectProperty).ActivePage = activePage;
                    modalWorkspace.Show(wizard, ((ISmartPartInfoProvider) wizard).GetSmartPartInfo(wizard.GetType()));
                }
                else
                {
                    modalWorkspace.Show(wizard);
                }
                // After Show returns, the view is closed if the workspace still holds it, then
                // taken out of the WorkItem so a later run creates a new one.
                if (modalWorkspace.SmartParts.Contains(wizard))
                {
                    modalWorkspace.Close(wizard);
                }
                if (WorkItem.SmartParts.Contains("ProjectProperty"))
                {
                    WorkItem.SmartParts.Remove(wizard);
                    wizard = null;
                }

                if (WorkItem.Items.Contains(("ProjectProperty")))
                {
                    WorkItem.Items.Remove(wizard);
                    wizard = null;
                }

                ActionCatalog.Execute("SoMove:\\Common\\DisplayAttachmentAction", WorkItem, null, null);
            }
            return true;
        }

        public override void Execute(object sender, object args)        
        {
            // args must be null or a boxed int, since any other type makes the cast throw
            // InvalidCastException; for example args = 2 opens page 2 and null opens page 0.
            activePage = args != null ? ((int) args) : 0;
            this.Execute(args);
        }

        [EventSubscription("Project.ProjectClosed")]
        public void OnProjectClosed(object sender, ProjectEventArgs args)
        {
            // These names must match the keys registered in CommandSet exactly, including
            // AttachEmbeddedFile, which has no SoMove prefix.
            WorkItem.Commands["SoMove::File::ProjectProperties"].Status = CommandStatus.Disabled;
            WorkItem.Commands["SoMove::File::Attachments"].Status = CommandStatus.Disabled;
            WorkItem.Commands["SoMove::File::ManageAttachments"].Status = CommandStatus.Disabled;
            WorkItem.Commands["SoMove::File::AttachFileLink"].Status = CommandStatus.Disabled;
            WorkItem.Commands["AttachEmbeddedFile"].Status = CommandStatus.Disabled;
        }

        [EventSubscription("Project.ProjectOpen")]
        [EventSubscription("Project.ProjectCreated")]
        public void OnProjectOpen(object sender, ProjectEventArgs args)
        {
            // Subscribed to both open and create, so a loaded project and a new one enable the
            // same five commands that OnProjectClosed disables.
            WorkItem.Commands["SoMove::File::ProjectProperties"].Status = CommandStatus.Enabled;
            WorkItem.Commands["SoMove::File::Attachments"].Status = CommandStatus.Enabled;
            WorkItem.Commands["SoMove::File::ManageAttachments"].Status = CommandStatus.Enabled;
            WorkItem.Commands["SoMove::File::AttachFileLink"].Status = CommandStatus.Enabled;
            WorkItem.Commands["AttachEmbeddedFile"].Status = CommandStatus.Enabled;
        }
    }
}
