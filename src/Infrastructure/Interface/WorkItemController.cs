using Microsoft.Practices.CompositeUI;

namespace MelteRel.Infrastructure.Interface
{
    /// <summary>
    /// Base of the controller of a <see cref="ControlledWorkItem{TController}"/>.
    /// </summary>
    public abstract class WorkItemController
    {
        /// <summary>
        /// Gets or sets the work item the controller lives in.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        /// <summary>
        /// Starts the controller; called once the work item is set up.
        /// </summary>
        public virtual void Run()
        {
        }
    }
}
