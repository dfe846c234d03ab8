// Stand-in for the JaldeMex CET shell extensions (JaldeMex.Cet.Shell.Extensions): the message box
// overload with a default button, added to the shell's message box service.
using System.Windows.Forms;

namespace JaldeMex.Cet.Shell.Extensions
{
    public static class MessageBoxServiceExtensions
    {
        /// <summary>
        /// Shows a message box with the given default button, owned by the active window.
        /// </summary>
        public static DialogResult Show<T>(this T service, string text, string caption, MessageBoxButtons buttons,
            MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) where T : class
        {
            return MessageBox.Show(Form.ActiveForm, text, caption, buttons, icon, defaultButton);
        }
    }
}
