namespace MelteRel.ApplicationBase.Common.Views
{
    partial class ToolHostingView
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolHostingView));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btn_cancel = new System.Windows.Forms.Button();
            this.btn_ok = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btn_remove = new System.Windows.Forms.Button();
            this.btn_add = new System.Windows.Forms.Button();
            this.txtBoxParameter = new System.Windows.Forms.TextBox();
            this.txtBoxPath = new System.Windows.Forms.TextBox();
            this.txtBoxToolTip = new System.Windows.Forms.TextBox();
            this.txtBoxName = new System.Windows.Forms.TextBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.list_tool = new System.Windows.Forms.ListView();
            this.lb_parameter = new System.Windows.Forms.Label();
            this.lb_Command = new System.Windows.Forms.Label();
            this.lb_ToolTip = new System.Windows.Forms.Label();
            this.lb_Name = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btn_cancel
            // 
            resources.ApplyResources(this.btn_cancel, "btn_cancel");
            this.btn_cancel.Name = "btn_cancel";
            this.toolTip1.SetToolTip(this.btn_cancel, resources.GetString("btn_cancel.ToolTip"));
            this.btn_cancel.UseVisualStyleBackColor = true;
            // 
            // btn_ok
            // 
            resources.ApplyResources(this.btn_ok, "btn_ok");
            this.btn_ok.Name = "btn_ok";
            this.toolTip1.SetToolTip(this.btn_ok, resources.GetString("btn_ok.ToolTip"));
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_remove
            // 
            resources.ApplyResources(this.btn_remove, "btn_remove");
            this.btn_remove.Name = "btn_remove";
            this.toolTip1.SetToolTip(this.btn_remove, resources.GetString("btn_remove.ToolTip"));
            this.btn_remove.UseVisualStyleBackColor = true;
            this.btn_remove.Click += new System.EventHandler(this.btn_remove_Click);
            // 
            // btn_add
            // 
            resources.ApplyResources(this.btn_add, "btn_add");
            this.btn_add.Name = "btn_add";
            this.toolTip1.SetToolTip(this.btn_add, resources.GetString("btn_add.ToolTip"));
            this.btn_add.UseVisualStyleBackColor = true;
            this.btn_add.Click += new System.EventHandler(this.btn_add_Click);
            // 
            // txtBoxParameter
            // 
            resources.ApplyResources(this.txtBoxParameter, "txtBoxParameter");
            this.txtBoxParameter.Name = "txtBoxParameter";
            this.toolTip1.SetToolTip(this.txtBoxParameter, resources.GetString("txtBoxParameter.ToolTip"));
            // 
            // txtBoxPath
            // 
            resources.ApplyResources(this.txtBoxPath, "txtBoxPath");
            this.txtBoxPath.Name = "txtBoxPath";
            this.txtBoxPath.ReadOnly = true;
            this.toolTip1.SetToolTip(this.txtBoxPath, resources.GetString("txtBoxPath.ToolTip"));
            // 
            // txtBoxToolTip
            // 
            resources.ApplyResources(this.txtBoxToolTip, "txtBoxToolTip");
            this.txtBoxToolTip.Name = "txtBoxToolTip";
            this.toolTip1.SetToolTip(this.txtBoxToolTip, resources.GetString("txtBoxToolTip.ToolTip"));
            // 
            // txtBoxName
            // 
            resources.ApplyResources(this.txtBoxName, "txtBoxName");
            this.txtBoxName.Name = "txtBoxName";
            this.txtBoxName.ReadOnly = true;
            this.toolTip1.SetToolTip(this.txtBoxName, resources.GetString("txtBoxName.ToolTip"));
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.btn_remove);
            this.splitContainer1.Panel1.Controls.Add(this.btn_add);
            this.splitContainer1.Panel1.Controls.Add(this.list_tool);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.txtBoxParameter);
            this.splitContainer1.Panel2.Controls.Add(this.txtBoxPath);
            this.splitContainer1.Panel2.Controls.Add(this.txtBoxToolTip);
            this.splitContainer1.Panel2.Controls.Add(this.txtBoxName);
            this.splitContainer1.Panel2.Controls.Add(this.lb_parameter);
            this.splitContainer1.Panel2.Controls.Add(this.lb_Command);
            this.splitContainer1.Panel2.Controls.Add(this.lb_ToolTip);
            this.splitContainer1.Panel2.Controls.Add(this.lb_Name);
            // 
            // list_tool
            // 
            this.list_tool.LargeImageList = this.imageList1;
            resources.ApplyResources(this.list_tool, "list_tool");
            this.list_tool.MultiSelect = false;
            this.list_tool.Name = "list_tool";
            this.list_tool.SmallImageList = this.imageList1;
            this.list_tool.UseCompatibleStateImageBehavior = false;
            this.list_tool.View = System.Windows.Forms.View.List;
            this.list_tool.SelectedIndexChanged += new System.EventHandler(this.list_tool_SelectedIndexChanged);
            // 
            // lb_parameter
            // 
            resources.ApplyResources(this.lb_parameter, "lb_parameter");
            this.lb_parameter.Name = "lb_parameter";
            // 
            // lb_Command
            // 
            resources.ApplyResources(this.lb_Command, "lb_Command");
            this.lb_Command.Name = "lb_Command";
            // 
            // lb_ToolTip
            // 
            resources.ApplyResources(this.lb_ToolTip, "lb_ToolTip");
            this.lb_ToolTip.Name = "lb_ToolTip";
            // 
            // lb_Name
            // 
            resources.ApplyResources(this.lb_Name, "lb_Name");
            this.lb_Name.Name = "lb_Name";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Tag = "FDT_-_SoMove_Lite_Online_Help_D-TS-0005401.htm";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::MelteRel.ApplicationBase.Common.Properties.Resources.Image_Command_ApplicationHelp;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // ToolHostingView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.btn_cancel);
            this.Name = "ToolHostingView";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.Button btn_ok;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button btn_remove;
        private System.Windows.Forms.Button btn_add;
        private System.Windows.Forms.ListView list_tool;
        private System.Windows.Forms.TextBox txtBoxParameter;
        private System.Windows.Forms.TextBox txtBoxPath;
        private System.Windows.Forms.TextBox txtBoxToolTip;
        private System.Windows.Forms.TextBox txtBoxName;
        private System.Windows.Forms.Label lb_parameter;
        private System.Windows.Forms.Label lb_Command;
        private System.Windows.Forms.Label lb_ToolTip;
        private System.Windows.Forms.Label lb_Name;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.PictureBox pictureBox2;
    }
}
