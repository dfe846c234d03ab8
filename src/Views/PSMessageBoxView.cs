/*
 * Configurable message box form. The caller sets heading, font, text, icon, button layout, label
 * overrides and help path through internal setters, shows the form with ShowDialogOnTop, and gets
 * back the DialogResult of the clicked button. The Buttons setter maps a MessageBoxButtons value
 * onto three fixed buttons, storing each button's result in its Tag for Button_Click to return.
 * Setter order matters: MessageFont before MessageText, which measures with it; MessageHeading
 * before MessageText, whose height sums read the header; and Buttons before OkLabel, YesLabel and
 * NoLabel, which check the stored layout.
 */
namespace MelteRel.ApplicationBase.Common.Views
{
    using System;
    using System.Windows.Forms ;
    using System.Windows.Forms.VisualStyles ;
    using System.Drawing;
    public partial class PSMessageBoxView : Form
    {
        /// <summary>
        /// Stays empty until HelpPath is set. File.Exists returns false for an empty path, so the
        /// help link does nothing before then.
        /// </summary>
        string helpPath = string.Empty;
        /// <summary>
        /// Passed as the topic argument to Help.ShowHelp when the link is clicked.
        /// </summary>
        internal string HelpPageUrl { get; set; }
        /// <summary>
        /// The designer layout is built first, then the help icon is loaded from resources into the
        /// link's picture box.
        /// </summary>
        public PSMessageBoxView() 
        {
           InitializeComponent();
           pictureBox2.Image = ApplicationBase.Common.Properties.Resources.Image_Command_ApplicationHelp;
        }

        /// <summary>
        /// Backing store for MessageFont. It is null until that setter runs, and afterwards holds
        /// either the given font or the form's own Font.
        /// </summary>
        Font font;

