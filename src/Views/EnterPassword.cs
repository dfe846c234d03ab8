using System;
using System.Drawing;
using System.Windows.Forms;
using MelteRel.ApplicationBase.Common.Properties;

namespace MelteRel.ApplicationBase.Common.Views
{
    /// <summary>
    /// Asks for the password of a protected project. The result is OK once the right password is
    /// entered, Ignore when the user opens the project locked, and Cancel when the user gives up.
    /// A wrong password is reported and the dialog stays open.
    /// </summary>
    public class EnterPassword : Form
    {
        private readonly string password;
        private readonly TextBox txtPassword;
        private readonly Button btnOk;
        private readonly Button btnIgnore;
        private readonly Button btnCancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="EnterPassword"/> class.
        /// </summary>
        /// <param name="password">The project's password in clear text.</param>
        /// <param name="allowLockedOpen">Shows the Ignore button, which opens the project locked.</param>
        public EnterPassword(string password, bool allowLockedOpen)
        {
            this.password = password;

            PictureBox picture = new PictureBox();
            picture.Image = Resources.Image_FileProtected;
            picture.SizeMode = PictureBoxSizeMode.Zoom;
            picture.Location = new Point(12, 12);
            picture.Size = new Size(32, 32);

            Label label = new Label();
            label.Text = "Enter the password of the project:";
            label.AutoSize = true;
            label.Location = new Point(56, 12);

            this.txtPassword = new TextBox();
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.ContextMenu = new ContextMenu();
            this.txtPassword.Location = new Point(56, 36);
            this.txtPassword.Width = 292;

            this.btnOk = this.AddButton("btnOk", Resources.Command_OK, 110, DialogResult.None);
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnIgnore = this.AddButton("btnIgnore", Resources.Command_Ignore, 191, DialogResult.Ignore);
            this.btnIgnore.Visible = allowLockedOpen;
            this.btnCancel = this.AddButton("btnCancel", Resources.Command_Cancel, 272, DialogResult.Cancel);

            this.Controls.Add(picture);
            this.Controls.Add(label);
            this.Controls.Add(this.txtPassword);
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.Text = Resources.Title_Dialog_OpenProject;
            this.ClientSize = new Size(360, 110);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
        }

        private Button AddButton(string name, string text, int left, DialogResult result)
        {
            Button button = new Button();
            button.Name = name;
            button.Text = text;
            button.DialogResult = result;
            button.Location = new Point(left, 75);
            button.Size = new Size(75, 23);
            button.UseVisualStyleBackColor = true;
            this.Controls.Add(button);
            return button;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The comparison is case-sensitive.
            if (string.Equals(this.password, this.txtPassword.Text, StringComparison.Ordinal))
            {
                this.DialogResult = DialogResult.OK;
                return;
            }
            MessageBox.Show(this, Resources.Message_Invalid_Password, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            this.txtPassword.Clear();
            this.txtPassword.Focus();
        }

        /// <summary>
        /// Shows the dialog modally over the given control.
        /// </summary>
        public DialogResult ShowDialogOnTop(Control ctl)
        {
            return this.ShowDialog(ctl);
        }
    }
}
