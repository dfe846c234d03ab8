/*
 * Registered under the disconnect action id. When executed, it only shows a fixed text through the
 * message service and reports success.
 */
using System;
using MelteRel.Infrastructure.Interface;
using ActionProviderAttribute = MelteRel.Infrastructure.Interface.ActionProviderAttribute;
using MelteRel.ApplicationBase.Interface.Actions;
using Microsoft.Practices.CompositeUI;

namespace MelteRel.ApplicationBase.Common.Actions
{
    [ActionProvider("SoMove:\\Common\\DisconnectAction")]
    public class DisconnectAction : ActionBase
    {
        public override bool Execute(object args)
        {
            this.MessageService.Show("Disconenct Action Called !");
            return true;
        }
    }
}
