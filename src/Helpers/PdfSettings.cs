using System.Drawing.Printing;

namespace MelteRel.ApplicationBase.Common.Helpers
{
    /// <summary>
    /// What HtmlToPdfConverter turns into a PDF: the HTML text and the page set-up to lay it out on.
    /// </summary>
    public class PdfSettings
    {
        public PdfSettings(string html, PageSettings pageSettings)
        {
            this.Html = html;
            this.PageSettings = pageSettings;
        }

        public string Html { get; private set; }

        public PageSettings PageSettings { get; private set; }
    }
}
