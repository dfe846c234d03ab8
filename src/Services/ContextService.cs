using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using MelteRel.ApplicationBase.Interface.PropertyManagement;
using MelteRel.ApplicationBase.Interface.Services;

namespace MelteRel.ApplicationBase.Common.Services
{
    /// <summary>
    /// Registered as IContextService. Holds the property contexts by id: the application's "FDT"
    /// context and one per device of the open project. Publishes "DeviceContextAdded" after a
    /// context is added and "DeviceContextRemoving" before one is removed.
    /// </summary>
    public class ContextService : IContextService
    {
        private readonly Dictionary<string, IContext> contexts = new Dictionary<string, IContext>();
        private WorkItem workItem;

        [ServiceDependency]
        public WorkItem WorkItem
        {
            set { workItem = value; }
        }

        #region IContextService Members

        /// <summary>
        /// Adds the context under its id, replacing one with the same id.
        /// </summary>
        public void RegisterContext(IContext context)
        {
            contexts[context.ContextId] = context;
            workItem.EventTopics["DeviceContextAdded"].Fire(this, new ContextEventArgs(context), workItem, PublicationScope.Global);
        }

        public IContext GetContext(string contextId)
        {
            IContext context;
            contexts.TryGetValue(contextId, out context);
            return context;
        }

        public bool ContextExists(string contextId)
        {
            return contexts.ContainsKey(contextId);
        }

        /// <summary>
        /// The subscribers of "DeviceContextRemoving" still find the context here; for an unknown
        /// id they get a null context.
        /// </summary>
        public void UnRegisterContext(string contextId)
        {
            workItem.EventTopics["DeviceContextRemoving"].Fire(this, new ContextEventArgs(GetContext(contextId)), workItem, PublicationScope.Global);
            contexts.Remove(contextId);
        }

        #endregion
    }
}
