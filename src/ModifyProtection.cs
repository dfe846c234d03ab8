/*
 * Dialog for changing a password: the caller sets ProtectionHash to the current password, the user
 * types the old password once and the new one twice, and OK accepts the change only when the old
 * entry matches, the new one differs from it and both new entries agree. Each box's TextChanged
 * handler rejects non-alphanumeric input, refreshes a match or mismatch icon for the new and
 * confirmation boxes, and re-evaluates whether OK is enabled. On success the form records IsCancel
 * false, ProtectionType Password and IsProtected true before closing. Reading ProtectionHash then
 * gives a value derived from the new-password box.
 */
using System;
using System.Windows.Forms ;
using MelteRel.ApplicationBase.Interface.Helpers;
using System.Text.RegularExpressions;
using MelteRel.ApplicationBase.Common.Properties;
using System.Drawing;

namespace MelteRel.ApplicationBase.Common
{
    public class ModifyProtection : Form
    {
        /// <summary>
        /// Clear-text form of the value given to ProtectionHash. btnOk_Click calls Equals on it, so
        /// it must be set before OK is clicked, or that call is made on null.
        /// </summary>
        string protectionHash;

        /// <summary>
        /// Gets or sets ProtectionHash
        /// </summary>
        public string ProtectionHash
        {
            // Reading does not return the stored field. It returns the new-password box's text
            // passed through Utility.GetMaskedText, so it reflects what the user just typed.
            get
            {
                return Utility.GetMaskedText(this.txtNewPassword.Text);
            }
            // Writing converts the value with Utility.GetClearText and keeps the result only in
            // protectionHash; the getter never hands it back.
            set
            {
                this.protectionHash = Utility.GetClearText(value);
            }
        }

        ProtectionType protectionType;
        /// <summary>
        /// Gets or sets ProtectionType
        /// </summary>
        public ProtectionType ProtectionType
        {
            get { return this.protectionType; }
            set { this.protectionType = value; }
        }

        bool isProtected;
        /// <summary>
        /// Gets or sets a value indicating whether IsProtected
        /// </summary>
        public bool IsProtected
        {
            get { return this.isProtected; }
            // Besides storing the flag, this switches whether the new and confirmation boxes
            // accept input; the old-password box is left enabled either way.
            set
            {
                this.isProtected = value;
                this.txtNewPassword.Enabled = this.isProtected;
                this.txtConfirmPassword.Enabled = this.isProtected;
            }
        }

        bool isCancel;
        /// <summary>
        /// Gets or sets a value indicating whether IsCancel
        /// </summary>
        public bool IsCancel
        {
            get { return this.isCancel; }
            set { this.isCancel = value; }
        }

        /// <summary>
        /// Matches any single character outside ASCII letters and digits, and one match anywhere
        /// makes an entry invalid: "ab1" passes, while "ab_1" and "é" fail.
        /// </summary>
        readonly Regex nonAlphanumeric = new Regex("[^a-zA-Z0-9]");

