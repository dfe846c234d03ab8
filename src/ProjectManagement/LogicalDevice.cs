using System;
using MelteRel.ApplicationBase.Common.Services;
using MelteRel.ApplicationBase.Interface;
using MelteRel.ApplicationBase.Interface.ProjectManagement;
using MelteRel.ApplicationBase.Interface.PropertyManagement;
using MelteRel.ApplicationBase.Interface.Services;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.Callbacks;
using OEMFDTContainer.Runtime.DTMCatalogData;

namespace MelteRel.ApplicationBase.Common.ProjectManagement
{
    /// <summary>
    /// A device of a project, driven by the DTM of its device type. It is also the device's
    /// property context: its one property, "isSynchronized", follows the DTM's state.
    /// </summary>
    public class LogicalDevice : DeviceBase, IContext, IPropertyProvider
    {
        private const string TOPOLOGY_FUNCTION = "Topology";

        private readonly IPropertyService propertyService;
        private string isSynchronized = DevicePropertyConstants.IsSynchronized_No;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogicalDevice"/> class.
        /// </summary>
        /// <param name="deviceTypeInfo">The device type from the catalog.</param>
        /// <param name="environment">The frame's environment callback the DTM asks for windows.</param>
        /// <param name="propertyService">The service told of changes of the device's properties.</param>
        public LogicalDevice(DeviceTypeInfo deviceTypeInfo, EnvironmentCallBack environment, IPropertyService propertyService)
        {
            this.propertyService = propertyService;
            DTMListItem = new DTMListItem(deviceTypeInfo, environment);
            DeviceTypeInformation = DTMListItem.DTMDeviceTypeInfo;
            Name = deviceTypeInfo.Name;
            VendorName = deviceTypeInfo.Vendor.Name;
            Comments = string.Empty;
            ContextId = Helper.GenerateUniqueId("Device");
            DTMListItem.StateChanged += OnDtmStateChanged;
        }

        #region DeviceBase Members

        /// <summary>
        /// Returns the id of the DTM's "Topology" function, or "-1".
        /// </summary>
        public override string GetTopologyFunctionID()
        {
            return Utility.GetFunctionId(this, TOPOLOGY_FUNCTION);
        }

        public override bool ExecuteFunction(string functionId)
        {
            using (IDTMProxy proxy = DTMListItem.OpenDTM())
            {
                return proxy.ExecuteFunction(functionId);
            }
        }

        public override void GoOffline(bool force)
        {
            using (IDTMProxy proxy = DTMListItem.OpenDTM())
            {
                ((IProxyBaseOnline)proxy).GoOffline(force);
            }
        }

        /// <summary>
        /// The device is its own connection point, so ending the connection takes its DTM offline.
        /// </summary>
        public override void DisConnect(bool force)
        {
            GoOffline(force);
        }

        #endregion

        #region IContext Members

        public IPropertyProvider GetPropertyProvider()
        {
            return this;
        }

        #endregion

        #region IPropertyProvider Members

        /// <summary>
        /// Returns "YES" or "NO" for "isSynchronized", null for any other property.
        /// </summary>
        public string GetProperty(string propertyId)
        {
            return propertyId == DevicePropertyConstants.IsSynchronized ? isSynchronized : null;
        }

        #endregion

        /// <summary>
        /// The device is synchronized while its DTM is online or connected; a change is passed to
        /// the property service. A busy DTM keeps its last value.
        /// </summary>
        private void OnDtmStateChanged(object sender, EventArgs e)
        {
            DTMStateEnum state = DTMListItem.State;
            if (state == DTMStateEnum.Busy)
            {
                return;
            }
            string value = (state == DTMStateEnum.Online || state == DTMStateEnum.Offline_Connected)
                               ? DevicePropertyConstants.IsSynchronized_Yes
                               : DevicePropertyConstants.IsSynchronized_No;
            if (value != isSynchronized)
            {
                isSynchronized = value;
                propertyService.NotifyChange(ContextId, DevicePropertyConstants.IsSynchronized, value);
            }
        }
    }
}
