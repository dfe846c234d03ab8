using MelteRel.ApplicationBase.Common.Properties;

namespace MelteRel.ApplicationBase.Common.Views
{
    partial class ProjectPropertyView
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.ctlGeneral = new General();
            this.tpSummary = new System.Windows.Forms.TabPage();
            this.ctlSummary = new Summary();
            this.tpDevice = new System.Windows.Forms.TabPage();
            this.ctlDevices = new Devices();
            this.tpAttachment = new System.Windows.Forms.TabPage();
            this.ctlAttachments = new Attachments();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.tpSummary.SuspendLayout();
            this.tpDevice.SuspendLayout();
            this.tpAttachment.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpGeneral);
            this.tabControl1.Controls.Add(this.tpSummary);
            this.tabControl1.Controls.Add(this.tpDevice);
            this.tabControl1.Controls.Add(this.tpAttachment);
            this.tabControl1.Location = new System.Drawing.Point(3, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(360, 422);
            this.tabControl1.TabIndex = 1;
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.ctlGeneral);
            this.tpGeneral.Location = new System.Drawing.Point(4, 22);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(352, 396);
            this.tpGeneral.TabIndex = 0;
            this.tpGeneral.Text = Resources.Tab_General_Title;
            this.tpGeneral.UseVisualStyleBackColor = true;
            this.tpGeneral.BackColor = System.Drawing.SystemColors.Control;
            // 
            // ctlGeneral
            // 
            this.ctlGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlGeneral.Location = new System.Drawing.Point(3, 3);
            this.ctlGeneral.Name = "ctlGeneral";
            this.ctlGeneral.Size = new System.Drawing.Size(346, 390);
            this.ctlGeneral.TabIndex = 0;
            // 
            // tpSummary
            // 
            this.tpSummary.Controls.Add(this.ctlSummary);
            this.tpSummary.Location = new System.Drawing.Point(4, 22);
            this.tpSummary.Name = "tpSummary";
            this.tpSummary.Padding = new System.Windows.Forms.Padding(3);
            this.tpSummary.Size = new System.Drawing.Size(339, 396);
            this.tpSummary.TabIndex = 1;
            this.tpSummary.Text = Resources.Tab_Summary_Title;
            this.tpSummary.UseVisualStyleBackColor = true;
            this.tpSummary.BackColor = System.Drawing.SystemColors.Control;
            // 
            // ctlSummary
            // 
            this.ctlSummary.Author = "";
            this.ctlSummary.Comments = "";
            this.ctlSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlSummary.Location = new System.Drawing.Point(3, 3);
            this.ctlSummary.Modified = false;
            this.ctlSummary.Name = "ctlSummary";
            this.ctlSummary.Size = new System.Drawing.Size(333, 390);
            this.ctlSummary.TabIndex = 0;
            // 
            // tpDevice
            // 
            this.tpDevice.Controls.Add(this.ctlDevices);
            this.tpDevice.Location = new System.Drawing.Point(4, 22);
            this.tpDevice.Name = "tpDevice";
            this.tpDevice.Padding = new System.Windows.Forms.Padding(3);
            this.tpDevice.Size = new System.Drawing.Size(339, 396);
            this.tpDevice.TabIndex = 2;
            this.tpDevice.Text = Resources.Tab_Devices_Title;
            this.tpDevice.UseVisualStyleBackColor = true;
            this.tpDevice.BackColor = System.Drawing.SystemColors.Control;
            // 
            // ctlDevices
            // 
            this.ctlDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlDevices.Location = new System.Drawing.Point(3, 3);
            this.ctlDevices.Name = "ctlDevices";
            this.ctlDevices.Size = new System.Drawing.Size(333, 390);
            this.ctlDevices.TabIndex = 0;
            // 
            // tpAttachment
            // 
            this.tpAttachment.Controls.Add(this.ctlAttachments);
            this.tpAttachment.Location = new System.Drawing.Point(4, 22);
            this.tpAttachment.Name = "tpAttachment";
            this.tpAttachment.Padding = new System.Windows.Forms.Padding(3);
            this.tpAttachment.Size = new System.Drawing.Size(339, 396);
            this.tpAttachment.TabIndex = 3;
            this.tpAttachment.Text = Resources.Tab_Attachments_Title;
            this.tpAttachment.UseVisualStyleBackColor = true;
            this.tpAttachment.BackColor = System.Drawing.SystemColors.Control;
            // 
            // ctlAttachments
            // 
            this.ctlAttachments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlAttachments.Location = new System.Drawing.Point(3, 3);
            this.ctlAttachments.Modified = false;
            this.ctlAttachments.Name = "ctlAttachments";
            this.ctlAttachments.Size = new System.Drawing.Size(333, 390);
            this.ctlAttachments.TabIndex = 0;
            // 
            // btnApply
            // 
            this.btnApply.Enabled = false;
            this.btnApply.Location = new System.Drawing.Point(284, 431);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 2;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(203, 431);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(122, 431);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "Ok";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // ProjectPropertyView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.tabControl1);
            this.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "ProjectPropertyView";
            this.Size = new System.Drawing.Size(367, 463);
            this.tabControl1.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.tpSummary.ResumeLayout(false);
            this.tpDevice.ResumeLayout(false);
            this.tpAttachment.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.TabPage tpSummary;
        private System.Windows.Forms.TabPage tpDevice;
        private System.Windows.Forms.TabPage tpAttachment;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private General ctlGeneral;
        private Summary ctlSummary;
        private Devices ctlDevices;
        private Attachments ctlAttachments;
    }
}
