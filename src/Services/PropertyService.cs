using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using MelteRel.ApplicationBase.Interface.Exceptions;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.Infrastructure.Interface;

namespace MelteRel.ApplicationBase.Common.Services
{
    /// <summary>
    /// Registered as IPropertyService. A domain (the application is "FDT") registers for changes
    /// of a property of a context; a change that someone registered for is published as
    /// "InformationChanged" with the property id and the new value.
    /// </summary>
    public class PropertyService : IPropertyService
    {
        /// <summary>
        /// Context id, then property id, then the domains registered for that property.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, List<string>>> callbacks =
            new Dictionary<string, Dictionary<string, List<string>>>();
        private WorkItem workItem;

        [ServiceDependency]
        public WorkItem WorkItem
        {
            set { workItem = value; }
        }

        #region IPropertyService Members

        /// <summary>
        /// Gets or sets whether a DTM holds property edits that are not applied yet. The DTM side
        /// sets it; the project actions refuse to save or close while it is true.
        /// </summary>
        public bool IsDirty { get; set; }

        /// <summary>
        /// Publishes the change when a domain registered for the property of the source context.
        /// </summary>
        public void NotifyChange(string source, string propertyId, string value)
        {
            Dictionary<string, List<string>> properties;
            if (!callbacks.TryGetValue(source, out properties) || !properties.ContainsKey(propertyId))
            {
                return;
            }
            EventArgs<KeyValuePair<string, string>> args =
                new EventArgs<KeyValuePair<string, string>>(new KeyValuePair<string, string>(propertyId, value));
            workItem.EventTopics["InformationChanged"].Fire(source, args, workItem, PublicationScope.Global);
        }

        public void RegisterCallback(string domain, string contextId, string propertyId)
        {
            Dictionary<string, List<string>> properties;
            if (!callbacks.TryGetValue(contextId, out properties))
            {
                properties = new Dictionary<string, List<string>>();
                callbacks.Add(contextId, properties);
            }
            List<string> domains;
            if (!properties.TryGetValue(propertyId, out domains))
            {
                domains = new List<string>();
                properties.Add(propertyId, domains);
            }
            if (!domains.Contains(domain))
            {
                domains.Add(domain);
            }
        }

        public void UnRegisterCallback(string domain, string contextId, string propertyId)
        {
            Dictionary<string, List<string>> properties;
            List<string> domains;
            if (callbacks.TryGetValue(contextId, out properties) && properties.TryGetValue(propertyId, out domains))
            {
                domains.Remove(domain);
                if (domains.Count == 0)
                {
                    RemoveProperty(contextId, properties, propertyId);
                }
            }
        }

        /// <summary>
        /// Removes the callbacks of every domain for the property. Throws
        /// ContextNotRegisteredException when nothing is registered for the context.
        /// </summary>
        public void UnRegisterCallback(string contextId, string propertyId)
        {
            Dictionary<string, List<string>> properties;
            if (!callbacks.TryGetValue(contextId, out properties))
            {
                throw new ContextNotRegisteredException(contextId);
            }
            RemoveProperty(contextId, properties, propertyId);
        }

        #endregion

        private void RemoveProperty(string contextId, Dictionary<string, List<string>> properties, string propertyId)
        {
            properties.Remove(propertyId);
            if (properties.Count == 0)
            {
                callbacks.Remove(contextId);
            }
        }
    }
}
