/*
 * Drives the whole application through a Harness and checks the device behaviour end to end. The
 * Harness supplies the shell, the root work item, the project manager and the captured dialog
 * texts. Each test creates a project from a device type name. It then acts through menus,
 * commands, the status bar service or the DTM window, and uses WaitFor for updates that land
 * later. The static helpers wrap the recurring steps: finding the device menu, reading a menu's
 * items, working in the Parameters window, and looking up status items and DTM tool bar buttons.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MelteRel.ApplicationBase.Common.PropertyManagement;
using MelteRel.ApplicationBase.Common.Services;
using MelteRel.ApplicationBase.Interface.ProjectManagement;
using MelteRel.ApplicationBase.Interface.Services;
using Microsoft.Practices.CompositeUI.Commands;
using OEMFDTContainer.Runtime;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The project's device: its functions menu, the status bar, synchronisation and disconnect,
    /// and its help menu.
    /// </summary>
    public class DeviceTests
    {
        private static ToolStripMenuItem DeviceMenu(Harness h)
        {
            // The device menu is the View menu entry titled Conversion. Single fails the test if
            // that entry is missing or appears twice.
            return h.Shell.ViewMenu.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Conversion");
        }

        private static string[] Open(ToolStripMenuItem menu)
        {
            // The items are read while the drop-down is open and the menu is closed again
            // afterwards. The template check below expects each call to reflect the template file
            // as it is at that moment.
            menu.ShowDropDown();
            string[] texts = menu.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
            menu.HideDropDown();
            return texts;
        }

        /// <summary>
        /// Runs the device's Parameters function; <paramref name="use"/> works in the DTM's window
        /// (from the window's own loop), which is then closed.
        /// </summary>
        private static void InDtmWindow(Harness h, Action<Form> use)
        {
            // The form callback can fire several times while the window is open; the used flag
            // makes use run only once. BeginInvoke posts use and Close to the form's message loop,
            // so they run after the callback returns, on the form's thread.
            bool used = false;
            h.Run(() => ((IDeviceBase)h.Projects.ActiveNode).ExecuteFunction("2001"), form =>
            {
                if (!used)
                    form.BeginInvoke((Action)delegate { use(form); form.Close(); });
                used = true;
            });
        }

        private static ToolStripItem Status(Harness h, string name)
        {
            // Items are looked up by name through the concrete StatusBarService. The cast fails if
            // another implementation is registered for IStatusBarService.
            return ((StatusBarService)h.Root.Services.Get<IStatusBarService>()).GetStatusItem(name);
        }

        private static ToolStripItem DtmTool(Form form, string text)
        {
            // Expects exactly one ToolStrip in the form, the DTM's tool bar, holding exactly one
            // item with the given text.
            return Harness.AllControls(form).OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == text);
        }

        [Fact]
        public void DeviceFunctionsMenuListsTheDtmFunctionsAndOneOpensItsWindow()
        {
            using (Harness h = new Harness())
            {
                // Until a project exists, the device functions command is unavailable.
                Assert.Equal(CommandStatus.Unavailable, h.Command("::File::Loader::DeviceFunctionsCommand").Status);
                h.CreateProject("LXM32 Servo Drive");
                ToolStripMenuItem menu = DeviceMenu(h);
                Assert.Equal(CommandStatus.Enabled, h.Command("::File::Loader::DeviceFunctionsCommand").Status);
                // The template puts the standard functions, a separator, then the device functions.
                Assert.Equal(new[] { "Offline parameterize", "", "Parameters", "Wiring diagram" }, Open(menu));
                // A second opening still gives four items, so reopening the menu does not append
                // duplicates.
                Assert.Equal(4, Open(menu).Length);

                ToolStripItem operation = Status(h, "ProgressStatus");
                string window = null, frame = null, running = null;
                // The callback may run several times. Through ??, window and running keep their
                // first non-empty values, while frame is refreshed on every call. The window is
                // closed only once the progress status shows a running operation.
                h.Run(() => menu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Parameters").PerformClick(), form =>
                {
                    window = window ?? form.Text + " " + Harness.AllControls(form).OfType<ListView>().Single().Items.Count;
                    frame = Harness.AllControls(form).OfType<ToolStrip>().Single().Items.OfType<ToolStripLabel>().Last().Text;
                    running = running ?? (operation.Text == "" ? null : operation.Text);
                    if (running != null)
                        form.Close();
                });
                // The window shows 3 parameter rows. The frame label is the project name followed
                // by the tool's name and version, with no password suffix because the project is
                // not protected.
                Assert.Equal("Parameters 3", window);
                Assert.Equal("Parameters", running);
                Assert.Equal("NewDrive - " + Application.ProductName + " V" + Application.ProductVersion, frame);
                // Waiting until the progress text clears keeps later steps from seeing a stale
                // operation.
                h.WaitFor(() => operation.Text == "");

                // Without the menu template the device menu stays empty.
                string template = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Xml", "DTMMenuTemplate.xml");
                // The template is moved away and restored in finally, so a failing assertion
                // cannot leave the data folder without it for later tests.
                File.Move(template, template + ".away");
                try
                {
                    Assert.Empty(Open(menu));
                }
                finally
                {
                    File.Move(template + ".away", template);
                }

                h.Projects.CloseProject(true);
                Assert.Equal(CommandStatus.Unavailable, h.Command("::File::Loader::DeviceFunctionsCommand").Status);
            }
        }

        [Fact]
        public void StatusBarFollowsTheProjectAndTheDeviceStatusSetThroughTheFdtContext()
        {
            using (Harness h = new Harness())
            {
                // With no project, the tool status shows the no-project text and the device status
                // item is hidden.
                Assert.Equal("No Project file open", Status(h, "ToolStatus").Text);
                Assert.False(Status(h, "DeviceStatus").Available);
                h.CreateProject("LXM32 Servo Drive");
                Assert.Equal("Project File Loaded", Status(h, "ToolStatus").Text);
                Assert.True(Status(h, "DeviceStatus").Available);

                PropertyProvider fdt = (PropertyProvider)h.Root.Services.Get<IContextService>().GetContext("FDT").GetPropertyProvider();
                // Each change goes through the FDT context's property provider under device
                // ZE-LXM32, with the key prefixed by Status.
                Action<string, string> set = (key, value) => fdt.NotifyChange("ZE-LXM32", "Status." + key, value);
                set("DeviceStatus_Area.label.Text", "Ready");
                set("DeviceStatus_Area.label.Font.Color", "Red");
                set("WarningMessage_Area.label.Font.Color", "255,165,0");
                set("ConnexionState_Area.label.Font.Color", "0,128,0");
                set("ProgressAction_Area.progressBar.Max", "50");
                set("ProgressAction_Area.progressBar.Value", "25");
                ToolStripProgressBar progress = (ToolStripProgressBar)Status(h, "ProgressIndicator");
                // The updates land later, so the test waits for the latest ones before checking
                // the rest. Colours are given either as a name, as in Red, or as R,G,B, as in
                // 255,165,0.
                h.WaitFor(() => Status(h, "DeviceStatus").Text == "Ready" && progress.Value == 25 &&
                                Status(h, "ConnectionState").ForeColor.ToArgb() == Color.FromArgb(0, 128, 0).ToArgb());
                Assert.Equal(Color.Red, Status(h, "DeviceStatus").ForeColor);
                // Colours are compared through ToArgb because Color equality also compares names,
                // and a colour parsed from numbers would not equal a named one.
                Assert.Equal(Color.FromArgb(255, 165, 0).ToArgb(), Status(h, "WarningStatus").ForeColor.ToArgb());
                Assert.Equal(50, progress.Maximum);
                Assert.True(progress.Available);

                // A colour out of range is black; a progress value of 0 hides the bar.
                set("ConnexionState_Area.label.Font.Color", "300,0,0");
                set("ProgressAction_Area.progressBar.Value", "0");
                h.WaitFor(() => Status(h, "ConnectionState").ForeColor.ToArgb() == Color.Black.ToArgb() && !progress.Available);

                h.Projects.CloseProject(true);
                Assert.Equal("No Project file open", Status(h, "ToolStatus").Text);
                Assert.False(Status(h, "DeviceStatus").Available);
            }
        }

        [Fact]
        public void SynchronizedDeviceMakesSaveAskToDisconnectAndLosingSyncTakesItOffline()
        {
            using (Harness h = new Harness())
            {
                h.CreateProject("LXM32 Servo Drive");
                IDevicePrivatePropertyService sync = h.Root.Services.Get<IDevicePrivatePropertyService>();
                DTMListItem dtm = ((IDeviceBase)h.Projects.ActiveNode).DTMListItem;
                // Three entries are added to the RecentProjects site so the test can watch which
                // of them get disabled.
                ToolStripMenuItem[] recent = Enumerable.Range(1, 3).Select(i => new ToolStripMenuItem("recent" + i)).ToArray();
                foreach (ToolStripMenuItem entry in recent)
                    h.Root.UIExtensionSites["RecentProjects"].Add(entry);

                // "YES": the recent entries but the last two are disabled, and the device commands follow the DTM's state.
                InDtmWindow(h, form => DtmTool(form, "Connect").PerformClick());
                h.WaitFor(() => sync.GetProperty("isSynchronized") == "YES" && !recent[0].Enabled);
                Assert.True(recent[1].Enabled);
                // While the device is synchronised, Connect is disabled and Disconnect is enabled.
                Assert.Equal(CommandStatus.Disabled, h.Command("::Device::ConnectToDevice").Status);
                Assert.Equal(CommandStatus.Enabled, h.Command("::Device::DisconnectFromDevice").Status);
                h.WaitFor(() => Status(h, "ConnectionState").Text == "Connected");

                // Save and closing the shell are both refused while synchronised. Each shows a
                // dialog, the project stays new and unsaved, and the shell is not disposed.
                h.Run(() => h.Command("::File::Save").Execute());
                Assert.Contains(h.Dialogs, d => d.Contains("You need to disconnect before you save"));
                Assert.True(h.Projects.IsNew);
                h.Run(() => h.Shell.Close());
                Assert.Contains(h.Dialogs, d => d.Contains("Disconnect the device before closing"));
                Assert.False(h.Shell.IsDisposed);

                // The Disconnect command takes the DTM offline; "NO" enables the entries again.
                h.Command("::Device::DisconnectFromDevice").Execute();
                // The DTM's state is checked without waiting. The sync flag and the recent entries
                // change later, so they are awaited.
                Assert.Equal(DTMStateEnum.Offline, dtm.State);
                h.WaitFor(() => sync.GetProperty("isSynchronized") == "NO" && recent[0].Enabled);

                // A sync loss that the device reports takes the active node offline.
                InDtmWindow(h, form => DtmTool(form, "Connect").PerformClick());
                h.WaitFor(() => sync.GetProperty("isSynchronized") == "YES");
                // Here the Disconnect button in the DTM's own window is used instead of the
                // command. The wait checks that the isSynchronized change alone takes the DTM
                // offline.
                InDtmWindow(h, form => DtmTool(form, "Disconnect").PerformClick());
                h.WaitFor(() => sync.GetProperty("isSynchronized") == "NO" && dtm.State == DTMStateEnum.Offline);
                // The device can be connected again.
                Assert.Equal(CommandStatus.Enabled, h.Command("::Device::ConnectToDevice").Status);
                Assert.Equal(CommandStatus.Disabled, h.Command("::Device::DisconnectFromDevice").Status);
            }
        }

        [Fact]
        public void HelpMenuListsTheDeviceHelpWhileTheProjectIsOpenAndHandsItsFileToTheDesktop()
        {
            using (Harness h = new Harness())
            {
                h.CreateProject("LXM32 Servo Drive");
                ToolStripItem entry = h.Shell.HelpMenu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "LXM32 User Manual");
                // The entry carries the help file's path in Tag. That file must exist on disk and
                // must be the English manual.
                Assert.True(File.Exists((string)entry.Tag));
                Assert.EndsWith("LXM32_Manual_en.html", (string)entry.Tag);
                // The desktop opens the file; where it has no program for it, the user is told.
                h.Dialogs.Clear();
                // Dialogs are cleared first so the assertion sees only what this click produced.
                // The assertion holds only where the desktop has no program associated with the
                // file.
                h.Run(() => entry.PerformClick());
                Assert.Contains(h.Dialogs, d => d.Contains("no application is associated"));

                h.Projects.CloseProject(true);
                // Closing the project removes the device's help entry from the Help menu.
                Assert.DoesNotContain(h.Shell.HelpMenu.DropDownItems.Cast<ToolStripItem>(), i => i.Text == "LXM32 User Manual");
            }
        }

        [Fact]
        public void DeviceHelpIsInTheUILanguageOrElseInEnglish()
        {
            // The UI culture is set per thread and restored in finally, so later code on this
            // thread keeps its culture.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de");
            try
            {
                using (Harness h = new Harness())
                {
                    h.CreateProject("ATV12 Drive");
                    Assert.Contains(h.Shell.HelpMenu.DropDownItems.Cast<ToolStripItem>(), i => i.Text == "ATV12 Benutzerhandbuch");
                    h.Projects.CloseProject(true);
                    h.CreateProject("LXM32 Servo Drive");
                    // Under German, ATV12 gets a German help title, while LXM32 falls back to its
                    // English title.
                    Assert.Contains(h.Shell.HelpMenu.DropDownItems.Cast<ToolStripItem>(), i => i.Text == "LXM32 User Manual");
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }
    }
}
