using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using MelteRel.ApplicationBase.Common.Controls;
using MelteRel.ApplicationBase.Common.Layouts;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.Infrastructure.Interface.Services;
using MelteRel.ApplicationBase.Common.Shell;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    /// <summary>
    /// Starts the program as Program.Main does, without the message loop, and answers the modal
    /// dialogs that a job shows through the dialogs themselves.
    /// </summary>
    public sealed class Harness : IDisposable
    {
        public readonly MelteRelShell Shell;
        public readonly WorkItem Root;

        /// <summary>Titles and texts of the dialogs answered so far.</summary>
        public readonly List<string> Dialogs = new List<string>();

        public Harness()
        {
            Shell = new MelteRelShell();
            Root = MelteRel.ApplicationBase.Common.Shell.Program.Start(Shell);
            Shell.Show();
            Application.DoEvents();
        }

        /// <summary>The command whose name ends with the given part, e.g. "::Help::ApplicationHelp".</summary>
        public Command Command(string nameEnd)
        {
            return Root.Commands.Where(c => c.Key.EndsWith(nameEnd)).Select(c => c.Value).Single();
        }

        /// <summary>
        /// Runs a job; every modal dialog it opens is recorded and answered by
        /// <paramref name="answer"/> (by default: closed with its first button's result).
        /// </summary>
        public void Run(Action job, Action<Form> answer = null)
        {
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form == Shell || !form.Modal || !form.Visible)
                        continue;
                    string text = MessageText(form);
                    Dialogs.Add(form.Text + ": " + (text != null ? text + " " : "") + string.Join(" ", AllControls(form).Select(c => c.Text)));
                    if (answer != null)
                        answer(form);
                    else
                        form.Close();
                }
            };
            timer.Start();
            try { job(); }
            finally { timer.Dispose(); }
            Application.DoEvents();
        }

        public IProjectService Projects
        {
            get { return Root.Services.Get<IProjectService>(); }
        }

        /// <summary>
        /// File > Create Project: picks the device's tile in the wizard and presses its Create (or
        /// Next, then Create in normal mode) button until the wizard closes.
        /// </summary>
        public void CreateProject(string device)
        {
            Run(() => Command("::File::NewProject").Execute(), form =>
            {
                ThumbNail tile = AllControls(form).OfType<ThumbNail>().FirstOrDefault(t => t.Text == device && t.Visible);
                if (tile != null && !tile.Selected)
                    Click(tile);
                Button create = AllControls(form).OfType<Button>().Single(b => b.Name == "btnCreateProject");
                if (create.Enabled)
                    create.PerformClick();
            });
            WaitFor(() => Projects.Project != null);
        }

        /// <summary>Runs the catalog action "SoMove:\\Common\\<paramref name="action"/>" on the target.</summary>
        public void Execute(string action, object target)
        {
            Root.Services.Get<IActionCatalogService>().Execute("SoMove:\\Common\\" + action, Root, null, target);
        }

        /// <summary>Mono's MessageBox draws its text itself and keeps it in a private field: that text, or null for another form.</summary>
        public static string MessageText(Form form)
        {
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return text == null ? null : (string)text.GetValue(form);
        }

        /// <summary>The file name box of a file dialog, or null for another form.</summary>
        public static ComboBox FileNameBox(Form form)
        {
            return AllControls(form).OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
        }

        /// <summary>Types the path into a file dialog and presses its Open or Save button.</summary>
        public static void Pick(Form form, string path)
        {
            FileNameBox(form).Text = path;
            AllControls(form).OfType<Button>().Single(b => b.Visible && (b.Text == "Open" || b.Text == "Save")).PerformClick();
        }

        /// <summary>Raises the control's Click, as a mouse click on it does.</summary>
        public static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>Pumps messages until the condition holds, or fails after ten seconds.</summary>
        public void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        public static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in AllControls(c))
                    yield return child;
            }
        }

        public void Dispose()
        {
            Shell.Dispose();
        }
    }
}
