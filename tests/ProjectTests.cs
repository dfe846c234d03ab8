/*
 * Drives the program's project commands end to end through a Harness and checks the project
 * service, the command states, the window title, the Open Recent list and the dialogs that were
 * shown. Each test instance gets a fresh temporary folder for its project files. The constructor
 * sets aside the text of any existing history file so the recent list starts empty, and Dispose
 * restores it. Most tests first make a saved project with SavedProject, then reopen it by
 * OpenProjectAction, a file dialog, a drop or the recent menu. Dialog callbacks passed to Run keep
 * flags, because the same form can reach them more than once.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Practices.CompositeUI.Commands;
using MelteRel.ApplicationBase.Common;
using MelteRel.ApplicationBase.Common.Controls;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.ApplicationBase.Common.Views;
using MelteRel.ApplicationBase.Interface.ProjectManagement;
using MelteRel.Infrastructure.Interface.Services;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Projects: create from the catalog, open (dialog, drop, recent list), save, save as, close
    /// and exit with a project.
    /// </summary>
    public class ProjectTests : IDisposable
    {
        /// <summary>
        /// A folder per instance keeps one test's saved projects apart from another's.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        /// <summary>
        /// The recent-projects history the program reads and writes; tests compare its lines with
        /// the Open Recent menu.
        /// </summary>
        private readonly string history = Path.GetFullPath("c:/History.txt");
        /// <summary>
        /// Text of a history file that existed before the test, or null when there was none;
        /// Dispose restores the file from it.
        /// </summary>
        private readonly string savedHistory;

        public ProjectTests()
        {
            Directory.CreateDirectory(folder);
            // The text is read before the file is deleted so it can be written back later, and the
            // deletion makes each Harness start with an empty recent list.
            savedHistory = File.Exists(history) ? File.ReadAllText(history) : null;
            if (savedHistory != null)
                File.Delete(history);
        }

        public void Dispose()
        {
            // Tests mark project files read-only, so the attribute is cleared first to let the
            // recursive delete remove them.
            foreach (string file in Directory.GetFiles(folder))
                File.SetAttributes(file, FileAttributes.Normal);
            Directory.Delete(folder, true);
            // Puts back the history from before the test, or removes the one the test produced
            // when there was none before.
            if (savedHistory != null)
                File.WriteAllText(history, savedHistory);
            else if (File.Exists(history))
                File.Delete(history);
        }

        /// <summary>Presses the form's visible button with the text (without its '&amp;').</summary>
        private static void Press(Form form, string text)
        {
            // Both sides drop '&' so a mnemonic in either the caption or the requested text does
            // not matter, e.g. "&Next" matches "Next". First throws when no visible button
            // matches, which fails the test.
            Harness.AllControls(form).OfType<Button>().First(b => b.Visible && b.Text.Replace("&", "") == text.Replace("&", "")).PerformClick();
        }

        /// <summary>Creates a project of the device, saves it in the test folder and closes it.</summary>
        private string SavedProject(Harness h, string name)
        {
            // The file name gets the project extension from the resources, which the title checks
            // in these tests see as ".atvp".
            string path = Path.Combine(folder, name + Resources.DT_Setting_ProjectExtension);
            h.CreateProject("LXM32 Servo Drive");
            h.Execute("SaveAsProjectAction", path);
            h.Execute("CloseProjectAction", null);
            // Every caller relies on this: the next open starts with no project loaded.
            Assert.Null(h.Projects.Project);
            return path;
        }

        private ToolStripMenuItem RecentMenu(Harness h)
        {
            // Single fails the test unless the File menu has exactly one item with this text.
            return h.Shell.FileMenu.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Open &Recent");
        }

        private string DeviceTypeId(Harness h)
        {
            // The cast throws if the active node is not an IDeviceBase.
            return ((IDeviceBase)h.Projects.ActiveNode).DTMListItem.DTMDeviceTypeInfo.DeviceTypeInfo.Id;
        }

        [Fact]
        public void CreateMakesANewProjectOfTheDeviceTypePickedInTheWizard()
        {
            using (Harness h = new Harness())
            {
                h.CreateProject("LXM32 Servo Drive");
                Assert.True(h.Projects.IsNew);
                Assert.Equal("ZE-LXM32", DeviceTypeId(h));
                // With a project open, Close and Save are enabled and catalog update is disabled;
                // the close test below checks the reverse.
                Assert.Equal(CommandStatus.Enabled, h.Command("::File::CloseProject").Status);
                Assert.Equal(CommandStatus.Enabled, h.Command("::File::Save").Status);
                Assert.Equal(CommandStatus.Disabled, h.Command("::Tools::UpdateCatalog").Status);
                // The title changes after the command returns, so it is polled; an unsaved project
                // carries the default name NewDrive.atvp.
                h.WaitFor(() => h.Shell.Text.EndsWith(" - NewDrive.atvp"));
            }
        }

        [Fact]
        public void AFlaggedDeviceShowsTheTopologyPageOfItsDtmBeforeTheProjectIsCreated()
        {
            using (Harness h = new Harness())
            {
                bool topology = false;
                string[] tiles = null;
                // The callback sees the wizard at each step: it records the tiles once, selects
                // the wanted tile, and presses Next until the topology view appears, then Create.
                h.Run(() => h.Command("::File::NewProject").Execute(), form =>
                {
                    // The ?? keeps the first list of tiles, read before any page change.
                    tiles = tiles ?? Harness.AllControls(form).OfType<ThumbNail>().Select(t => t.Text).ToArray();
                    ThumbNail tile = Harness.AllControls(form).OfType<ThumbNail>().FirstOrDefault(t => t.Text == "ATV12 Drive" && t.Visible);
                    // Clicking only an unselected tile stops repeated calls from clicking it
                    // again.
                    if (tile != null && !tile.Selected)
                        Harness.Click(tile);
                    // A visible DeviceView2 marks the topology page, whose list must have a row
                    // with "NPR" in its second column.
                    if (Harness.AllControls(form).OfType<DeviceView2>().Any(v => v.Visible))
                    {
                        topology = true;
                        Assert.Contains(Harness.AllControls(form).OfType<ListView>().Single().Items.Cast<ListViewItem>(), i => i.SubItems[1].Text == "NPR");
                    }
                    // Once the topology page has been seen, this call and every later one press
                    // Create in normal mode instead of Next.
                    Press(form, topology ? Resources.Command_CreateInNormalMode : Resources.Command_Next);
                });
                Assert.True(topology);
                // The catalog tiles appear in this order.
                Assert.Equal(new[] { "ATV12 Drive", "LXM32 Servo Drive" }, tiles);
                Assert.Equal("ZE-ATV12", DeviceTypeId(h));
                Assert.Equal(CommandStatus.Enabled, h.Command("::File::SaveAs").Status);
            }
        }

        [Fact]
        public void TheWizardRefusesADeviceTypeWhoseDtmIsNotRegistered()
        {
            // The catalog file is edited in place, and the finally block writes the original text
            // back even when the test fails.
            string catalog = OEMFDTContainer.Runtime.DTMCatalogData.DTMCatalog.FileName;
            string original = File.ReadAllText(catalog);
            XmlDocument document = new XmlDocument();
            document.LoadXml(original);
            // A copy of an existing device type gets a new id, name and progId, so the wizard
            // offers a tile whose DTM is not installed.
            XmlElement copy = (XmlElement)document.DocumentElement.SelectSingleNode("DeviceType[@id='ZE-LXM32']").CloneNode(true);
            copy.SetAttribute("id", "ZE-OTHER");
            copy.SetAttribute("name", "Other Drive");
            copy.SetAttribute("progId", "ZallanexElectric.OtherDtm.1");
            document.DocumentElement.AppendChild(copy);
            document.Save(catalog);
            try
            {
                using (Harness h = new Harness())
                {
                    bool refused = false;
                    h.Run(() => h.Command("::File::NewProject").Execute(), form =>
                    {
                        ThumbNail tile = Harness.AllControls(form).OfType<ThumbNail>().FirstOrDefault(t => t.Text == "Other Drive");
                        // The refusal comes as a message box; OK closes it and this call does
                        // nothing more.
                        if (form is PSMessageBoxView)
                        {
                            Press(form, "OK");
                            return;
                        }
                        // While the message box is open, the wizard itself is left alone.
                        if (Application.OpenForms.OfType<PSMessageBoxView>().Any())
                            return;
                        if (!tile.Selected)
                            Harness.Click(tile);
                        // Create shows its message from inside the click, so it is pressed after this tick.
                        if (!refused)
                            form.BeginInvoke(new Action(() => Press(form, Resources.Command_Create)));
                        else
                            Press(form, Resources.Command_Cancel);
                        // After the first Create has been queued, later calls on the wizard press
                        // Cancel, so the wizard ends with no project.
                        refused = true;
                    });
                    // The refusal message was shown and no project was created.
                    Assert.Contains(h.Dialogs, d => d.Contains(Resources.Message_DTMNotInstalled));
                    Assert.Null(h.Projects.Project);
                }
            }
            finally
            {
                File.WriteAllText(catalog, original);
            }
        }

        [Fact]
        public void OpenByPathOpensTheProjectAndListsItUnderOpenRecent()
        {
            using (Harness h = new Harness())
            {
                string path = SavedProject(h, "drive");
                h.Execute("OpenProjectAction", path);
                // The project's Name is the full path of its file.
                Assert.Equal(path, h.Projects.Project.Name);
                Assert.False(h.Projects.IsNew);
                Assert.Equal("ZE-LXM32", DeviceTypeId(h));
                Assert.Equal(CommandStatus.Enabled, h.Command("::File::CloseProject").Status);
                Assert.Equal(CommandStatus.Enabled, h.Command("::File::CreatePassword").Status);
                Assert.Equal(CommandStatus.Disabled, h.Command("::File::ModifyPassword").Status);
                h.WaitFor(() => h.Shell.Text.EndsWith(" - drive.atvp"));
                // The opened path is the only recent entry, both in the menu and in the history
                // file, which holds one line per entry.
                Assert.Equal(new[] { path }, RecentMenu(h).DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                Assert.Equal(new[] { path }, File.ReadAllLines(history));

                // Opening it again does nothing; the Open command then still asks for a file.
                h.Execute("OpenProjectAction", path);
                h.Run(() => h.Command("::File::OpenProject").Execute());
                // Dialogs holds an entry per dialog shown; the checks here match its title at the
                // start or its message inside it.
                Assert.Contains(h.Dialogs, d => d.StartsWith(Resources.Title_Dialog_OpenProjectFile));
            }
        }

        [Fact]
        public void OpenThroughTheDialogRefusesAnotherExtensionThenOpensTheProject()
        {
            using (Harness h = new Harness())
            {
                string path = SavedProject(h, "drive");
                string text = Path.Combine(folder, "notes.txt");
                File.WriteAllText(text, "text");
                h.Run(() => h.Command("::File::OpenProject").Execute(), form =>
                {
                    // Only the file dialog has a file-name box; any other form is the extension
                    // error, answered with OK.
                    if (Harness.FileNameBox(form) != null)
                        Harness.Pick(form, text);
                    else
                        Press(form, "OK");
                });
                // The error message is formatted with the refused extension, ".txt".
                Assert.Contains(h.Dialogs, d => d.Contains(string.Format(Resources.Message_OpenFileInvalidExtention, ".txt")));
                Assert.Null(h.Projects.Project);

                // Picking the saved project in the same dialog opens it.
                h.Run(() => h.Command("::File::OpenProject").Execute(), form => Harness.Pick(form, path));
                Assert.Equal(path, h.Projects.Project.Name);
            }
        }

        [Fact]
        public void DroppingOneProjectFileOnTheWindowOpensIt()
        {
            using (Harness h = new Harness())
            {
                string path = SavedProject(h, "drive");
                Assert.True(h.Shell.AllowDrop);
                // Builds drag arguments that carry a FileDrop list at point (10,10), allow every
                // effect and start with Effect None.
                Func<string[], DragEventArgs> drag = files => new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 10, 10, DragDropEffects.All, DragDropEffects.None);
                // OnDragEnter and OnDragDrop are protected on Control, so they are called by
                // reflection to run the shell's drag handling without a real mouse drag.
                MethodInfo onDragEnter = typeof(Control).GetMethod("OnDragEnter", BindingFlags.NonPublic | BindingFlags.Instance);
                MethodInfo onDragDrop = typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance);

                // A file with another extension is refused, so Effect stays None.
                DragEventArgs other = drag(new[] { Path.ChangeExtension(path, ".xpf") });
                onDragEnter.Invoke(h.Shell, new object[] { other });
                Assert.Equal(DragDropEffects.None, other.Effect);
                // Two files are refused, even when both are the same path.
                DragEventArgs two = drag(new[] { path, path });
                onDragEnter.Invoke(h.Shell, new object[] { two });
                Assert.Equal(DragDropEffects.None, two.Effect);

                // Upper-cases only the file name and keeps the folder's case, e.g. DRIVE.ATVP, so
                // the check must accept the extension in any case.
                DragEventArgs project = drag(new[] { path.ToUpperInvariant().Replace(folder.ToUpperInvariant(), folder) });
                onDragEnter.Invoke(h.Shell, new object[] { project });
                // An accepted file sets the effect to Copy.
                Assert.Equal(DragDropEffects.Copy, project.Effect);
                // The drop uses the exact path so the project's name can be compared with it.
                onDragDrop.Invoke(h.Shell, new object[] { drag(new[] { path }) });
                Assert.Equal(path, h.Projects.Project.Name);
            }
        }

        [Fact]
        public void AnEntryOfOpenRecentOpensItsProjectAlsoAfterTheProgramIsRestarted()
        {
            string path;
            // The first run opens the project, which adds it to the history file before that
            // Harness is disposed.
            using (Harness h = new Harness())
            {
                path = SavedProject(h, "drive");
                h.Execute("OpenProjectAction", path);
            }
            // A second Harness reads the history at start, so the menu has the entry without any
            // open in this run.
            using (Harness h = new Harness())
            {
                ToolStripItem entry = RecentMenu(h).DropDownItems.Cast<ToolStripItem>().Single();
                Assert.Equal(path, entry.Text);
                // Clicking the entry runs inside Run so that any dialog it raises is handled.
                h.Run(() => entry.PerformClick());
                Assert.Equal(path, h.Projects.Project.Name);
            }
        }

        [Fact]
        public void OpenRecentKeepsTheTenLatestProjectsNewestFirstAndEachOnce()
        {
            // Ten paths, old1 to old10, in the test folder; none of these files exist.
            string[] older = Enumerable.Range(1, 10).Select(i => Path.Combine(folder, "old" + i + ".atvp")).ToArray();
            // Written before the Harness starts, so the program loads it at start.
            File.WriteAllLines(history, older);
            using (Harness h = new Harness())
            {
                Assert.Equal(older, RecentMenu(h).DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                string path = SavedProject(h, "drive");
                // Opening, closing and opening the same path again must still list it only once.
                h.Execute("OpenProjectAction", path);
                h.Execute("CloseProjectAction", null);
                h.Execute("OpenProjectAction", path);

                // Expected: the new path first, then old1 to old9; old10 drops off to keep ten
                // entries.
                string[] expected = new[] { path }.Concat(older.Take(9)).ToArray();
                Assert.Equal(expected, RecentMenu(h).DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                Assert.Equal(expected, File.ReadAllLines(history));
            }
        }

        [Fact]
        public void OpenRefusesAFileThatIsNotAProjectAndAProjectOfANewerFormat()
        {
            using (Harness h = new Harness())
            {
                string path = SavedProject(h, "drive");
                string notAProject = Path.Combine(folder, "text.atvp");
                File.WriteAllText(notAProject, "not a project");
                // Plain text saved with the project extension is refused as an invalid format.
                h.Run(() => h.Execute("OpenProjectAction", notAProject));
                Assert.Contains(h.Dialogs, d => d.Contains(Resources.Message_InvalidProjectFileFormat));
                Assert.Null(h.Projects.Project);

                // Cleared so that each of the following checks only sees its own messages.
                h.Dialogs.Clear();
                XmlDocument noMachine = new XmlDocument();
                noMachine.Load(path);
                // A saved project without its Machine element is refused as invalid as well.
                noMachine.DocumentElement.RemoveChild(noMachine.DocumentElement.SelectSingleNode("Machine"));
                noMachine.Save(notAProject);
                h.Run(() => h.Execute("OpenProjectAction", notAProject));
                Assert.Contains(h.Dialogs, d => d.Contains(Resources.Message_InvalidProjectFileFormat));
                Assert.Null(h.Projects.Project);

                h.Dialogs.Clear();
                File.WriteAllText(path, File.ReadAllText(path).Replace("version=\"1.0.0.0\"", "version=\"2.0.0.0\""));
                h.Run(() => h.Execute("OpenProjectAction", path));
                Assert.Contains(h.Dialogs, d => d.Contains(Resources.Message_FileCompatibility));
                Assert.Null(h.Projects.Project);
            }
        }

        [Fact]
        public void AProtectedProjectAsksForItsPasswordCancelStopsIgnoreOpensItLockedThePasswordUnlocked()
        {
            using (Harness h = new Harness())
            {
                string path = SavedProject(h, "protected");
                // Changes the saved file's Protection element from None to Password, with a hash
                // built by Utility.GetMaskedText from the password, so that opening the file asks
                // for it.
                File.WriteAllText(path, File.ReadAllText(path).Replace("<Protection type=\"None\" hash=\"\"",
                    "<Protection type=\"Password\" hash=\"" + Utility.GetMaskedText("secret1") + "\""));

                // Cancel at the prompt leaves no project open.
                h.Run(() => h.Execute("OpenProjectAction", path), form => Press(form, Resources.Command_Cancel));
                Assert.Null(h.Projects.Project);

                // Ignore opens the project locked: Unlock is enabled, while password change and
                // Save are disabled.
                h.Run(() => h.Execute("OpenProjectAction", path), form => Press(form, Resources.Command_Ignore));
                Assert.Equal(path, h.Projects.Project.Name);
                Assert.Equal(CommandStatus.Enabled, h.Command("::File::UnlockProject").Status);
                Assert.Equal(CommandStatus.Disabled, h.Command("::File::ModifyPassword").Status);
                Assert.Equal(CommandStatus.Disabled, h.Command("::File::Save").Status);
                h.Execute("CloseProjectAction", null);

                h.Dialogs.Clear();
                // The first try types a wrong password; the OK on the error box switches typed to
                // the right one for the next prompt.
                string typed = "wrong";
                h.Run(() => h.Execute("OpenProjectAction", path), form =>
                {
                    // Any form other than the password prompt is the invalid-password message.
                    if (!(form is EnterPassword))
                    {
                        Press(form, "OK");
                        typed = "secret1";
                        return;
                    }
                    // While another visible form besides the shell is over the prompt, the prompt
                    // is left alone.
                    if (Application.OpenForms.Cast<Form>().Any(f => f != form && f != h.Shell && f.Visible))
                        return;
                    Harness.AllControls(form).OfType<TextBox>().Single().Text = typed;
                    // OK is pressed on a later turn of the message loop, after this call returns,
                    // because the message it can raise would otherwise block here.
                    form.BeginInvoke(new Action(() => Press(form, Resources.Command_OK)));
                });
                Assert.Contains(h.Dialogs, d => d.Contains(Resources.Message_Invalid_Password));
                // The right password opens the project unlocked, so Unlock is disabled while
                // password change and Save are enabled.
                Assert.Equal(path, h.Projects.Project.Name);
                Assert.Equal(CommandStatus.Disabled, h.Command("::File::UnlockProject").Status);
                Assert.Equal(CommandStatus.Enabled, h.Command("::File::ModifyPassword").Status);
                Assert.Equal(CommandStatus.Enabled, h.Command("::File::Save").Status);
            }
        }

        [Fact]
        public void SaveOfANewProjectGoesToSaveAsWhichAddsTheProjectExtension()
        {
            using (Harness h = new Harness())
            {
                h.CreateProject("LXM32 Servo Drive");
                // Save on a project that was never saved opens the Save As file dialog; the name
                // is typed without an extension.
                h.Run(() => h.Command("::File::Save").Execute(), form => Harness.Pick(form, Path.Combine(folder, "first")));
                // The extension is added, so "first" becomes first.atvp.
                string path = Path.Combine(folder, "first.atvp");
                Assert.True(File.Exists(path));
                Assert.Equal(path, h.Projects.Project.Name);
                Assert.False(h.Projects.IsNew);
                h.WaitFor(() => h.Shell.Text.EndsWith(" - first.atvp"));
            }
        }

        [Fact]
        public void SaveRewritesTheProjectFileAndAReadOnlyFileGoesToSaveAs()
        {
            using (Harness h = new Harness())
            {
                string path = SavedProject(h, "drive");
                h.Execute("OpenProjectAction", path);
                // A changed comment plus IsDirty makes the title end in '*'.
                h.Projects.Project.Comments = "rewritten";
                h.Projects.IsDirty = true;
                h.WaitFor(() => h.Shell.Text.EndsWith(" - drive.atvp*"));
                // Save writes over the same file and removes the '*'.
                h.Run(() => h.Command("::File::Save").Execute());
                Assert.Contains("rewritten", File.ReadAllText(path));
                h.WaitFor(() => h.Shell.Text.EndsWith(" - drive.atvp"));

                // With the file read-only, SaveProjectAction sets Cancel on the arguments passed
                // to it.
                File.SetAttributes(path, FileAttributes.ReadOnly);
                h.Projects.IsDirty = true;
                CancelEventArgs cancelled = new CancelEventArgs();
                h.Run(() => h.Execute("SaveProjectAction", cancelled));
                Assert.True(cancelled.Cancel);
                // Save of the read-only project then goes through the file dialog, and the new
                // file holds the changed comment.
                h.Run(() => h.Command("::File::Save").Execute(), form => Harness.Pick(form, Path.Combine(folder, "copy")));
                Assert.Equal(Path.Combine(folder, "copy.atvp"), h.Projects.Project.Name);
                Assert.Contains("rewritten", File.ReadAllText(Path.Combine(folder, "copy.atvp")));

                // A project file deleted while open is saved through Save As too.
                File.Delete(Path.Combine(folder, "copy.atvp"));
                h.Run(() => h.Command("::File::Save").Execute(), form => Harness.Pick(form, Path.Combine(folder, "again")));
                Assert.Equal(Path.Combine(folder, "again.atvp"), h.Projects.Project.Name);
            }
        }

        [Fact]
        public void SaveAsWritesTheProjectToTheChosenFile()
        {
            using (Harness h = new Harness())
            {
                string path = SavedProject(h, "drive");
                h.Execute("OpenProjectAction", path);
                h.Run(() => h.Command("::File::SaveAs").Execute(), form => Harness.Pick(form, Path.Combine(folder, "other.atvp")));
                Assert.Equal(Path.Combine(folder, "other.atvp"), h.Projects.Project.Name);
                // The new file holds the project, including its device type id.
                Assert.Contains("ZE-LXM32", File.ReadAllText(Path.Combine(folder, "other.atvp")));

                // A read-only file is refused, and cancelling the dialog that asks again cancels the save.
                File.SetAttributes(path, FileAttributes.ReadOnly);
                CancelEventArgs cancelled = new CancelEventArgs();
                // first holds the first file dialog seen; any other file dialog is closed, which
                // cancels the save.
                Form first = null;
                // picking stops a second pick from being queued while one is still waiting.
                bool picking = false;
                h.Run(() => h.Execute("SaveAsProjectAction", cancelled), form =>
                {
                    // The question to overwrite and the warning are answered OK; the first dialog
                    // is answered from its own loop, again while it stays open.
                    if (Harness.FileNameBox(form) == null)
                        Press(form, "OK");
                    else if (form != (first = first ?? form))
                        form.Close();
                    else if (!picking)
                    {
                        picking = true;
                        // Picks the read-only original path on the dialog's own loop, then resets
                        // picking so a later call can queue another pick.
                        form.BeginInvoke((Action)(() => { Harness.Pick(form, path); picking = false; }));
                    }
                });
                // The read-only warning was shown and the save was cancelled.
                Assert.Contains(h.Dialogs, d => d.Contains(Resources.Message_ReadOnlyFile_Warning));
                Assert.True(cancelled.Cancel);
            }
        }

        [Fact]
        public void CloseWithUnsavedChangesAsksAndCancelKeepsTheProjectOpen()
        {
            using (Harness h = new Harness())
            {
                h.CreateProject("LXM32 Servo Drive");
                // Cancel at the unsaved-changes question keeps the new project open.
                h.Run(() => h.Command("::File::CloseProject").Execute(), form => Press(form, "Cancel"));
                Assert.Contains(h.Dialogs, d => d.Contains(Resources.Message_CloseProject));
                Assert.NotNull(h.Projects.Project);

                // No closes without saving, and the command states go back to their no-project
                // values.
                h.Run(() => h.Command("::File::CloseProject").Execute(), form => Press(form, "No"));
                Assert.Null(h.Projects.Project);
                Assert.Equal(CommandStatus.Disabled, h.Command("::File::CloseProject").Status);
                Assert.Equal(CommandStatus.Disabled, h.Command("::File::Save").Status);
                Assert.Equal(CommandStatus.Enabled, h.Command("::Tools::UpdateCatalog").Status);
                // With no project, the title is only the product name and version.
                h.WaitFor(() => h.Shell.Text == Application.ProductName + " - V" + Application.ProductVersion);
            }
        }

        [Fact]
        public void ClosingTheWindowWithANewProjectAsksAndCancelKeepsTheWindowOpen()
        {
            using (Harness h = new Harness())
            {
                h.CreateProject("LXM32 Servo Drive");
                // Closing the shell with a new project asks the same question, and Cancel keeps
                // the window.
                h.Run(() => h.Shell.Close(), form => Press(form, "Cancel"));
                Assert.Contains(h.Dialogs, d => d.Contains(Resources.Message_CloseProject));
                Assert.False(h.Shell.IsDisposed);
                Assert.NotNull(h.Projects.Project);

                // No lets the window close and be disposed.
                h.Run(() => h.Shell.Close(), form => Press(form, "No"));
                Assert.True(h.Shell.IsDisposed);
            }
        }
    }
}
