using System.Windows.Forms;

namespace MelteRel.Infrastructure.Interface.Services
{
    /// <summary>
    /// Shows the application's modal message box.
    /// </summary>
    public interface IMessageBoxService
    {
        /// <summary>
        /// Shows a message with an OK button.
        /// </summary>
        DialogResult Show(string message);

        /// <summary>
        /// Shows a message with a caption and an OK button.
        /// </summary>
        DialogResult Show(string message, string caption);

        /// <summary>
        /// Shows a message with a caption and the given buttons.
        /// </summary>
        DialogResult Show(string message, string caption, MessageBoxButtons buttons);

        /// <summary>
        /// Shows a message with a caption, the given buttons and an icon.
        /// </summary>
        DialogResult Show(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
    }
}
