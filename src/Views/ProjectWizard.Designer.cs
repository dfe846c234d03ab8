namespace MelteRel.ApplicationBase.Common.Views
{
    partial class ProjectWizard
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectWizard));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbl_SelectComm = new System.Windows.Forms.Label();
            this.cbx_SelectComm = new System.Windows.Forms.ComboBox();
            this.btnUpdateCatalog = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCreateProject = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.ctlTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.pageHolder = new System.Windows.Forms.Panel();
            this.pnlNoDevice = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.deviceHolder = new System.Windows.Forms.FlowLayoutPanel();
            this.panel1.SuspendLayout();
            this.pageHolder.SuspendLayout();
            this.pnlNoDevice.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lbl_SelectComm);
            this.panel1.Controls.Add(this.cbx_SelectComm);
            this.panel1.Controls.Add(this.btnUpdateCatalog);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.btnHelp);
            this.panel1.Controls.Add(this.btnCreateProject);
            this.panel1.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lbl_SelectComm
            // 
            resources.ApplyResources(this.lbl_SelectComm, "lbl_SelectComm");
            this.lbl_SelectComm.Name = "lbl_SelectComm";
            // 
            // cbx_SelectComm
            // 
            this.cbx_SelectComm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbx_SelectComm.FormattingEnabled = true;
            resources.ApplyResources(this.cbx_SelectComm, "cbx_SelectComm");
            this.cbx_SelectComm.Name = "cbx_SelectComm";
            // 
            // btnUpdateCatalog
            // 
            resources.ApplyResources(this.btnUpdateCatalog, "btnUpdateCatalog");
            this.btnUpdateCatalog.Name = "btnUpdateCatalog";
            this.btnUpdateCatalog.UseVisualStyleBackColor = true;
            this.btnUpdateCatalog.Click += new System.EventHandler(this.btnUpdateCatalog_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Tag = "110";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnCreateProject
            // 
            resources.ApplyResources(this.btnCreateProject, "btnCreateProject");
            this.btnCreateProject.MinimumSize = new System.Drawing.Size(75, 26);
            this.btnCreateProject.Name = "btnCreateProject";
            this.btnCreateProject.UseVisualStyleBackColor = true;
            this.btnCreateProject.Click += new System.EventHandler(this.btnCreateProject_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pageHolder
            // 
            resources.ApplyResources(this.pageHolder, "pageHolder");
            this.pageHolder.Controls.Add(this.pnlNoDevice);
            this.pageHolder.Controls.Add(this.deviceHolder);
            this.pageHolder.Name = "pageHolder";
            // 
            // pnlNoDevice
            // 
            this.pnlNoDevice.BackColor = System.Drawing.Color.White;
            this.pnlNoDevice.Controls.Add(this.label1);
            resources.ApplyResources(this.pnlNoDevice, "pnlNoDevice");
            this.pnlNoDevice.Name = "pnlNoDevice";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Silver;
            this.label1.Name = "label1";
            // 
            // deviceHolder
            // 
            resources.ApplyResources(this.deviceHolder, "deviceHolder");
            this.deviceHolder.BackColor = System.Drawing.Color.White;
            this.deviceHolder.Name = "deviceHolder";
            this.deviceHolder.TabStop = true;
            // 
            // ProjectWizard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pageHolder);
            this.Controls.Add(this.panel1);
            resources.ApplyResources(this, "$this");
            this.Name = "ProjectWizard";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pageHolder.ResumeLayout(false);
            this.pnlNoDevice.ResumeLayout(false);
            this.pnlNoDevice.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnCreateProject;
        private System.Windows.Forms.Button btnUpdateCatalog;
        private System.Windows.Forms.ToolTip ctlTooltip;
        private System.Windows.Forms.Panel pageHolder;
        private System.Windows.Forms.FlowLayoutPanel deviceHolder;
        private System.Windows.Forms.Label lbl_SelectComm;
        private System.Windows.Forms.ComboBox cbx_SelectComm;
        private System.Windows.Forms.Panel pnlNoDevice;
        private System.Windows.Forms.Label label1;
    }
}
