using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Practices.CompositeUI;
using MelteRel.ApplicationBase.Common.Helpers;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.ApplicationBase.Interface.Actions;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.Infrastructure.Interface;

namespace MelteRel.ApplicationBase.Common.Actions
{
    /// <summary>
    /// Exports the documentation of the active device as a text file, or as a CSV file when the
    /// chosen file is a .csv file, at a user-chosen path.
    /// </summary>
    [ActionProvider("SoMove:\\Common\\ExportToTextFileAction")]
    public class ExportToTextFileAction : ActionBase
    {
        #region Constants

        /// <summary>
        /// The vendor's parameter tables, which a GALRIVAN device's DTM adds to its documentation
        /// and which the GALRIVAN layout of the export reads.
        /// </summary>
        private const string XML_ELEMENT_PARAMETERTABLE = "ParameterTable";

        private const string CSV_EXTENSION = ".csv";

        #endregion
        #region Services

        [ServiceDependency(Required = true)]
        public IPrintManagementService PrintService
        { get; set; }

        [ServiceDependency(Required = true)]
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

            // Display a Save dialog to ask the destination; the filter chosen gives the extension.
            string fileName = Utility.RequestForSaveLocation(ShellService.GetShellHandle(), Resources.DT_Setting_CsvTextFilter,
                new string[] { CSV_EXTENSION, ".txt" }, null);
            ShellService.RefreshMainClientArea();

            // User cancel
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            Cursor.Current = Cursors.WaitCursor;
            Application.DoEvents();

            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.LoadXml(xml);
            bool isGALRIVANDevice = document.GetElementsByTagName(XML_ELEMENT_PARAMETERTABLE).Count > 0;
            bool isCSVFormat = Path.GetExtension(fileName).Equals(CSV_EXTENSION, StringComparison.OrdinalIgnoreCase);
            string projectName = ProjectService.Project.Name;
            new TextExporter(xml, fileName, projectName, isGALRIVANDevice, isCSVFormat).ExportToText();

            Cursor.Current = Cursors.Default;
            Application.DoEvents();

            // Notify user the result
            FileInfo fileInfo = new FileInfo(projectName);
            MessageService.Show(string.Format(Resources.Message_TextFileExportedSuccessfully, fileInfo.Name, fileName),
                                Resources.Title_Export,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
            return true;
        }

        /// <summary>
        /// Any exception from the export is shown and logged here.
        /// </summary>
        public override void Execute(object sender, object args)
        {
            try
            {
                Execute(args);
            }
            catch (Exception e)
            {
                DisplayErrorMessage(string.Format(Resources.Message_ExportToText_Error, e.Message),
                    Resources.Title_Export);
                Utility.LogException(ActionId, e);
            }
        }

        #endregion
    }
}
