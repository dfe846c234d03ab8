using System.Collections.Generic;
using System.Drawing.Printing;
using Syncfusion.Pdf;
using Syncfusion.Windows.Forms.HTMLUI;

namespace MelteRel.ApplicationBase.Common.Helpers
{
    /// <summary>
    /// Turns HTML into a PDF document of text pages: one line per block of text, table rows with
    /// their cells in columns, an empty line before each heading.
    /// </summary>
    public class HtmlToPdfConverter
    {
        /// <summary>
        /// A4 in points, and a one inch margin, for when no printer gives the page set-up.
        /// </summary>
        private const double A4_WIDTH = 595;
        private const double A4_HEIGHT = 842;
        private const double DEFAULT_MARGIN = 72;
        /// <summary>
        /// Page settings are in hundredths of an inch, PDF sizes in points (1/72 inch).
        /// </summary>
        private const double POINTS_PER_HUNDREDTH_INCH = 0.72;

        private readonly PdfSettings settings;

        public HtmlToPdfConverter(PdfSettings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Lays out the HTML on pages of the settings' paper size, orientation and margins.
        /// Without a valid printer behind the page settings, the paper size is not known and A4
        /// portrait is used.
        /// </summary>
        public PdfDocument GetDocument()
        {
            List<string> lines = new List<string>();
            foreach (HTMLLine line in new HTMLDocument(this.settings.Html ?? string.Empty).Lines)
            {
                if (line.IsHeading && lines.Count > 0)
                {
                    lines.Add(string.Empty);
                }
                lines.Add(line.Text);
            }

            double width = A4_WIDTH;
            double height = A4_HEIGHT;
            double left = DEFAULT_MARGIN, top = DEFAULT_MARGIN, right = DEFAULT_MARGIN, bottom = DEFAULT_MARGIN;
            PageSettings page = this.settings.PageSettings;
            if (page != null && page.PrinterSettings.IsValid)
            {
                PaperSize paper = page.PaperSize;
                width = paper.Width * POINTS_PER_HUNDREDTH_INCH;
                height = paper.Height * POINTS_PER_HUNDREDTH_INCH;
                if (page.Landscape)
                {
                    double swap = width;
                    width = height;
                    height = swap;
                }
                left = page.Margins.Left * POINTS_PER_HUNDREDTH_INCH;
                top = page.Margins.Top * POINTS_PER_HUNDREDTH_INCH;
                right = page.Margins.Right * POINTS_PER_HUNDREDTH_INCH;
                bottom = page.Margins.Bottom * POINTS_PER_HUNDREDTH_INCH;
            }

            PdfDocument document = new PdfDocument();
            document.AddTextPages(lines, width, height, left, top, right, bottom);
            return document;
        }
    }
}
