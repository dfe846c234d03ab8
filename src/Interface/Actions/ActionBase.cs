using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using MelteRel.Infrastructure.Interface.Services;
using MelteRel.ApplicationBase.Interface.Commands;
using MelteRel.ApplicationBase.Interface.Services;

namespace MelteRel.ApplicationBase.Interface.Actions
{
    /// <summary>
    /// Base of the catalog actions. The catalog calls <see cref="Execute(object, object)"/>, which
    /// by default runs <see cref="Execute(object)"/>.
    /// </summary>
    public abstract class ActionBase : ServiceInjectionBase
    {
        /// <summary>
        /// True while the action runs; actions use it to refuse a nested call.
        /// </summary>
        protected bool isExecuting;

        /// <summary>
        /// The result of the last run, for actions that run Execute indirectly.
        /// </summary>
        protected bool lastExecutionStatus;

        private bool isCancellable;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionBase"/> class.
        /// </summary>
        protected ActionBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionBase"/> class with its id.
        /// </summary>
        /// <param name="actionId">The catalog id, or null when the start sets it.</param>
        /// <param name="command">The command the action belongs to, or null.</param>
        protected ActionBase(string actionId, ICommand command)
        {
            ActionId = actionId;
        }

        /// <summary>
        /// Gets or sets whether the application is exiting; set by the exit action while it runs.
        /// </summary>
        public static bool IsApplicationExiting { get; set; }

        /// <summary>
        /// Gets or sets the catalog id of the action.
        /// </summary>
        public string ActionId { get; set; }

        /// <summary>
        /// Gets or sets the message box service.
        /// </summary>
        [ServiceDependency]
        public IMessageBoxService MessageService { get; set; }

        /// <summary>
        /// Gets or sets the project service.
        /// </summary>
        [ServiceDependency]
        public IProjectService ProjectService { get; set; }

        /// <summary>
        /// Gets or sets the device catalog service.
        /// </summary>
        [ServiceDependency]
        public ICatalogService CatalogService { get; set; }

        /// <summary>
        /// Gets or sets the context service; null when none is registered.
        /// </summary>
        [ServiceDependency(Required = false)]
        public IContextService ContextService { get; set; }

        /// <summary>
        /// Gets or sets whether the user may cancel the action while it runs.
        /// </summary>
        public virtual bool IsCancellable
        {
            get { return isCancellable; }
            set { isCancellable = value; }
        }

        /// <summary>
        /// Does the action's work. The base does nothing and returns true.
        /// </summary>
        /// <param name="args">The action's argument.</param>
        /// <returns>True when the action succeeded.</returns>
        public virtual bool Execute(object args)
        {
            return true;
        }

        /// <summary>
        /// Entry point used by the action catalog; runs <see cref="Execute(object)"/>.
        /// </summary>
        /// <param name="sender">The caller.</param>
        /// <param name="args">The action's argument.</param>
        public virtual void Execute(object sender, object args)
        {
            Execute(args);
        }

        /// <summary>
        /// Asks a cancellable action to stop. The base does nothing.
        /// </summary>
        /// <param name="cancel">True to cancel.</param>
        public virtual void CancelAction(bool cancel)
        {
        }

        /// <summary>
        /// Shows an error message with an OK button.
        /// </summary>
        public virtual DialogResult DisplayErrorMessage(string message, string title)
        {
            return MessageService.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
