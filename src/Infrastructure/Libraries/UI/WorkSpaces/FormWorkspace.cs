using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using MelteRel.Infrastructure.Libraries.UI.SmartPartInfos;

namespace MelteRel.Infrastructure.Libraries.UI.WorkSpaces
{
    /// <summary>
    /// Workspace that shows each smart part as a modal dialog owned by the shell. Show returns
    /// when the dialog closes.
    /// </summary>
    public class FormWorkspace : IWorkspace
    {
        private readonly Form owner;
        private readonly List<object> smartParts = new List<object>();
        private readonly Dictionary<object, Form> forms = new Dictionary<object, Form>();

        /// <summary>
        /// Initializes a new instance of the <see cref="FormWorkspace"/> class.
        /// </summary>
        /// <param name="owner">The window that owns the dialogs.</param>
        public FormWorkspace(Form owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Gets the smart part of the dialog shown last, or null when none is open.
        /// </summary>
        public object ActiveSmartPart
        {
            get { return smartParts.Count == 0 ? null : smartParts[smartParts.Count - 1]; }
        }

        /// <summary>
        /// Gets the smart parts whose dialogs are open.
        /// </summary>
        public ReadOnlyCollection<object> SmartParts
        {
            get { return smartParts.AsReadOnly(); }
        }

        /// <summary>
        /// Shows the smart part in a modal dialog sized to it.
        /// </summary>
        public void Show(object smartPart)
        {
            Show(smartPart, null);
        }

        /// <summary>
        /// Shows the smart part in a modal dialog: a form is shown itself, a control is placed in
        /// a new form laid out as a <see cref="FormSmartPartInfo"/> asks. Returns when the dialog
        /// closes.
        /// </summary>
        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            Form form = smartPart as Form ?? CreateForm((Control)smartPart, smartPartInfo as FormSmartPartInfo);
            smartParts.Add(smartPart);
            forms[smartPart] = form;
            try
            {
                form.ShowDialog(owner);
            }
            finally
            {
                Remove(smartPart);
                if (form != smartPart)
                {
                    // The smart part leaves the dialog first, so disposing the dialog leaves it
                    // intact for its work item.
                    form.Controls.Remove((Control)smartPart);
                    form.Dispose();
                }
            }
        }

        /// <summary>
        /// A modal dialog cannot stay open hidden, so hiding the smart part closes its dialog.
        /// </summary>
        public void Hide(object smartPart)
        {
            Close(smartPart);
        }

        /// <summary>
        /// Closes the smart part's dialog, which makes its Show return.
        /// </summary>
        public void Close(object smartPart)
        {
            Form form;
            if (forms.TryGetValue(smartPart, out form))
            {
                Remove(smartPart);
                form.Close();
            }
        }

        private void Remove(object smartPart)
        {
            smartParts.Remove(smartPart);
            forms.Remove(smartPart);
        }

        private static Form CreateForm(Control smartPart, FormSmartPartInfo info)
        {
            Form form = new Form();
            form.ShowInTaskbar = false;
            form.ShowIcon = false;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.StartPosition = FormStartPosition.CenterParent;
            form.ClientSize = smartPart.Size;
            smartPart.Dock = DockStyle.Fill;
            form.Controls.Add(smartPart);
            if (info != null)
            {
                form.Text = info.Title;
                form.AcceptButton = info.AcceptButton;
                form.CancelButton = info.CancelButton;
                form.FormBorderStyle = info.AllowResize ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog;
                form.ControlBox = info.ControlBox;
                // Set after the frame, which may otherwise resize the form to keep its client size.
                if (info.Width > 0 && info.Height > 0)
                {
                    form.Size = new Size(info.Width, info.Height);
                }
            }
            return form;
        }
    }
}
