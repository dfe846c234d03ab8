/*
 * Drives the print and export commands of a created project and inspects what they produce.
 * Printed jobs are picked up from the folder where the PDF printer drops them, PDFs are read back
 * through pdftotext and pdfinfo, and text and CSV exports are compared line by line. Dialogs are
 * answered by callbacks passed to Run: PressOk confirms or closes a form, and SaveAs fills a Save
 * As dialog once and defers its Save click, so the overwrite question can be answered. Every
 * temporary output path comes from NewFile and is recorded, and Dispose deletes those that exist
 * after each test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MelteRel.ApplicationBase.Common.Helpers;
using MelteRel.ApplicationBase.Interface.Services;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Printing and export of a project's documentation: print (to the PDF printer of CUPS), print
    /// preview, page setup, printer settings, PDF, text and CSV export, wiring diagram.
    /// </summary>
    public class PrintTests : IDisposable
    {
        /// <summary>
        /// Paths handed out by NewFile; Dispose removes only the ones a test actually wrote.
        /// </summary>
        private readonly List<string> files = new List<string>();

        public void Dispose()
        {
            foreach (string file in files.Where(File.Exists))
                File.Delete(file);
        }

        /// <summary>Where the PDF printer (cups-pdf) writes the user's jobs.</summary>
        private static readonly string PrintedFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");

        private string NewFile(string extension)
        {
            // A GUID in "N" form, 32 hex digits without dashes, makes each temporary name unique,
            // so tests never share an output file.
            files.Add(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension));
            return files[files.Count - 1];
        }

        /// <summary>The PDF's text as pdftotext lays it out; with bbox, its words with their places.</summary>
        private static string PdfText(string file, bool bbox = false)
        {
            // -layout keeps table columns aligned, so a parameter row reads on one line; -bbox
            // emits each word as an element with its coordinates; the trailing "-" sends the
            // result to standard output.
            ProcessStartInfo start = new ProcessStartInfo("pdftotext", (bbox ? "-bbox" : "-layout") + " \"" + file + "\" -");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                // Reading to the end before WaitForExit keeps the child from blocking on a full
                // output pipe.
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }

        /// <summary>The left edge, in points, of the first occurrence of the word in the PDF.</summary>
        private static double LeftOf(string file, string word)
        {
            // Takes the first word element whose text is exactly the word and captures its xMin;
            // pdftotext gives coordinates in points, 72 to the inch.
            Match m = Regex.Match(PdfText(file, true), "<word xMin=\"([0-9.]+)\"[^>]*>" + Regex.Escape(word) + "</word>");
            Assert.True(m.Success, word + " not found");
            // The invariant culture parses the decimal point the same under any current culture.
            return double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
        }

        /// <summary>Answers a dialog with its OK button (the print dialog, a question to overwrite), or closes it.</summary>
        private static void PressOk(Form form)
        {
            // Only a visible OK counts; a message box or dialog without one is closed instead.
            Button ok = Harness.AllControls(form).OfType<Button>().FirstOrDefault(b => b.Text == "OK" && b.Visible);
            if (ok != null)
                ok.PerformClick();
            else
                form.Close();
        }

        /// <summary>
        /// Answers a save dialog with the file, choosing the filter of its type first; its Save is
        /// pressed from the message loop, so that the question to overwrite can be answered (OK).
        /// Other dialogs are answered as PressOk does.
        /// </summary>
        private static Action<Form> SaveAs(string file, int filterIndex = 0)
        {
            // Shared by every call of the returned callback, so each Save As form is filled only
            // once even when the callback sees it again while it waits.
            HashSet<Form> answered = new HashSet<Form>();
            return form =>
            {
                // Skipped until the form has a handle, which BeginInvoke below needs.
                if (!form.IsHandleCreated)
                    return;
                if (form.Text != "Save As")
                {
                    PressOk(form);
                    return;
                }
                if (!answered.Add(form))
                    return;
                // The file-type filter is taken as the one plain ComboBox in drop-down-list style;
                // the exact type check leaves out derived combo boxes. In the text export, index 0
                // writes CSV and 1 plain text, as the tests use them.
                Harness.AllControls(form).OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDownList).SelectedIndex = filterIndex;
                Harness.FileNameBox(form).Text = file;
                Button save = Harness.AllControls(form).OfType<Button>().Single(b => b.Text == "Save");
                // Deferred so Save runs after this callback returns; an overwrite question it
                // raises then comes back as a new form and is answered by PressOk.
                form.BeginInvoke((Action)save.PerformClick);
            };
        }

        /// <summary>Prints and waits for the printer to write the job's PDF file.</summary>
        private static string Print(Harness h)
        {
            // Created if absent so the listing does not fail; the files already there are
            // remembered, so an earlier job is not taken for this one.
            Directory.CreateDirectory(PrintedFolder);
            string[] before = Directory.GetFiles(PrintedFolder);
            h.Run(() => h.Command("::File::Print").Execute(), PressOk);
            string printed = null;
            // Polls every 200 ms for up to 60 seconds, and a new file counts only once pdftotext
            // reads text from it, since the printer may still be writing it.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (printed == null || PdfText(printed).Length == 0)
            {
                Assert.True(DateTime.Now < end, "the printer wrote no PDF");
                System.Threading.Thread.Sleep(200);
                printed = Directory.GetFiles(PrintedFolder).Except(before).FirstOrDefault();
            }
            return printed;
        }

        [Fact]
        public void PrintWritesTheDocumentationWithTheProjectHeaderThroughThePdfPrinter()
        {
            using (Harness h = new Harness())
            {
                h.CreateProject("ATV12 Drive");
                string text = PdfText(Print(h));
                Assert.Contains("NewDrive", text);
                Assert.Contains("ATV12 Drive", text);
                // In the layout output the value and the two numbers after it sit in columns, so
                // \s+ spans the gaps between them.
                Assert.Matches(@"Nominal motor power\s+0\.75 kW\s+0\.18\s+4", text);
                Assert.Matches(@"Deceleration time \(DEC\)\s+3\.0 s", text);
                Assert.Contains("Page 1 of 1", text);
            }
        }

        [Fact]
        public void PageSetupKeepsMarginsAndOrientationForThePrintAndThePdf()
        {
            using (Harness h = new Harness())
            {
                h.CreateProject("LXM32 Servo Drive");
                h.Run(() => h.Command("::File::PageSetup").Execute(), form =>
                {
                    // The left margin is typed as the dialog takes it, in millimetres; the
                    // landscape radio button is checked directly instead of clicked.
                    Harness.AllControls(form).Single(c => c.Name == "textbox_left").Text = "60";
                    ((RadioButton)Harness.AllControls(form).Single(c => c.Name == "radio_landscape")).Checked = true;
                    PressOk(form);
                });
                // The choices land in the service's PageSettings, which both the print and the PDF
                // export use.
                PageSettings page = h.Root.Services.Get<IPrintManagementService>().PageSettings;
                Assert.True(page.Landscape);

                // 60 mm is 170 points from the page's left edge.
                Assert.InRange(LeftOf(Print(h), "NewDrive"), 165, 175);

                // The PDF export must keep the same margin: its footer word starts at the same
                // left edge as the printed header.
                string pdf = NewFile(".pdf");
                h.Run(() => h.Command("::File::ExportToPDF").Execute(), SaveAs(pdf));
                Assert.InRange(LeftOf(pdf, "Copyright"), 165, 175);
                // A landscape A4 page is about 842 by 595 points, so the pattern accepts widths
                // from 840 to 849 and heights from 590 to 599 in pdfinfo's output.
                Assert.Matches(@"Page size: +84\d(\.\d+)? x 59\d", Process.Start(new ProcessStartInfo("pdfinfo", pdf) { UseShellExecute = false, RedirectStandardOutput = true }).StandardOutput.ReadToEnd());
            }
        }

        [Fact]
        public void PreviewShowsThePagesOfTheDocumentationAndCountsThem()
        {
            using (Harness h = new Harness())
            {
                h.CreateProject("ATV12 Drive");
                // Slot 0 holds the count with the default margins, slot 1 the count after the
                // enlarged margins set at the end of the first pass.
                int[] pages = new int[2];
                for (int i = 0; i < 2; i++)
                {
                    h.Run(() => h.Command("::File::PrintPreview").Execute(), form =>
                    {
                        // The preview dialog's document is a PrintDocumentEx, and its TotalPage is
                        // read while the preview is open.
                        pages[i] = ((PrintDocumentEx)((PrintPreviewDialog)form).Document).TotalPage;
                        form.Close();
                    });
                    // Top and bottom margins that leave a few lines a page need more pages.
                    h.Root.Services.Get<IPrintManagementService>().PageSettings.Margins = new Margins(100, 100, 500, 500);
                }
                // Margins take hundredths of an inch, so 500 is five inches at top and at bottom;
                // a portrait A4 page of about 11.7 inches keeps under two inches for text, hence 3
                // to 20 pages.
                Assert.Equal(1, pages[0]);
                Assert.InRange(pages[1], 3, 20);
            }
        }

        [Fact]
        public void WithoutAPrinterPreviewSaysSoAndPrintReportsItsError()
        {
            using (Harness h = new Harness())
            {
                h.CreateProject("ATV12 Drive");
                h.Dialogs.Clear();
                // What a machine without printers gives: no printer name.
                h.Root.Services.Get<IPrintManagementService>().PrinterSettings = new PrinterSettings { PrinterName = string.Empty };
                // With no printer name, preview only reports that no printer is installed, and
                // that is the single dialog.
                h.Run(() => h.Command("::File::PrintPreview").Execute());
                Assert.Single(h.Dialogs);
                Assert.Contains("No printers are installed!", h.Dialogs[0]);

                h.Dialogs.Clear();
                // Clearing every combo box leaves the print dialog with no printer chosen, so
                // confirming it makes the print fail with an error message.
                h.Run(() => h.Command("::File::Print").Execute(), form =>
                {
                    // The print dialog lists no printer either.
                    foreach (ComboBox printers in Harness.AllControls(form).OfType<ComboBox>())
                        printers.SelectedIndex = -1;
                    PressOk(form);
                });
                Assert.Contains(h.Dialogs, d => d.Contains("Error during Print"));
            }
        }

        [Fact]
        public void PrinterSettingsIsNotSupported()
        {
            using (Harness h = new Harness())
            {
                h.Run(() => h.Root.Commands["SoMove::File::PrinterSettings"].Execute());
                // Single fails if any other dialog appeared, so the command must show exactly this
                // one message, with its title as prefix.
                Assert.StartsWith("Print: ", h.Dialogs.Single());
                Assert.Contains("Functionality is not supported in current version.", h.Dialogs.Single());
            }
        }

        [Fact]
        public void ExportToPdfWritesTheDocumentationAndAsksAgainWhileTheFileIsInUse()
        {
            string pdf = NewFile(".pdf");
            using (Harness h = new Harness())
            {
                h.CreateProject("ATV12 Drive");
                // Holding the target open with FileShare.None makes the export's write fail; the
                // command reports that the file is open and shows Save As again.
                using (new FileStream(pdf, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    HashSet<Form> saveDialogs = new HashSet<Form>();
                    Action<Form> save = SaveAs(pdf);
                    h.Run(() => h.Command("::File::ExportToPDF").Execute(), form =>
                    {
                        // The first Save As is filled in, and when the export shows it again the
                        // second one is closed to end the retries; until then other forms, such as
                        // the in-use message, go to SaveAs, which answers them with OK.
                        if (form.Text == "Save As" && saveDialogs.Add(form) && saveDialogs.Count > 1)
                            form.Close();
                        else if (saveDialogs.Count < 2)
                            save(form);
                    });
                    // Exactly two Save As forms: the first one and the one shown again after the
                    // failure.
                    Assert.Equal(2, saveDialogs.Count);
                    Assert.Contains(h.Dialogs, d => d.Contains("The file is Open. Please close the file and try again."));
                }

                h.Dialogs.Clear();
                // With the stream closed the path is writable again; the blocked attempt already
                // created the file, so SaveAs also answers the overwrite question.
                h.Run(() => h.Command("::File::ExportToPDF").Execute(), SaveAs(pdf));
                Assert.Contains("PDF file is successfully Exported", h.Dialogs.Last());
                string text = PdfText(pdf);
                Assert.Contains("ATV12 Drive", text);
                Assert.Matches(@"Nominal motor voltage \(UNS\)\s+230 V\s+100\s+480", text);
            }
        }

        [Fact]
        public void ExportToTextWritesTheParameterTableAsTextOrAsCsv()
        {
            string text = NewFile(".txt"), csv = NewFile(".csv");
            using (Harness h = new Harness())
            {
                h.CreateProject("LXM32 Servo Drive");
                // Filter 1 writes the fixed-width text, the default filter 0 the CSV.
                h.Run(() => h.Root.Commands["SoMove::File::ExportToTextFile"].Execute(), SaveAs(text, 1));
                h.Run(() => h.Root.Commands["SoMove::File::ExportToTextFile"].Execute(), SaveAs(csv));
                Assert.Contains("Text file is successfully Exported", h.Dialogs.Last());
            }
            // The FDT layout: the DTM's identification, then one row per parameter, in fixed-width
            // columns or as quoted CSV fields.
            Assert.Contains("DTM Name                  = LXM32 DTM", File.ReadAllLines(text));
            Assert.Contains("PPV         Profile velocity    60     1          6000       rpm  ", File.ReadAllLines(text));
            Assert.Contains("\"DTM Name                 \" , LXM32 DTM", File.ReadAllLines(csv));
            Assert.Contains("\"PPV         \",\"Profile velocity    \",\"60     \",\"1          \",\"6000       \",\"rpm  \",", File.ReadAllLines(csv));
        }

        [Fact]
        public void TheDrivesParameterTablesGiveTheirOwnLayoutAndAFailedExportIsReported()
        {
            string text = NewFile(".txt"), csv = NewFile(".csv");
            using (Harness h = new Harness())
            {
                h.CreateProject("ATV12 Drive");
                h.Run(() => h.Root.Commands["SoMove::File::ExportToTextFile"].Execute(), SaveAs(text, 1));
                h.Run(() => h.Root.Commands["SoMove::File::ExportToTextFile"].Execute(), SaveAs(csv));

                h.Dialogs.Clear();
                // A path below the CSV file, which is a file and not a folder, cannot be created,
                // so the export fails and reports its error.
                h.Run(() => h.Root.Commands["SoMove::File::ExportToTextFile"].Execute(), SaveAs(Path.Combine(csv, "in-a-file.csv")));
                Assert.Contains("Error during Export to Text and Csv files", h.Dialogs.Last());
            }
            // The configuration, then the parameters grouped, in fixed-width columns or as CSV.
            Assert.Contains("Communication = Modbus Serial", File.ReadAllLines(text));
            Assert.Contains("NPR   Nominal motor power      0.75 kW        0.75 kW        0.18       4          ", File.ReadAllLines(text));
            Assert.Contains("\"Communication\",Modbus Serial", File.ReadAllLines(csv));
            Assert.Contains("\"NPR   \",\"Nominal motor power      \",\"0.75 kW        \",\"0.75 kW        \",\"0.18       \",\"4          \",", File.ReadAllLines(csv));
        }

        [Fact]
        public void TheDocumentationOfEachDeviceTypeCarriesItsDataAndValues()
        {
            using (Harness h = new Harness())
            {
                IPrintManagementService print = h.Root.Services.Get<IPrintManagementService>();
                h.CreateProject("LXM32 Servo Drive");
                string html = print.HtmlData;
                Assert.Contains("<td>LXM32 Servo Drive</td>", html);
                Assert.Contains("<td>Current limitation (CTRL_I_MAX)</td>", html);
                Assert.Contains("<td>3.0 A</td>", html);
                Assert.Contains("<td>Zallanex Electric</td>", html);
                // The servo project's documentation holds its own data and none of the drive's
                // parameter codes, such as NPR.
                Assert.DoesNotContain("NPR", html);
            }

            // The documentation of each printable function is in the report.
            string catalog = OEMFDTContainer.Runtime.DTMCatalogData.DTMCatalog.FileName;
            // The catalog file is changed on disk for the second run only and restored in finally;
            // the edit marks the Parameters function, id 1001, as printable, so its documentation
            // joins the XML.
            string original = File.ReadAllText(catalog);
            File.WriteAllText(catalog, original.Replace("<Function id=\"1001\" name=\"Parameters\" window", "<Function id=\"1001\" name=\"Parameters\" printable=\"true\" window"));
            try
            {
                using (Harness h = new Harness())
                {
                    h.CreateProject("ATV12 Drive");
                    string xml = h.Root.Services.Get<IPrintManagementService>().GetDocumentationXML();
                    Assert.Contains("label=\"Offline parameterize\"", xml);
                    Assert.Contains("label=\"Parameters\"", xml);
                }
            }
            finally
            {
                File.WriteAllText(catalog, original);
            }
        }

        [Fact]
        public void WiringDiagramOpensTheDtmsWindowUnlessPropertiesAreUnapplied()
        {
            using (Harness h = new Harness())
            {
                h.CreateProject("ATV12 Drive");
                h.Dialogs.Clear();
                // Marking the properties dirty stands for edits not yet applied, and the wiring
                // diagram then refuses with a message about the modified project.
                MelteRel.ApplicationBase.Common.Services.PropertyService properties = (MelteRel.ApplicationBase.Common.Services.PropertyService)h.Root.Services.Get<IPropertyService>();
                properties.IsDirty = true;
                h.Run(() => h.Command("::File::WiringDiagram").Execute());
                Assert.Contains("Wiring Diagram: ", h.Dialogs.Single());
                Assert.Contains("Project has been modified", h.Dialogs.Single());

                properties.IsDirty = false;
                h.Dialogs.Clear();
                ListView parameters = null;
                // With nothing pending the command opens a window that lists parameters, with NPR
                // in the second column of its first row.
                h.Run(() => h.Command("::File::WiringDiagram").Execute(), form =>
                {
                    parameters = Harness.AllControls(form).OfType<ListView>().Single();
                    Assert.Equal("NPR", parameters.Items[0].SubItems[1].Text);
                    form.Close();
                });
                // Exactly one message follows under the lower-case title, and closing the window
                // has disposed its list view.
                Assert.StartsWith("Wiring diagram: ", h.Dialogs.Single());
                Assert.True(parameters.IsDisposed);
            }
        }
    }
}
