/*
 * Lays out, in code, a fixed column of captions and borderless read-only text boxes, with one
 * write-only property per box. The control only displays values and never reads them back. The
 * constructor walks a running top offset down the rows, skipping one row height to leave a gap
 * between sections. AddRow creates each caption and box pair at that offset.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MelteRel.ApplicationBase.Common.Views
{
    /// <summary>
    /// General tab of the project properties dialog. Shows the project file's details read-only.
    /// </summary>
    public class General : UserControl
    {
        /// <summary>
        /// ROW_HEIGHT is the vertical step between rows, and VALUE_LEFT is the x position where
        /// captioned value boxes start.
        /// </summary>
        private const int ROW_HEIGHT = 26;
        private const int VALUE_LEFT = 120;

        private readonly PictureBox picIcon;
        private readonly TextBox txtFileName;
        private readonly TextBox txtFileType;
        private readonly TextBox txtFileLocation;
        private readonly TextBox txtFileSize;
        private readonly TextBox txtFileCreated;
        private readonly TextBox txtFileModified;
        private readonly TextBox txtFileAccessed;
        private readonly TextBox txtFileLastAccessedBy;
        private readonly TextBox txtTool;

        public General()
        {
            // The rows are anchored to the right, so they are laid out at the tab's size.
            this.Size = new Size(346, 390);
            this.picIcon = new PictureBox();
            this.picIcon.Location = new Point(10, 10);
            this.picIcon.Size = new Size(32, 32);
            this.picIcon.SizeMode = PictureBoxSizeMode.Zoom;
            this.Controls.Add(this.picIcon);

            // With ROW_HEIGHT 26 the rows land at these heights: name 18 (beside the icon), type
            // 70, location 96, size 122, a gap, created 174, modified 200, accessed 226, last
            // saved by 252, a gap, then tool 304.
            int top = 18;
            this.txtFileName = this.AddRow(null, top);
            top += 2 * ROW_HEIGHT;
            this.txtFileType = this.AddRow("Type of file:", top);
            // The top += ROW_HEIGHT inside the argument advances the offset before the row is
            // placed. That is why the type row and the location row differ by one step.
            this.txtFileLocation = this.AddRow("Location:", top += ROW_HEIGHT);
            this.txtFileSize = this.AddRow("Size:", top += ROW_HEIGHT);
            top += ROW_HEIGHT;
            this.txtFileCreated = this.AddRow("Created:", top += ROW_HEIGHT);
            this.txtFileModified = this.AddRow("Modified:", top += ROW_HEIGHT);
            this.txtFileAccessed = this.AddRow("Accessed:", top += ROW_HEIGHT);
            this.txtFileLastAccessedBy = this.AddRow("Last saved by:", top += ROW_HEIGHT);
            top += ROW_HEIGHT;
            this.txtTool = this.AddRow("Created with:", top += ROW_HEIGHT);
        }

        /// <summary>
        /// Adds a caption and a read-only value box at the given height. Without a caption the box
        /// sits beside the icon.
        /// </summary>
        private TextBox AddRow(string caption, int top)
        {
            if (caption != null)
            {
                Label label = new Label();
                label.Text = caption;
                label.AutoSize = true;
                label.Location = new Point(10, top);
                this.Controls.Add(label);
            }
            TextBox value = new TextBox();
            value.ReadOnly = true;
            // With no tab stop and no border, the box reads like a label, yet its text can still
            // be selected and copied.
            value.TabStop = false;
            value.BorderStyle = BorderStyle.None;
            value.BackColor = SystemColors.Control;
            // The caption-less name box starts at x 50, just right of the 32-pixel icon, which
            // spans x 10 to 42.
            value.Location = new Point(caption == null ? 50 : VALUE_LEFT, top);
            // Each box stretches to 10 pixels short of the right edge at width 346. A captioned
            // box is 346 - 10 - 120 = 216 wide, and the name box is 286. The right anchor keeps
            // that margin when the tab is resized.
            value.Width = this.Width - 10 - value.Left;
            value.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.Controls.Add(value);
            return value;
        }

        public Image ApplicationIcon
        {
            set { this.picIcon.Image = value; }
        }

        public string FileName
        {
            set { this.txtFileName.Text = value; }
        }

        public string FileType
        {
            set { this.txtFileType.Text = value; }
        }

        public string FileLocation
        {
            set { this.txtFileLocation.Text = value; }
        }

        public string FileSize
        {
            set { this.txtFileSize.Text = value; }
        }

        public string FileCreated
        {
            set { this.txtFileCreated.Text = value; }
        }

        public string FileModified
        {
            set { this.txtFileModified.Text = value; }
        }

        public string FileAccessed
        {
            set { this.txtFileAccessed.Text = value; }
        }

        public string FileLastAccessedBy
        {
            set { this.txtFileLastAccessedBy.Text = value; }
        }

        public string Tool
        {
            set { this.txtTool.Text = value; }
        }
    }
}
