using OEMFDTContainer.Runtime;

namespace MelteRel.ApplicationBase.Interface.ProjectManagement
{
    /// <summary>
    /// Base of the project's devices: the device's description and its DTM.
    /// </summary>
    public abstract class DeviceBase : ILogicalDevice, IDeviceBase
    {
        /// <summary>
        /// Gets or sets the device's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the name of the device's vendor.
        /// </summary>
        public string VendorName { get; set; }

        /// <summary>
        /// Gets or sets the comments on the device.
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// Gets or sets the catalog data of the device's DTM: version, date and bitmaps.
        /// </summary>
        public DTMDeviceTypeInfo DeviceTypeInformation { get; set; }

        /// <summary>
        /// Gets or sets the device's DTM in the frame's DTM list.
        /// </summary>
        public DTMListItem DTMListItem { get; set; }

        /// <summary>
        /// Gets or sets the id of the device's property context.
        /// </summary>
        public string ContextId { get; set; }

        /// <summary>
        /// Returns the id of the DTM function that shows the device's topology, or "-1".
        /// </summary>
        public abstract string GetTopologyFunctionID();

        /// <summary>
        /// Runs a function of the device's DTM.
        /// </summary>
        public abstract bool ExecuteFunction(string functionId);

        /// <summary>
        /// Takes the device's DTM offline.
        /// </summary>
        public abstract void GoOffline(bool force);

        /// <summary>
        /// Ends the connection through this device.
        /// </summary>
        public abstract void DisConnect(bool force);
    }
}
