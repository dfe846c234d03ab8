/*
 * Counts the pages a PrintDocument produces by running a print through a preview controller, so
 * nothing reaches a printer. Each started page increments a counter, which is reset at every print
 * start. GetPageCount swaps this controller into the document, calls Print, restores the previous
 * controller, and then frees the page images the preview recorded.
 */
using System;
using System.Drawing.Printing;
using System.Drawing;
namespace MelteRel.ApplicationBase.Common
{
    public class PageCountPrintController : PreviewPrintController
    {
        /// <summary>
        /// Pages started since the last OnStartPrint; read through PageCount.
        /// </summary>
        private int pageCount;

        public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
        {
            base.OnStartPrint(document, e);
            // Reset after the base call so a second print on the same controller counts from zero;
            // a three-page document ends at 3.
            pageCount = 0;
        }


        public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
        {
            // Fires once per page, before the base controller creates that page's drawing surface.
            pageCount++;
            return base.OnStartPage(document, e);
        }

        public int PageCount
        {
            get
            {
                return pageCount;
            }
        }

        /// <summary>
        /// Gets the total number of pages a specified <see cref="PrintDocument"/> will require.
        /// </summary>
        /// <param name="document"><see cref="PrintDocument"/> instance to check.</param>
        /// <remarks>Important: The document must have a valid PrinterSettings object that does not specify
        /// a Range or PageNumbers print.</remarks>
        public static int GetPageCount(System.Drawing.Printing.PrintDocument document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document", "PrintDocument must be set.");
            }
            //Keep a back up of the print controller
            PrintController before = document.PrintController;
            //Set our special print controller for getting the page count
            PageCountPrintController printController = new PageCountPrintController();
            // Print now renders through this controller instead of the printer.
            document.PrintController = printController;
            //Simulate a print so that PrintDocument will calculate page count
            try
            {
                // Print runs the document's page events before returning, so the count is complete
                // afterwards; if a handler throws, finally still restores the old controller.
                document.Print();
            }
            finally
            {
                //Restore the previous print controller so we don't break
                //any code that doesn't expect it to change
                document.PrintController = before;
            }
            // The pages drawn for counting are not shown, so their images are released.
            foreach (PreviewPageInfo page in printController.GetPreviewPageInfo())
                page.Image.Dispose();
            //Return the count determined by our print controller
            return printController.PageCount;
        }
    }
}
