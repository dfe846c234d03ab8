using System.Drawing.Printing;

namespace MelteRel.ApplicationBase.Interface.Services
{
    /// <summary>
    /// Builds the printable documentation of the active device and keeps the print settings.
    /// </summary>
    public interface IPrintManagementService
    {
        /// <summary>
        /// Gets or sets the page settings.
        /// </summary>
        PageSettings PageSettings { get; set; }

        /// <summary>
        /// Gets or sets the printer settings.
        /// </summary>
        PrinterSettings PrinterSettings { get; set; }

        /// <summary>
        /// Gets the documentation as HTML.
        /// </summary>
        string HtmlData { get; }

        /// <summary>
        /// Returns the documentation XML of the active device.
        /// </summary>
        string GetDocumentationXML();

        /// <summary>
        /// Transforms documentation XML to HTML.
        /// </summary>
        string Transform(string xmlToTransform);
    }
}
