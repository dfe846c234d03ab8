using System;
using System.Drawing;
using System.Windows.Forms;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.ApplicationBase.Interface.Helpers;

namespace MelteRel.ApplicationBase.Common.Views
{
    /// <summary>
    /// Summary tab of the project properties dialog. Author and comments can be edited; file name,
    /// version, language and protection are shown read-only and returned as they were set.
    /// </summary>
    public class Summary : UserControl
    {
        private readonly TextBox txtFileName;
        private readonly TextBox txtFileVersion;
        private readonly TextBox txtCulture;
        private readonly TextBox txtAuthor;
        private readonly TextBox txtComments;
        private readonly PictureBox picProtection;
        private readonly Label lblProtection;

        private bool modified;
        private bool isProtected;
        /// <summary>
        /// True while a setter writes a text box, so only the user's edits count as changes.
        /// </summary>
        private bool updating;

        /// <summary>
        /// Raised when Modified becomes true.
        /// </summary>
        public event EventHandler DataModifiedEvent;

        public Summary()
        {
            // The rows are anchored to the right, so they are laid out at the tab's size.
            this.Size = new Size(333, 390);
            this.txtFileName = this.AddRow("File name:", 15, false);
            this.txtFileVersion = this.AddRow("Version:", 45, false);
            this.txtCulture = this.AddRow("Language:", 75, false);
            this.txtAuthor = this.AddRow("Author:", 115, true);
            this.txtComments = this.AddRow("Comments:", 145, true);
            this.txtComments.Multiline = true;
            this.txtComments.ScrollBars = ScrollBars.Vertical;
            this.txtComments.Height = 120;

            this.picProtection = new PictureBox();
            this.picProtection.Location = new Point(10, 285);
            this.picProtection.Size = new Size(32, 32);
            this.picProtection.SizeMode = PictureBoxSizeMode.Zoom;
            this.lblProtection = new Label();
            this.lblProtection.AutoSize = true;
            this.lblProtection.Location = new Point(50, 295);
            this.Controls.Add(this.picProtection);
            this.Controls.Add(this.lblProtection);
            this.IsProtected = false;
        }

        /// <summary>
        /// Adds a caption and a value box at the given height. Read-only boxes look like labels.
        /// </summary>
        private TextBox AddRow(string caption, int top, bool editable)
        {
            Label label = new Label();
            label.Text = caption;
            label.AutoSize = true;
            label.Location = new Point(10, top + 3);
            this.Controls.Add(label);

            TextBox value = new TextBox();
            value.Location = new Point(100, top);
            value.Width = this.Width - 10 - value.Left;
            value.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            if (editable)
            {
                value.TextChanged += new EventHandler(this.Text_Changed);
            }
            else
            {
                value.ReadOnly = true;
                value.TabStop = false;
                value.BorderStyle = BorderStyle.None;
                value.BackColor = SystemColors.Control;
            }
            this.Controls.Add(value);
            return value;
        }

        private void SetText(TextBox textBox, string value)
        {
            this.updating = true;
            textBox.Text = value;
            this.updating = false;
        }

        private void Text_Changed(object sender, EventArgs e)
        {
            if (!this.updating)
            {
                this.Modified = true;
            }
        }

        /// <summary>
        /// Setting true raises DataModifiedEvent.
        /// </summary>
        public bool Modified
        {
            get { return this.modified; }
            set
            {
                this.modified = value;
                if (this.modified && this.DataModifiedEvent != null)
                {
                    this.DataModifiedEvent(this, EventArgs.Empty);
                }
            }
        }

        public string FileName
        {
            set { this.SetText(this.txtFileName, value); }
        }

        public string FileVersion
        {
            set { this.SetText(this.txtFileVersion, value); }
        }

        public string Culture
        {
            set { this.SetText(this.txtCulture, value); }
        }

        public string Author
        {
            get { return this.txtAuthor.Text; }
            set { this.SetText(this.txtAuthor, value); }
        }

        public string Comments
        {
            get { return this.txtComments.Text; }
            set { this.SetText(this.txtComments, value); }
        }

        /// <summary>
        /// Shows the protected or unprotected file picture with its caption.
        /// </summary>
        public bool IsProtected
        {
            get { return this.isProtected; }
            set
            {
                this.isProtected = value;
                this.picProtection.Image = value ? Resources.Image_FileProtected : Resources.Image_FileNotProtected;
                this.lblProtection.Text = value ? "The project is password protected." : "The project is not protected.";
            }
        }

        public ProtectionType ProtectionType { get; set; }

        public string ProtectionHash { get; set; }
    }
}
