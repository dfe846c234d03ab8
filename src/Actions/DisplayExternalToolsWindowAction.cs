using Microsoft.Practices.CompositeUI.SmartParts;

using MelteRel.ApplicationBase.Interface.Actions;
using MelteRel.ApplicationBase.Common.Views;

using MelteRel.Infrastructure.Interface;

namespace MelteRel.ApplicationBase.Common.Actions
{
    /// <summary>
    /// Opens the external tools dialog, where the user keeps the list of tools.
    /// </summary>
    [ActionProvider("SoMove:\\Common\\DisplayExternalToolsWindowAction")]
    public class DisplayExternalToolsWindowAction : ActionBase
    {
        /// <summary>
        /// Shows a new view each time and returns when its dialog has closed.
        /// </summary>
        public override bool Execute(object args)
        {
            IWorkspace modalWorkspace = WorkItem.Workspaces["ModalWindows"];
            ToolHostingView view = WorkItem.SmartParts.AddNew<ToolHostingView>("ToolHosting");
            modalWorkspace.Show(view, view.GetSmartPartInfo(view.GetType()));
            // OK closes the view through its presenter, which also removes it; Cancel only closes
            // the dialog.
            if (WorkItem.SmartParts.ContainsObject(view))
            {
                WorkItem.SmartParts.Remove(view);
            }
            view.Dispose();
            return true;
        }
    }
}
