/*
 * Exports the project documentation as a PDF file. The print service supplies the documentation as
 * XML and transforms it to HTML, and the HTML is converted into a PDF document using the current
 * page settings. The user picks a destination in a save dialog, which comes back each time saving
 * throws an IOException; closing it without a name ends the action with false. After a successful
 * save the user is asked whether to open the file, and Execute(sender, args) turns any other
 * exception into an error message and a log entry.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using MelteRel.ApplicationBase.Common.DataObjects;
using MelteRel.ApplicationBase.Common.Helpers;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.ApplicationBase.Interface.Actions;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.Infrastructure.Interface;
using Syncfusion.Pdf;
using MelteRel.ApplicationBase.Interface;

namespace MelteRel.ApplicationBase.Common.Actions
{
    [ActionProvider("SoMove:\\Common\\ExportToPdfAction")]
    public class ExportToPdfAction : ActionBase
    {
        #region Services

        /// <summary>
        /// Required, so the action cannot be built without a print service to supply the document
        /// and page settings.
        /// </summary>
        [ServiceDependency(Required = true)]
        public IPrintManagementService PrintService
        { get; set; }

        [ServiceDependency(Required = false)]
        public IShellUIService ShellService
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
            // Collect Document
            string xml = PrintService.GetDocumentationXML();
            // The HTML produced here is reused unchanged by every pass of the save loop below.
            string html = PrintService.Transform(xml);

            // Get Locaton
            string fileName;
            // Declared outside the loop because the chosen path is still needed after it, for the
            // success message and for opening the viewer.
            string fileNameInPdf;
            PdfSettings pdfSetting;
            HtmlToPdfConverter converter;
            PdfDocument pdfDocument;
            // Each pass builds a fresh PDF from the same HTML, because a document whose save
            // failed is closed before the next try. The loop ends only by break after a successful
            // save, or by returning when the user cancels.
            while (true)
            {                
                // Display a Save dialog to ask the destination where to store the Pdf file.
                fileName = Utility.RequestForSaveLocation(ShellService.GetShellHandle(), Resources.DT_Setting_PdfFileFilter, ".pdf");
                // Repaints the main window area that the save dialog covered before the slow
                // conversion starts.
                ShellService.RefreshMainClientArea();

                // User cancel, return false to terminate
                if (string.IsNullOrEmpty(fileName))
                {
                    // An empty or null name means the dialog was cancelled, so nothing is
                    // converted or saved.
                    return false;
                }

                // Temp variable for file name in Pdf
                fileNameInPdf = fileName;

                // Set the mouse to busy
                Cursor.Current = Cursors.WaitCursor;
                // DoEvents lets the wait cursor and the repainted area appear before the
                // conversion, which runs on this thread.
                Application.DoEvents();
                
                pdfSetting = new PdfSettings(html, PrintService.PageSettings);
                converter = new HtmlToPdfConverter(pdfSetting);
                pdfDocument = converter.GetDocument();

                // Only IOException is handled here; any other save error leaves the method and
                // reaches the handler in Execute(sender, args).
                try
                {
                    // Save Pdf file
                    pdfDocument.Save(fileNameInPdf);
                }
                catch (IOException)
                {
                    MessageService.Show(
                        Resources.Message_TheFileIsInUse,
                        Resources.Message_Title_ExportToPdf,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    // Re-open the save dialog to let the user input; the unsaved document is closed.
                    pdfDocument.Close(true);
                    // Goes back to the save dialog so the user can pick another name or close the
                    // file in use.
                    continue;
                }
                break;
            }

            // Releases the saved document now that the file is written.
            pdfDocument.Close(true);

            // Set cursor back to default state
            Cursor.Current = Cursors.Default;
            Application.DoEvents();

            // Notify user the result
            string projectName = ProjectService.Project.Name;
            // FileInfo only takes the file-name part of the project path; for example
            // C:\Projects\Pump.prj gives Pump.prj for the message.
            FileInfo fileInfo = new FileInfo(projectName);
            string notifyMessage = string.Format(Resources.Message_PDFFileExportedSuccessfully, fileInfo.Name, fileNameInPdf);
            DialogResult result = MessageService.Show(notifyMessage,
                                        Resources.Title_Export,
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question);

            // Launch the Pdf Viewer
            if (result == DialogResult.Yes && File.Exists(fileNameInPdf))
            {
                // File.Exists above keeps the viewer from being started on a file that was removed
                // after saving.
                ProcessStartInfo startInfo = new ProcessStartInfo(fileNameInPdf);
                try
                {
                    // Process.Start with a file path opens it in the program associated with its
                    // extension, and a Win32Exception means no such program is registered.
                    System.Diagnostics.Process.Start(startInfo);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    MessageService.Show(Resources.Message_NoApplicationIsAssociated,
                                        Resources.Title_Export,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                }
            }

            // True is returned even if the user declined to open the file or no viewer could be
            // started.
            return true;
        }

        /// <summary>
        /// Entry point used by the action framework; it wraps Execute(args) so no exception escapes
        /// to the caller.
        /// </summary>
        public override void Execute(object sender, object args)
        {
            try
            {
                Execute(args);
            }
            catch (Exception e)
            {
                DisplayErrorMessage(string.Format(Resources.Message_ExportToPdf_Error, e.Message),
                    Resources.Title_Export);
                // The exception is both shown to the user and logged under this action's id, and
                // it is not rethrown.
                Utility.LogException(ActionId, e);
            }
        }

        #endregion
    }
}
