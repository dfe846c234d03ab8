using System.Drawing;
using System.Drawing.Printing;
using Syncfusion.Windows.Forms.HTMLUI;

namespace MelteRel.ApplicationBase.Common.Helpers
{
    /// <summary>
    /// Prints an HTML document's lines inside the page margins, table rows in equal columns, with
    /// a header (title left, date right) and a footer (file name left, "Page n of m" right) in the
    /// margins. The pages are laid out anew on each print, so a page count run and the real print
    /// give the same pages.
    /// </summary>
    public class PrintDocumentEx : PrintDocument
    {
        private readonly HTMLDocument document;
        private readonly string headerText;
        private readonly string dateText;
        private readonly string footerText;
        private int lineIndex;
        private int pageNumber;

        /// <param name="document">The document to print.</param>
        /// <param name="pageSettings">Paper and margins.</param>
        /// <param name="printerSettings">The printer.</param>
        /// <param name="headerText">Printed at the top left of each page.</param>
        /// <param name="dateText">Printed at the top right of each page.</param>
        /// <param name="footerText">Printed at the bottom left of each page.</param>
        /// <param name="totalPage">Number of pages for the footer; 0 leaves it out.</param>
        public PrintDocumentEx(HTMLDocument document, PageSettings pageSettings, PrinterSettings printerSettings,
            string headerText, string dateText, string footerText, int totalPage)
        {
            this.document = document;
            this.PrinterSettings = printerSettings;
            this.DefaultPageSettings = pageSettings;
            this.headerText = headerText;
            this.dateText = dateText;
            this.footerText = footerText;
            this.TotalPage = totalPage;
            this.DocumentName = headerText;
        }

        /// <summary>
        /// Gets or sets the number of pages shown in the footer; 0 prints "Page n" alone.
        /// </summary>
        public int TotalPage { get; set; }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            this.lineIndex = 0;
            this.pageNumber = 0;
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            this.pageNumber++;
            Graphics g = e.Graphics;
            if (!this.PrintController.IsPreview)
            {
                // A printer's graphics lay out text in points (Mono's printing draws it there):
                // the page is set in points, scaled so that the margins stay in hundredths of an inch.
                g.PageUnit = GraphicsUnit.Point;
                g.ScaleTransform(0.72f, 0.72f);
            }
            RectangleF bounds = e.MarginBounds;
            using (Font font = new Font(FontFamily.GenericSansSerif, 9f))
            using (Font headingFont = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold))
            using (StringFormat right = new StringFormat())
            {
                right.Alignment = StringAlignment.Far;
                float lineHeight = font.GetHeight(100f);

                // Header and footer sit in the top and bottom margins.
                float headerTop = bounds.Top - 2 * lineHeight;
                g.DrawString(this.headerText, font, Brushes.Black, bounds.Left, headerTop);
                g.DrawString(this.dateText, font, Brushes.Black, new RectangleF(bounds.Left, headerTop, bounds.Width, lineHeight), right);
                g.DrawLine(Pens.Black, bounds.Left, bounds.Top - lineHeight / 2, bounds.Right, bounds.Top - lineHeight / 2);
                float footerTop = bounds.Bottom + lineHeight;
                string pageText = this.TotalPage > 0 ? string.Format("Page {0} of {1}", this.pageNumber, this.TotalPage) : string.Format("Page {0}", this.pageNumber);
                g.DrawLine(Pens.Black, bounds.Left, bounds.Bottom + lineHeight / 2, bounds.Right, bounds.Bottom + lineHeight / 2);
                g.DrawString(this.footerText, font, Brushes.Black, new RectangleF(bounds.Left, footerTop, bounds.Width * 0.75f, lineHeight));
                g.DrawString(pageText, font, Brushes.Black, new RectangleF(bounds.Left, footerTop, bounds.Width, lineHeight), right);

                float y = bounds.Top;
                while (this.lineIndex < this.document.Lines.Count)
                {
                    HTMLLine line = this.document.Lines[this.lineIndex];
                    Font lineFont = line.IsHeading ? headingFont : font;
                    string[] cells = line.Cells ?? new string[] { line.Text };
                    float cellWidth = bounds.Width / cells.Length;
                    float height = 0;
                    foreach (string cell in cells)
                    {
                        height = System.Math.Max(height, g.MeasureString(cell, lineFont, (int)cellWidth).Height);
                    }
                    // A line taller than a whole page is printed anyway, cut at the margin.
                    if (y + height > bounds.Bottom && y > bounds.Top)
                    {
                        break;
                    }
                    for (int i = 0; i < cells.Length; i++)
                    {
                        RectangleF cellArea = new RectangleF(bounds.Left + i * cellWidth, y, cellWidth, System.Math.Min(height, bounds.Bottom - y));
                        g.DrawString(cells[i], lineFont, Brushes.Black, cellArea);
                    }
                    y += height + (line.IsHeading ? lineHeight / 2 : 0);
                    this.lineIndex++;
                }
            }
            e.HasMorePages = this.lineIndex < this.document.Lines.Count;
        }
    }
}
