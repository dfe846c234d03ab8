/*
 * Checks that the help commands show a not-found message while the English help file is missing
 * and open the French file under a French UI culture. It also checks that several commands and
 * catalog actions only show a message. WithoutEnglishHelp renames the English .chm aside for the
 * length of a job, so every step inside it sees the file missing. PressF1 posts a raw F1 key-down
 * to the shell, so the F1 handler is reached through the message loop. The UI culture is a
 * thread-wide setting, so the first test restores it in a finally block.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MelteRel.Infrastructure.Interface.Services;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The help commands, F1 and the wizard's help, and the commands and actions that only show
    /// a message.
    /// </summary>
    public class HelpTests
    {
        private static readonly string EnglishHelp = Path.Combine(Application.StartupPath, "Data", "Help", "XAR_SOFT_EN.chm");

        /// <summary>Runs the job with the English help file missing.</summary>
        private static void WithoutEnglishHelp(Action job)
        {
            // The rename hides the file without losing it; if the file is already absent this
            // throws before the try, so neither the job nor the rename back runs.
            File.Move(EnglishHelp, EnglishHelp + ".away");
            try
            {
                job();
            }
            finally
            {
                // Renaming back even when an assertion inside the job fails keeps later tests from
                // meeting a missing help file.
                File.Move(EnglishHelp + ".away", EnglishHelp);
            }
        }

        /// <summary>Puts an F1 key press (WM_KEYDOWN, VK_F1) in the window's message queue.</summary>
        private static void PressF1(Control window)
        {
            // XplatUI is a non-public type of the Windows Forms assembly, reached by reflection;
            // the overload chosen is the static PostMessage with four parameters whose first is a
            // window handle.
            Type xplat = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
            System.Reflection.MethodInfo post = xplat.GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
                .Single(m => m.Name == "PostMessage" && m.GetParameters().Length == 4 && m.GetParameters()[0].ParameterType == typeof(IntPtr));
            // 0x100 is WM_KEYDOWN and 112 is VK_F1 (0x70); the message code is turned into the
            // enum type of the second parameter because Invoke needs the exact type, and lParam
            // stays zero.
            post.Invoke(null, new object[] { window.Handle, Enum.ToObject(post.GetParameters()[1].ParameterType, 0x100), (IntPtr)112, IntPtr.Zero });
        }

        [Fact]
        public void F1TutorialsAndTheWizardsHelpOpenTheHelpFileOfTheUILanguage()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                using (Harness h = new Harness())
                {
                    WithoutEnglishHelp(() =>
                    {
                        h.Run(() =>
                        {
                            PressF1(h.Shell);
                            // DoEvents pumps the posted key press, so the F1 handler runs inside
                            // the job and its message is caught with the others.
                            Application.DoEvents();
                        });
                        Assert.Contains(h.Dialogs, d => d.Contains("Help file is not found!"));

                        h.Dialogs.Clear();
                        h.Run(() => h.Command("::Help::ShowTutorials").Execute());
                        Assert.Contains(h.Dialogs, d => d.Contains("Help file is not found!"));

                        h.Dialogs.Clear();
                        bool helped = false;
                        // The wizard is answered once: its help button is clicked and the form
                        // closed from BeginInvoke, so the click runs after this answer returns and
                        // the not-found message it raises is answered too; later calls find helped
                        // set and do nothing, and a form without that button is only closed.
                        h.Run(() => h.Command("::File::NewProject").Execute(), form =>
                        {
                            Button help = Harness.AllControls(form).OfType<Button>().FirstOrDefault(b => b.Name == "btnHelp");
                            if (help != null && !helped)
                                form.BeginInvoke((Action)delegate { help.PerformClick(); form.Close(); });
                            else if (help == null)
                                form.Close();
                            helped = true;
                        });
                        Assert.Contains(h.Dialogs, d => d.Contains("Help file is not found!"));

                        // In French the French file opens.
                        h.Dialogs.Clear();
                        // The French help file is not renamed, so under the French UI culture the
                        // tutorials open with no message and the dialog list stays empty.
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr");
                        h.Run(() => h.Command("::Help::ShowTutorials").Execute());
                        Assert.Empty(h.Dialogs);
                    });
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void MessageOnlyCommandsAndActionsShowTheirMessage()
        {
            using (Harness h = new Harness())
            {
                // The catalog runs actions by their full path, just as commands are run by name in
                // the loop above it.
                IActionCatalogService catalog = h.Root.Services.Get<IActionCatalogService>();
                foreach (string command in new[] { "::File::Loader::ToolPreferences", "::Device::EditConnection", "::Help::GettingStarted" })
                    h.Run(() => h.Command(command).Execute());
                foreach (string action in new[] { "GenericRegisterAction", "DownloadConfigAction", "DisconnectAction" })
                    h.Run(() => catalog.Execute("SoMove:\\Common\\" + action, h.Root, null, null));
                // Six entries, three from commands and three from actions, in the order they ran;
                // the loop pairs each message with the entry of the same index.
                Assert.Equal(6, h.Dialogs.Count);
                string[] messages = { "Tool Preferences", "SoMove:\\Common\\EditConnectionAction", "SoMove:\\Common\\DisplayGettingStartedAction",
                                      "SoMove:\\Common\\GenericRegisterAction", "SoMove:\\Common\\DownloadConfigAction", "Disconenct Action Called !" };
                for (int i = 0; i < messages.Length; i++)
                    Assert.Contains(messages[i], h.Dialogs[i]);
            }
        }
    }
}
