/*
 * Shows a message box with the text "Tool Preferences" and reports success; it opens no dialog and
 * changes no setting.
 */
using MelteRel.ApplicationBase.Interface.Actions;
using Microsoft.Practices.CompositeUI;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.Infrastructure.Interface;

namespace MelteRel.ApplicationBase.Common.Actions
{
    /// <summary>
    /// ActionProvider registers the class under this path, and other actions run it by passing the
    /// same string to ActionCatalog.Execute.
    /// </summary>
    [ActionProvider("SoMove:\\Common\\DisplayToolPreferencesAction")]
    public class DisplayToolPreferencesAction : ActionBase
    {
        #region Methods

        /// <summary>
        /// Executes the specified args.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <returns></returns>
        public override bool Execute(object args)
        {
            MessageService.Show("Tool Preferences");
            return true;
        }
        #endregion
    }
}
