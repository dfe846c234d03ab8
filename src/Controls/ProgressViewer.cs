/*
 * Shows a small progress window for a running action, with a status line, a percent label and a
 * bar that is either a marquee or a block bar. Status and progress updates may come from any
 * thread and are marshalled to the UI thread. Pressing the close button raises UserCancel and, for
 * a cancellable action, asks the action to cancel. For an action that cannot be cancelled, the
 * close that follows is refused so the window stays open.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows.Forms;

using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.ApplicationBase.Interface.Actions;

namespace MelteRel.ApplicationBase.Common.Controls
{
    public partial class ProgressViewer : Form
    {
        private string statusText;
        private int progress;
        private bool animated;
        private readonly ActionBase action;
        /// <summary>
        /// Set when a close command arrives from the title bar or system menu, so FormClosing can
        /// tell a user close from one made in code.
        /// </summary>
        private bool _closeClick;

        public event EventHandler<CancelEventArgs> UserCancel;

        public ProgressViewer() : this(null)
        {
        }


        public ProgressViewer(ActionBase action)
        {
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.action = action;
            if (action != null)
            {
                // A non-cancellable action gets no control box; with no action the designer
                // default stays.
                ControlBox = action.IsCancellable;
            }
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            // Starts as a marquee with the percent label hidden, until a caller sets Animated to
            // false.
            Animated = true;
            FormClosing += new FormClosingEventHandler(ProgressViewer_FormClosing);


        }


        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            const int WM_SYSCOMMAND = 0x0112;
            const int SC_CLOSE = 0xF060;

            // SC_CLOSE inside WM_SYSCOMMAND is the close request from the title bar or system
            // menu; the message is still passed on afterwards, so the FormClosing handler runs
            // next.
            if (m.Msg == WM_SYSCOMMAND && (int)m.WParam == SC_CLOSE)
            {
                _closeClick = true;
                if (UserCancel != null)
                {
                    UserCancel(this, new CancelEventArgs(_closeClick));
                }
                if (action != null && action.IsCancellable)
                {
                    Status = Resources.Message_CancelAction;
                    action.CancelAction(true);
                }
            }

            base.WndProc(ref m);            
        }

        void ProgressViewer_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close of a non-cancellable action is refused; the flag is reset so a
            // later Close call from code goes through.
            if (action != null && !action.IsCancellable && _closeClick)
            {
                _closeClick = false;
                e.Cancel = true; // We have to stop the closing proccess until the thread work is actually done
            }
        }


        #region Properties

        public string Title
        {
            get { return Text; }
            // A leading space is added, so setting Saving gives the caption " Saving", and the
            // getter returns it with the space.
            set { Text = " " + value; }
        }


        public string Status
        {
            get { return statusText; }
            // A set from a worker thread is queued with BeginInvoke, so reading Status right after
            // may still return the previous text.
            set { UpdateStatus(value); }
        }


        public int Progress
        {
            get { return progress; }
            set { UpdateProgress(value); }
        }


        public bool Animated
        {
            get { return animated; }
            set
            {
                animated = value;
                if (animated)
                {
                    progressBar.Style = ProgressBarStyle.Marquee;
                }
                else
                {
                    progressBar.Style = ProgressBarStyle.Blocks;
                }
                lblPercent.Visible = !animated;
            }
        }

        #endregion

        #region Public Interface

        public void UpdateStatus(string value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new stringInvoker(UpdateStatus), new object[] { value });
                return;
            }
            lblStatus.Text = value;
            // do not remove this after reattaching to an action
            // (happens on showing a form that used to be modleless
            // and becomes modal
            statusText = value;
        }


        public void UpdateProgress(int value)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new intInvoker(UpdateProgress), new object[] { value });
                return;
            }
            lblPercent.Text = value + "%";
            // value must lie in the bar's range, 0 to 100 since the designer sets no other limits,
            // or ProgressBar.Value throws ArgumentOutOfRangeException; for 40 the label reads 40%.
            progress = progressBar.Value = value;
        }



        #endregion

        #region Private Methods

        private void ProgressViewer_Load(object sender, EventArgs e)
        {
        }

        #endregion
        #region Fields

        private delegate void intInvoker(int value);
        private delegate void stringInvoker(string value);

        #endregion

        public bool Cancellable
        {
            // Write-only; shows or hides the close box without changing the action's
            // IsCancellable, which the close handling still checks.
            set { ControlBox = value; }
        }
    }
}
