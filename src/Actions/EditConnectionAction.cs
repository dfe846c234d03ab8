/*
 * Shows a message box with its own action path and reports success; no connection is edited.
 */
using MelteRel.Infrastructure.Interface;

namespace MelteRel.ApplicationBase.Common.Actions
{
    [ActionProvider("SoMove:\\Common\\EditConnectionAction")]
    public class EditConnectionAction : MelteRel.ApplicationBase.Interface.Actions.ActionBase
    {
        /// <summary>
        /// Executes the specified args.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <returns></returns>
        public override bool Execute(object args)
        {
            // The message text matches the ActionProvider path, which shows which command ran.
            MessageService.Show("SoMove:\\Common\\EditConnectionAction");
            return true;
        }
    }
}
