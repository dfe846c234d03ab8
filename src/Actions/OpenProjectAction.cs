using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using MelteRel.Infrastructure.Interface;
using MelteRel.ApplicationBase.Common.Properties;
using System.IO;
using OEMFDTContainer.Runtime.Exceptions;
using System.ComponentModel;
using MelteRel.ApplicationBase.Interface.Actions;
using MelteRel.ApplicationBase.Interface.Services;
using System.Windows.Forms;

namespace MelteRel.ApplicationBase.Common.Actions
{
    /// <summary>
    /// Action to manage Opening of Project
    /// </summary>
    [ActionProvider("SoMove:\\Common\\OpenProjectAction")]
    public class OpenProjectAction : ProgressActionBase
    {
        /// <summary>
        /// File to be opened. if this is set, Open file dialog will not be 
        /// displayed
        /// </summary>
        private String fileName;
        /// <summary>
        /// fileName holds the file to open. When it is set before Execute, no open dialog is shown.
        /// </summary>
        private IProjectStorageService storageService;

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenProjectAction"/> class.
        /// </summary>
        public OpenProjectAction():base(null)
        {
        }

        /// <summary>
        /// Gets or sets the storage service.
        /// </summary>
        /// <value>The storage service.</value>
        [ServiceDependency(Required=true,Type=typeof(IProjectStorageService))]
        public IProjectStorageService StorageService
        {
            get { return storageService; }
            set { storageService = value; }
        }

