using System.Drawing;
using System.Windows.Forms;

namespace MelteRel.Infrastructure.Interface.UIElements
{
    /// <summary>
    /// Creates the visual items that invoke commands.
    /// </summary>
    public interface IUIElementCreationService
    {
        /// <summary>
        /// Creates a tool strip item of the kind that T names (a menu item or a tool bar button).
        /// </summary>
        /// <param name="text">Text of the item.</param>
        /// <param name="image">Image of the item, or null.</param>
        /// <param name="tooltip">Tooltip of the item.</param>
        /// <param name="shortcut">Shortcut keys; used by menu items only.</param>
        T CreateVisualCommand<T>(string text, Image image, string tooltip, Keys shortcut);
    }
}
