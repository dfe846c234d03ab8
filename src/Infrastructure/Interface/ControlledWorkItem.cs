using Microsoft.Practices.CompositeUI;

namespace MelteRel.Infrastructure.Interface
{
    /// <summary>
    /// A work item that creates its controller in itself once it is initialized.
    /// </summary>
    /// <typeparam name="TController">Type of the controller.</typeparam>
    public class ControlledWorkItem<TController> : WorkItem
    {
        private TController controller;

        /// <summary>
        /// Gets the controller, built in this work item with its services injected.
        /// </summary>
        public TController Controller
        {
            get { return controller; }
        }

        /// <summary>
        /// Creates the controller.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            controller = Items.AddNew<TController>();
        }
    }
}
