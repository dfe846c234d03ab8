// Stand-in for the FDT container's device catalog (OEMFDTContainer.Runtime.DTMCatalogData): the
// device types supported by the installed DTMs, read from DeviceCatalog.xml beside this file.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using OEMFDTContainer.Runtime.Exceptions;

namespace OEMFDTContainer.Runtime.DTMCatalogData
{
    /// <summary>
    /// Kind of DTM behind a device type. <see cref="All"/> is only a query value.
    /// </summary>
    public enum DTMType
    {
        Device,
        Communication,
        Both,
        All
    }

    public class VendorInfo
    {
        public VendorInfo(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// A bus protocol that a device type requires.
    /// </summary>
    public class ProtocolInfo
    {
        public ProtocolInfo(string protocolId, string name)
        {
            ProtocolID = protocolId;
            Name = name;
        }

        /// <summary>
        /// The protocol's GUID as text, without braces.
        /// </summary>
        public string ProtocolID { get; private set; }

        public string Name { get; private set; }
    }

    /// <summary>
    /// One catalog entry: a device type supported by an installed DTM.
    /// </summary>
    public class DeviceTypeInfo
    {
        private Image deviceIcon;

        internal DeviceTypeInfo(XmlElement element)
        {
            Element = element;
            Id = element.GetAttribute("id");
            Name = element.GetAttribute("name");
            Version = element.GetAttribute("version");
            Vendor = new VendorInfo(element.GetAttribute("vendor"));
            DTMType = (DTMType)Enum.Parse(typeof(DTMType), element.GetAttribute("dtmType"));
            XmlNodeList protocols = element.SelectNodes("Protocol");
            if (protocols.Count > 0)
            {
                RequiredProtocols = protocols.Cast<XmlElement>()
                    .Select(p => new ProtocolInfo(p.GetAttribute("id"), p.GetAttribute("name"))).ToArray();
            }
        }

        /// <summary>
        /// The catalog's key for this device type.
        /// </summary>
        public string Id { get; private set; }

        public string Name { get; private set; }

        public string Version { get; private set; }

        public VendorInfo Vendor { get; private set; }

        public DTMType DTMType { get; private set; }

        /// <summary>
        /// The protocols the device type requires, or null when it requires none.
        /// </summary>
        public ProtocolInfo[] RequiredProtocols { get; private set; }

        /// <summary>
        /// The FDT DtmDeviceType XML of this device type.
        /// </summary>
        public string FDTXml
        {
            get
            {
                const string fdt = "x-schema:FDTDataTypesSchema.xml";
                XmlDocument document = new XmlDocument();
                XmlElement deviceType = document.CreateElement("fdt", "DtmDeviceType", fdt);
                deviceType.SetAttribute("deviceTypeInformation", Element.GetAttribute("deviceTypeInformation"));
                deviceType.SetAttribute("manufacturerId", fdt, Element.GetAttribute("manufacturerId"));
                deviceType.SetAttribute("deviceTypeId", fdt, Element.GetAttribute("deviceTypeId"));
                deviceType.SetAttribute("descriptor", fdt, Element.GetAttribute("descriptor"));
                deviceType.SetAttribute("name", fdt, Name);
                document.AppendChild(deviceType);
                return document.OuterXml;
            }
        }

        /// <summary>
        /// The device type's icon: a 48 x 48 badge in the catalog's colour with the name's initial.
        /// </summary>
        public Image DeviceIcon
        {
            get
            {
                if (deviceIcon == null)
                {
                    Bitmap bitmap = new Bitmap(48, 48);
                    using (Graphics g = Graphics.FromImage(bitmap))
                    using (Brush brush = new SolidBrush(ColorTranslator.FromHtml(Element.GetAttribute("color"))))
                    using (Font font = new Font(FontFamily.GenericSansSerif, 20F, FontStyle.Bold, GraphicsUnit.Pixel))
                    using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                    {
                        g.Clear(Color.Transparent);
                        g.FillRectangle(brush, 4, 4, 40, 40);
                        g.DrawString(Name.Substring(0, 1), font, Brushes.White, new RectangleF(4, 4, 40, 40), format);
                    }
                    deviceIcon = bitmap;
                }
                return deviceIcon;
            }
        }

        /// <summary>
        /// The catalog data of this device type, read by the DTM.
        /// </summary>
        internal XmlElement Element { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Entry point to the device catalog.
    /// </summary>
    public static partial class DTMCatalog
    {
        /// <summary>
        /// The catalog file: FdtContainer/DeviceCatalog.xml beside the container assembly (its
        /// original place, also when the assembly runs from a shadow copy).
        /// </summary>
        public static string FileName
        {
            get
            {
                string assembly = new Uri(typeof(DTMCatalog).Assembly.CodeBase).LocalPath;
                return Path.Combine(Path.GetDirectoryName(assembly), "FdtContainer", "DeviceCatalog.xml");
            }
        }

        /// <summary>
        /// Reads every device type of the catalog file.
        /// </summary>
        public static DeviceTypeInfo[] Load()
        {
            return Load(FileName);
        }

        public static DeviceTypeInfo[] Load(string fileName)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(fileName);
            return document.DocumentElement.SelectNodes("DeviceType").Cast<XmlElement>()
                .Select(e => new DeviceTypeInfo(e)).ToArray();
        }

        /// <summary>
        /// Reads the catalog again, reporting each device type found to <paramref name="progress"/>.
        /// </summary>
        public static DeviceTypeInfo[] Update(EventHandler<ProgressEventArgs> progress)
        {
            DeviceTypeInfo[] deviceTypes = Load();
            for (int i = 0; i < deviceTypes.Length; i++)
            {
                if (progress != null)
                {
                    progress(null, new ProgressEventArgs(deviceTypes[i].Name, (i + 1) * 100 / deviceTypes.Length));
                }
            }
            return deviceTypes;
        }

        /// <summary>
        /// The device type with the given <see cref="DeviceTypeInfo.Id"/>.
        /// </summary>
        /// <exception cref="DTMNotInstalledException">No installed DTM supports that device type.</exception>
        public static DeviceTypeInfo Find(string id)
        {
            DeviceTypeInfo deviceType = Load().FirstOrDefault(d => d.Id == id);
            if (deviceType == null)
            {
                throw new DTMNotInstalledException(string.Format(CultureInfo.InvariantCulture, "No DTM is installed for the device type '{0}'.", id));
            }
            return deviceType;
        }
    }
}
