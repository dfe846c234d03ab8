// Stand-in for the Syncfusion PDF library (Syncfusion.Pdf): a PDF document of text pages, handed
// on to PDFsharp (MIT). Text is set in a monospaced font found on the machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;

namespace Syncfusion.Pdf
{
    public class PdfDocument
    {
        /// <summary>
        /// Size of the text, in points.
        /// </summary>
        public const double FontSize = 9;

        private readonly PdfSharp.Pdf.PdfDocument document = new PdfSharp.Pdf.PdfDocument();

        static PdfDocument()
        {
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new MonospacedFontResolver();
            }
        }

        public int PageCount
        {
            get { return document.PageCount; }
        }

        /// <summary>
        /// Sets the lines on new pages of the given size (in points, 1/72 inch) inside the margins,
        /// adding pages as they fill. Long lines wrap; a tab moves to the next multiple of 16
        /// characters. Returns the number of pages added.
        /// </summary>
        public int AddTextPages(IEnumerable<string> lines, double pageWidth, double pageHeight, double left, double top, double right, double bottom)
        {
            XFont font = new XFont("Courier New", FontSize);
            double lineHeight = font.GetHeight();
            int added = 0;
            XGraphics graphics = null;
            double y = 0;
            int columns = 0;
            foreach (string line in lines.SelectMany(l => (l ?? string.Empty).Split('\n')))
            {
                string text = ExpandTabs(line.TrimEnd('\r'));
                do
                {
                    if (graphics == null || y + lineHeight > pageHeight - bottom)
                    {
                        if (graphics != null)
                        {
                            graphics.Dispose();
                        }
                        PdfSharp.Pdf.PdfPage page = document.AddPage();
                        page.Width = XUnit.FromPoint(pageWidth);
                        page.Height = XUnit.FromPoint(pageHeight);
                        graphics = XGraphics.FromPdfPage(page);
                        columns = Math.Max(1, (int)((pageWidth - left - right) / graphics.MeasureString("M", font).Width));
                        y = top;
                        added++;
                    }
                    string part = text.Length > columns ? text.Substring(0, columns) : text;
                    text = text.Substring(part.Length);
                    graphics.DrawString(part, font, XBrushes.Black, new XPoint(left, y + lineHeight * 0.8));
                    y += lineHeight;
                }
                while (text.Length > 0);
            }
            if (graphics != null)
            {
                graphics.Dispose();
            }
            return added;
        }

        /// <summary>
        /// Writes the PDF file; a document with no text gets one empty page.
        /// </summary>
        /// <exception cref="IOException">The file cannot be written, e.g. it is in use.</exception>
        public void Save(string fileName)
        {
            if (document.PageCount == 0)
            {
                document.AddPage();
            }
            document.Save(fileName);
        }

        public void Close(bool completely)
        {
            document.Close();
        }

        private static string ExpandTabs(string line)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            foreach (char c in line)
            {
                if (c == '\t')
                {
                    text.Append(' ', 16 - text.Length % 16);
                }
                else
                {
                    text.Append(c);
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// Resolves every font to the first monospaced TrueType font found: Courier New on
        /// Windows, DejaVu Sans Mono or Liberation Mono elsewhere.
        /// </summary>
        private sealed class MonospacedFontResolver : IFontResolver
        {
            private static readonly string[] Candidates =
            {
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "cour.ttf"),
                "/usr/share/fonts/truetype/dejavu/DejaVuSansMono.ttf",
                "/usr/share/fonts/truetype/liberation/LiberationMono-Regular.ttf",
                "/usr/share/fonts/truetype/liberation2/LiberationMono-Regular.ttf"
            };

            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
            {
                return new FontResolverInfo("Monospaced");
            }

            public byte[] GetFont(string faceName)
            {
                string file = Candidates.FirstOrDefault(File.Exists);
                if (file == null)
                {
                    throw new FileNotFoundException("No monospaced TrueType font found.", Candidates[1]);
                }
                return File.ReadAllBytes(file);
            }
        }
    }
}
