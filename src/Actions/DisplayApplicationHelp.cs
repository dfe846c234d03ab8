/*
 * Opens the application help at a fixed topic. Execute passes a constant topic id to the injected
 * help service with TopicId navigation and always returns true.
 */
using System;
using System.Windows.Forms;
using MelteRel.Infrastructure.Interface;
using ActionProviderAttribute = MelteRel.Infrastructure.Interface.ActionProviderAttribute;
using MelteRel.Infrastructure.Interface.Services;
using MelteRel.ApplicationBase.Interface.Actions;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Commands;
using MelteRel.ApplicationBase.Interface.ProjectManagement;
using Microsoft.Practices.CompositeUI.Collections;
using MelteRel.ApplicationBase.Interface.PropertyManagement;
using MelteRel.ApplicationBase.Interface.Services;

namespace MelteRel.ApplicationBase.Common.Actions
{
    [ActionProvider("SoMove:\\Common\\DisplayApplicationHelpAction")]
    public class DisplayApplicationHelp : ActionBase
    {
        /// <summary>
        /// Filled only through the write-only HelpService property when the service is injected.
        /// Execute calls it directly without a null check.
        /// </summary>
        private MelteRel.ApplicationBase.Interface.Services.IHelpService helpService;
        [ServiceDependency(Required = true, Type = typeof(MelteRel.ApplicationBase.Interface.Services.IHelpService))]
        public MelteRel.ApplicationBase.Interface.Services.IHelpService HelpService
        {
            set { helpService = value; }
        }
        public override bool Execute(object args)
        {
            // TopicId navigation means the string is taken as a topic identifier rather than a
            // keyword or index entry.
            helpService.DisplayHelp(HelpNavigator.TopicId, "120");
            return true;
        }
    }
}
