/*
 * Shows a top-most progress window while other code does work and reports it through Update. On
 * load the form starts a BackgroundWorker whose DoWork does nothing but poll every 100 ms until
 * Cancel is called. The worker then completes and WorkCompleted closes the form. Reports pass
 * through the worker to ProgressChanged, which sets the bar and the status text.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;

namespace MelteRel.ApplicationBase.Common.Views
{
  public class CatalogUpdater : Form
  {
    private IContainer components;
    private Label lblStatus;
    private ProgressBar progressBar;

    public CatalogUpdater()
    {
      InitializeComponent();
      worker.WorkerReportsProgress = true;
      worker.WorkerSupportsCancellation = true;
      worker.DoWork += new DoWorkEventHandler(DoWork);
      worker.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
      worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkCompleted);
      FormClosing += new FormClosingEventHandler(CatalogUpdater_FormClosing);
    }

    /// <summary>
    /// Cancels only a close that WndProc flagged as a system close command, such as Alt+F4, and
    /// clears the flag each time. The close from WorkCompleted carries no flag and goes ahead.
    /// </summary>
    void CatalogUpdater_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (_closeClick)
      {
        _closeClick = false;
        e.Cancel = true;
      }
    }
    private bool _closeClick = false;

    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
    protected override void WndProc(ref Message m)
    {
      const int WM_SYSCOMMAND = 0x112;
      const int SC_CLOSE = 0xF060;

      // Sets the flag before the base handler turns the command into a close, so FormClosing sees
      // it.
      if ((m.Msg == WM_SYSCOMMAND) && (((int)m.WParam) == SC_CLOSE))
      {
        _closeClick = true;
      }
      base.WndProc(ref m);
    }

    private void CatalogUpdater_Load(object sender, System.EventArgs e)
    {
      // Starting the worker here ties the wait loop to the form's lifetime.
      worker.RunWorkerAsync(100);
    }

    private readonly BackgroundWorker worker = new BackgroundWorker();

    private void DoWork(object sender, DoWorkEventArgs e)
    {
      // The worker thread does no work of its own; it only keeps the form open until CancelAsync
      // is called.
      while (!worker.CancellationPending)
      {
        System.Threading.Thread.Sleep(100);
      }
      // Marks the run as cancelled. WorkCompleted closes the form regardless of this result.
      e.Cancel = true;
    }

    private void ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      string message = e.UserState as string;
      progressBar.Value = e.ProgressPercentage;
      if (!string.IsNullOrEmpty(message))
      {
        lblStatus.Text = message;
      }
    }

    private void WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      Close();
    }

    public void Update(object sender, OEMFDTContainer.Runtime.ProgressEventArgs e)
    {
      // The text goes with the report, so ProgressChanged shows the text of this step even when
      // a later Update runs before the report is handled. e.Progress must fall within the
      // progress bar's range, or setting Value throws.
      worker.ReportProgress(e.Progress, e.Message);
    }

    public void Cancel()
    {
      // Ends the wait loop within about 100 ms, after which WorkCompleted closes the form.
      worker.CancelAsync();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(CatalogUpdater));
      this.lblStatus = new Label();
      this.progressBar = new ProgressBar();
      this.SuspendLayout();
      // 
      // lblStatus
      // 
      resources.ApplyResources(this.lblStatus, "lblStatus");
      this.lblStatus.Name = "lblStatus";
      // 
      // progressBar
      // 
      resources.ApplyResources(this.progressBar, "progressBar");
      this.progressBar.Name = "progressBar";
      // 
      // CatalogUpdater
      // 
      this.AutoScaleMode = AutoScaleMode.Inherit;
      resources.ApplyResources(this, "$this");
      this.ControlBox = false;
      this.Controls.Add(this.progressBar);
      this.Controls.Add(this.lblStatus);
      this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CatalogUpdater";
      this.ShowInTaskbar = false;
      this.TopMost = true;
      this.Load += new System.EventHandler(this.CatalogUpdater_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
