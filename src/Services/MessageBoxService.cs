using System.Drawing;
using System.Windows.Forms;
using MelteRel.Infrastructure.Interface.Services;
using MelteRel.ApplicationBase.Common.Views;

namespace MelteRel.ApplicationBase.Common.Services
{
    /// <summary>
    /// Shows messages in the application's own message box, <see cref="PSMessageBoxView"/>, owned
    /// by the active window when there is one.
    /// </summary>
    public class MessageBoxService : IMessageBoxService
    {
        public DialogResult Show(string message)
        {
            return Show(message, string.Empty);
        }

        public DialogResult Show(string message, string caption)
        {
            return Show(message, caption, MessageBoxButtons.OK);
        }

        public DialogResult Show(string message, string caption, MessageBoxButtons buttons)
        {
            return Show(message, caption, buttons, MessageBoxIcon.None);
        }

        /// <summary>
        /// The caption is both the window title and the heading above the message.
        /// </summary>
        public DialogResult Show(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (PSMessageBoxView view = new PSMessageBoxView())
            {
                // The box measures the text with its font and reads the heading and buttons while
                // doing so, so these are set first.
                view.Text = caption;
                view.Buttons = buttons;
                view.MessageFont = view.Font;
                view.MessageHeading = caption;
                view.MessageText = message;
                view.ButtonIcon = GetIcon(icon);
                Form owner = Form.ActiveForm;
                return owner != null ? view.ShowDialogOnTop(owner) : view.ShowDialog();
            }
        }

        private static Image GetIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error:
                    return SystemIcons.Error.ToBitmap();
                case MessageBoxIcon.Question:
                    return SystemIcons.Question.ToBitmap();
                case MessageBoxIcon.Warning:
                    return SystemIcons.Warning.ToBitmap();
                case MessageBoxIcon.Information:
                    return SystemIcons.Information.ToBitmap();
                default:
                    return null;
            }
        }
    }
}