        System.ComponentModel.IContainer components;
        Label label1;
        Label label2;
        TextBox txtNewPassword;
        TextBox txtConfirmPassword;
        Button btnOk;
        Button btnCancel;
        Label label3;
        PictureBox pBoxStatus;
        ToolTip toolTip;
        PictureBox pictureBox1;
        Label label4;
        TextBox txtOldPassword;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModifyProtection"/> class.
        /// </summary>
        /// <param name="protectionType">protectionType object</param>
        public ModifyProtection(ProtectionType protectionType)
        {
            InitializeComponent();
            
            //Disable coss paste on password textboxes
            ContextMenu contmenu = new ContextMenu();
            // One empty menu instance is shared by all three boxes, and it replaces each box's
            // default right-click menu.
            this.txtOldPassword.ContextMenu = contmenu;
            this.txtNewPassword.ContextMenu = contmenu;
            this.txtConfirmPassword.ContextMenu = contmenu;

            // Stored for the ProtectionType getter; btnOk_Click overwrites it with Password on
            // success.
            this.protectionType = protectionType;
            switch (protectionType)
            {
                case ProtectionType.None: break;
                case ProtectionType.UnDecided: break;
                case ProtectionType.Password: break;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModifyProtection"/> class.
        /// </summary>
        public ModifyProtection()
        {
            // Leaves protectionType at its default value until a successful OK sets Password.
            InitializeComponent();
            
            //Disable coss paste on password textboxes
            ContextMenu contmenu = new ContextMenu();
            this.txtOldPassword.ContextMenu = contmenu;
            this.txtNewPassword.ContextMenu = contmenu;
            this.txtConfirmPassword.ContextMenu = contmenu;
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            // Records the outcome before closing. The form's CancelButton points at this button,
            // so Escape also lands here.
            this.IsCancel = true;
            this.Close();
        }

        void btnOk_Click(object sender, EventArgs e)
        {
            // The checks run in this order and stop at the first failure, each showing its message
            // and clearing all three boxes. The old entry must equal the stored password exactly
            // (ordinal, case-sensitive), the new one must differ from it, and the new one must
            // equal the confirmation. Example: with stored "abc1", old "abc1" and new "abc1", the
            // second check fails.
            if (!this.protectionHash.Equals(this.txtOldPassword.Text, StringComparison.Ordinal)) 
            {
                MessageBox.Show(Resources.Message_Password_Incorrect, Resources.Title_Dialog_Change_Password, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, Utility.GetMessageBoxOptions());
                ClearText();
                return;
            }
            if (this.protectionHash.Equals(this.txtNewPassword.Text, StringComparison.Ordinal))
            {
                MessageBox.Show(Resources.Message_Password_Same, Resources.Title_Dialog_Change_Password, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, Utility.GetMessageBoxOptions());
                ClearText();
                return;
            }
            if (!this.txtNewPassword.Text.Equals(this.txtConfirmPassword.Text, StringComparison.Ordinal))
            {
                MessageBox.Show(Resources.Message_Password_DoNotMatch, Resources.Title_Dialog_Change_Password, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, Utility.GetMessageBoxOptions());
                ClearText();
                return;
            }

            // Reached only after all three checks pass. isProtected is written through the field,
            // so the setter's Enabled changes to the text boxes do not run here.
            this.IsCancel = false;
            this.protectionType = ProtectionType.Password;
            this.isProtected = true;
            this.Close();
        }

        /// <summary>
        /// Each assignment in the chain raises TextChanged, and those handlers set the invalid icon
        /// and disable OK. Nulling pBoxStatus.Image afterwards is why the icon ends up blank. Focus
        /// returns to the old-password box for a fresh attempt.
        /// </summary>
        void ClearText()
        {
            this.txtOldPassword.Text =
                this.txtNewPassword.Text =
                    this.txtConfirmPassword.Text = string.Empty;
            this.pBoxStatus.Image = null;
            this.txtOldPassword.Focus();
        }

        void EnableOkButton()
        {
            // OK is enabled only when all three boxes hold at least one character. The & operator
            // evaluates every operand instead of short-circuiting; the result is the same because
            // none of the operands has side effects.
            this.btnOk.Enabled = !string.IsNullOrEmpty(this.txtOldPassword.Text) &
                !string.IsNullOrEmpty(this.txtNewPassword.Text) &
                !string.IsNullOrEmpty(this.txtConfirmPassword.Text) &
                this.txtOldPassword.Text.Length>0 &
                this.txtNewPassword.Text.Length>0 &
                this.txtConfirmPassword.Text.Length>0 ;
        }

        /// <summary>
        /// Returns false for a null box without touching anything. A box whose text holds any
        /// character outside a-z, A-Z and 0-9 is wiped completely, not just the bad character:
        /// typing "ab-" leaves it empty. ResetText raises TextChanged again, so the handler
        /// re-enters with empty text, which passes and refreshes the icon and the OK button.
        /// </summary>
        bool IsEntryValid(TextBox txtBox)
        {
            bool isValid = false;
            if (txtBox != null)
            {
                isValid = !this.nonAlphanumeric.IsMatch(txtBox.Text);
                if (!isValid)
                {
                    txtBox.ResetText();
                }
            }
            return isValid;
        }

        /// <summary>
        /// Handler for the new-password box. A null sender skips validation, and a sender that is
        /// not a TextBox reaches IsEntryValid as null and counts as invalid. The icon shows valid
        /// only when the confirmation is non-empty and equal to the new password; for example, new
        /// "abc" with confirmation "ab" gives the invalid icon and the mismatch tooltip.
        /// </summary>
        void Password_TextChanged(object sender, EventArgs e)
        {
            if (sender != null)
            {
                if (this.IsEntryValid(sender as TextBox))
                {
                    if (!string.IsNullOrEmpty(this.txtConfirmPassword.Text) && this.txtConfirmPassword.Text.Equals(this.txtNewPassword.Text))
                    {
                        this.pBoxStatus.Image = Resources.img_valid;
                        this.toolTip.SetToolTip(pBoxStatus, string.Empty);
                    }
                    else
                    {
                        this.pBoxStatus.Image = Resources.img_invalid;
                        this.toolTip.SetToolTip(pBoxStatus, Resources.Message_Password_DoNotMatch);
                    }
                    this.EnableOkButton();
                }
            }
            // When the box is full (MaxLength, 20 characters) focus moves to the confirmation box.
            // This runs even after a rejected entry.
            if (txtNewPassword.Text.Length == txtNewPassword.MaxLength)
            {
                txtConfirmPassword.Focus();
            }
        }

        /// <summary>
        /// Uses the same validation and icon logic as Password_TextChanged, but EnableOkButton runs
        /// even when the entry was rejected or the sender was null, and focus never moves on.
        /// </summary>
        void txtConfirmPassword_TextChanged(object sender, EventArgs e)
        {
            if (sender != null)
            {
                if (this.IsEntryValid(sender as TextBox))
                {
                    if (!string.IsNullOrEmpty(this.txtConfirmPassword.Text) && this.txtConfirmPassword.Text.Equals(this.txtNewPassword.Text))
                    {
                        this.pBoxStatus.Image = Resources.img_valid;
                        this.toolTip.SetToolTip(pBoxStatus, string.Empty);
                    }
                    else
                    {
                        this.pBoxStatus.Image = Resources.img_invalid;
                        this.toolTip.SetToolTip(pBoxStatus, Resources.Message_Password_DoNotMatch);
                    }
                }
            }
            this.EnableOkButton();
        }

        /// <summary>
        /// The icon here still compares the new and confirmation boxes. The old password plays no
        /// part in it; it matters only for enabling OK and for the check in btnOk_Click.
        /// </summary>
        void txtOldPassword_TextChanged(object sender, EventArgs e)
        {
            if (sender != null)
            {
                if (this.IsEntryValid(sender as TextBox))
                {
                    if (!string.IsNullOrEmpty(this.txtConfirmPassword.Text) && this.txtConfirmPassword.Text.Equals(this.txtNewPassword.Text))
                    {
                        this.pBoxStatus.Image = Resources.img_valid;
                        this.toolTip.SetToolTip(pBoxStatus, string.Empty);
                    }
                    else
                    {
                        this.pBoxStatus.Image = Resources.img_invalid;
                        this.toolTip.SetToolTip(pBoxStatus, Resources.Message_Password_DoNotMatch);
                    }
                    this.EnableOkButton();
                }
            }
            // When the box is full (MaxLength, 20 characters) focus moves to the new password box.
            if (txtOldPassword.Text.Length == txtOldPassword.MaxLength)
            {
                txtNewPassword.Focus();
            }
        }

        /// <summary>
        /// Disposing the designer container also disposes toolTip, which was created inside it,
        /// before the base form releases its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and applies layout and text from the form's resource file. It also
        /// wires each password box's TextChanged to its handler and makes btnOk the AcceptButton,
        /// so while OK is enabled Enter runs the same checks as a click.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModifyProtection));
            this.label1 = new Label();
            this.label2 = new Label();
            this.txtNewPassword = new TextBox();
            this.txtConfirmPassword = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.label3 = new Label();
            this.pBoxStatus = new PictureBox();
            this.toolTip = new ToolTip(this.components);
            this.pictureBox1 = new PictureBox();
            this.label4 = new Label();
            this.txtOldPassword = new TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pBoxStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtNewPassword
            // 
            resources.ApplyResources(this.txtNewPassword, "txtNewPassword");
            this.txtNewPassword.Name = "txtNewPassword";
            this.txtNewPassword.TextChanged += new EventHandler(this.Password_TextChanged);
            // 
            // txtConfirmPassword
            // 
            resources.ApplyResources(this.txtConfirmPassword, "txtConfirmPassword");
            this.txtConfirmPassword.Name = "txtConfirmPassword";
            this.txtConfirmPassword.TextChanged += new EventHandler(this.txtConfirmPassword_TextChanged);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // pBoxStatus
            // 
            resources.ApplyResources(this.pBoxStatus, "pBoxStatus");
            this.pBoxStatus.Name = "pBoxStatus";
            this.pBoxStatus.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Resources.Image_FileProtected;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txtOldPassword
            // 
            resources.ApplyResources(this.txtOldPassword, "txtOldPassword");
            this.txtOldPassword.Name = "txtOldPassword";
            this.txtOldPassword.TextChanged += new EventHandler(this.txtOldPassword_TextChanged);
            // 
            // ModifyProtection
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.pBoxStatus);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtConfirmPassword);
            this.Controls.Add(this.txtOldPassword);
            this.Controls.Add(this.txtNewPassword);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModifyProtection";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pBoxStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
