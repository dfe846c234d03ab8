using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace MelteRel.Infrastructure.Interface
{
    /// <summary>
    /// Base of the presenters. A view creates its presenter and then assigns itself to
    /// <see cref="View"/>, which calls <see cref="OnViewSet"/>.
    /// </summary>
    /// <typeparam name="TView">The view interface the presenter drives.</typeparam>
    public abstract class Presenter<TView>
    {
        private TView view;

        /// <summary>
        /// Gets or sets the work item the presenter was built in.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        /// <summary>
        /// Gets or sets the view. Setting it calls <see cref="OnViewSet"/>.
        /// </summary>
        public TView View
        {
            get { return view; }
            set
            {
                view = value;
                OnViewSet();
            }
        }

        /// <summary>
        /// Called each time the view is set. The presenter's services are injected by then.
        /// </summary>
        protected virtual void OnViewSet()
        {
        }

        /// <summary>
        /// Closes the view in the workspace that shows it, searching the work item and its
        /// parents, and removes the view from the work item's smart parts.
        /// </summary>
        protected void CloseView()
        {
            for (WorkItem workItem = WorkItem; workItem != null; workItem = workItem.Parent)
            {
                foreach (KeyValuePair<string, IWorkspace> workspace in workItem.Workspaces)
                {
                    if (workspace.Value.SmartParts.Contains(view))
                    {
                        workspace.Value.Close(view);
                    }
                }
            }
            if (WorkItem.SmartParts.ContainsObject(view))
            {
                WorkItem.SmartParts.Remove(view);
            }
        }
    }
}
