/*
 * Getting-started action. When executed, it shows its own action id through the message service
 * and returns true.
 */
using MelteRel.Infrastructure.Interface;
using ActionProviderAttribute = MelteRel.Infrastructure.Interface.ActionProviderAttribute;
using MelteRel.ApplicationBase.Interface.Actions;
using Microsoft.Practices.CompositeUI;

namespace MelteRel.ApplicationBase.Common.Actions
{
    [ActionProvider("SoMove:\\Common\\DisplayGettingStartedAction")]
    public class DisplayGettingStartedAction : ActionBase
    {
        public override bool Execute(object args)
        {
            this.MessageService.Show("SoMove:\\Common\\DisplayGettingStartedAction");
            return true;
        }
    }
}
