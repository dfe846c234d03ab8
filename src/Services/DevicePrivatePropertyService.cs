/*
 * Tracks device-private properties, seeded with a single isSynchronized flag set to "NO". When a
 * device context other than "FDT" is added, a callback is registered with the property service for
 * each tracked key under that context, and the callbacks are removed when the context is being
 * removed. InformationChanged notifications for a tracked key update the stored value and fire
 * DeviceSynchronizedChanged with it. GetProperty reads the latest stored value.
 */
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using MelteRel.ApplicationBase.Interface;
using MelteRel.ApplicationBase.Interface.PropertyManagement;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.Infrastructure.Interface;

namespace MelteRel.ApplicationBase.Common.Services
{
    [Service(typeof(IDevicePrivatePropertyService))]
    public class DevicePrivatePropertyService : ServiceInjectionBase, IDevicePrivatePropertyService
    {
        private IContextService contextService;
        private IPropertyService propertyService;

        /// <summary>
        /// The key set is fixed by the constructor; later code only replaces values.
        /// </summary>
        private Dictionary<string, string> deviceProperty = new Dictionary<string, string>();

        public DevicePrivatePropertyService()
        {
            deviceProperty.Add(DevicePropertyConstants.IsSynchronized,
                       DevicePropertyConstants.IsSynchronized_No);
        }

        [ServiceDependency(Required = true, Type = typeof(IContextService))]
        public IContextService ContextService
        {
            set { contextService = value; }
        }

        [ServiceDependency(Required = true, Type = typeof(IPropertyService))]
        public IPropertyService PropertyService
        {
            set { propertyService = value; }
        }

        #region EventSubscription
        [EventSubscription("DeviceContextAdded")]
        public void ContextAdded(object sender, ContextEventArgs e)
        {
            // The container's own "FDT" context gets no callbacks; only device contexts do.
            if (e.Context.ContextId == "FDT")
                return;

            RegisterCallbacks(e.Context.ContextId);
        }

        [EventSubscription("DeviceContextRemoving")]
        public void ContextRemoving(object sender, ContextEventArgs e)
        {
            if (e.Context == null || e.Context.ContextId == "FDT")
                return;

            UnRegisterCallbacks(e.Context.ContextId);
        }

        private void RegisterCallbacks(string contextId)
        {
            // The dictionary is also written on the InformationChanged thread, so it is locked.
            lock (deviceProperty)
            foreach (KeyValuePair<string, string> registerProperty in deviceProperty)
            {
                // The callback is registered with "FDT" as the source, the device's context id and
                // the property key.
                propertyService.RegisterCallback("FDT", contextId, registerProperty.Key);
            }
        }

        private void UnRegisterCallbacks(string contextId)
        {
            lock (deviceProperty)
            foreach (KeyValuePair<string, string> registerProperty in deviceProperty)
            {
                propertyService.UnRegisterCallback("FDT", contextId, registerProperty.Key);
            }
        }
        #endregion

        [EventSubscription("InformationChanged", ThreadOption.Background)]
        public void InformationChanged(object sender, EventArgs<KeyValuePair<string, string>> args)
        {
            if (args == null)
                return;
            // The key must match exactly, so only a notification keyed "isSynchronized" updates
            // the flag, and it runs on a background thread.
            if (deviceProperty.ContainsKey(args.Data.Key))
            {
                lock (deviceProperty)
                    deviceProperty[args.Data.Key] = args.Data.Value;
                // Fires globally with the value just stored, such as "YES", for the single tracked
                // key.
                WorkItem.EventTopics["DeviceSynchronizedChanged"].Fire(this, new DeviceSyncEventArgs(deviceProperty[args.Data.Key]), WorkItem, PublicationScope.Global);
            }
        }

        /// <summary>
        /// Unknown names give an empty string rather than null.
        /// </summary>
        public string GetProperty(string propertyName)
        {
            string propertyValue = string.Empty;
            if (deviceProperty.ContainsKey(propertyName))
            {
                propertyValue = deviceProperty[propertyName];
            }
            return propertyValue;
        }
    }

    /// <summary>
    /// The isSynchronized key, and the "YES"/"NO" values it is compared with or seeded from.
    /// </summary>
    public class DevicePropertyConstants
    {
        public const string IsSynchronized = "isSynchronized";
        public const string IsSynchronized_Yes = "YES";
        public const string IsSynchronized_No = "NO";
    }
}
