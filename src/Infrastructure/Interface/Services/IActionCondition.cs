using Microsoft.Practices.CompositeUI;

namespace MelteRel.Infrastructure.Interface.Services
{
    /// <summary>
    /// A condition the action catalog checks before it runs an action.
    /// </summary>
    public interface IActionCondition
    {
        /// <summary>
        /// Returns whether the action may run.
        /// </summary>
        bool CanExecute(string action, WorkItem context, object caller, object target);
    }
}
