/*
 * Shows a print preview of the project's HTML report in a fixed-size dialog. It first checks that
 * the stored printer settings name a valid printer and stops with an error message if not. The
 * HTML is loaded into an off-screen HTMLUI control with scripts enabled and wrapped in a
 * PrintDocumentEx, and the page total is counted before the dialog opens. The document uses
 * StandardPrintControllerEx, so an error when printing starts is shown and logged and the job is
 * cancelled. Execute(sender, args) prevents runs from overlapping and turns other exceptions into
 * a message and a log entry.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using MelteRel.ApplicationBase.Common.Helpers;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.ApplicationBase.Interface.Actions;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.Infrastructure.Interface;
using Syncfusion.Windows.Forms.HTMLUI;
using MelteRel.Infrastructure.Interface.Services;
using System.IO;
using JaldeMex.Cet.LookAndFeel;

namespace MelteRel.ApplicationBase.Common.Actions
{
    [ActionProvider("SoMove:\\Common\\PrintPreviewAction")]
    public class PrintPreviewAction : ActionBase
    {
        #region Constant

        /// <summary>
        /// Preview window size in pixels, 600 wide by 650 high.
        /// </summary>
        private const int WINDOW_HEIGHT = 650;
        private const int WINDOW_WIDTH = 600;

        #endregion
        #region Services

        [ServiceDependency(Required = true)]
        public IShellUIService ShellService
        {
            get;
            set;
        }

        [ServiceDependency(Required = true)]
        public IPrintManagementService PrintService
        {
            get;
            set;
        }

        /// <summary>
        /// Supplies the main icon shown on the preview dialog.
        /// </summary>
        [ServiceDependency]
        public ILookAndFeel LookAndFeel
        {
            get;
            set;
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
            // IsValid is false when the stored printer name does not match an installed printer,
            // so no preview is built in that case.
            if (!PrintService.PrinterSettings.IsValid)
            {
                MessageService.Show(
                    Resources.Message_PrinterNotFound,
                    Resources.Title_Dialog_Print,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                return false;
            }

            int pageCount = 0;
            using (HTMLUIControl htmlControl = new HTMLUIControl())
            {
                htmlControl.AutoScroll = true;
                // Unlike PrintAction, scripts in the HTML run while it loads, so script-generated
                // content appears in the preview.
                htmlControl.AutoRunScripts = true;
                htmlControl.LoadFromString(PrintService.HtmlData);

                // A null Document means the HTML could not be loaded, so there is nothing to
                // preview.
                if (htmlControl.Document == null)
                {
                    return false;
                }

                // Built with a page total of 0; the real total is filled in below once the
                // document can be measured.
                using (PrintDocumentEx printDoc = new PrintDocumentEx(htmlControl.Document,
                    PrintService.PageSettings,
                    PrintService.PrinterSettings,
                    Path.GetFileNameWithoutExtension(ProjectService.ActiveProject.Name),
                    DateTime.Now.ToString("g", System.Globalization.DateTimeFormatInfo.CurrentInfo),
                    ProjectService.ActiveProject.Name,
                    pageCount))
                {
                    if (printDoc == null)
                    {
                        return false;
                    }
                    try
                    {
                        using (PrintPreviewDialog dlg = new PrintPreviewDialog())
                        {
                            dlg.MinimizeBox = true;
                            dlg.Width = WINDOW_WIDTH;
                            dlg.Height = WINDOW_HEIGHT;
                            dlg.StartPosition = FormStartPosition.CenterParent;
                            dlg.Icon = LookAndFeel.ToolIdentity.MainIcon;

                            // This controller catches errors raised when printing starts, shows
                            // them through MessageService and cancels the job instead of throwing.
                            printDoc.PrintController = new StandardPrintControllerEx(MessageService);
                            dlg.Document = printDoc;

                            // Get the total page count before doing the print preview.
                            pageCount = PageCountPrintController.GetPageCount(printDoc);
                            // The total must be set before ShowDialog, because the preview renders
                            // the pages while the dialog opens.
                            printDoc.TotalPage = pageCount;

                            try
                            {
                                // The shell handle makes the preview modal to the main window.
                                dlg.ShowDialog(ShellService.GetShellHandle());
                            }
                            catch (ArgumentNullException)
                            {
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Passed on to Execute(sender, args), which shows and logs the error.
                        throw;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Closure of Print Action command.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public override void Execute(object sender, object args)
        {
            // A second call while a preview is open or being built returns at once.
            if (isExecuting)
            {
                return;
            }
            try
            {
                isExecuting = true;
                Execute(args);
            }
            catch (Exception e)
            {
                DisplayErrorMessage(string.Format(Resources.Message_PrintPreview_Error, e.Message),
                    Resources.Title_PrintPreview);
                Utility.LogException(ActionId, e);
            }
            finally
            {
                // Cleared in finally so an exception does not block later previews.
                isExecuting = false;
            }
        }
        #endregion
    }
}
