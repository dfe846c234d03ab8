/*
 * Answers the print-settings command with a "function not supported" message and returns false; no
 * printer or page setting is read or changed.
 */
using System.Windows.Forms;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.ApplicationBase.Interface.Actions;
using MelteRel.Infrastructure.Interface;

namespace MelteRel.ApplicationBase.Common.Actions
{
    [ActionProvider("SoMove:\\Common\\PrintSettingsAction")]
    public class PrintSettingsAction : ActionBase
    {
        #region Methods

        /// <summary>
        /// Executes the specified args.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <returns></returns>
        public override bool Execute(object args)
        {
            MessageService.Show(
                Resources.Message_FunctionNotSupported,
                Resources.Title_Dialog_Print,
                MessageBoxButtons.OK,
                MessageBoxIcon.Asterisk);

            // False reports to the caller that the action did not complete its work.
            return false;
        }
        #endregion
    }
}
