/*
 * Three UI actions, each registered under an action-provider path and run through Execute(sender,
 * args). SoftwareUpdateAction reads an updater's directory and executable name from a key under
 * HKEY_LOCAL_MACHINE. If that file exists, it launches the file on a background worker with fixed
 * arguments, so the caller isn't blocked. FileProtectionCompatibilityAction checks a project file:
 * it asks for the password when the file is protected, sets the password commands' enabled state
 * from the dialog result, and refuses files whose major format version is above 1.
 * WiringDiagramAction refuses to run while the property service reports the project dirty;
 * otherwise it opens the active device's DTM and runs a fixed function on it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using MelteRel.Infrastructure.Interface;
using MelteRel.ApplicationBase.Interface.Actions;
namespace MelteRel.ApplicationBase.Common.Actions
{
    [ActionProvider("SoMove:\\Common\\SoftwareUpdateAction")]
    public class SoftwareUpdateAction : ActionBase
    {
        /// <summary>
        /// Subkey path relative to HKEY_LOCAL_MACHINE, because OpenKey always opens under
        /// Registry.LocalMachine.
        /// </summary>
        private const string REGISTRY_APPLICATIONDIR_KEY = "SOFTWARE\\Zallanex Electric\\LiveUpdate\\";
        

        /// <summary>
        /// Full updater path, written by Execute and read by the worker thread. It is assigned only
        /// when both registry values are found; otherwise it keeps what an earlier call set, which
        /// is null on first use, and File.Exists returns false for null.
        /// </summary>
        private string applicationPath;
        
        public override void Execute(object sender, object args)
        {
            // OpenKey gives null when the key is missing or can't be opened, and then nothing
            // runs.
            RegistryKey regKey = OpenKey(REGISTRY_APPLICATIONDIR_KEY);
            if (regKey != null)
            {
                try
                {
                    // GetValueKind throws IOException when ApplicationDirectory doesn't exist,
                    // which the catch below logs, skipping the launch. Only a string-kind
                    // directory is read; the `as` casts below give null for values of other types.
                    if (regKey.GetValueKind("ApplicationDirectory") == RegistryValueKind.String)
                    {

                        object appDir = regKey.GetValue("ApplicationDirectory");

                        object appName = regKey.GetValue("ApplicationName");

                        if (appDir != null && appName != null)
                        {
                            string dirPath = appDir as string;
                            string appNamePath = appName as string;
                            // Example: directory C:\Tools and name Updater.exe combine to
                            // C:\Tools\Updater.exe; if the name is itself absolute, Path.Combine
                            // returns the name alone.
                            applicationPath = Path.Combine(dirPath, appNamePath);
                        }
                    }
                    // This check only decides whether to start the worker; the worker checks again
                    // before launching.
                    if (File.Exists(applicationPath))
                    {
                        // The worker has no completion handler and isn't kept, so Execute returns
                        // at once and the outcome is visible only through Trace output.
                        BackgroundWorker backGroundWorker = new BackgroundWorker();
                        backGroundWorker.DoWork += new DoWorkEventHandler(backGroundWorker_DoWork);
                        backGroundWorker.RunWorkerAsync();
                    }
                }
                catch (IOException e)
                {
                    Trace.WriteLine("SoftwareUpdateAction::Execute() Exception=" + e.Message);
                }
                finally
                {
                    // Closing in finally releases the registry handle whether or not reading
                    // threw.
                    regKey.Close();
                }
            }
     
        }

        /// <summary>
        /// Runs on a thread-pool thread. The file is tested again because it may have gone between
        /// scheduling and running. Any Process.Start failure is caught and traced, so the worker
        /// never ends with an error.
        /// </summary>
        private void backGroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (File.Exists(applicationPath))
            {
                try
                {
                    // Start Processs with aguments
                    ProcessStartInfo pStartInfo = new ProcessStartInfo();
                    // Fixed command line for the updater; the quotes keep the productName pair,
                    // which contains spaces, as one argument.
                    pStartInfo.Arguments = "startedByApplication productGUID={00000000-0000-0000-0000-000000000000} productVersion=3.0.0.1 \"productName=eXLhoist Configuration Software\" alwaysShowResult";
                    pStartInfo.FileName = applicationPath;
                    Process.Start(pStartInfo);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("SoftwareUpdateAction::Start Process():: Exception=" + ex.Message);
                }
            }
        }

        #region Private Methods
        /// <summary>
        /// Opens sKeyName read-only under HKEY_LOCAL_MACHINE. Returns null both when the subkey
        /// doesn't exist and when opening throws, for instance for lack of rights, after tracing
        /// the error. The caller owns the returned key and must close it.
        /// </summary>
        private RegistryKey OpenKey(string sKeyName)
        {
            RegistryKey regKey = null;
            RegistryKey servicesKey = Registry.LocalMachine;
            try
            {
                regKey = servicesKey.OpenSubKey(sKeyName, RegistryKeyPermissionCheck.ReadSubTree);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("SoftwareUpdateAction::OpenKey() Exception=" + ex.Message);
            }
            return regKey;
        }
        #endregion
    }

    [ActionProvider("SoMove:\\Common\\FileProtectionCompatibilityAction")]
    public class FileProtectionCompatibilityAction : ActionBase
    {
       /// <summary>
       /// Both services are injected by CompositeUI; Required = true makes a missing service an
       /// error when the action is built rather than a null here.
       /// </summary>
       [ServiceDependency(Required = true, Type = typeof(Interface.Services.IProjectStorageService))]
        public Interface.Services.IProjectStorageService StorageService { get; set; }

        [ServiceDependency(Required = true, Type = typeof(Interface.Services.IShellUIService))]
        public Interface.Services.IShellUIService ShellService { get; set; }

        /// <summary>
        /// Project path under test; it is set by Execute(sender, args) just before calling
        /// Execute(args) and cleared afterwards, so it is only meaningful during that call.
        /// </summary>
        private string filePath;

        /// <summary>
        /// Returns true when the file may be opened. It reads the protection info, asks for the
        /// password if needed, then checks the version. A null protection result throws a plain
        /// Exception that passes this catch and reaches the catch-all in Execute(sender, args);
        /// ProjectFileFormatException is answered here with an error message.
        /// </summary>
        public override bool Execute(object args)
        {
            Interface.Helpers.IProtectionVersionInfo protectionInformation;
            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                protectionInformation = StorageService.GetProtectionInformation(filePath);
                if (protectionInformation == null)
                {
                    throw new Exception("Project File is Corrupt!");
                }
                if (protectionInformation.ProtectionType == Interface.Helpers.ProtectionType.PasswordProtection)
                {
                    using (Views.EnterPassword enterPassword = new Views.EnterPassword(Utility.GetClearText(protectionInformation.ProtectionHash), true))
                    {
                        // The dialog is modal over the shell window; the main client area is
                        // refreshed afterwards to repaint what the dialog covered.
                        DialogResult dlgResult = enterPassword.ShowDialogOnTop(ShellService.GetShellHandle());
                        ShellService.RefreshMainClientArea();
                        if (dlgResult == DialogResult.Cancel)
                        {
                            return false;
                        }
                        // Ignore and OK both go on to the version check. Ignore enables Unlock and
                        // disables Modify and Remove password; OK does the reverse.
                        if (dlgResult == DialogResult.Ignore)
                        {
                            this.WorkItem.Commands["SoMove::File::UnlockProject"].Status = Microsoft.Practices.CompositeUI.Commands.CommandStatus.Enabled;
                            this.WorkItem.Commands["SoMove::File::ModifyPassword"].Status = Microsoft.Practices.CompositeUI.Commands.CommandStatus.Disabled;
                            this.WorkItem.Commands["SoMove::File::RemovePassword"].Status = Microsoft.Practices.CompositeUI.Commands.CommandStatus.Disabled;

                        }
                        if (dlgResult == DialogResult.OK)
                        {
                            this.WorkItem.Commands["SoMove::File::UnlockProject"].Status = Microsoft.Practices.CompositeUI.Commands.CommandStatus.Disabled;
                            this.WorkItem.Commands["SoMove::File::ModifyPassword"].Status = Microsoft.Practices.CompositeUI.Commands.CommandStatus.Enabled;
                            this.WorkItem.Commands["SoMove::File::RemovePassword"].Status = Microsoft.Practices.CompositeUI.Commands.CommandStatus.Enabled;
                        }
                    }
                }
            }
            catch (Interface.Exceptions.ProjectFileFormatException)
            {
                MessageService.Show(Properties.Resources.Message_InvalidProjectFileFormat
                    , Properties.Resources.Title_Dialog_OpenProject, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
           



            if (!string.IsNullOrEmpty(protectionInformation.ProjectFileVersion))
            {
                System.Version ver = new Version(protectionInformation.ProjectFileVersion);
                System.Version currentVersion = new Version("1.0.0.0");
                if (ver.Major > currentVersion.Major)
                {
                    string message = string.Format(Properties.Resources.Message_FileCompatibility, filePath);
                    MessageService.Show(message, Properties.Resources.Title_Dialog_OpenProject, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Takes the file path from ActionEventArgs&lt;string&gt;.Data and reports a failed check
        /// by setting Cancel. Other argument types are ignored, and isExecuting makes a call that
        /// arrives while one is running return at once.
        /// </summary>
        public override void Execute(object sender, object args)
        {
            if (isExecuting)
            {
                return;
            }
            ActionEventArgs<string> actionArgs = args as ActionEventArgs<string>;
            if (actionArgs != null)
            {
                bool success;
                try
                {
                    filePath = actionArgs.Data;
                    this.isExecuting = true;
                    success = Execute(args);
                }
                catch
                {
                    // Any exception, such as a corrupt file or an unparsable version, marks the
                    // action NotExecutable as well as cancelled.
                    success = false;
                    actionArgs.ActionState = ActionState.NotExecutable;
                }
                finally
                {
                    // Reset in finally so the guard is released and the path cleared even after an
                    // exception.
                    filePath = string.Empty;
                    this.isExecuting = false;
                }
                actionArgs.Cancel = !success;
            }
        }

    }

    [ActionProvider("SoMove:\\Common\\WiringDiagramAction")]
    public class WiringDiagramAction : ActionBase
    {
        /// <summary>
        /// Function identifier passed unchanged to the DTM proxy's ExecuteFunction.
        /// </summary>
        private string WiringDiagramID = "1239";


        [ServiceDependency(Required = true, Type = typeof(Interface.Services.IPropertyService))]
        public Interface.Services.IPropertyService PropertyService { get; set; }

        public override bool Execute(object args)
        {
            WiringDiagram();
            // Callers get base.Execute's result.
            return base.Execute(args);
        }

        /// <summary>
        /// Returns false without touching the device when the project is dirty. Otherwise it opens
        /// a DTM for the active node and disposes it through using. The active node must be an
        /// IDeviceBase, or the cast throws into the catch of Execute(sender, args).
        /// </summary>
        private bool WiringDiagram()
        {
            bool status = true;
            //Check Dirty flag
            if (this.PropertyService.IsDirty == true)
            {
                this.MessageService.Show(Common.Properties.Resources.Message_WiringDiagram_Project_Dirty
                                            , Common.Properties.Resources.Title_WiringDiagram
                                            , MessageBoxButtons.OK
                                            , MessageBoxIcon.Information);
                status = false;
            }
            if (status == true)
            {
                using (OEMFDTContainer.Runtime.IDTMProxy proxyDTM = ((Interface.ProjectManagement.IDeviceBase)this.ProjectService.ActiveNode).DTMListItem.OpenDTM())
                {
                    // DoEvents pumps pending messages so the wait cursor shows before
                    // ExecuteFunction occupies the UI thread; the same is done afterwards to show
                    // the normal cursor again.
                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();
                    proxyDTM.ExecuteFunction(WiringDiagramID);
                    Cursor.Current = Cursors.Default;
                    Application.DoEvents();
                }
            }
            return status;
        }


        /// <summary>
        /// Exceptions from the dirty check, the cast or the DTM call are logged under this action's
        /// id and not rethrown.
        /// </summary>
        public override void Execute(object sender, object args)
        {
            try
            {
                Execute(args);
            }
            catch (Exception ex)
            {
                Utility.LogException(this.ActionId, ex);
            }
        }

    }
}
