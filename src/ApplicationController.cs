using System;
using Microsoft.Practices.CompositeUI;
using MelteRel.Infrastructure.Interface;
using MelteRel.Infrastructure.Interface.Services;
using MelteRel.ApplicationBase.Interface.Actions;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.ApplicationBase.Common.Actions;
using MelteRel.ApplicationBase.Common.Commands;
using MelteRel.ApplicationBase.Common.PropertyManagement;

namespace MelteRel.ApplicationBase.Common
{
    /// <summary>
    /// Controller of the application's work item. Registers the actions, builds the default
    /// commands and their handler, the application's "FDT" context and the status bar.
    /// </summary>
    public class ApplicationController : WorkItemController
    {
        [ServiceDependency]
        public IActionCatalogService ActionCatalog { get; set; }

        [ServiceDependency]
        public IContextService ContextService { get; set; }

        [ServiceDependency]
        public IStatusBarService StatusBarService { get; set; }

        public override void Run()
        {
            RegisterActions();
            WorkItem.Items.AddNew<CommandBuilder>().BuildDefaultCommands();
            WorkItem.Items.AddNew<DefaultCommandHandler>();
            ContextService.RegisterContext(new ContextProvider(WorkItem.Items.AddNew<PropertyProvider>()));
            StatusBarService.Initialize();
        }

        /// <summary>
        /// Builds each action once in this work item, so that its own command handlers and event
        /// subscriptions are wired, and registers it in the action catalog under its id.
        /// </summary>
        private void RegisterActions()
        {
            ActionCatalog.RegisterGeneralCondition(WorkItem.Items.AddNew<ActionPropertyCondition>());
            foreach (Type type in GetType().Assembly.GetTypes())
            {
                foreach (ActionProviderAttribute provider in type.GetCustomAttributes(typeof(ActionProviderAttribute), false))
                {
                    ActionBase action = (ActionBase)WorkItem.Items.AddNew(type);
                    action.ActionId = provider.ActionId;
                    ActionCatalog.RegisterActionImplementation(provider.ActionId, action.Execute);
                }
            }
        }
    }
}
