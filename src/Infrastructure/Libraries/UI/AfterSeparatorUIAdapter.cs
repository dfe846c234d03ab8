using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.UIElements;

namespace MelteRel.Infrastructure.Libraries.UI
{
    /// <summary>
    /// Extension site adapter that inserts items right after a separator, in the order they are
    /// added, in whichever collection holds the separator.
    /// </summary>
    public class AfterSeparatorUIAdapter : IUIElementAdapter
    {
        private readonly ToolStripSeparator separator;
        private readonly bool hidden;
        private readonly List<ToolStripItem> items = new List<ToolStripItem>();

        /// <summary>
        /// Initializes a new instance of the <see cref="AfterSeparatorUIAdapter"/> class.
        /// </summary>
        /// <param name="separator">The separator the items follow.</param>
        /// <param name="hidden">True keeps the separator hidden.</param>
        public AfterSeparatorUIAdapter(ToolStripSeparator separator, bool hidden)
        {
            this.separator = separator;
            this.hidden = hidden;
        }

        /// <summary>
        /// Inserts the item after the separator and the items added before it.
        /// </summary>
        public object Add(object uiElement)
        {
            ToolStripItem item = (ToolStripItem)uiElement;
            ToolStripItemCollection collection = GetOwnerCollection();
            int index = collection.IndexOf(separator) + 1;
            while (index < collection.Count && items.Contains(collection[index]))
            {
                index++;
            }
            collection.Insert(index, item);
            items.Add(item);
            separator.Visible = !hidden;
            return item;
        }

        /// <summary>
        /// Takes the item out of the separator's collection.
        /// </summary>
        public void Remove(object uiElement)
        {
            ToolStripItem item = (ToolStripItem)uiElement;
            items.Remove(item);
            GetOwnerCollection().Remove(item);
        }

        /// <summary>
        /// The separator's owner is known only once it sits in a strip or drop-down, so it is
        /// looked up on each call.
        /// </summary>
        private ToolStripItemCollection GetOwnerCollection()
        {
            if (separator.Owner != null)
            {
                return separator.Owner.Items;
            }
            return ((ToolStripDropDownItem)separator.OwnerItem).DropDownItems;
        }
    }
}
