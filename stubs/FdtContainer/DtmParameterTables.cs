// Stand-in for a DTM's documentation (see Dtm.cs): the vendor's own tables that some DTMs add to
// the FDT documentation of their functions, from the device type's data in the device catalog.
using System.Xml;

namespace OEMFDTContainer.Runtime
{
    internal sealed partial class DtmDocumentation
    {
        /// <summary>
        /// The vendor's own tables, outside any namespace, that some DTMs add to their
        /// documentation: the device's configuration (TopologyInfo) and one ParameterTable whose
        /// NestedTable per group holds a Parameter per parameter, one cell (colId, value) per column.
        /// </summary>
        private void WriteParameterTables(XmlWriter w, string label)
        {
            XmlElement protocol = (XmlElement)deviceType.SelectSingleNode("Protocol");
            WriteTopologyInfo(w, "Device", deviceType.GetAttribute("name"));
            WriteTopologyInfo(w, "Communication", protocol == null ? string.Empty : protocol.GetAttribute("name"));
            WriteTopologyInfo(w, "DTM", deviceType.GetAttribute("dtmName") + " " + deviceType.GetAttribute("version"));

            string[][] columns =
            {
                new[] { "Code", "Code", "name" }, new[] { "LongLabel", "Long Label", "descriptor" },
                new[] { "CurrentValue", "Current Value", "value" }, new[] { "DefaultValue", "Default Value", "value" },
                new[] { "MinValue", "Min Value", "min" }, new[] { "MaxValue", "Max Value", "max" }
            };
            w.WriteStartElement("ParameterTable", string.Empty);
            w.WriteAttributeString("label", label);
            w.WriteStartElement("TableHeader", string.Empty);
            foreach (string[] column in columns)
            {
                w.WriteStartElement("ColumnHeader", string.Empty);
                w.WriteAttributeString("id", column[0]);
                w.WriteAttributeString("label", column[1]);
                w.WriteEndElement();
            }
            w.WriteEndElement();
            foreach (XmlElement group in deviceType.SelectNodes("Group"))
            {
                w.WriteStartElement("NestedTable", string.Empty);
                w.WriteAttributeString("label", group.GetAttribute("name"));
                foreach (XmlElement parameter in group.SelectNodes("Parameter"))
                {
                    w.WriteStartElement("Parameter", string.Empty);
                    foreach (string[] column in columns)
                    {
                        string value = parameter.GetAttribute(column[2]);
                        w.WriteStartElement("Cell", string.Empty);
                        w.WriteAttributeString("colId", column[0]);
                        w.WriteAttributeString("value", column[2] == "value" ? value + " " + parameter.GetAttribute("unit") : value);
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        private static void WriteTopologyInfo(XmlWriter w, string descriptor, string value)
        {
            w.WriteStartElement("TopologyInfo", string.Empty);
            w.WriteAttributeString("descriptor", descriptor);
            w.WriteAttributeString("value", value);
            w.WriteEndElement();
        }
    }
}
