/*
 * Shows the standard page setup dialog filled with the print service's page and printer settings,
 * then stores the dialog's settings back into that service. Because the settings live in the
 * shared print service, later print, preview and PDF export actions use whatever was chosen here.
 */
using System.Linq;
using MelteRel.ApplicationBase.Interface.Actions;
using MelteRel.ApplicationBase.Interface.Services;
using Microsoft.Practices.CompositeUI;
using MelteRel.Infrastructure.Interface;

namespace MelteRel.ApplicationBase.Common.Actions
{
    [ActionProvider("SoMove:\\Common\\PrintPageSetupAction")]
    public class PageSetupAction : ActionBase
    {
        #region Member

        /// <summary>
        /// Both services are write-only properties that only fill these fields, so they are read
        /// nowhere but inside this class.
        /// </summary>
        private IShellUIService shellService;
        private IPrintManagementService printService;

        #endregion
        #region Services

        [ServiceDependency(Required = true)]
        public IShellUIService ShellService
        {
            set
            {
                this.shellService = value;
            }
        }

        [ServiceDependency(Required = true)]
        public IPrintManagementService PrintService
        {
            set
            {
                this.printService = value;
            }
        }

        #endregion
        #region Methods
        /// <summary>
        /// Executes the specified args.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <returns></returns>
        public override bool Execute(object args)
        {
            // Display the PageSetup dialog box.
            System.Windows.Forms.PageSetupDialog dlg = new System.Windows.Forms.PageSetupDialog();
            dlg.PageSettings = this.printService.PageSettings;
            dlg.PrinterSettings = this.printService.PrinterSettings;
            // The shell handle makes the dialog modal to the main window.
            dlg.ShowDialog(this.shellService.GetShellHandle());

            // Save the printer and page settings from the dialog.
            this.printService.PrinterSettings = dlg.PrinterSettings;
            this.printService.PageSettings = dlg.PageSettings;

            return true;
        }

        #endregion
    }
}
