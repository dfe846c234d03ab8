// Stand-in for the FDT container's own window host (OEMFDTContainer.Runtime.Callbacks): while the
// frame application gives the environment callback no GUI, a DTM's window is shown in a plain
// dialog of the container's.
using System.Drawing;
using System.Windows.Forms;

namespace OEMFDTContainer.Runtime.Callbacks
{
    /// <summary>
    /// A DTM's window in a modal dialog owned by the active window.
    /// </summary>
    internal sealed class DtmDialogWindow : IEnvironmentWindow
    {
        /// <summary>
        /// Returns when the user has closed the dialog; the DTM is then told that its window closed.
        /// </summary>
        public static IEnvironmentWindow Show(string caption, IEnvironmentWindowCallback callback)
        {
            using (Form form = new Form())
            {
                form.Text = caption;
                form.ClientSize = new Size(560, 300);
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowInTaskbar = false;
                form.Controls.Add(callback.GetUserInterface());
                form.ShowDialog(Form.ActiveForm);
                callback.OnWindowClosed();
            }
            return new DtmDialogWindow();
        }
    }
}
