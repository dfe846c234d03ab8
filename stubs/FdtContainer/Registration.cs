// Stand-in for the COM registration of the installed DTMs (the FDT host registers each DTM class
// under its ProgID): the DTM classes of this container carry [ProgId], and the lookup finds them
// where COM activation is not supported.
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace OEMFDTContainer.Runtime
{
    public static class DtmRegistration
    {
        /// <summary>
        /// The DTM class registered under the ProgID, or null when no DTM has it. COM is asked
        /// first; where it is not supported, the container's DTM classes are searched.
        /// </summary>
        public static Type GetTypeFromProgID(string progId)
        {
            try
            {
                return Type.GetTypeFromProgID(progId);
            }
            catch (NotImplementedException)
            {
                return typeof(DtmRegistration).Assembly.GetTypes().FirstOrDefault(t =>
                    t.GetCustomAttributes(typeof(ProgIdAttribute), false).Cast<ProgIdAttribute>().Any(a => a.Value == progId));
            }
        }
    }

    /// <summary>
    /// The installed DTM classes. What each DTM does comes from its device type's data in the
    /// device catalog (see <see cref="DTMListItem"/>).
    /// </summary>
    [ProgId("ZallanexElectric.Atv12Dtm.1")]
    public sealed class Atv12Dtm
    {
    }

    [ProgId("ZallanexElectric.Lxm32Dtm.1")]
    public sealed class Lxm32Dtm
    {
    }

    [ProgId("ZallanexElectric.ModbusTcpDtm.1")]
    public sealed class ModbusTcpDtm
    {
    }
}
