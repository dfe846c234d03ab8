/*
 * Starts the program through a Harness and checks what the main window builds and does: menu and
 * toolbar items, command states with no project, the status bar and title, help, the software
 * updater and exit. Tests that change outside state, such as the help file, a registry key or a
 * temporary folder, undo it in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;
using MelteRel.ApplicationBase.Common.Services;
using MelteRel.ApplicationBase.Interface.Services;
using Microsoft.Practices.CompositeUI.Commands;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The program's start and the jobs of the main window: menus, toolbar, status bar, title,
    /// help, software update and exit.
    /// </summary>
    public class StartTests
    {
        private static string[] Texts(ToolStripItemCollection items)
        {
            // Separators have no text worth comparing, so they are skipped; the '&' mnemonics stay
            // in the compared strings.
            return items.Cast<ToolStripItem>().Where(i => !(i is ToolStripSeparator)).Select(i => i.Text).ToArray();
        }

        [Fact]
        public void StartBuildsMenusToolbarStatusBarAndTitle()
        {
            using (Harness h = new Harness())
            {
                Assert.Equal(new[] { "&File", "&View", "&Tools", "&Help" }, Texts(h.Shell.MainMenuStrip.Items));
                Assert.Equal(new[] { "&Create Project...", "&Open Project...", "Open &Recent", "&Close Project...", "&Save Project...", "Save Project &As...", "Page Setup",
                                      "Pr&int Preview", "&Print", "E&xport", "Project Pr&operties...", "Password Mana&gement...", "&Attachments..." },
                             Texts(h.Shell.FileMenu.DropDownItems));
                Assert.Contains("Communication Options...", Texts(h.Shell.ViewMenu.DropDownItems));
                Assert.Contains("Update &Catalog...", Texts(h.Shell.ToolsMenu.DropDownItems));
                Assert.Equal(new[] { "Application He&lp...", "Update Software ..." }, Texts(h.Shell.HelpMenu.DropDownItems));

                // CommandHelper and DefaultCommandHandler set the states: no project is open.
                ToolStripItem save = h.Shell.MainToolStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "&Save Project...");
                // With no project, the toolbar's Save button is disabled like its command, while
                // Create stays enabled.
                Assert.False(save.Enabled);
                Assert.Equal(CommandStatus.Disabled, h.Command("::File::CloseProject").Status);
                Assert.Equal(CommandStatus.Disabled, h.Command("::Device::LoadValuesFromDevice").Status);
                Assert.Equal(CommandStatus.Disabled, h.Command("::Device::StoreValuesToDevice").Status);
                Assert.True(h.Shell.FileMenu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "&Create Project...").Enabled);

                // The status bar has more than five items.
                Assert.True(h.Shell.MainStatusStrip.Items.Count > 5);
                // Polled because the title is set after start; with no project it begins with the
                // product name and version.
                h.WaitFor(() => h.Shell.Text.StartsWith(Application.ProductName + " - V" + Application.ProductVersion));
            }
        }

        [Fact]
        public void ApplicationHelpOpensTheHelpFileOfTheUILanguageOrSaysItIsMissing()
        {
            string helpFile = Path.Combine(Application.StartupPath, "Data", "Help", "XAR_SOFT_EN.chm");
            using (Harness h = new Harness())
            {
                // With the help file in place, help opens without showing any dialog.
                h.Run(() => h.Shell.HelpMenu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Application He&lp...").PerformClick());
                Assert.Empty(h.Dialogs);

                // The file is renamed away and restored in finally, so a failure still puts it
                // back.
                File.Move(helpFile, helpFile + ".away");
                try
                {
                    h.Run(() => h.Command("::Help::ApplicationHelp").Execute());
                }
                finally
                {
                    File.Move(helpFile + ".away", helpFile);
                }
                // Without the file, the help command reports it missing.
                Assert.Contains(h.Dialogs, d => d.Contains("Help file is not found!"));
            }
        }

        [Fact]
        public void UpdateSoftwareStartsTheUpdateProgramNamedInTheRegistry()
        {
            // The updater key under LocalMachine gives the folder and the file name of the program
            // the Update Software item starts.
            const string key = "SOFTWARE\\Zallanex Electric\\LiveUpdate";
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            string marker = Path.Combine(folder, "arguments.txt");
            // The script writes all its arguments to the marker file, so the test can see how it
            // was started.
            File.WriteAllText(Path.Combine(folder, "update.sh"), "#!/bin/sh\necho \"$@\" > \"" + marker + "\"\n");
            // Made executable so it can be run as the update program.
            Process.Start("chmod", "+x \"" + Path.Combine(folder, "update.sh") + "\"").WaitForExit();
            using (RegistryKey updater = Registry.LocalMachine.CreateSubKey(key))
            {
                updater.SetValue("ApplicationDirectory", folder);
                updater.SetValue("ApplicationName", "update.sh");
            }
            try
            {
                using (Harness h = new Harness())
                {
                    h.Run(() => h.Shell.HelpMenu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Update Software ...").PerformClick());
                    // Polled because the started process runs by itself; its arguments must
                    // include startedByApplication.
                    h.WaitFor(() => File.Exists(marker) && File.ReadAllText(marker).Contains("startedByApplication"));
                }
            }
            finally
            {
                // The key and the folder are removed even when the test fails.
                Registry.LocalMachine.DeleteSubKeyTree(key);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ClosingTheWindowRunsTheExitActionWhichRefusesWhilePropertiesAreUnapplied()
        {
            using (Harness h = new Harness())
            {
                // The cast exposes IsDirty on the concrete service.
                PropertyService properties = (PropertyService)h.Root.Services.Get<IPropertyService>();
                // Unapplied properties make exit refuse: the window stays open and a dialog whose
                // text starts with "Exit: " is shown.
                properties.IsDirty = true;
                h.Run(() => h.Shell.Close());
                Assert.False(h.Shell.IsDisposed);
                Assert.Contains(h.Dialogs, d => d.StartsWith("Exit: "));

                // Once nothing is unapplied, closing disposes the window with no dialog.
                properties.IsDirty = false;
                h.Dialogs.Clear();
                h.Run(() => h.Shell.Close());
                Assert.True(h.Shell.IsDisposed);
                Assert.Empty(h.Dialogs);
            }
        }
    }
}
