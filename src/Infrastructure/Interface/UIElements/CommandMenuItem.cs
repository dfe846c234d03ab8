using System.Windows.Forms;
using MelteRel.ApplicationBase.Interface;

namespace MelteRel.Infrastructure.Interface.UIElements
{
    /// <summary>
    /// Menu item that invokes a command.
    /// </summary>
    public class CommandMenuItem : ToolStripMenuItem, IMenuItem
    {
    }
}
