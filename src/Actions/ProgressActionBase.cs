/*
 * Base for actions whose Execute runs either behind a modal progress dialog or just under a wait
 * cursor. ExecuteWithProgress puts the arguments in a one-millisecond timer, starts it on the
 * shell's thread, and shows a ProgressViewer owned by the shell. The timer's first tick arrives
 * inside the dialog's message loop, stops the timer, runs Execute and closes the dialog. The
 * viewer field is shared with the progress setters, the cancel handling and the message helpers,
 * which check it or close the dialog first. ExecuteWithBusyStatus calls Execute directly under a
 * wait cursor.
 */
using System;
using System.Windows.Forms;
using ActionProviderAttribute = MelteRel.Infrastructure.Interface.ActionProviderAttribute;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.ApplicationBase.Interface.Actions;
using MelteRel.ApplicationBase.Interface.Commands;
using Microsoft.Practices.CompositeUI;
using MelteRel.ApplicationBase.Common.Controls;
using System.ComponentModel;

namespace MelteRel.ApplicationBase.Common.Actions
{
    public abstract class ProgressActionBase : ActionBase
    {
        /// <summary>
        /// Dialog of the current run, set at the start of each ExecuteWithProgress call. The
        /// four-argument overload disposes and clears it afterwards; the five-argument overload
        /// leaves it in place.
        /// </summary>
        ProgressViewer viewer;
        /// <summary>
        /// Animated flag from the last ExecuteWithProgress call, also readable and writable through
        /// AnimateProgress.
        /// </summary>
        bool animateProgress;
        /// <summary>
        /// A WinForms timer raises Tick on the thread that started it, which is why both progress
        /// overloads start it through Invoke on the shell.
        /// </summary>
        private readonly Timer tm = new Timer();

        #region Properties
        [ServiceDependency(Required = true, Type = typeof(MelteRel.ApplicationBase.Interface.Services.IShellUIService))]
        public IShellUIService ShellService { get; set; }
        #endregion

        #region Constructors
        protected ProgressActionBase(string taskID) : this(taskID, null)
        {
        }
        protected ProgressActionBase() : this(null, null)
        {
        }

        protected ProgressActionBase(string actionId, ICommand command) : base(actionId, command)
        {
            // With a 1 ms interval the tick comes on the first pass of the message loop. Because
            // tm_Tick stops the timer at once, each Start produces a single Execute.
            tm.Interval = 1;
            tm.Tick += new EventHandler(tm_Tick);
        }
        #endregion Constructors

        #region Methods
        private void viewer_UserCancel(object sender, CancelEventArgs e)
        {
            // Copies the dialog's cancel request into IsUserCancelled, where Execute
            // implementations can read it.
            IsUserCancelled = e.Cancel;
        }
        /// <summary>
        /// Can be called from the worker side: when the viewer needs Invoke, the method calls
        /// itself again on the viewer's thread and returns. A null or hidden viewer is left alone.
        /// Opacity is set to zero before Close.
        /// </summary>
        protected void CloseProgress()
        {
            if (viewer == null)
                return;
            if (viewer.InvokeRequired)
            {
                viewer.Invoke(new MethodInvoker(CloseProgress));
                return;
            }
            if (viewer.Visible == true)
            {
                viewer.Opacity = 0;
                viewer.Close();
            }
        }
        /// <summary>
        /// Executes the current action. An action executes through a progress dialog box.
        /// </summary>
        /// <param name="args">Event Arguments</param>
        protected virtual void  ExecuteWithProgress(object args, string status, string title)
        {
            ExecuteWithProgress(args, status, title, true);
        }

