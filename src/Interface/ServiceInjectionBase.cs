using Microsoft.Practices.CompositeUI;
using MelteRel.Infrastructure.Interface.Services;

namespace MelteRel.ApplicationBase.Interface
{
    /// <summary>
    /// Base of classes built in a work item that need the work item and the action catalog.
    /// </summary>
    public abstract class ServiceInjectionBase
    {
        /// <summary>
        /// Gets or sets the work item the object was built in.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        /// <summary>
        /// Gets or sets the action catalog.
        /// </summary>
        [ServiceDependency]
        public IActionCatalogService ActionCatalog { get; set; }
    }
}
