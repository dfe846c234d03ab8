using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.UIElements;

namespace MelteRel.ApplicationBase.Common.Shell
{
    /// <summary>
    /// Adapter of the shell's "...TOPSUBMENU" sites: each element goes to the top of the drop-down,
    /// so a menu that the module builds from the bottom up reads from the top down.
    /// </summary>
    public class TopMenuUIAdapter : IUIElementAdapter
    {
        private readonly ToolStripItemCollection items;

        public TopMenuUIAdapter(ToolStripItemCollection items)
        {
            this.items = items;
        }

        public object Add(object uiElement)
        {
            items.Insert(0, (ToolStripItem)uiElement);
            return uiElement;
        }

        public void Remove(object uiElement)
        {
            items.Remove((ToolStripItem)uiElement);
        }
    }
}