        protected virtual void ExecuteWithProgress(object args, string status, string title, bool animated)
        {
            // The previous cursor is restored in finally, whatever Execute or the dialog does.
            Cursor savedCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // The timer carries args to Run in its Tag. It is started on the shell's thread,
                // whose modal loop delivers its Tick, and a new run starts uncancelled.
                tm.Tag = args;
                IsUserCancelled = false;
                ShellService.GetShellHandle().Invoke(new MethodInvoker(tm.Start));
                // Initialize the viewer window.
                viewer = new ProgressViewer(this);
                viewer.UserCancel += new EventHandler<CancelEventArgs>(viewer_UserCancel);
                viewer.Status = status;
                viewer.Title = title;
                viewer.Animated = animateProgress = animated;
                // The dialog is shown on the shell's thread. From another thread the call is
                // marshalled with Invoke, which blocks until the dialog has closed.
                if (ShellService.GetShellHandle().InvokeRequired)
                {
                    ShellService.GetShellHandle().Invoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        viewer.ShowDialog(ShellService.GetShellHandle());
                    }
                    ));
                }
                else
                {
                    viewer.ShowDialog(ShellService.GetShellHandle());
                }

            }
            finally
            {
                // Disposing and clearing the viewer makes the progress setters and CloseProgress
                // do nothing after the run.
                if (viewer != null)
                {
                    viewer.Dispose();                   
                }
                viewer = null;
                Cursor.Current = savedCursor;
            }
        }

        /// <summary>
        /// Same as the four-argument overload, except that timerDisabled = true does not start the
        /// timer. Execute is then not run by this call, and the dialog stays open until
        /// CloseProgress or the viewer closes it. This overload neither disposes nor clears viewer.
        /// </summary>
        protected virtual void ExecuteWithProgress(object args, string status, string title, bool animated, bool timerDisabled)
        {
            Cursor savedCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // The cancel flag is cleared even when the timer stays off.
                IsUserCancelled = false;
                if(!timerDisabled)
                {
                tm.Tag = args;
                ShellService.GetShellHandle().Invoke(new MethodInvoker(tm.Start));
                }
                // Initialize the viewer window.
                viewer = new ProgressViewer(this);
                viewer.UserCancel += new EventHandler<CancelEventArgs>(viewer_UserCancel);
                viewer.Status = status;
                viewer.Title = title;
                viewer.Animated = animateProgress = animated;
                // Show out the viewer using the shell window as owner.
                if (ShellService.GetShellHandle().InvokeRequired)
                {
                    ShellService.GetShellHandle().Invoke(new System.Windows.Forms.MethodInvoker(() =>
                    {
                        viewer.ShowDialog(ShellService.GetShellHandle());
                    }
                    ));
                }
                else
                {
                    viewer.ShowDialog(ShellService.GetShellHandle());
                }

            }
            finally
            {
                Cursor.Current = savedCursor;
            }
        }

        /// <summary>
        /// Runs Execute on the calling thread without any dialog and returns its result. The cursor
        /// is restored even if Execute throws.
        /// </summary>
        protected virtual bool ExecuteWithBusyStatus(object args)
        {
            Cursor savedCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                return this.Execute(args);
            }
            finally
            {
                Cursor.Current = savedCursor;
            }
        }

        /// <summary>
        /// Closes any progress dialog first. A null or empty message shows nothing and returns OK,
        /// so callers can treat that as acknowledged.
        /// </summary>
        protected virtual DialogResult DisplayMessage(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            CloseProgress();
            if (String.IsNullOrEmpty(message) == false)
                return MessageService.Show(message, title, buttons, icon);
            return DialogResult.OK;
        }

        /// <summary>
        /// Method to display the error message. This will first close the progress dialog prior to showing the error message.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public override DialogResult DisplayErrorMessage(string message, string title)
        {
            CloseProgress();
            return MessageService.Show(message, title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }

        /// <summary>
        /// Saves Execute's result in lastExecutionStatus. The dialog is closed in finally, so the
        /// modal loop ends even when Execute throws.
        /// </summary>
        private void Run(object args)
        {
            try
            {
                this.lastExecutionStatus = this.Execute(args);
            }
            finally
            {
                this.CloseProgress();
            }
        }
        #endregion Methods

        #region EventHandlers
        private void tm_Tick(object sender, EventArgs e)
        {
            // Stopped before Run, so the 1 ms timer cannot fire again while Execute runs inside
            // the message loop.
            tm.Stop();
            Run(tm.Tag);
        }
        #endregion EventHandlers

        #region Add Properties
        /// <summary>
        /// Gets or sets the progress viewer status.
        /// </summary>
        protected string ProgressStatus
        {
            set
            {
                // Does nothing when there is no live viewer. The status is assigned only when it
                // differs from the current one.
                if (viewer == null || viewer.IsDisposed)
                    return;
                if (viewer.Status.Equals(value) == false)
                    viewer.Status = value;
            }
        }

        /// <summary>
        /// Gets the progress viewer progress.
        /// </summary>
        protected int ProgressValue
        {
            set
            {
                // Does nothing when there is no live viewer. The value is assigned only when it
                // differs from the current progress.
                if (viewer == null || viewer.IsDisposed)
                    return;
                if (viewer.Progress != value)
                    viewer.Progress = value;
            }
        }

        /// <summary>
        /// Gets or sets the progress viewer title.
        /// </summary>
        protected string ProgressTitle
        {
            set
            {
                // Does nothing when there is no live viewer. The title is assigned only when it
                // differs from the current one.
                if (viewer == null || viewer.IsDisposed)
                    return;
                if (viewer.Title.Equals(value) == false)
                    viewer.Title = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the progress is animated.
        /// </summary>
        protected bool AnimateProgress
        {
            get { return animateProgress; }
            // Only records the flag; a dialog that is already showing keeps the animation setting
            // it was given.
            set { animateProgress = value; }
        }

        public override bool IsCancellable
        {
            get
            {
                return base.IsCancellable;
            }
            set
            {
                // Also passes the setting to a live dialog, so cancellation can be switched on or
                // off while a run is under way.
                base.IsCancellable = value;
                if (viewer != null && !viewer.IsDisposed)
                {
                    viewer.Cancellable = value;
                }
            }
        }

        /// <summary>
        /// Within this class, the dialog's UserCancel event sets this value, and each
        /// ExecuteWithProgress call clears it.
        /// </summary>
        public bool IsUserCancelled { get; set; }
        #endregion Add Methods
    }
}
