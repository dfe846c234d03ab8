using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.CompositeUI;
using MelteRel.ApplicationBase.Interface.Services;
using OEMFDTContainer.Runtime.DTMCatalogData;

namespace MelteRel.ApplicationBase.Common.Services
{
    /// <summary>
    /// Registered as ICommunicationProtocolService. The bus protocols are the ones the device types
    /// of the catalog require.
    /// </summary>
    public class CommunicationProtocolService : ICommunicationProtocolService
    {
        private ICatalogService catalogService;

        [ServiceDependency(Required = true, Type = typeof(ICatalogService))]
        public ICatalogService CatalogService
        {
            set { catalogService = value; }
        }

        #region ICommunicationProtocolService Members

        /// <summary>
        /// Gets the protocol ids, each once, in catalog order.
        /// </summary>
        public IEnumerable<string> BusProtocols
        {
            get
            {
                return catalogService.GetDeviceTypes(DTMType.All)
                    .Where(d => d.RequiredProtocols != null)
                    .SelectMany(d => d.RequiredProtocols)
                    .Select(p => p.ProtocolID)
                    .Distinct()
                    .ToArray();
            }
        }

        #endregion
    }
}
