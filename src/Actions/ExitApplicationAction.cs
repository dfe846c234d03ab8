using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using MelteRel.Infrastructure.Interface;
using MelteRel.ApplicationBase.Interface.Actions;
using MelteRel.ApplicationBase.Common.Properties;
using System.ComponentModel;
using MelteRel.ApplicationBase.Interface.Services;

namespace MelteRel.ApplicationBase.Common.Actions
{
    /// <summary>
    /// Implements the Exit action
    /// </summary>
    [ActionProvider("SoMove:\\Common\\ExitApplicationAction")]
    public class ExitApplicationAction : ActionBase
    {
        #region Services

        /// <summary>
        /// Gets or sets the device private properties service
        /// </summary>
        /// <value>The device private properties service.</value>
        [ServiceDependency(Required = true)]
        public Services.IDevicePrivatePropertyService DevicePrivatePropertyService
        { get; set; }

        /// <summary>
        /// Gets or sets the property service.
        /// </summary>
        /// <value>The property service.</value>
        [ServiceDependency(Required = true)]
        public IPropertyService PropertyService
        { get; set; }

        #endregion
        #region Methods
        /// <summary>
        /// Executes the specified args.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <returns></returns>
        public override bool Execute(object args)
        {
            // Check If the client is synchronized
            if (DevicePrivatePropertyService.GetProperty("isSynchronized").Equals("YES"))
            {
                // A synchronized device blocks exit before anything else is checked. Only the
                // exact, case-sensitive value "YES" counts as synchronized.
                MessageService.Show(
                  Resources.Message_DisconnectBeforeExit,
                  Resources.Title_Dialog_Exit,
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Asterisk);
                return false;
            }

            // Unapplied property changes also refuse the exit. This is checked before the project
            // is asked to close, so nothing is closed when the exit is refused.
            if (PropertyService.IsDirty)
            {
                MessageService.Show(
                    Resources.Message_ApplyBeforeExit,
                    Resources.Title_Dialog_Exit,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }

           // execute CloseProjectAction to check dirty
            CancelEventArgs e = new CancelEventArgs(false);
            // CloseProjectAction reports a refusal through e.Cancel. Because e starts as false,
            // only an explicit cancel stops the exit.
            ActionCatalog.Execute("SoMove:\\Common\\CloseProjectAction", WorkItem, null, e);  

			// No close project or user cancel close project, terminate immediatelly

            if (e.Cancel)
            {
				return false;
			}

			return true;
        }

        /// <summary>
        /// Closure of Exit application action
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public override void Execute(object sender, object args)
        {
            // The flag is raised only for the duration of Execute, including the close-project run
            // it triggers, and lowered right after.
            IsApplicationExiting = true;
            bool exitSuccess = Execute(args);
            CancelEventArgs e = args as CancelEventArgs;
            if (e != null)
            {
                // When the caller passes CancelEventArgs, a refused exit is reported back by
                // setting Cancel.
                e.Cancel = !exitSuccess;
            }
            IsApplicationExiting = false;
        }
        #endregion

    }
}
