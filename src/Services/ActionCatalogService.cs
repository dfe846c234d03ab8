using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using MelteRel.Infrastructure.Interface.Services;

namespace MelteRel.ApplicationBase.Common.Services
{
    /// <summary>
    /// The action catalog: action implementations by id, with the general conditions every
    /// action must pass and the conditions of single actions.
    /// </summary>
    public class ActionCatalogService : IActionCatalogService
    {
        private readonly Dictionary<string, ActionDelegate> actions = new Dictionary<string, ActionDelegate>();
        private readonly List<IActionCondition> generalConditions = new List<IActionCondition>();
        private readonly Dictionary<string, List<IActionCondition>> specificConditions = new Dictionary<string, List<IActionCondition>>();

        public void RegisterActionImplementation(string actionId, ActionDelegate action)
        {
            actions[actionId] = action;
        }

        public void RegisterGeneralCondition(IActionCondition condition)
        {
            generalConditions.Add(condition);
        }

        public void RegisterSpecificCondition(string actionId, IActionCondition condition)
        {
            List<IActionCondition> conditions;
            if (!specificConditions.TryGetValue(actionId, out conditions))
            {
                conditions = new List<IActionCondition>();
                specificConditions.Add(actionId, conditions);
            }
            conditions.Add(condition);
        }

        public bool CanExecute(string actionId, WorkItem workItem, object caller, object target)
        {
            foreach (IActionCondition condition in generalConditions)
            {
                if (!condition.CanExecute(actionId, workItem, caller, target))
                {
                    return false;
                }
            }
            List<IActionCondition> conditions;
            if (specificConditions.TryGetValue(actionId, out conditions))
            {
                foreach (IActionCondition condition in conditions)
                {
                    if (!condition.CanExecute(actionId, workItem, caller, target))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public void Execute(string actionId, WorkItem workItem, object caller, object target)
        {
            ActionDelegate action;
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
