/*
 * Opens the project properties dialog on its attachments tab by running
 * DisplayProjectPropertiesAction with that tab's index. When no project is open it does nothing
 * but still returns true. The File menu command refreshes the main client area first if a shell
 * service is present, then runs the same path.
 */
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using MelteRel.ApplicationBase.Interface.Actions;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.Infrastructure.Interface;

namespace MelteRel.ApplicationBase.Common.Actions
{
    [ActionProvider("SoMove:\\Common\\ManageAttachmentAction")]
    public class ManageAttachmentsAction : ActionBase
    {
        #region Services

        [ServiceDependency(Required = false)]
        public IShellUIService ShellService
        { get; set; }

        #endregion
        /// <summary>
        /// Executes the specified args.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <returns></returns>
        public override bool Execute(object args)
        {
            if (ProjectService.Project != null)
            {
                // The tab is passed as an Int32 from the enum, so the properties action receives a
                // number, not the enum value.
                ActionCatalog.Execute("SoMove:\\Common\\DisplayProjectPropertiesAction", WorkItem, null, (Int32)ProjectPropertyTabnames.TabName_Attachments);
            }
            return true;
        }

        /// <summary>
        /// Render current data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [CommandHandler("SoMove::File::ManageAttachments")]
        public void ManageAttachmentsCommandHandler(object sender, EventArgs e)
        {
            // ShellService is an optional dependency, so it may be null and is checked first.
            if (ShellService != null)
            {
                ShellService.RefreshMainClientArea();
            }
            Execute(null);
        }
    }
}
