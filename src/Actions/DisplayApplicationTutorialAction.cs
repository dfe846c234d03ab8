/*
 * Shows tutorials through the injected help service. Execute passes a constant string to
 * DisplayHelp and always returns true, whatever args it receives.
 */
using System;
using MelteRel.Infrastructure.Interface;
using ActionProviderAttribute = MelteRel.Infrastructure.Interface.ActionProviderAttribute;
using MelteRel.ApplicationBase.Interface.Actions;
using Microsoft.Practices.CompositeUI;
using MelteRel.Infrastructure.Interface.Services;
using MelteRel.ApplicationBase.Interface.Services;

namespace MelteRel.ApplicationBase.Common.Actions
{
    [ActionProvider("SoMove:\\Common\\DisplayTutorialsAction")]
    public class DisplayApplicationTutorialAction : ActionBase
    {
        /// <summary>
        /// Assigned only by the write-only HelpService setter during injection, and read by Execute
        /// without a null check.
        /// </summary>
        private MelteRel.ApplicationBase.Interface.Services.IHelpService helpService;
        [ServiceDependency(Required = true, Type = typeof(MelteRel.ApplicationBase.Interface.Services.IHelpService))]
        public MelteRel.ApplicationBase.Interface.Services.IHelpService HelpService
        {
            set { helpService = value; }
        }
        public override bool Execute(object args)
        {
            helpService.DisplayHelp("Test");
            return true;
        }
    }
}
