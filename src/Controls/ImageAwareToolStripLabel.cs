/*
 * Shows a StatusInformation in a status-strip label with a fixed size, with its text and image
 * centred. Each constructor funnels into the one that takes a StatusInformation, which sets the
 * layout defaults and then assigns StatusInfo. The StatusInfo setter copies the display text,
 * tooltip, image and foreground colour into the label's own properties before it stores the
 * object. The Image override makes sure the label never holds a null image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelteRel.ApplicationBase.Interface.Helpers;

namespace MelteRel.ApplicationBase.Common.Controls
{
    /// <summary>
    /// A Custom <see cref="ToolStripLabel"/> to display <see cref="StatusInformation"/>
    /// The text and the image will displayed centered.
    /// </summary>
    public sealed class ImageAwareToolStripLabel : ToolStripStatusLabel
    {     

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ImageAwareToolStripLabel() 
            : this(new StatusInformation(String.Empty))
        { }

        /// <summary>
        /// Constructor with specified DisplayInformation Text
        /// </summary>
        /// <param name="text">The DisplayInformation Text to display</param>
        public ImageAwareToolStripLabel(string text) 
            : this(new StatusInformation(text))
        { }

        /// <summary>
        /// Constructor with a specific <see cref="StatusInformation"/>
        /// </summary>
        /// <param name="statusInfo">A <see cref="StatusInformation"/></param>
        public ImageAwareToolStripLabel(StatusInformation statusInfo)
        {
            // With AutoSize off, the label's size does not follow its content, so centred text and
            // image stay inside whatever width the strip gives it.
            AutoSize = false;
            Text = string.Empty;
            TextAlign = ContentAlignment.MiddleCenter;
            DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            StatusInfo = new StatusInformation(string.Empty);
            ImageScaling = ToolStripItemImageScaling.SizeToFit;
            // A null argument is swapped for an empty StatusInformation so that the StatusInfo
            // setter always has an object to read from.
            if (statusInfo == null)
            {
                statusInfo = new StatusInformation(string.Empty);
            }
            StatusInfo = statusInfo;
        }

        #endregion        

        #region Public Properties

        /// <summary>
        /// Backing field for StatusInfo; the constructor replaces this initial value.
        /// </summary>
        private StatusInformation statusInfo = new StatusInformation();

        /// <summary>
        /// Reading StatusInfo returns the stored object, while the label's Text, ToolTipText, Image
        /// and ForeColor hold copies taken when it was assigned.
        /// </summary>
        public StatusInformation StatusInfo
        {
            get
            {
                return statusInfo;
            }
            set
            {
                Text = value.DisplayInformation;
                ToolTipText = value.TooltipInformation;
                // A StatusInformation without an image falls back to the 16x16 empty icon.
                Image = value.Image ?? Properties.Resources.Image_EmptyIcon_16x16;
                ForeColor = value.ForegroundColor;

                statusInfo = value;
            }
        }

        public override Image Image 
        {
            get
            {
                return base.Image;
            }

            set
            {
                // Assigning null stores the 16x16 empty icon, so reading Image after Image = null
                // returns that icon rather than null.
                if (value == null)
                {
                    base.Image = Properties.Resources.Image_EmptyIcon_16x16;
                }
                else
                {
                    base.Image = value;
                }
            }
        }

        #endregion

    }
}
