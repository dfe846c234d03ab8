/*
 * Prints the project's HTML report. The user first picks a printer in a print dialog that works on
 * the print service's PrinterSettings. After OK, the HTML is loaded into an off-screen HTMLUI
 * control, and its document is wrapped in a PrintDocumentEx with the page settings, the project
 * name and the current time. The total page count is measured before printing. Execute(sender,
 * args) blocks a second run while one is in progress and turns any exception into an error message
 * and a log entry.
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
using System.IO;
using MelteRel.Infrastructure.Interface.Services;

namespace MelteRel.ApplicationBase.Common.Actions
{
    /// <summary>
    /// Print Action Class
    /// </summary>
    [ActionProvider("SoMove:\\Common\\PrintAction")]
    public class PrintAction : ActionBase
    {
        #region Services

        [ServiceDependency(Required = true)]
        public IShellUIService  ShellService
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

        #endregion
        #region Methods

        /// <summary>
        /// Executes the specified args.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <returns></returns>
        public override bool Execute(object args)
        {
            int pageCount = 0;
            PrintDialog dlg = new PrintDialog();
            {
                // Hides the print-to-file option, so the output always goes to a printer.
                dlg.AllowPrintToFile = false;
                // The dialog edits this PrinterSettings object, so the printer chosen here is the
                // one passed to PrintDocumentEx below.
                dlg.PrinterSettings = PrintService.PrinterSettings;
            }
            DialogResult result = dlg.ShowDialog(ShellService.GetShellHandle());
            // Any result other than OK skips printing, and the method still returns true.
            if (result == DialogResult.OK)
            {
                // Set the mouse to busy
                Cursor originalCursor = Cursor.Current;
                // The original cursor is kept so it can be restored on both the early-return path
                // and the normal end.
                Cursor.Current = Cursors.WaitCursor;

                // Clear Main Client Area
                ShellService.RefreshMainClientArea();

                // Create HTMLUI Control 
                using (HTMLUIControl htmlControl = new HTMLUIControl())
                {
                    htmlControl.AutoScroll = true;
                    htmlControl.LoadFromString(PrintService.HtmlData);
                    
                    // A null Document means the HTML could not be loaded, so there is nothing to
                    // print.
                    if (htmlControl.Document == null)
                    {
                        Cursor.Current = originalCursor;
                        return false;
                    }

                    // The document starts with a page total of 0 because the real count is only
                    // known after the document can be laid out.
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

                        // Get the total page count before doing the print.
                        pageCount = PageCountPrintController.GetPageCount(printDoc);
                        // The count comes from a layout pass by PageCountPrintController and is
                        // stored before Print, so the real run already knows the total.
                        printDoc.TotalPage = pageCount;
                        try
                        {
                            printDoc.Print();
                        }
                        catch (ArgumentNullException)
                        {
                        }
                    }
                }
                Cursor.Current = originalCursor;
            }

            return true;
        }

        /// <summary>
        /// Launch Print
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public override void Execute(object sender, object args)
        {
            // A second call while a print is still running returns at once instead of starting
            // another job.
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
                DisplayErrorMessage(string.Format(Resources.Message_Print_Error, e.Message),
                    Resources.Title_Print);
                Utility.LogException(ActionId, e);
            }
            finally
            {
                // Resetting the flag in finally means a failed print does not block later print
                // requests.
                isExecuting = false;
            }
        }

        #endregion

    }
}
