using System.Drawing;

namespace MelteRel.ApplicationBase.Interface.Helpers
{
    /// <summary>
    /// What a status bar item shows: text, image, tooltip and text colour.
    /// </summary>
    public class StatusInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StatusInformation"/> class with no text.
        /// </summary>
        public StatusInformation()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusInformation"/> class with a text in
        /// the default colour.
        /// </summary>
        public StatusInformation(string displayInformation)
            : this(displayInformation, null, string.Empty, Color.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusInformation"/> class.
        /// </summary>
        public StatusInformation(string displayInformation, Image image, string tooltipInformation, Color foregroundColor)
        {
            DisplayInformation = displayInformation;
            Image = image;
            TooltipInformation = tooltipInformation;
            ForegroundColor = foregroundColor;
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        public string DisplayInformation { get; private set; }

        /// <summary>
        /// Gets the image, or null.
        /// </summary>
        public Image Image { get; private set; }

        /// <summary>
        /// Gets the tooltip.
        /// </summary>
        public string TooltipInformation { get; private set; }

        /// <summary>
        /// Gets the text colour; Color.Empty is the default colour.
        /// </summary>
        public Color ForegroundColor { get; private set; }
    }
}
