using System.Windows.Forms;
using MelteRel.ApplicationBase.Interface;

namespace MelteRel.Infrastructure.Interface.UIElements
{
    /// <summary>
    /// Tool bar button that invokes a command.
    /// </summary>
    public class CommandToolBarButton : ToolStripButton, IToolBarItem
    {
    }
}
