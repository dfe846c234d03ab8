/*
 * Drives the application through a Harness: each h.Run starts a call and hands the windows it
 * opens to a callback, which clicks buttons, picks files or closes them. The external tools test
 * writes empty executables to a temporary folder and checks what the settings file holds after OK
 * and after Cancel. The catalog test records the updater window's label and bar through a message
 * filter. The progress tests run a CountingAction behind the progress viewer and read its steps
 * and result afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelteRel.ApplicationBase.Common.Actions;
using MelteRel.ApplicationBase.Common.Controls;
using MelteRel.ApplicationBase.Common.Views;
using MelteRel.ApplicationBase.Interface.Services;
using Microsoft.Practices.CompositeUI.Commands;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Tools: the external tools window, the catalog update, and the progress dialog of long actions.
    /// </summary>
    public class ToolsTests
    {
        /// <summary>
        /// The tools window saves here; tests delete it so each run starts with no saved tools, and
        /// read it to see what OK or Cancel kept.
        /// </summary>
        private static readonly string ToolSettings = Path.Combine(Application.CommonAppDataPath, "ToolHostSettings.xml");

        private static Button ToolButton(Form form, string name)
        {
            // Single throws if no button, or more than one, has this name.
            return Harness.AllControls(form).OfType<Button>().Single(b => b.Name == name);
        }

        /// <summary>
        /// Opens the external tools window and lets <paramref name="use"/> work in it; its file
        /// dialogs pick the next of the files, other dialogs are closed.
        /// </summary>
        private static void ExternalTools(Harness h, Action<Form> use, params string[] files)
        {
            // Each new file dialog takes the next file in order; Dequeue throws if more dialogs
            // open than files were passed.
            Queue<string> picks = new Queue<string>(files);
            Dictionary<Form, string> picked = new Dictionary<Form, string>();
            // The callback sees the tools window at every tick, so this keeps use from running
            // more than once.
            bool used = false;
            h.Run(() => h.Command("::Tools::ExternalTools").Execute(), form =>
            {
                if (Harness.AllControls(form).OfType<ToolHostingView>().Any())
                {
                    // Run from the dialog's own loop, so that this timer answers the file dialogs.
                    if (!used)
                        form.BeginInvoke(use, form);
                    used = true;
                }
                else if (Harness.FileNameBox(form) != null)
                {
                    // A file dialog still open at the next tick gets its file again.
                    if (!picked.ContainsKey(form))
                        picked[form] = picks.Dequeue();
                    Harness.Pick(form, picked[form]);
                }
                else
                    form.Close();
            });
        }

        [Fact]
        public void ExternalToolsWindowKeepsTheAddedToolAfterOkAndShowsItAgain()
        {
            // A fresh folder per run keeps the created tool files apart from other runs.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            // Six tools, tool1.exe to tool6.exe: one more than the window accepts.
            string[] tools = Enumerable.Range(1, 6).Select(i => Path.Combine(folder, "tool" + i + ".exe")).ToArray();
            foreach (string tool in tools)
                File.WriteAllText(tool, string.Empty);
            // Starts from no saved tools, so the list holds only what this test adds.
            File.Delete(ToolSettings);
            try
            {
                using (Harness h = new Harness())
                {
                    ExternalTools(h, form =>
                    {
                        // The add click opens a file dialog that picks tools[0]; OK then writes it
                        // to the settings file.
                        ToolButton(form, "btn_add").PerformClick();
                        ToolButton(form, "btn_ok").PerformClick();
                    }, tools[0]);
                    Assert.Contains("tool1.exe", File.ReadAllText(ToolSettings));

                    // The list comes back; the same tool is refused, and five tools are the most.
                    ListView list = null;
                    ExternalTools(h, form =>
                    {
                        list = Harness.AllControls(form).OfType<ListView>().Single();
                        Assert.Equal(new[] { "tool1.exe" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                        // Trace: the list holds tool1; click 1 picks tools[0] again and is
                        // refused; clicks 2 to 5 add tool2 to tool5, reaching five; click 6 finds
                        // the button disabled, and PerformClick does nothing on a disabled button,
                        // so no sixth file is needed.
                        for (int i = 0; i < 6; i++)
                            ToolButton(form, "btn_add").PerformClick();
                        Assert.Equal(5, list.Items.Count);
                        Assert.False(ToolButton(form, "btn_add").Enabled);
                        // Cancel drops the four new tools, so the file still lacks tool2.
                        ToolButton(form, "btn_cancel").PerformClick();
                    }, tools[0], tools[1], tools[2], tools[3], tools[4]);
                    Assert.Contains(h.Dialogs, d => d.Contains("Tool is already present."));
                    Assert.DoesNotContain("tool2.exe", File.ReadAllText(ToolSettings));
                }
            }
            finally
            {
                // Runs even when an assertion fails, so no tool or settings file is left behind.
                File.Delete(ToolSettings);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void UpdateCatalogShowsItsProgressUntilTheEndAndTheWizardListsTheCatalog()
        {
            using (Harness h = new Harness())
            {
                UpdaterWatch watch = new UpdaterWatch();
                // The filter is installed only around the run, so it sees only the messages sent
                // while the update runs.
                Application.AddMessageFilter(watch);
                h.Run(() => h.Shell.ToolsMenu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Update &Catalog...").PerformClick(), form => { });
                Application.RemoveMessageFilter(watch);
                // Exactly one updater window closed, and at that moment its label read "Modbus TCP
                // Communication" and its bar stood at 100.
                Assert.Equal(new[] { "Modbus TCP Communication 100" }, watch.Seen);
                Assert.Empty(Application.OpenForms.OfType<CatalogUpdater>());

                // Once a project exists, the catalog update command is disabled.
                h.CreateProject("LXM32 Servo Drive");
                Assert.Equal(CommandStatus.Disabled, h.Command("::Tools::UpdateCatalog").Status);
            }
        }

        /// <summary>What the catalog updater's window shows when it closes.</summary>
        private class UpdaterWatch : IMessageFilter
        {
            public readonly List<string> Seen = new List<string>();
            private CatalogUpdater watched;

            /// <summary>
            /// Maps each message's window to its form; the first time a new CatalogUpdater appears,
            /// a FormClosing handler is attached once, as watched stops a second handler from
            /// recording the same close twice.
            /// </summary>
            public bool PreFilterMessage(ref Message m)
            {
                Control control = Control.FromHandle(m.HWnd);
                CatalogUpdater updater = control == null ? null : control.FindForm() as CatalogUpdater;
                if (updater != null && updater != watched)
                {
                    watched = updater;
                    updater.FormClosing += delegate
                    {
                        Seen.Add(Harness.AllControls(updater).OfType<Label>().Single().Text + " " + Harness.AllControls(updater).OfType<ProgressBar>().Single().Value);
                    };
                }
                // Returning false passes every message on unchanged.
                return false;
            }
        }

        /// <summary>The smallest action of another module that runs behind the progress dialog.</summary>
        public class CountingAction : ProgressActionBase
        {
            public bool Cancelled;
            public int Steps;

            public void Run(bool cancellable)
            {
                // Set before ExecuteWithProgress, so the viewer is shown with or without cancel.
                IsCancellable = cancellable;
                ExecuteWithProgress(null, "Counting", "Count", false);
            }

            public override bool Execute(object args)
            {
                // Read at the start, so a run begun after a user cancel does no steps.
                Cancelled = IsUserCancelled;
                while (!Cancelled && Steps < 50)
                {
                    // Steps 1 to 50 give values 2 to 100; step 50 gives 100.
                    ProgressValue = ++Steps * 2;
                    ProgressStatus = "Step " + Steps;
                    // The loop runs on the calling thread, so DoEvents lets the viewer repaint and
                    // take a close while it runs.
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                return !Cancelled;
            }

            public override void CancelAction(bool cancel)
            {
                // This is how a cancel reaches the loop, which checks Cancelled before every step.
                Cancelled = cancel;
            }

            public bool Succeeded
            {
                get { return lastExecutionStatus; }
            }
        }

        /// <summary>Closes the dialog as its close box does: WM_SYSCOMMAND SC_CLOSE, then WM_CLOSE.</summary>
        private static void CloseBox(Form form)
        {
            // Invoking the protected WndProc through reflection passes both messages through
            // Form's own handling at once.
            foreach (Message message in new[] { Message.Create(form.Handle, 0x0112, (IntPtr)0xF060, IntPtr.Zero), Message.Create(form.Handle, 0x0010, IntPtr.Zero, IntPtr.Zero) })
                typeof(Form).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { message });
        }

        [Fact]
        public void ProgressActionRunsBehindTheViewerWhichCancelsItWhenClosed()
        {
            using (Harness h = new Harness())
            {
                CountingAction action = h.Root.Items.AddNew<CountingAction>();
                string shown = null;
                bool watched = false;
                h.Run(() => action.Run(false), form =>
                {
                    // Only the first tick closes and attaches the handler.
                    if (watched)
                        return;
                    watched = true;
                    // The handler is attached after the close, so shown records the later close
                    // made at the end of the action.
                    CloseBox(form);
                    // What the viewer shows as the action closes it.
                    form.FormClosing += delegate
                    {
                        shown = form.Text + " " + string.Join(" ", Harness.AllControls(form).OfType<Label>().Select(l => l.Text)) + " " + Harness.AllControls(form).OfType<ProgressBar>().Single().Value;
                    };
                });
                // The action is not cancellable, so the close box did not stop it: all 50 steps
                // ran.
                Assert.Equal(50, action.Steps);
                Assert.True(action.Succeeded);
                // Empty title, then the labels "Count", "100%" and "Step 50", then the bar at 100.
                Assert.Equal(" Count 100% Step 50 100", shown);
                Assert.Empty(Application.OpenForms.OfType<ProgressViewer>());

                // The close box of a cancellable action's viewer cancels it.
                action = h.Root.Items.AddNew<CountingAction>();
                bool closed = false;
                h.Run(() => action.Run(true), form =>
                {
                    if (!closed)
                        CloseBox(form);
                    closed = true;
                });
                Assert.True(action.Cancelled);
                // Stopped before its last step, and Execute returned false.
                Assert.True(action.Steps < 50);
                Assert.False(action.Succeeded);

                // Run again, from another thread, the action starts uncancelled and runs to its end.
                action.Steps = 0;
                int ticks = 0;
                System.Threading.Thread worker = new System.Threading.Thread(() => action.Run(true));
                // The action runs on the worker thread while this thread waits for it to finish.
                h.Run(() => { worker.Start(); h.WaitFor(() => !worker.IsAlive); }, form =>
                {
                    // Closes a viewer whose action never starts.
                    if (++ticks == 50)
                        form.Close();
                });
                Assert.Equal(50, action.Steps);
                Assert.True(action.Succeeded);
            }
        }
    }
}
