/*
 * Keeps action delegates keyed by id, and a list of conditions that apply to every action. Execute
 * runs a registered delegate only when every general condition allows it; an unknown id or a
 * refusal does nothing and raises no error. The work item is passed only to the conditions, never
 * to the delegate.
 */
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using MelteRel.Infrastructure.Interface.Services;

namespace MelteRel.ApplicationBase.Common.Services
{
    /// <summary>
    /// The action catalog: action implementations by id, with the general conditions every
    /// action must pass.
    /// </summary>
    public class ActionCatalogService : IActionCatalogService
    {
        private readonly Dictionary<string, ActionDelegate> actions = new Dictionary<string, ActionDelegate>();
        private readonly List<IActionCondition> generalConditions = new List<IActionCondition>();

        public void RegisterActionImplementation(string actionId, ActionDelegate action)
        {
            // Indexer assignment, so registering an id again replaces the earlier delegate instead
            // of throwing.
            actions[actionId] = action;
        }

        public void RegisterGeneralCondition(IActionCondition condition)
        {
            generalConditions.Add(condition);
        }

        public bool CanExecute(string actionId, WorkItem workItem, object caller, object target)
        {
            // Conditions are asked in registration order and the first refusal ends the loop. With
            // no conditions registered every id answers true, even one with no implementation.
            foreach (IActionCondition condition in generalConditions)
            {
                if (!condition.CanExecute(actionId, workItem, caller, target))
                {
                    return false;
                }
            }
            return true;
        }

        public void Execute(string actionId, WorkItem workItem, object caller, object target)
        {
            ActionDelegate action;
            // The lookup comes first and && short-circuits, so conditions are never asked about an
            // unregistered id.
            if (actions.TryGetValue(actionId, out action) && CanExecute(actionId, workItem, caller, target))
            {
                action(caller, target);
            }
        }

        public void Execute(string actionId, WorkItem workItem)
        {
            Execute(actionId, workItem, null, null);
        }
    }
}
