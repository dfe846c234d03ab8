using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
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
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly Harness h = new Harness();
        private readonly Queue<string[]> picks = new Queue<string[]>();

        public ProjectPropertiesTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            h.Dispose();
            Directory.Delete(folder, true);
        }

        private string File(string name, string content)
        {
            string path = Path.Combine(folder, name);
            System.IO.File.WriteAllText(path, content);
            return path;
        }

        private void Action(string action, object target)
        {
            h.Root.Services.Get<IActionCatalogService>().Execute("SoMove:\\Common\\" + action, h.Root, null, target);
        }

        /// <summary>A new project saved as a file of the test's folder.</summary>
        private string SavedProject()
        {
            h.CreateProject("LXM32 Servo Drive");
            string path = Path.Combine(folder, "project.atvp");
            Action("SaveAsProjectAction", path);
            Assert.False(h.Projects.IsNew);
            return path;
        }

        private void Reopen(string path, Action<Form> answer = null)
        {
            h.Run(() => h.Command("::File::CloseProject").Execute());
            Assert.Null(h.Projects.Project);
            h.Run(() => Action("OpenProjectAction", path), answer);
        }

        /// <summary>Answers the file dialog with the given files, or a message box by closing it.</summary>
        private static void Pick(Form form, params string[] files)
        {
            ComboBox fileName = Harness.AllControls(form).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
            if (fileName == null || files == null)
            {
                form.Close();
                return;
            }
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
            return Harness.AllControls(parent).OfType<T>().First(c => name == null || c.Name == name);
        }

        /// <summary>
        /// Runs the command that opens the project properties, and takes one step in the dialog
        /// each time it waits for the user; file dialogs get the queued picks, message boxes are closed.
        /// </summary>
        private void Properties(string command, params Action<Form>[] steps)
        {
            int step = 0;
            h.Run(() => h.Command(command).Execute(), form =>
            {
                if (!Harness.AllControls(form).OfType<ProjectPropertyView>().Any())
                    Pick(form, picks.Count > 0 ? picks.Dequeue() : null);
                else if (step < steps.Length && !Application.OpenForms.Cast<Form>().Any(f => f != form && f != h.Shell && f.Modal && f.Visible))
                    steps[step++](form);
            });
            Assert.Equal(steps.Length, step);
        }

        private static TextBox SummaryBox(Form form, string caption)
        {
            Control summary = Find<Summary>(form);
            Label label = summary.Controls.OfType<Label>().Single(l => l.Text == caption);
            return summary.Controls.OfType<TextBox>().Single(t => t.Top == label.Top - 3);
        }

        private string[] AttachmentList()
        {
            ToolStripMenuItem attachments = h.Shell.FileMenu.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Attachments...");
            return attachments.DropDownItems.OfType<ToolStripMenuItem>().Skip(3).Select(i => i.Text + (i.Enabled ? "" : " (disabled)")).ToArray();
        }

        [Fact]
        public void PropertiesShowTheProjectAndAppliedSummaryEditsAreSavedAndComeBack()
        {
            string path = SavedProject();
            Properties("::File::ProjectProperties", form =>
            {
                Assert.Equal("project.atvp", Find<General>(form).Controls.OfType<TextBox>().First().Text);
                Assert.Contains(new FileInfo(path).Length + " Bytes", Harness.AllControls(Find<General>(form)).Select(c => c.Text));
                Assert.Equal(1, Find<DataGridView>(Find<Devices>(form)).Rows.Count);
                SummaryBox(form, "Author:").Text = "Ada";
                SummaryBox(form, "Comments:").Text = "First try";
                Click(Find<Button>(form, "btnOK"));
            });
            Assert.Equal("Ada", h.Projects.Project.Creator);
            Assert.EndsWith("*", h.Shell.Text);

            h.Run(() => h.Command("::File::Save").Execute());
            Assert.False(h.Projects.IsDirty);
            Reopen(path);
            Properties("::File::ProjectProperties", form =>
            {
                Assert.Equal("Ada", SummaryBox(form, "Author:").Text);
                Assert.Equal("First try", SummaryBox(form, "Comments:").Text);
                Click(Find<Button>(form, "btnCancel"));
            });
        }
    }
}