        /// <summary>
        /// An empty or null value blanks and hides the header label, and MessageText then leaves
        /// the header out of its height calculation.
        /// </summary>
        internal string MessageHeading
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    lblHeader.Text = string.Empty;
                    lblHeader.Visible = false;
                   return; 
                }
                lblHeader.Visible = true;
                lblHeader.Text = value;
            }
        }
        /// <summary>
        /// MessageFont must already be set, even to null (which falls back to the form's Font),
        /// because the measurement below needs a font. Text is measured at the form's width, so the
        /// measured height reflects wrapping at that width.
        /// </summary>
        internal string MessageText
        {
            set
            {
                Size size;
                //create a graphic to work with
                using (Graphics g = this.CreateGraphics())
                {
                    // measure the string to see how big the box will need to be
                    SizeF textSize = g.MeasureString( value, this.MessageFont, this.Width);
                    // put the textsize into the size object so it can be accessed later
                    size = textSize.ToSize(); //put the messurment into a formated size variable to make accsess easyer
                }

                // Captured before the label text changes, so the resize below grows the form by
                // the difference from this original panel height.
                int originalMessageHeight = this.flowLayoutPanel1.Height;
                if (string.IsNullOrEmpty(value))
                {
                    this.lblMessage.Text = string.Empty; 
                }
                this.lblMessage.Text = value;
                
                // Extra vertical space beyond the message: the header's height plus its bottom
                // padding when a header is shown, plus the form's and the panel's top padding.
                int maxHeightDifferential = 0;
                if (!string.IsNullOrEmpty(this.lblHeader.Text))
                {
                    maxHeightDifferential += (this.lblHeader.Height + this.lblHeader.Padding.Bottom);
                }
                maxHeightDifferential += this.Padding.Top;
                maxHeightDifferential += this.flowLayoutPanel1.Padding.Top;
                // Short messages, whose measured height is under half the panel height, get 10
                // pixels of top padding on the label.
                if (size.Height < (this.flowLayoutPanel1.Height / 2))
                {
                    this.lblMessage.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
                }
                // Worked example: panel height 80, header shown at 20 with bottom padding 5, form
                // top padding 10, panel top padding 0, and label height 120 after assignment. The
                // differential is 35 and heightTaking is 140, which exceeds 80, so the form grows
                // by 120 + 35 - 80 = 75. When the text fits, the form keeps its size; it never
                // shrinks here.
                int heightTaking = (string.IsNullOrEmpty(this.lblHeader.Text) ? 0 : this.lblHeader.Height) + this.lblMessage.Height;
                if (heightTaking > this.flowLayoutPanel1.Height)
                {
                    this.Size = new Size(this.Width, this.Height + this.lblMessage.Height + maxHeightDifferential - originalMessageHeight) ;
                }
            }
        }
        /// <summary>
        /// A null value leaves the current image. Otherwise Utility.ThumbNailExtraction receives
        /// the image with the picture box's width and height, and its result is shown.
        /// </summary>
        internal Image ButtonIcon
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                this.pictureBox.Image = Utility.ThumbNailExtraction(value, this.pictureBox.Width, this.pictureBox.Height);
            }
        }
        /// <summary>
        /// A null value only sets the backing field to the form's Font and leaves both labels'
        /// fonts unchanged. Any other font is applied as a bold copy to the header and a regular
        /// copy to the message, keeping family and size, and is stored as given for MessageText to
        /// measure with.
        /// </summary>
        internal Font MessageFont
        {
            get { return this.font; }
            set
            {
                if (value == null)
                {
                    font = this.Font;
                    return;
                }
                this.lblHeader.Font = new Font(value.FontFamily, value.Size, FontStyle.Bold);
                this.lblMessage.Font = new Font(value.FontFamily, value.Size, FontStyle.Regular);
                font = value;
            }
        }

        MessageBoxButtons buttons;
        /// <summary>
        /// Always uses the same three buttons. button3 is never hidden here and holds the last
        /// choice, button2 the middle one, and button1 the first of three. Each Tag receives the
        /// DialogResult that Button_Click returns, and the summed width of the visible buttons
        /// feeds the centring. A value outside the listed cases changes no button and centres with
        /// a width of 0.
        /// </summary>
        internal MessageBoxButtons Buttons
        {
            get { return this.buttons; }
            set
            {
                buttons = value;
                int buttonWidth = 0;
                
                switch (value)
                {
                    case MessageBoxButtons.OK:
                        this.button1.Visible = false;
                        this.button2.Visible = false;
                        this.button3.Text = "OK";
                        this.button3.Tag = DialogResult.OK;
                        buttonWidth = button3.Width;
                        break;
                    case MessageBoxButtons.OKCancel:
                        this.button1.Visible = false;
                        this.button2.Visible = true;
                        this.button2.Text = "OK";
                        this.button3.Text = "Cancel";
                        this.button2.Tag = DialogResult.OK;
                        this.button3.Tag = DialogResult.Cancel;
                        buttonWidth = button2.Width + button3.Width ;
                        break;
                    case MessageBoxButtons.YesNo:
                        this.button1.Visible = false;
                        this.button2.Visible = true;
                        this.button2.Text = "Yes";
                        this.button3.Text = "No";
                        this.button2.Tag = DialogResult.Yes;
                        this.button3.Tag = DialogResult.No;
                        buttonWidth = button2.Width + button3.Width ;
                        break;
                    case MessageBoxButtons.YesNoCancel:
                        this.button1.Visible = true;
                        this.button2.Visible = true;
                        this.button1.Text = "Yes";
                        this.button2.Text = "No";
                        this.button3.Text = "Cancel";
                        this.button1.Tag = DialogResult.Yes;
                        this.button2.Tag = DialogResult.No;
                        this.button3.Tag = DialogResult.Cancel;
                        buttonWidth = button1.Width + button2.Width + button3.Width;
                        break;
                    case MessageBoxButtons.AbortRetryIgnore:
                        this.button1.Visible = true;
                        this.button2.Visible = true;
                        this.button1.Text = "Abort";
                        this.button2.Text = "Retry";
                        this.button3.Text = "Ignore";
                        this.button1.Tag = DialogResult.Abort;
                        this.button2.Tag = DialogResult.Retry;
                        this.button3.Tag = DialogResult.Ignore;
                        buttonWidth = button1.Width + button2.Width + button3.Width;
                        break;
                    case MessageBoxButtons.RetryCancel:
                        this.button1.Visible = false;
                        this.button2.Visible = true;
                        this.button2.Text = "Retry";
                        this.button3.Text = "Cancel";
                        this.button2.Tag = DialogResult.Retry;
                        this.button3.Tag = DialogResult.Cancel;
                        buttonWidth = button2.Width + button3.Width ;
                        break;
                }
                this.AlignButtonToHorizontallyCenter(buttonWidth);
            }
        }

        /// <summary>
        /// Reads the DialogResult that the Buttons setter stored in the clicked button's Tag. A
        /// button without a Tag yields 0, which is DialogResult.None and keeps the form open; any
        /// other value closes the modal form and becomes ShowDialog's result. Example: in the YesNo
        /// layout, clicking button2 reads Tag Yes, so ShowDialog returns Yes.
        /// </summary>
        void Button_Click(object sender, EventArgs e)
        {
            if (sender != null)
            {
                Button button = (Button)sender;
                this.DialogResult = (DialogResult)(button.Tag ?? 0);
            }
            else
            {
                this.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// The width is the left panel's width, plus half the bottom panel, plus half the buttons,
        /// minus half the left panel. Example: left 100, bottom 300 and buttons 150 give 100 + 150
        /// + 75 - 50 = 275; integer division drops odd halves.
        /// </summary>
        void AlignButtonToHorizontallyCenter(int buttonWidth)
        {
            
            int pnlBottomWidth = pnlLeftBottom.Width +  ((pnlBottom.Width / 2 )  + (buttonWidth / 2)) - (pnlLeftBottom.Width / 2);
            this.flowPanelButton.Width = pnlBottomWidth;
        }
        /// <summary>
        /// A null value is ignored. The label applies only to the OK and OKCancel layouts; if
        /// Buttons was never set, the field still holds MessageBoxButtons.OK, so button3 is
        /// written.
        /// </summary>
        internal string OkLabel
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                if (this.buttons == MessageBoxButtons.OK)
                {
                    this.button3.Text = value;
                }
                else if (this.buttons == MessageBoxButtons.OKCancel)
                {
                    this.button2.Text = value;
                }
            }
        }
        /// <summary>
        /// Yes is button2 in YesNo and button1 in YesNoCancel; other layouts ignore this value.
        /// </summary>
        internal string YesLabel
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                if (this.buttons == MessageBoxButtons.YesNo)
                {
                    this.button2.Text = value;
                }
                else if (this.buttons == MessageBoxButtons.YesNoCancel)
                {
                    this.button1.Text = value;
                }
            }
        }
        /// <summary>
        /// No is button3 in YesNo and button2 in YesNoCancel; other layouts ignore this value.
        /// </summary>
        internal string NoLabel
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                if (this.buttons == MessageBoxButtons.YesNo)
                {
                    this.button3.Text = value;
                }
                else if (this.buttons == MessageBoxButtons.YesNoCancel)
                {
                    this.button2.Text = value;
                }
            }
        }
        /// <summary>
        /// Unlike the labels above, this writes button3 without checking the layout. button3 is the
        /// Cancel button in OKCancel, YesNoCancel and RetryCancel.
        /// </summary>
        internal string CancelLabel
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                   this.button3.Text = value;
             }
        }
        /// <summary>
        /// Writes button1 in any layout, but only AbortRetryIgnore shows button1 as Abort.
        /// </summary>
        internal string AbortLabel
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                this.button1.Text = value;
             }
        }
        /// <summary>
        /// Writes button2 in any layout; button2 is Retry in both AbortRetryIgnore and RetryCancel.
        /// </summary>
        internal string RetryLabel
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                 this.button2.Text = value;
             }
        }
        /// <summary>
        /// Writes button3 in any layout; it is Ignore only in AbortRetryIgnore.
        /// </summary>
        internal string IgnoreLabel
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                this.button3.Text = value;
            }
        }
        /// <summary>
        /// A null value keeps the previous path, which starts out empty.
        /// </summary>
        internal string HelpPath
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                this.helpPath = value;
            }
        }
        /// <summary>
        /// A missing file, or a path never set, returns silently. Otherwise Help.ShowHelp opens the
        /// file with no parent control and HelpPageUrl as the topic.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!System.IO.File.Exists(this.helpPath))
            {
                return;
            }
            Help.ShowHelp(null, this.helpPath, HelpNavigator.Topic, HelpPageUrl);
        }

        /// <summary>
        /// When the owner is a Form, activating the owner moves focus back to this box while it is
        /// shown. Other owners get a plain ShowDialog.
        /// </summary>
        public DialogResult ShowDialogOnTop(Control ctl)
        {
            Form ownerForm = ctl as Form;
            if (ownerForm != null)
            {
                ownerForm.Activated += new EventHandler(PSMessageBoxView_Activated);
            }

            DialogResult result = this.ShowDialog(ctl);
            if (ownerForm != null)
            {
                // Removing a newly created delegate works because delegates compare equal by
                // target and method. Unsubscribing once ShowDialog returns stops the owner from
                // holding a handler to this closed box.
                ownerForm.Activated -= new EventHandler(PSMessageBoxView_Activated);
            }
            return result;
        }

        void PSMessageBoxView_Activated(object sender, EventArgs e)
        {
            this.Focus();
        }
    }
}
