using Microsoft.Practices.CompositeUI;

namespace MelteRel.Infrastructure.Interface.Services
{
    /// <summary>
    /// Runs an action implementation.
    /// </summary>
    /// <param name="caller">The object that asks for the action, or null.</param>
    /// <param name="target">The argument of the action, or null.</param>
    public delegate void ActionDelegate(object caller, object target);

    /// <summary>
    /// Catalog of the application's actions, addressed by id. An action runs only when every
    /// general condition allows it.
    /// </summary>
    public interface IActionCatalogService
    {
        /// <summary>
        /// Registers the implementation of an action; a later registration under the same id
        /// replaces the earlier one.
        /// </summary>
        void RegisterActionImplementation(string actionId, ActionDelegate action);

        /// <summary>
        /// Registers a condition that every action must pass.
        /// </summary>
        void RegisterGeneralCondition(IActionCondition condition);

        /// <summary>
        /// Returns whether all general conditions allow the action.
        /// </summary>
        bool CanExecute(string actionId, WorkItem workItem, object caller, object target);

        /// <summary>
        /// Runs the action when its conditions allow it. An id that no action has does nothing.
        /// </summary>
        void Execute(string actionId, WorkItem workItem, object caller, object target);

        /// <summary>
        /// Runs the action with no caller and no target.
        /// </summary>
        void Execute(string actionId, WorkItem workItem);
    }
}
