/*
 * Designer-built main window that applies its resource values, inherits its parent's scaling and
 * opens maximized.
 */
using System.ComponentModel;
using MelteRel.ApplicationBase.Common.Properties;
using JaldeMex.Cet.LookAndFeel;

namespace MelteRel.ApplicationBase.Common.Layouts
{
	/// <summary>
	/// Default desktops container layout
	/// implementation.
	/// </summary>
	public class MelteRelShell : DesignTimeShell
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
			/// Public parameterless constructor in order to support
		/// designer requirements.
		/// </summary>
		public MelteRelShell()
		{
			// InitializeComponent must run here so the resource values and maximized state are set
			// before the window is shown.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Owned components are released only on an explicit Dispose, not from the finalizer
			// path, and before the base form cleans up.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MelteRelShell));
            this.SuspendLayout();
            // 
            // MelteRelShell
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Name = "MelteRelShell";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
