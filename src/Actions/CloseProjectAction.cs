/*
 * Closes the open project after dealing with unsaved work. Callers such as the create-project
 * action learn through a CancelEventArgs whether the close went ahead. Unapplied property edits
 * block the close with a message. A new or dirty project prompts Yes/No/Cancel, where Yes runs the
 * save-as or save action and respects its cancellation. The project's context is then unregistered
 * and the project service closes the project. The two-argument Execute refuses nested calls, runs
 * the work under a wait cursor and writes the outcome back into the event args.
 */
using System;
using MelteRel.Infrastructure.Interface;
using ActionProviderAttribute = MelteRel.Infrastructure.Interface.ActionProviderAttribute;
using MelteRel.ApplicationBase.Interface.Actions;
using Microsoft.Practices.CompositeUI;
using MelteRel.ApplicationBase.Interface.ProjectManagement;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.ApplicationBase.Interface.Services;
using JaldeMex.Cet.Shell.Extensions;

namespace MelteRel.ApplicationBase.Common.Actions
{
    /// <summary>
    /// Handles the Close Project action.
    /// </summary>
    [ActionProvider("SoMove:\\Common\\CloseProjectAction")]
    public class CloseProjectAction : ProgressActionBase
    {
        #region Properties
        [ServiceDependency(Required = true, Type = typeof(Common.Services.IDevicePrivatePropertyService))]
        public MelteRel.ApplicationBase.Common.Services.IDevicePrivatePropertyService DevicePrivatePropertyService{get; set;}

        [ServiceDependency(Required = true, Type = typeof(MelteRel.ApplicationBase.Interface.Services.IPropertyService))]
        public MelteRel.ApplicationBase.Interface.Services.IPropertyService PropertyService{set;get;}
        #endregion Properties

        #region ICommandAction Members
        public override bool Execute(object arg)
        {
            // Starts as true, so a request with no project open counts as a successful close.
            bool result = true;
            if (ProjectService.Project == null)
            {
                return result;
            }
            try
            {
                // Unapplied property changes stop the close outright. The user is told to apply
                // them and false is returned, without any save prompt.
                if (PropertyService.IsDirty)
                {
                    MessageService.Show(Resources.Message_ApplyBeforeExit,Resources.Title_Dialog_CloseProject,System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return false;
                }
                if (ProjectService.IsNew || ProjectService.IsDirty)
                {
                    // Button3, which is Cancel in a Yes/No/Cancel box, is the default, so pressing
                    // Enter keeps the project open.
                    System.Windows.Forms.DialogResult saveProject = MessageService.Show(Resources.Message_CloseProject,
                                Resources.Message_CloseProject_Title,
                                System.Windows.Forms.MessageBoxButtons.YesNoCancel,
                                System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button3);

                    if (saveProject == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return false;
                    }
                    // Choosing No falls through to the close without saving.
                    if (saveProject == System.Windows.Forms.DialogResult.Yes)
                    {
                        // The save actions report back through Cancel on these args. If Cancel is
                        // set after the save, the close is abandoned and false is returned.
                        System.ComponentModel.CancelEventArgs saveProjectCancelArgs = new System.ComponentModel.CancelEventArgs(false);
                        // A project never saved before goes through save-as to get a file. An
                        // existing dirty project is saved in place.
                        if (ProjectService.IsNew)
                        {
                            ActionCatalog.Execute("SoMove:\\Common\\SaveAsProjectAction", WorkItem, null, saveProjectCancelArgs);
                        }
                        else if (ProjectService.IsDirty)
                        {
                            ActionCatalog.Execute("SoMove:\\Common\\SaveProjectAction", WorkItem, null, saveProjectCancelArgs);
                        }

                        if (saveProjectCancelArgs.Cancel)
                        {
                            return false;
                        }
                    }
                } 
                //Unregister the project context with the context service.
                if (ContextService != null && ProjectService.ActiveNode!=null)
                    if (ContextService.ContextExists(ProjectService.ActiveNode.ContextId))
                    {
                        ContextService.UnRegisterContext(ProjectService.ActiveNode.ContextId);
                    }
                // The project service's answer from CloseProject(true) becomes the action's
                // result.
                result = ProjectService.CloseProject(true);
            }
            catch (Exception)
            {
                //Throwing the exception will abort the current application, resulting in data loss.
                //The close is reported as failed instead.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// A nested call made while this action is running returns at once and leaves args
        /// untouched, so a caller's Cancel stays as it was passed in.
        /// </summary>
        public override void Execute(object sender, object args)
        {
            //Donot allow the recursive calls
            if (this.isExecuting)
            {
                return;
            }
            try
            {
                this.isExecuting = true;
                bool result = this.ExecuteWithBusyStatus(args);

                // Cancel is set to the opposite of the result. For example, choosing Cancel at the
                // save prompt gives false, so Cancel becomes true and a caller such as
                // CreateProjectAction stops.
                if (args is System.ComponentModel.CancelEventArgs)
                {
                    ((System.ComponentModel.CancelEventArgs)args).Cancel = !result;
                }
            }
            finally
            {
                // Cleared in finally, so an exception does not leave the action refusing every
                // later call.
                this.isExecuting = false;
            }
        }
        #endregion ICommandAction Members
    }
}
