// Stand-in for the FDT container's parsed DTM function list (OEMFDTContainer.Runtime.Xml), built
// from the device type's functions in the device catalog.
using System.Linq;
using System.Xml;

namespace OEMFDTContainer.Runtime.Xml
{
    /// <summary>
    /// The functions and standard functions that a DTM offers.
    /// </summary>
    public class DTMFunctionXml
    {
        internal DTMFunctionXml(XmlElement deviceType)
        {
            Functions = deviceType.SelectNodes("Function").Cast<XmlElement>().Select(e => new DTMFunction(e)).ToArray();
            StandardFunctions = deviceType.SelectNodes("StandardFunction").Cast<XmlElement>().Select(e => new DTMStandardFunction(e)).ToArray();
        }

        public DTMFunction[] Functions { get; private set; }

        public DTMStandardFunction[] StandardFunctions { get; private set; }
    }

    /// <summary>
    /// A device-specific function of a DTM.
    /// </summary>
    public class DTMFunction
    {
        internal DTMFunction(XmlElement element)
        {
            FunctionID = element.GetAttribute("id");
            Name = element.GetAttribute("name");
            IsPrintable = element.GetAttribute("printable") == "true";
            OpensWindow = element.GetAttribute("window") == "true";
        }

        public string FunctionID { get; private set; }

        public string Name { get; private set; }

        /// <summary>
        /// Whether the DTM documents this function for printing.
        /// </summary>
        public bool IsPrintable { get; private set; }

        /// <summary>
        /// Whether running the function asks the frame for a window.
        /// </summary>
        internal bool OpensWindow { get; private set; }
    }

    /// <summary>
    /// An FDT standard function of a DTM (offline parameterize, ...).
    /// </summary>
    public class DTMStandardFunction
    {
        internal DTMStandardFunction(XmlElement element)
        {
            FunctionID = element.GetAttribute("id");
            Name = element.GetAttribute("name");
            IsPrintable = element.GetAttribute("printable") == "true";
        }

        public string FunctionID { get; private set; }

        public string Name { get; private set; }

        public bool IsPrintable { get; private set; }
    }
}
