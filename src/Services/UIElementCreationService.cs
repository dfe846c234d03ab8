/*
 * Builds a ToolStrip item for a command, fills its text, image and tooltip, and returns it cast to
 * the requested type. Only the menu branch receives the shortcut keys.
 */
using System.Drawing;
using System.Windows.Forms;
using MelteRel.ApplicationBase.Interface;
using MelteRel.Infrastructure.Interface.UIElements;

namespace MelteRel.ApplicationBase.Common.Services
{
    /// <summary>
    /// Creates the items that invoke commands: a <see cref="CommandMenuItem"/> for
    /// <see cref="IMenuItem"/>, otherwise a <see cref="CommandToolBarButton"/>.
    /// </summary>
    public class UIElementCreationService : IUIElementCreationService
    {
        public T CreateVisualCommand<T>(string text, Image image, string tooltip, Keys shortcut)
        {
            ToolStripItem item;
            // This is an exact type comparison, so any T other than IMenuItem itself, including a
            // derived interface, gets a tool bar button.
            if (typeof(T) == typeof(IMenuItem))
            {
                CommandMenuItem menuItem = new CommandMenuItem();
                menuItem.ShortcutKeys = shortcut;
                item = menuItem;
            }
            else
            {
                item = new CommandToolBarButton();
            }
            item.Text = text;
            item.Image = image;
            item.ToolTipText = tooltip;
            // The cast through object compiles for any T, but it throws InvalidCastException at
            // run time when the created item does not implement T.
            return (T)(object)item;
        }
    }
}