        /// <summary>
        /// Executes the Open action
        /// </summary>
        /// <param name="args">The args.</param>
        /// <returns></returns>
        public override bool Execute(object args)
        {
            // An empty fileName means no file was supplied by the caller, so the user picks one.
            if (string.IsNullOrEmpty(fileName))
            {
                // Ask the user for the file to open
                String openFileName = Utility.RequestUserForFile(ShellService.GetShellHandle(),
                                                Resources.DT_Setting_OpenProjectFilter,
                                                 Resources.Title_Dialog_OpenProjectFile);
                //Refresh Title bar text.
                ShellService.RefreshMainClientArea();
                // If no file is specified then return 
                if (string.IsNullOrEmpty(openFileName))
                {
                    fileName = string.Empty;
                    // Callers that pass ActionEventArgs<string> learn of the cancel through its
                    // Cancel flag.
                    if (((args != null) && (args is ActionEventArgs<string>)))
                    {
                        ((ActionEventArgs<string>)args).Cancel = true;
                    }
                    return false;
                }
                else
                {
                    // check for the file type
                    string extension = Path.GetExtension(openFileName);
                    // Path.GetExtension keeps the leading dot, so the configured project extension
                    // must carry it too to match. The comparison ignores case.
                    if (
                        string.Compare(
                        Resources.DT_Setting_ProjectExtension,
                        extension,StringComparison.InvariantCultureIgnoreCase)!=0)
                    {
                        string errorMessage = string.Format(
                                                Resources.Message_OpenFileInvalidExtention,
                                                extension);
                        //Invalid file for import selected
                        MessageService.Show(
                             errorMessage,
                             Resources.Title_Dialog_OpenProject,
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Asterisk);
                        fileName = string.Empty;
                        if (((args != null) && (args is ActionEventArgs<string>)))
                        {
                            ((ActionEventArgs<string>)args).Cancel = true;
                        }
                        return false;
                    }
                    else
                    {
                        fileName = openFileName;
                    }
                }
            }
            // close any project that is already open
            if (ProjectService.Project != null)
            {
                // Reopening the project that is already open does nothing and returns false. The
                // paths are compared ordinally, ignoring case.
                if (string.Compare(fileName, ProjectService.Project.Name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    fileName = string.Empty;
                    return false;
                }
                CancelEventArgs eventArgs = new CancelEventArgs();
                // The current project must be closed first. The user may cancel the close, e.g. at
                // a save prompt.
                ActionCatalog.Execute("SoMove:\\Common\\CloseProjectAction", WorkItem, null, eventArgs);

                // if user clicks cancel while closing project
                if (eventArgs.Cancel)
                {
                    if (((args != null) && (args is ActionEventArgs<string>)))
                    {
                        ((ActionEventArgs<string>)args).Cancel = true;
                    }
                    return false;
                }

                // Check if the project was actually closed.
                if (ProjectService.Project != null)
                {
                    fileName = string.Empty;
                    return false;
                }
            }

            // Runs before loading because the compatibility step may convert the file. A cancel or
            // an Error state stops the open.
            ActionEventArgs<string> compatibilityArgs = new ActionEventArgs<string>(fileName);
            // new open project action is different because we might allow user to convert the project prior to loading.
            ActionCatalog.Execute("SoMove:\\Common\\FileProtectionCompatibilityAction", WorkItem, null, compatibilityArgs);

            // determin if compatibility action is cancelled.
            if (compatibilityArgs.Cancel || compatibilityArgs.ActionState == ActionState.Error)
            {
                fileName = string.Empty;
                return false;
            }

            bool openSuccess = TryOpeningProject(fileName);

            // Processes pending window messages after the load before continuing.
            Application.DoEvents();

            // Clear the buffered file name
            fileName = string.Empty;
            if (openSuccess)
            {
                // ProjectActive is published with global scope, and only when the open succeeded.
                WorkItem.EventTopics["ProjectActive"].Fire(
                    this,
                    null,
                    WorkItem,
                    PublicationScope.Global);

            }

            return openSuccess;
        }
        /// <summary>
        /// Makes attempt to open the Project
        /// </summary>
        /// <param name="filePath">Path of the project to be opened</param>
        /// <returns>True if project is opened successfully else return false</returns>
        private bool TryOpeningProject(string filePath)
        {
            // Known load failures are shown to the user and mapped to false. Any other exception
            // propagates to the caller.
            Boolean isSuccess;
            try
            {
                isSuccess = ProjectService.OpenProject(filePath);
                Cursor.Current = Cursors.WaitCursor;
            }
            catch (DTMStartException e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                string errorMessage = string.Format("{0}\r\n{1}","An error occured during the project open.",ProjectService.LastDTMError);
                // Display message
                MessageService.Show(
                    errorMessage,
                    Resources.Title_Error,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                
                isSuccess = false;
            }
            catch (DTMNotInstalledException e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                MessageService.Show(
                     Resources.Message_DTMNotInstalled,
                     Resources.Title_Dialog_OpenProject,
                     MessageBoxButtons.OK,
                     MessageBoxIcon.Hand);
                isSuccess = false;
            }
            catch (FormatException)
            {
                MessageService.Show(
                    Resources.Message_InvalidProjectFileFormat,
                    Resources.Title_Dialog_OpenProject,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                isSuccess = false;
            }
            catch (MelteRel.ApplicationBase.Interface.Exceptions.DTMNotSupportedException e)
            {
                MessageService.Show(
                    string.Format(Resources.Message_DTMIsNotSupported, e.Message),
                    Resources.Title_Dialog_OpenProject,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                isSuccess = false;
            }
            return isSuccess;
        }

        /// <summary>
        /// Closure of Open project action
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public override void Execute(object sender, object args)
        {
            // Normalizes args. Null becomes an empty ActionEventArgs<string>, a string becomes the
            // file name, and ActionEventArgs<string> supplies its Data. For any other type,
            // fileName keeps its current value.
            if (args == null)
            {
                args =  new ActionEventArgs<string>(string.Empty);
            }
            else if (args is String)
            {
                fileName = args as String;
            }
            else if (args is ActionEventArgs<string>)
            {
                fileName = ((CancelEventArgs<string>)args).Data;
            }
            // The result decides both the dirty flag and the ActionState reported back.
            bool openRetVal = ExecuteWithBusyStatus(args);

            if (openRetVal == true)
            {
                // A freshly opened project starts with no unsaved changes.
                ProjectService.IsDirty = false;
                // Only ActionEventArgs<string> callers receive Complete or Error. Plain string
                // callers get no status back.
                if (args is ActionEventArgs<String>)
                    (args as ActionEventArgs<String>).ActionState = ActionState.Complete;
            }
            else if (args is ActionEventArgs<String>)
            {
                (args as ActionEventArgs<String>).ActionState = ActionState.Error;
            }
        }
    }
}
