using System;
using System.Collections.Generic;
using System.Linq;
using MelteRel.ApplicationBase.Interface.Services;
using OEMFDTContainer.Runtime;
using OEMFDTContainer.Runtime.DTMCatalogData;

namespace MelteRel.ApplicationBase.Common.Services
{
    /// <summary>
    /// Registered as ICatalogService. Answers from the FDT container's device catalog, read anew on
    /// every call so that a catalog update shows at once.
    /// </summary>
    public class CatalogService : ICatalogService
    {
        #region ICatalogService Members

        /// <summary>
        /// Returns the device types of the DTM type; DTMType.All returns every device type.
        /// </summary>
        public DeviceTypeInfo[] GetDeviceTypes(DTMType dtmType)
        {
            return DTMCatalog.Load().Where(d => dtmType == DTMType.All || d.DTMType == dtmType).ToArray();
        }

        public IEnumerable<DeviceTypeInfo> QueryForDeviceTypeRequiringProtocol(string protocolId)
        {
            return DTMCatalog.Load().Where(d => d.RequiredProtocols != null &&
                d.RequiredProtocols.Any(p => string.Equals(p.ProtocolID, protocolId, StringComparison.OrdinalIgnoreCase))).ToArray();
        }

        public void UpdateCatalog(EventHandler<ProgressEventArgs> progress)
        {
            DTMCatalog.Update(progress);
        }

        #endregion
    }
}
