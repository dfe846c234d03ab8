// Stand-in for the FDT container's device help (OEMFDTContainer.Runtime.DTMCatalogData): each
// DTM's help menu, kept per device type and language in the device catalog, with the help files
// the DTM installs in FdtContainer/Help.
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace OEMFDTContainer.Runtime.DTMCatalogData
{
    public static partial class DTMCatalog
    {
        /// <summary>
        /// The help menu of the DTM with the ProgID in the language of the LCID, or in English when
        /// the DTM has none in that language: its HelpProviders XML with each file name made a
        /// full path. Null when no DTM has the ProgID or the DTM has no help.
        /// </summary>
        public static string GetHelp(string progId, int lcid)
        {
            DeviceTypeInfo deviceType = Load().FirstOrDefault(d => d.Element.GetAttribute("progId") == progId);
            if (deviceType == null)
            {
                return null;
            }
            string language = CultureInfo.GetCultureInfo(lcid).TwoLetterISOLanguageName;
            XmlElement help = (XmlElement)(deviceType.Element.SelectSingleNode("Help[@lang='" + language + "']/HelpProviders")
                                           ?? deviceType.Element.SelectSingleNode("Help[@lang='en']/HelpProviders"));
            if (help == null)
            {
                return null;
            }
            foreach (XmlAttribute file in help.SelectNodes(".//FileItem/@fileName"))
            {
                file.Value = Path.Combine(Path.GetDirectoryName(FileName), file.Value);
            }
            return help.OuterXml;
        }
    }
}
