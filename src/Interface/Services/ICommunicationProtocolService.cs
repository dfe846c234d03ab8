using System.Collections.Generic;

namespace MelteRel.ApplicationBase.Interface.Services
{
    /// <summary>
    /// The bus protocols the application can communicate through.
    /// </summary>
    public interface ICommunicationProtocolService
    {
        /// <summary>
        /// Gets the ids of the supported bus protocols.
        /// </summary>
        IEnumerable<string> BusProtocols { get; }
    }
}
