/*
 * Saves the open project under a file name that is either passed in or chosen in a save dialog.
 * The sender/args Execute blocks re-entry, takes a string argument as the target name, hands the
 * work to ExecuteWithBusyStatus and reports success through a CancelEventArgs argument. The
 * one-argument Execute refuses while property edits are unapplied and offers to disconnect a
 * synchronized device. It then asks for a location if none is set and checks the target for the
 * read-only attribute before saving.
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
    [ActionProvider("SoMove:\\Common\\SaveAsProjectAction")]
    public class SaveAsAction : ProgressActionBase
    {
        /// <summary>
        /// Target path for the current run, shared by both Execute overloads; empty or null means
        /// the save dialog is shown.
        /// </summary>
        private string fileName;

        public SaveAsAction()
        {
        }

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
            // Edits not yet applied in the property view block the save; the user is told and the
            // action returns false.
            if (PropertyService.IsDirty)
            {
                MessageService.Show(Resources.Message_ApplyBeforeExit, Resources.Title_Dialog_SaveProject,
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // A synchronized device must be disconnected first; answering No, or a disconnect that
            // reports ActionState.Failed, ends the action with false.
            if (DevicePrivatePropertyService.GetProperty("isSynchronized").Equals("YES"))
            {
                if (MessageService.Show(Resources.Message_YouNeedToDisconnectToSave, Resources.Title_Dialog_SaveProject,
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    ActionEventArgs<string> disconnectStateEventArgs = new ActionEventArgs<string>(String.Empty);
                    ActionCatalog.Execute("SoMove:\\Common\\DisconnectAction", WorkItem, null, disconnectStateEventArgs);
                    if(disconnectStateEventArgs.ActionState == ActionState.Failed)
                        return false;   
                }
                else
                {
                    return false;
                }
            }  
            

            if (string.IsNullOrEmpty(fileName))
            {
                string fileNameDialog = Utility.RequestForSaveLocation(ShellService.GetShellHandle(), Resources.DT_Setting_OpenProjectFilter, Resources.DT_Setting_ProjectExtension, Resources.Title_Dialog_SaveProjectAs);
                // Must refresh the net View Area after the file dialog is closed, otherwise the UI will remain blocked
                ShellService.RefreshMainClientArea();

                // An empty or null path from the dialog ends the action with false and leaves
                // fileName unset.
                if (String.IsNullOrEmpty(fileNameDialog))
                {
                    return false;
                }
                fileName = fileNameDialog;
            }

            // Yes means the target is writable or new. OK means the read-only warning was
            // acknowledged, so the name is cleared and the dialog asks again; the retry's outcome
            // is the result.
            DialogResult result = QueryUserForFileStatus(fileName);
            if (result == DialogResult.Yes)
            {
                ProjectService.SaveProject(fileName, null);
            }
            else if (result == DialogResult.OK)
            {
                fileName = string.Empty;
                // The retry runs the dirty and synchronization checks again before the dialog
                // reopens, and it ends when the user picks a writable target or the dialog returns
                // no path.
                return this.Execute(args);
            }

            return true;
        }

        public override void Execute(object sender, object args)
        {
            // isExecuting comes from the base class and stops a second run on this instance while
            // one is in progress; finally resets it even if saving throws.
            if (isExecuting)
            {
                return;
            }
            try
            {
                isExecuting = true;

                if (args != null)
                {
                    // Only a string argument supplies the name; any other non-null argument, such
                    // as the CancelEventArgs sent by SaveProjectAction, leaves fileName null so
                    // the dialog is shown.
                    fileName = args as string;
                }
                bool result = this.ExecuteWithBusyStatus(args);
                CancelEventArgs cancelEventArgs = args as CancelEventArgs;
                if (cancelEventArgs != null)
                {
                    // Cancel is the inverse of the result, so callers read Cancel == false as a
                    // completed save.
                    cancelEventArgs.Cancel = !result;
                }

                // Cleared so the next Save As starts with the dialog instead of reusing this path.
                fileName = string.Empty;
            }
            finally
            {
                isExecuting = false;
            }
        }


        #endregion

        #region private methods
        private DialogResult QueryUserForFileStatus(string fileName)
        {
            // Yes is returned for a file that does not exist yet or is not read-only; only an
            // existing read-only file shows the warning box, whose result is returned instead.
            DialogResult response = DialogResult.Yes;

            if (File.Exists(fileName))
            {
                FileAttributes fileAttribute = File.GetAttributes(fileName);
                if ((fileAttribute & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    response = MessageService.Show(Resources.Message_ReadOnlyFile_Warning, Resources.Title_Dialog_SaveProject, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return response;
                }
            }
            return response;
        }
        #endregion
    }
}
