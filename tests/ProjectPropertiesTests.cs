/*
 * Exercises project properties, attachments and the password dialogs on a project saved into a
 * temporary folder of each test. Each test has its own harness and folder, both released in
 * Dispose. Answer runs a command and handles each dialog that waits: it records and closes message
 * boxes, feeds queued picks to file dialogs, and gives the next scripted step to the dialog of the
 * given type only when no other modal form is on top of it. Buttons are clicked through
 * BeginInvoke, so any dialog a click raises is answered by the same callback. Reopening and
 * password protection both go through the project file on disk.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Practices.CompositeUI.Commands;
using MelteRel.ApplicationBase.Common;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.ApplicationBase.Common.Services;
using MelteRel.ApplicationBase.Common.Views;
using MelteRel.ApplicationBase.Interface.ProjectManagement;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.Infrastructure.Interface.Services;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Project properties, attachments and the password change, on a saved project.
    /// </summary>
    public sealed class ProjectPropertiesTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder per test instance; xUnit creates one instance per test, so tests
        /// share no files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly Harness h = new Harness();
        /// <summary>
        /// File picks for the file dialogs Answer meets, used in order; a file dialog met with an
        /// empty queue makes Dequeue throw.
        /// </summary>
        private readonly Queue<string[]> picks = new Queue<string[]>();
        /// <summary>Texts of the system message boxes answered, which draw their text themselves.</summary>
        private readonly List<string> messages = new List<string>();

        public ProjectPropertiesTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            h.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Writes the content to a file of that name in the test folder, replacing any earlier one,
        /// and returns the full path.
        /// </summary>
        private string File(string name, string content)
        {
            string path = Path.Combine(folder, name);
            System.IO.File.WriteAllText(path, content);
            return path;
        }

        /// <summary>A new project saved as a file of the test's folder.</summary>
        private string SavedProject()
        {
            h.CreateProject("LXM32 Servo Drive");
            string path = Path.Combine(folder, "project.atvp");
            // SaveAsProjectAction gives the project its file, so IsNew turns false and the tests
            // have a path to reopen.
            h.Execute("SaveAsProjectAction", path);
            Assert.False(h.Projects.IsNew);
            return path;
        }

        private void Reopen(string path)
        {
            // Closing first, and checking that no project is left, makes the open load everything
            // back from the file.
            h.Run(() => h.Command("::File::CloseProject").Execute());
            Assert.Null(h.Projects.Project);
            h.Run(() => h.Execute("OpenProjectAction", path));
        }

        /// <summary>Answers the file dialog with the given files, or a message box by closing it.</summary>
        private static void Pick(Form form, params string[] files)
        {
            // Only a file dialog has a file name box, so without one, or without files, the form
            // is closed instead.
            ComboBox fileName = Harness.FileNameBox(form);
            if (fileName == null || files == null)
            {
                form.Close();
                return;
            }
            // Several files are typed as quoted names separated by spaces, e.g. "/tmp/x/a.txt"
            // "/tmp/x/b.txt", which the open dialog takes as a multiple selection; a single file
            // goes in bare.
            fileName.Text = files.Length == 1 ? files[0] : string.Join(" ", files.Select(f => "\"" + f + "\""));
            Click(Harness.AllControls(form).OfType<Button>().First(b => b.Text == "Open"));
        }

        /// <summary>Clicks after the dialog answer returns, so that a dialog the click opens is answered too.</summary>
        private static void Click(Button button)
        {
            button.BeginInvoke((Action)button.PerformClick);
        }

        private static T Find<T>(Control parent, string name = null) where T : Control
        {
            // A null name takes the first control of the type anywhere in the control tree.
            return Harness.AllControls(parent).OfType<T>().First(c => name == null || c.Name == name);
        }

        /// <summary>
        /// Runs the job and takes one step in its dialog (a form of type main, or holding a control
        /// of that type) each time the dialog waits for the user; file dialogs get the queued picks,
        /// message boxes are closed.
        /// </summary>
        private void Answer(Action job, Type main, params Action<Form>[] steps)
        {
            int step = 0;
            h.Run(job, form =>
            {
                // A message box, known by its type name, is recorded and closed; a form that
                // neither is nor holds the main type gets the next pick if it is a file dialog, or
                // is closed; the main dialog gets its next step only while no other visible modal
                // form besides the shell is open, so a step never acts behind a message it raised.
                if (form.GetType().Name == "MessageBoxForm")
                {
                    messages.Add(Harness.MessageText(form));
                    form.Close();
                }
                else if (!main.IsInstanceOfType(form) && !Harness.AllControls(form).Any(main.IsInstanceOfType))
                    Pick(form, Harness.FileNameBox(form) != null ? picks.Dequeue() : null);
                else if (step < steps.Length && !Application.OpenForms.Cast<Form>().Any(f => f != form && f != h.Shell && f.Modal && f.Visible))
                    steps[step++](form);
            });
            // Every scripted step must have run, so a dialog that closed early or never opened
            // fails the test.
            Assert.Equal(steps.Length, step);
        }

        private void Properties(string command, params Action<Form>[] steps)
        {
            Answer(() => h.Command(command).Execute(), typeof(ProjectPropertyView), steps);
        }

        private static TextBox SummaryBox(Form form, string caption)
        {
            Control summary = Find<Summary>(form);
            Label label = summary.Controls.OfType<Label>().Single(l => l.Text == caption);
            // The box of a caption is the text box whose top is 3 pixels above the label's, e.g. a
            // label at 40 pairs with the box at 37.
            return summary.Controls.OfType<TextBox>().Single(t => t.Top == label.Top - 3);
        }

        private string[] AttachmentList()
        {
            ToolStripMenuItem attachments = h.Shell.FileMenu.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Attachments...");
            // The first three entries of the submenu are skipped and the rest are read with
            // disabled ones marked, e.g. the placeholder shown when nothing is attached.
            return attachments.DropDownItems.OfType<ToolStripMenuItem>().Skip(3).Select(i => i.Text + (i.Enabled ? "" : " (disabled)")).ToArray();
        }

        [Fact]
        public void PropertiesShowTheProjectAndAppliedSummaryEditsAreSavedAndComeBack()
        {
            string path = SavedProject();
            Properties("::File::ProjectProperties", form =>
            {
                Assert.Equal("project.atvp", Find<General>(form).Controls.OfType<TextBox>().First().Text);
                // The General page shows the file's size in bytes, which must equal the size on
                // disk after the save.
                Assert.Contains(new FileInfo(path).Length + " Bytes", Harness.AllControls(Find<General>(form)).Select(c => c.Text));
                Assert.Equal(1, Find<DataGridView>(Find<Devices>(form)).Rows.Count);
                SummaryBox(form, "Author:").Text = "Ada";
                SummaryBox(form, "Comments:").Text = "First try";
                // OK applies the summary, which sets the creator and adds an asterisk to the
                // shell's title for unsaved changes.
                Click(Find<Button>(form, "btnOK"));
            });
            Assert.Equal("Ada", h.Projects.Project.Creator);
            Assert.EndsWith("*", h.Shell.Text);

            h.Run(() => h.Command("::File::Save").Execute());
            Assert.False(h.Projects.IsDirty);
            // Saving and reopening shows the author and comments were written to the file.
            Reopen(path);
            Properties("::File::ProjectProperties", form =>
            {
                Assert.Equal("Ada", SummaryBox(form, "Author:").Text);
                Assert.Equal("First try", SummaryBox(form, "Comments:").Text);
                Click(Find<Button>(form, "btnCancel"));
            });
        }

        [Fact]
        public void AppliedPropertiesMakeTheProjectDirtyWhileUnappliedDevicePropertiesRefuseSaveAndClose()
        {
            SavedProject();
            Properties("::File::ProjectProperties", form =>
            {
                // Apply is disabled at the start and again after applying, so only unapplied edits
                // enable it.
                Assert.False(Find<Button>(form, "btnApply").Enabled);
                SummaryBox(form, "Comments:").Text = "applied";
                Click(Find<Button>(form, "btnApply"));
            }, form =>
            {
                Assert.False(Find<Button>(form, "btnApply").Enabled);
                SummaryBox(form, "Comments:").Text = "cancelled";
                Click(Find<Button>(form, "btnCancel"));
            });
            // Only the applied text stays: Cancel drops the later edit, and the project stays
            // dirty from the apply.
            Assert.Equal("applied", h.Projects.Project.Comments);
            Assert.True(h.Projects.IsDirty);

            ((PropertyService)h.Root.Services.Get<IPropertyService>()).IsDirty = true;
            // With the device properties unapplied, Save and Close are both refused with the
            // apply-first message, two in all, and the project stays open and dirty.
            h.Run(() => h.Command("::File::Save").Execute());
            h.Run(() => h.Command("::File::CloseProject").Execute());
            Assert.Equal(2, h.Dialogs.Count(d => d.Contains(Resources.Message_ApplyBeforeExit)));
            Assert.True(h.Projects.IsDirty);
            Assert.NotNull(h.Projects.Project);
        }

        [Fact]
        public void EmbeddedFilesAreCopiedSavedInTheProjectFileAndComeBackOnOpen()
        {
            string path = SavedProject();
            string a = File("a.txt", "first"), b = File("b.txt", "second");
            // Both files come from one multi-file pick; each becomes an embedded copy under the
            // project's temp path.
            h.Run(() => h.Command("AttachEmbeddedFile").Execute(), form => Pick(form, a, b));
            AttachmentInfo[] attached = h.Projects.Project.Attachments.ToArray();
            Assert.Equal(new[] { "a.txt", "b.txt" }, attached.Select(i => i.Name));
            Assert.All(attached, i => Assert.Equal(AttachmentType.Embedded, i.AttachmentType));
            Assert.All(attached, i => Assert.StartsWith(h.Projects.Project.ProjectTempPath, i.Path));
            Assert.True(h.Projects.IsDirty);

            h.Run(() => h.Command("::File::Save").Execute());
            string oldCopy = attached[0].Path;
            // Deleting a source shows that the reopened contents come from the saved project file
            // alone.
            System.IO.File.Delete(a);
            Reopen(path);
            // The temp copy from before the reopen is gone, yet both contents come back from the
            // file.
            Assert.False(System.IO.File.Exists(oldCopy));
            attached = h.Projects.Project.Attachments.ToArray();
            Assert.Equal(new[] { "a.txt", "b.txt" }, attached.Select(i => i.Name));
            Assert.Equal("first", System.IO.File.ReadAllText(attached[0].Path));
            Assert.Equal("second", System.IO.File.ReadAllText(attached[1].Path));
        }

        [Fact]
        public void ALinkKeepsTheFilesPathAndAFileLinkedTwiceIsSkipped()
        {
            SavedProject();
            string c = File("c.txt", "linked");
            h.Run(() => h.Command("::File::AttachFileLink").Execute(), form => Pick(form, c));
            // Linking the same file again adds nothing: one attachment, one menu entry, under its
            // original path.
            h.Run(() => h.Command("::File::AttachFileLink").Execute(), form => Pick(form, c));
            AttachmentInfo link = h.Projects.Project.Attachments.Single();
            Assert.Equal(AttachmentType.Linked, link.AttachmentType);
            Assert.Equal(c, link.Path);
            Assert.Equal(new[] { "c.txt" }, AttachmentList());
        }

        [Fact]
        public void TheAttachmentListFollowsTheOpenProjectAndOpensItsEntries()
        {
            string path = SavedProject();
            Assert.Equal(new[] { Resources.Menu_None + " (disabled)" }, AttachmentList());
            string marker = Path.Combine(folder, "opened");
            // A shell script that touches a marker shows that clicking its menu entry starts the
            // linked file; chmod makes it executable.
            string script = File("open.sh", "#!/bin/sh\ntouch \"" + marker + "\"\n");
            Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();
            string gone = File("gone.txt", "soon deleted");
            h.Run(() => h.Command("::File::AttachFileLink").Execute(), form => Pick(form, script, gone));
            h.Run(() => h.Command("::File::Save").Execute());

            h.Run(() => h.Command("::File::CloseProject").Execute());
            // With no project open the list is empty, without even the placeholder.
            Assert.Empty(AttachmentList());
            h.Run(() => h.Execute("OpenProjectAction", path));
            Assert.Equal(new[] { "open.sh", "gone.txt" }, AttachmentList());

            ToolStripMenuItem attachments = h.Shell.FileMenu.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Attachments...");
            h.Run(() => attachments.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "open.sh").PerformClick());
            // Starting the file does not wait for it, so the test waits for the marker to appear.
            h.WaitFor(() => System.IO.File.Exists(marker));
            // A link whose file was deleted stays in the menu, and opening it reports the file as
            // not found.
            System.IO.File.Delete(gone);
            h.Run(() => attachments.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "gone.txt").PerformClick());
            Assert.Contains(h.Dialogs, d => d.Contains(Resources.Message_Attached_FileNotFound));
        }

        [Fact]
        public void ManageAttachmentsOpensTheAttachmentsTabWhereRemovingAnEmbeddedFileDeletesItsCopy()
        {
            string path = SavedProject();
            string a = File("a.txt", "first"), d = File("d.txt", "linked");
            h.Run(() => h.Command("AttachEmbeddedFile").Execute(), form => Pick(form, a));
            string copy = h.Projects.Project.Attachments.Single().Path;
            // The file for the dialog's link button is taken from this queue when Answer meets the
            // file dialog.
            picks.Enqueue(new[] { d });
            // Manage Attachments opens the properties on the attachments tab; the three steps
            // attach a link, remove the selected embedded row, and confirm with OK.
            Properties("::File::ManageAttachments", form =>
            {
                Assert.Equal("tpAttachment", Find<TabControl>(form).SelectedTab.Name);
                Click(Find<Button>(form, "btnAttachLink"));
            }, form =>
            {
                DataGridView grid = Find<DataGridView>(form, "dgvAttachment");
                Assert.Equal(2, grid.Rows.Count);
                // Row 0 is the embedded file, attached before the link.
                grid.Rows[0].Selected = true;
                Click(Find<Button>(form, "btnRemove"));
            }, form => Click(Find<Button>(form, "btnOK")));
            // Removing an embedded attachment deleted its temporary copy, and only the link is
            // left.
            Assert.False(System.IO.File.Exists(copy));
            AttachmentInfo link = h.Projects.Project.Attachments.Single();
            Assert.Equal(d, link.Path);
            Assert.Equal(new[] { "d.txt" }, AttachmentList());

            // Cancel keeps the removed file in the project, and Save leaves out its deleted copy.
            h.Run(() => h.Command("AttachEmbeddedFile").Execute(), form => Pick(form, a));
            Properties("::File::ManageAttachments", form =>
            {
                DataGridView grid = Find<DataGridView>(form, "dgvAttachment");
                grid.ClearSelection();
                // Row 1 is the newly embedded a.txt, listed after the link to d.txt.
                grid.Rows[1].Selected = true;
                Click(Find<Button>(form, "btnRemove"));
            }, form => Click(Find<Button>(form, "btnCancel")));
            Assert.Equal(2, h.Projects.Project.Attachments.Count);
            h.Run(() => h.Command("::File::Save").Execute());
            Assert.DoesNotContain("a.txt", System.IO.File.ReadAllText(path));
            Assert.Contains("d.txt", System.IO.File.ReadAllText(path));
        }

        /// <summary>A saved project whose file is protected by the password, open again after it was given.</summary>
        private string ProtectedProject(string password)
        {
            string path = SavedProject();
            h.Run(() => h.Command("::File::CloseProject").Execute());
            XmlDocument file = new XmlDocument();
            file.Load(path);
            // The project file is edited directly: its Protection element becomes a password type
            // whose hash is the masked password, the same form ProtectionHash is compared with
            // later.
            XmlElement protection = (XmlElement)file.DocumentElement.SelectSingleNode("Protection");
            protection.SetAttribute("type", "Password");
            protection.SetAttribute("hash", Utility.GetMaskedText(password));
            file.Save(path);
            // Reopening through the password dialog leaves the protected project open for the
            // test.
            OpenWithPassword(path, password);
            return path;
        }

        private void OpenWithPassword(string path, params string[] passwords)
        {
            // Each password is one step in the password dialog; a wrong one leaves the dialog
            // waiting, so the next step tries again.
            Answer(() => h.Execute("OpenProjectAction", path), typeof(EnterPassword), passwords.Select(p => (Action<Form>)(form =>
            {
                Find<TextBox>(form, "txtPassword").Text = p;
                Click(Find<Button>(form, "btnOk"));
            })).ToArray());
        }

        /// <summary>A step in the Change Password dialog: fills its three boxes and presses OK.</summary>
        private static Action<Form> ChangePassword(string old, string changed, string confirmed)
        {
            return form =>
            {
                Find<TextBox>(form, "txtOldPassword").Text = old;
                Find<TextBox>(form, "txtNewPassword").Text = changed;
                Find<TextBox>(form, "txtConfirmPassword").Text = confirmed;
                Click(Find<Button>(form, "btnOk"));
            };
        }

        [Fact]
        public void ModifyPasswordChangesThePasswordThatOpeningTheFileAsksFor()
        {
            string path = ProtectedProject("old1");
            // Opened with the right password, the project allows the modify command.
            Assert.Equal(CommandStatus.Enabled, h.Command("::File::ModifyPassword").Status);
            Answer(() => h.Command("::File::ModifyPassword").Execute(), typeof(ModifyProtection),
                   ChangePassword("wrong1", "new2", "new2"), ChangePassword("old1", "new2", "new2"));
            // The wrong old password is refused with a message and the dialog stays open, so the
            // second step, with the right one, stores the masked new2.
            Assert.Contains(Resources.Message_Password_Incorrect, messages);
            Assert.Equal(Utility.GetMaskedText("new2"), h.Projects.Project.ProtectionHash);
            Assert.True(h.Projects.IsDirty);

            h.Run(() => h.Command("::File::Save").Execute());
            h.Run(() => h.Command("::File::CloseProject").Execute());
            messages.Clear();
            // The old password is now refused as invalid, and the new one opens the project.
            OpenWithPassword(path, "old1", "new2");
            Assert.Contains(Resources.Message_Invalid_Password, messages);
            Assert.Equal(path, h.Projects.Project.Name);
        }

        [Fact]
        public void ThePasswordChangeRefusesASameOrUnconfirmedPasswordAndCancelKeepsTheOldOne()
        {
            string path = ProtectedProject("old1");
            string hash = h.Projects.Project.ProtectionHash;
            Answer(() => h.Command("::File::ModifyPassword").Execute(), typeof(ModifyProtection),
                   ChangePassword("old1", "old1", "old1"), ChangePassword("old1", "new2", "new3"), form =>
                   {
                       TextBox changed = Find<TextBox>(form, "txtNewPassword");
                       changed.Text = "new-2";
                       // Setting "new-2" leaves the box empty, so a text with a hyphen is not
                       // taken into it.
                       Assert.Equal(string.Empty, changed.Text);
                       Click(Find<Button>(form, "btnCancel"));
                   });
            // A new password equal to the old one and an unmatched confirmation each raise their
            // own message, and Cancel keeps the old hash and leaves the project clean.
            Assert.Contains(Resources.Message_Password_Same, messages);
            Assert.Contains(Resources.Message_Password_DoNotMatch, messages);
            Assert.Equal(hash, h.Projects.Project.ProtectionHash);
            Assert.False(h.Projects.IsDirty);

            // Opened locked (Ignore), the project's password cannot be changed.
            h.Run(() => h.Command("::File::CloseProject").Execute());
            // Ignore opens the project without the password, and in that state the modify command
            // is disabled.
            Answer(() => h.Execute("OpenProjectAction", path), typeof(EnterPassword), form => Click(Find<Button>(form, "btnIgnore")));
            Assert.NotNull(h.Projects.Project);
            Assert.Equal(CommandStatus.Disabled, h.Command("::File::ModifyPassword").Status);
        }
    }
}
