using System.Drawing;

namespace MelteRel.ApplicationBase.Interface.Commands
{
    /// <summary>
    /// The text, image and tooltip of a command.
    /// </summary>
    public class CommandItemInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandItemInfo"/> class.
        /// </summary>
        public CommandItemInfo(string text, Image image, string toolTipText)
        {
            Text = text;
            Image = image;
            ToolTipText = toolTipText;
        }

        /// <summary>
        /// Gets the command's text.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Gets the command's image, or null.
        /// </summary>
        public Image Image { get; private set; }

        /// <summary>
        /// Gets the command's tooltip, or null.
        /// </summary>
        public string ToolTipText { get; private set; }
    }
}
