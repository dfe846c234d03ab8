using System;
using System.Collections.Generic;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.DTMCatalogData;

namespace MelteRel.ApplicationBase.Interface.Services
{
    /// <summary>
    /// The catalog of the device types the installed DTMs support.
    /// </summary>
    public interface ICatalogService
    {
        /// <summary>
        /// Returns the device types of the given DTM type.
        /// </summary>
        DeviceTypeInfo[] GetDeviceTypes(DTMType dtmType);

        /// <summary>
        /// Returns the device types that require the protocol with the given id.
        /// </summary>
        IEnumerable<DeviceTypeInfo> QueryForDeviceTypeRequiringProtocol(string protocolId);

        /// <summary>
        /// Updates the catalog from the installed DTMs, reporting each step to the progress handler.
        /// </summary>
        void UpdateCatalog(EventHandler<ProgressEventArgs> progress);
    }
}
