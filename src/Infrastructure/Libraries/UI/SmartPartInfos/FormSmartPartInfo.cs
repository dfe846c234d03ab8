using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace MelteRel.Infrastructure.Libraries.UI.SmartPartInfos
{
    /// <summary>
    /// How a <see cref="WorkSpaces.FormWorkspace"/> shows a smart part: the dialog's title, size,
    /// buttons and frame.
    /// </summary>
    public class FormSmartPartInfo : ISmartPartInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FormSmartPartInfo"/> class: resizable,
        /// with a control box, sized to the smart part.
        /// </summary>
        public FormSmartPartInfo()
        {
            AllowResize = true;
            ControlBox = true;
        }

        /// <summary>
        /// Gets or sets the dialog's title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the description of the smart part.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the button that Enter clicks.
        /// </summary>
        public IButtonControl AcceptButton { get; set; }

        /// <summary>
        /// Gets or sets the button that Esc clicks.
        /// </summary>
        public IButtonControl CancelButton { get; set; }

        /// <summary>
        /// Gets or sets the dialog's width; 0 sizes the dialog to the smart part.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the dialog's height; 0 sizes the dialog to the smart part.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets whether the user can resize the dialog.
        /// </summary>
        public bool AllowResize { get; set; }

        /// <summary>
        /// Gets or sets whether the dialog has a control box.
        /// </summary>
        public bool ControlBox { get; set; }

        /// <summary>
        /// Creates the information for a modal dialog.
        /// </summary>
        /// <param name="title">The dialog's title.</param>
        /// <param name="description">The description of the smart part.</param>
        public static FormSmartPartInfo CreateModalDialog(string title, string description)
        {
            FormSmartPartInfo info = new FormSmartPartInfo();
            info.Title = title;
            info.Description = description;
            return info;
        }
    }
}
