/*
 * Saves the open project to its current file, and hands off to the Save As action when the project
 * is new or its file is read-only or missing. The sender/args Execute blocks re-entry, hands the
 * work to ExecuteWithBusyStatus and writes the negated result into a CancelEventArgs argument. The
 * one-argument Execute performs the checks and the save. Save As is reached through ActionCatalog,
 * and its success comes back as Cancel being false.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using Microsoft.Practices.CompositeUI;

using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.ApplicationBase.Common.Services;
using MelteRel.ApplicationBase.Interface;
using MelteRel.ApplicationBase.Interface.Actions;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.Infrastructure.Interface;
using OEMFDTContainer.Runtime;

namespace MelteRel.ApplicationBase.Common.Actions
{
    [ActionProvider("SoMove:\\Common\\SaveProjectAction")]
    public class SaveProjectAction : ProgressActionBase
    {
        #region Services

        [ServiceDependency(Type = typeof (IDevicePrivatePropertyService), Required = true)]
        public IDevicePrivatePropertyService DevicePrivatePropertyService
        {
            get;
            set;
        }

        [ServiceDependency(Type = typeof(IPropertyService), Required = true)]
        public IPropertyService PropertyService
        {
            get;
            set;
        }

        #endregion

        #region Public Interface

        public override bool Execute(object args)
        {
            // Same rule as Save As: property edits that are not yet applied block the save and
            // return false.
            if (PropertyService.IsDirty)
            {
                MessageService.Show(Resources.Message_ApplyBeforeExit, Resources.Title_Dialog_SaveProject,
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // New projects go straight to Save As, which runs its own dirty and synchronization
            // checks; this method returns whatever Save As reported.
            if (ProjectService.IsNew)
            {
                CancelEventArgs cancelEventArgs = new CancelEventArgs(false);
                ActionCatalog.Execute("SoMove:\\Common\\SaveAsProjectAction", WorkItem, null, cancelEventArgs);
                return !cancelEventArgs.Cancel;
            }
            // A synchronized device must be disconnected first; choosing No, or a failed
            // disconnect, ends the save with false.
            if (DevicePrivatePropertyService.GetProperty("isSynchronized").Equals("YES"))
            {
                if (MessageService.Show(Resources.Message_YouNeedToDisconnectToSave, Resources.Title_Dialog_SaveProject,
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    ActionEventArgs<string> disconnectStateEventArgs = new ActionEventArgs<string>(String.Empty);
                    ActionCatalog.Execute("SoMove:\\Common\\DisconnectAction", WorkItem, null, disconnectStateEventArgs);
                    if (disconnectStateEventArgs.ActionState == ActionState.Failed)
                        return false;   
                }
                else
                {
                    return false;
                }
            }
            // Project.Name is used as the file path. A file that no longer exists is treated as
            // read-only, so Save As asks for a new one.
            string absoluteFileName = ProjectService.Project.Name;

            // Only the ReadOnly bit is tested, so a writable file that has other attributes such
            // as Archive set is still saved in place.
            FileAttributes fileAttribute = File.Exists(absoluteFileName) ? File.GetAttributes(absoluteFileName) : FileAttributes.ReadOnly;
            if ((fileAttribute & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                // A read-only file is saved under a new name via Save As, whose outcome comes back
                // through Cancel.
                CancelEventArgs saveAsEventArgs = new CancelEventArgs(false);
                ActionCatalog.Execute("SoMove:\\Common\\SaveAsProjectAction", WorkItem, null, saveAsEventArgs);
                return !saveAsEventArgs.Cancel;
            }
            else
            {
                try
                {
                    // An empty name is passed here, whereas Save As passes the path the user
                    // chose.
                    ProjectService.SaveProject(string.Empty, null);
                }
                catch (UnauthorizedAccessException)
                {
                    // Missing write permission is reported to the user, and the save fails.
                    MessageService.Show(Resources.Message_NoPermissionToSave, Resources.Title_Dialog_SaveProject, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // Only UnauthorizedAccessException is caught; any other exception from
                    // SaveProject propagates out of this method.
                    return false;
                }
            }
            return true;
        }

        public override void Execute(object sender, object args)
        {
            // Re-entry on this instance is ignored while a save runs; Save As is a separate class
            // with its own flag, so it can run while this one is still executing.
            if (isExecuting)
            {
                return;
            }
            try
            {
                isExecuting = true;
                bool result = this.ExecuteWithBusyStatus(args);
                CancelEventArgs cancelEventArgs = args as CancelEventArgs;
                if (cancelEventArgs != null)
                {
                    // A CancelEventArgs argument gets Cancel = true when the save did not
                    // complete; other argument types receive no result.
                    cancelEventArgs.Cancel = !result;
                }
            }
            finally
            {
                isExecuting = false;
            }
        }

        #endregion
    }
}
