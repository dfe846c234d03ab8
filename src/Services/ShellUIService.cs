/*
 * Wraps the application's main shell form so other code can show or hide its menu, tool strips and
 * status bar and set its title, and turns one project file dropped on the window into an
 * open-project action. The constructor attaches the form's drag handlers and the application's
 * thread-modal handlers, then applies fixed layout and font settings. A static stack records how
 * deeply modal dialogs are nested, and drag-enter refuses drops while that depth is above zero.
 * WorkItem and ActionCatalog are filled by property injection after construction, so the drop
 * handlers and the MainExtensionBarsVisible setter need injection to have happened first. Dispose
 * detaches every handler and drops the form reference.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.Infrastructure.Interface.Services;
using JaldeMex.Cet.Shell;

namespace MelteRel.ApplicationBase.Common.Services
{
    public class ShellUIService : IShellUIService, IDisposable
    {
        public ShellUIService(ShellForm shell)
        {
            // The form must be stored first, because the handler subscriptions and ConfigureShell
            // both use handle.
            handle = shell;

            handle.DragDrop += OnFileDragDropOnWindow;
            handle.DragEnter += OnFileDraggedOnWindow;

            // ConfigureShell sets AllowDrop, and without that the form never raises the drag
            // events wired above.
            ConfigureShell();

            Application.EnterThreadModal += Application_EnterThreadModal;
            Application.LeaveThreadModal += Application_LeaveThreadModal;
        }

        /// <summary>
        /// Only Count is ever read, so what is pushed does not matter; for example, a dialog opened
        /// from another dialog gives a depth of 2, and closing both brings it back to 0.
        /// </summary>
        private static readonly Stack<object> parentModal = new Stack<object>();

        private static void Application_EnterThreadModal(object sender, EventArgs e)
        {
            parentModal.Push("data");
        }

        private static void Application_LeaveThreadModal(object sender, EventArgs e)
        {
            parentModal.Pop();
        }

        public bool IsCurrentModalForm
        {
            // True only at depth 0, meaning no thread-modal loop is running and the shell can take
            // input.
            get { return parentModal.Count == 0; }
        }

        public ShellForm GetShellHandle()
        {
            return handle;
        }

        #region IShellUIService Members

        public bool ToolBarVisible
        {
            get
            {
                // Maps to the whole top tool strip panel, not to a single strip inside it.
                return handle.TopToolStripPanel.Visible;
            }

            set
            {
                handle.TopToolStripPanel.Visible = value;
            }
        }

        public bool MainStatusBarVisible
        {
            get
            {
                return handle.MainStatusStrip.Visible;
            }

            set
            {
                handle.MainStatusStrip.Visible = value;
            }
        }

        public bool MainMenubarVisible
        {
            get
            {
                return handle.MainMenuStrip.Visible;
            }

            set
            {
                handle.MainMenuStrip.Visible = value;
            }
        }

        public bool MainToolbarVisible
        {
            get
            {
                return handle.MainToolStrip.Visible;
            }

            set
            {
                if (handle != null)
                {
                    handle.MainToolStrip.Visible = value;
                }
            }
        }

        public bool MainExtensionBarsVisible
        {
            get
            {
                // Reports visible if either panel is shown, so it can be true while the menu is
                // hidden.
                return handle.TopToolStripPanel.Visible || handle.BottomToolStripPanel.Visible;
            }

            set
            {
                if (handle != null)
                {
                    handle.MainMenuStrip.Visible = value;
                    handle.TopToolStripPanel.Visible = value;
                    handle.BottomToolStripPanel.Visible = value;
                    // Saved choices in the root work item's State must be bools, or the casts
                    // below throw. A missing key counts as shown. For example, setting true with
                    // ViewMainToolbar=false and no ViewStatusbar shows the menu, both panels and
                    // the status strip, but hides the main tool strip.
                    object viewMainToolbar = workItem.RootWorkItem.State["ViewMainToolbar"];
                    object viewStatusbar = workItem.RootWorkItem.State["ViewStatusbar"];
                    if (value)
                    {
                        if (viewMainToolbar != null)
                        {
                            handle.MainToolStrip.Visible = (bool)viewMainToolbar;
                        }
                        else
                        {
                            handle.MainToolStrip.Visible = true;
                        }

                        if (viewStatusbar != null)
                        {
                            handle.MainStatusStrip.Visible = (bool)viewStatusbar;
                        }
                        else
                        {
                            handle.MainStatusStrip.Visible = true;
                        }
                    }
                    else
                    {
                        // Hiding forces both strips off but leaves the saved State untouched, so
                        // showing again restores the user's choices.
                        handle.MainStatusStrip.Visible = false;
                        handle.MainToolStrip.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Get or Set The Title of the Main application Form
        /// </summary>
        public string Title
        {
            get { return handle.Text; }
            set { SetTitle(value); }
        }

        /// <summary>
        /// Sets tiltle of <see cref="handle"/>.
        /// </summary>
        /// <param name="title"></param>
        private void SetTitle(string title)
        {
            if (handle.InvokeRequired)
            {
                // BeginInvoke returns without waiting, so reading Title right after setting it
                // from a worker thread can still return the old text.
                handle.BeginInvoke(new MethodInvoker(() => this.SetTitle(title)));
            }
            else
            {
                handle.Text = title;
            }
        }

        public void RefreshMainClientArea()
        {
            handle.Refresh();
        }

        [ServiceDependency(Required = true, Type = typeof(IActionCatalogService))]
        public IActionCatalogService ActionCatalog { get; set; }

        /// <summary>
        /// Null until the CAB container injects it; the drop handlers and MainExtensionBarsVisible
        /// use it without a check.
        /// </summary>
        private WorkItem workItem;

        [ServiceDependency]
        public WorkItem WorkItem
        {
            get { return workItem; }
            set { workItem = value; }
        }

        #endregion

        /// <summary>
        /// The checks run in order: modal state, then command status, then file type. Any failure
        /// sets the effect to None, so the form does not raise DragDrop for that drag.
        /// </summary>
        private void OnFileDraggedOnWindow(object sender, DragEventArgs e)
        {
            // if the current window is blocked for user with a modal dialog do nothing
            if (!IsCurrentModalForm)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // if the command is disabled nothing can be done. No notification is provided.
            if (WorkItem.Commands["SoMove::File::OpenProject"].Status == CommandStatus.Disabled)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // test if dragged item is a FILE
            object data = e.Data.GetData(DataFormats.FileDrop);
            // Exactly one path is accepted; dropping two files gives None even if both are
            // projects.
            if (data != null
                && data is string[]
                && ((string[])data).Length == 1)
            {
                // GetExtension includes the leading dot and returns an empty string when there is
                // none, so a file without an extension fails the match.
                string extFile = Path.GetExtension(((string[])data)[0]);
                // The comparison ignores case, so "plant.ATVP" is accepted.
                if (extFile != null
                    && Resources.DT_Setting_ProjectExtension.Equals(extFile, StringComparison.OrdinalIgnoreCase))
                {
                    // Display the copy cursor.
                    e.Effect = DragDropEffects.Copy;
                    return;
                }
            }

            e.Effect = DragDropEffects.None;
        }

        private void OnFileDragDropOnWindow(object sender, DragEventArgs e)
        {
            // The services are looked up on every drop; if either one is missing, the drop is
            // ignored without any message.
            var projectService = workItem.Services.Get<IProjectService>();
            var messageBoxService = workItem.Services.Get<IMessageBoxService>();
            if (projectService == null || messageBoxService == null)
                return;

            // Only one project can be open at a time: the user is told, and the dropped file is
            // not opened.
            if (projectService.Project != null)
            {
                messageBoxService.Show(Resources.Message_ProjectAllreadyOpen,
                                       Resources.Title_Dialog_OpenProject,
                                       MessageBoxButtons.OK,
                                       MessageBoxIcon.Information);
                return;
            }

            // The path is checked again here and then passed as the action's last argument; for
            // example, a single dropped path becomes data[0].
            string[] data = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (data != null &&
                data.Length == 1)
                ActionCatalog.Execute("SoMove:\\Common\\OpenProjectAction", workItem, null, data[0]);
        }

        private void ConfigureShell()
        {
            // KeyPreview lets the form see key presses before the focused control does.
            handle.KeyPreview = true;
            handle.AllowDrop = true;
            handle.MainStatusStrip.ImageScalingSize = new Size(16, 16);
            handle.MainMenuStrip.Location = new Point(0, 0);
            handle.MainToolStrip.Location = new Point(3, 24);
            handle.MainToolStrip.RenderMode = ToolStripRenderMode.Professional;
            handle.MainToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            // The three strips below share this one Font instance with the form.
            handle.Font = new Font("Tahoma", 8);
            handle.MainStatusStrip.Font = handle.Font;
            handle.MainMenuStrip.Font = handle.Font;
            handle.MainToolStrip.Font = handle.Font;
        }

        private ShellForm handle;

        #region Implementation of IDisposable

        public void Dispose()
        {
            Dispose(true);
            // Subclasses release their own resources by overriding Dispose(bool).
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second call finds handle null and does nothing; a call with disposing false also
            // does nothing.
            if (disposing && handle != null)
            {
                // After disposal the two setters that check handle do nothing, and the other
                // members throw NullReferenceException. The form's and the thread's handlers are
                // detached first.
                handle.DragDrop -= OnFileDragDropOnWindow;
                handle.DragEnter -= OnFileDraggedOnWindow;
                // The handlers are static, so removing them here takes away only one of the
                // subscriptions this instance added.
                Application.EnterThreadModal -= Application_EnterThreadModal;
                Application.LeaveThreadModal -= Application_LeaveThreadModal;
                handle = null;
            }
        }

        #endregion
    }
}
