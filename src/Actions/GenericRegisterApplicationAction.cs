/*
 * Shows a message box with its own action path and reports success; it performs no registration
 * itself.
 */
using MelteRel.Infrastructure.Interface;

namespace MelteRel.ApplicationBase.Common.Actions
{
    /// <summary>
    /// This class is registered under GenericRegisterAction, not under its own class name, so
    /// callers must use this path.
    /// </summary>
    [ActionProvider("SoMove:\\Common\\GenericRegisterAction")]
    public class GenericRegisterApplicationAction : MelteRel.ApplicationBase.Interface.Actions.ActionBase
    {
        #region Methods

        /// <summary>
        /// Executes the specified args.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <returns></returns>
        public override bool Execute(object args)
        {
            MessageService.Show("SoMove:\\Common\\GenericRegisterAction");
            return true;
        }
        #endregion
    }
}
