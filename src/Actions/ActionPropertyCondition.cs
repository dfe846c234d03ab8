/*
 * Holds an injected context service but approves every request. CanExecute returns true for any
 * action, work item, caller and target, so this condition never blocks an action.
 */
using MelteRel.Infrastructure.Interface.Services;
using Microsoft.Practices.CompositeUI;
using ActionProviderAttribute = MelteRel.Infrastructure.Interface.ActionProviderAttribute;

using System.Windows.Forms;

using OEMFDTContainer.Runtime;


namespace MelteRel.ApplicationBase.Common.Actions
{
	public class ActionPropertyCondition : IActionCondition
	{
        MelteRel.ApplicationBase.Interface.Services.IContextService contextService;

        [ServiceDependency]
        public MelteRel.ApplicationBase.Interface.Services.IContextService ContextService
        {
            get{ return contextService; }
            set{ contextService = value;}
        }


		/// <summary>
		/// None of the four arguments is examined, so the answer does not depend on the action id
		/// or the state of the work item.
		/// </summary>
		public bool CanExecute (string action, WorkItem context, object caller, object target)
		{
            return true;
		}
	}
}
