// Stand-in for a DTM (an FDT device driver) as the container runs it: it documents its functions
// and shows its parameters, both from the device type's data in the device catalog.
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Jigfdt.Fdt100;
using OEMFDTContainer.Runtime.Callbacks;

namespace OEMFDTContainer.Runtime
{
    /// <summary>
    /// The documentation part of a DTM. The XML has the root FDT in the DTM documentation
    /// namespace, the identification attributes on it, one fdt:VersionInformation, and one
    /// DocumentGroup (fdt:name) per parameter group holding a DocumentVariable per parameter with
    /// its unit (fdt:EnumeratorEntry) and range (fdt:LowerRange, fdt:UpperRange). A device type
    /// marked parameterTables="true" in the catalog adds the vendor's tables (DtmParameterTables.cs).
    /// </summary>
    internal sealed partial class DtmDocumentation : IDtmDocumentation
    {
        private const string Dns = "x-schema:DTMDocumentationSchema.xml";
        private const string Fdt = "x-schema:FDTDataTypesSchema.xml";
        private const string Dtmi = "x-schema:DTMInformationSchema.xml";

        private readonly XmlElement deviceType;

        public DtmDocumentation(XmlElement deviceType)
        {
            this.deviceType = deviceType;
        }

        public string GetDocumentation(string functionCall)
        {
            XmlElement function = deviceType.SelectNodes("Function|StandardFunction").Cast<XmlElement>()
                .FirstOrDefault(f => f.GetAttribute("id") == functionCall);
            StringWriter text = new StringWriter();
            using (XmlWriter w = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("FDT", Dns);
                w.WriteAttributeString("xmlns", "fdt", null, Fdt);
                w.WriteAttributeString("xmlns", "dtmi", null, Dtmi);
                w.WriteAttributeString("title", function == null ? functionCall : function.GetAttribute("name"));
                w.WriteAttributeString("fdt", "manufacturerId", Fdt, deviceType.GetAttribute("manufacturerId"));
                w.WriteAttributeString("fdt", "deviceTypeId", Fdt, deviceType.GetAttribute("deviceTypeId"));
                w.WriteAttributeString("fdt", "descriptor", Fdt, deviceType.GetAttribute("descriptor"));
                w.WriteAttributeString("dtmi", "deviceTypeInformation", Dtmi, deviceType.GetAttribute("deviceTypeInformation"));
                w.WriteAttributeString("fdt", "date", Fdt, deviceType.GetAttribute("date"));
                w.WriteAttributeString("fdt", "classificationId", Fdt, deviceType.GetAttribute("classificationId"));
                w.WriteAttributeString("fdt", "name", Fdt, deviceType.GetAttribute("name"));

                w.WriteStartElement("fdt", "VersionInformation", Fdt);
                w.WriteAttributeString("name", deviceType.GetAttribute("dtmName"));
                w.WriteAttributeString("vendor", deviceType.GetAttribute("vendor"));
                w.WriteAttributeString("version", deviceType.GetAttribute("version"));
                w.WriteAttributeString("date", deviceType.GetAttribute("date"));
                w.WriteAttributeString("descriptor", deviceType.GetAttribute("dtmName") + " for " + deviceType.GetAttribute("name"));
                w.WriteEndElement();

                foreach (XmlElement group in deviceType.SelectNodes("Group"))
                {
                    w.WriteStartElement("DocumentGroup", Dns);
                    w.WriteAttributeString("fdt", "name", Fdt, group.GetAttribute("name"));
                    foreach (XmlElement parameter in group.SelectNodes("Parameter"))
                    {
                        w.WriteStartElement("DocumentVariable", Dns);
                        w.WriteAttributeString("fdt", "name", Fdt, parameter.GetAttribute("name"));
                        w.WriteAttributeString("fdt", "descriptor", Fdt, parameter.GetAttribute("descriptor"));
                        w.WriteAttributeString("fdt", "display", Fdt, parameter.GetAttribute("value"));
                        w.WriteAttributeString("fdt", "statusFlag", Fdt, "default");
                        w.WriteStartElement("fdt", "Unit", Fdt);
                        w.WriteStartElement("fdt", "EnumeratorEntry", Fdt);
                        w.WriteAttributeString("name", parameter.GetAttribute("unit"));
                        w.WriteEndElement();
                        w.WriteEndElement();
                        WriteRange(w, "LowerRange", parameter.GetAttribute("min"));
                        WriteRange(w, "UpperRange", parameter.GetAttribute("max"));
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                if (deviceType.GetAttribute("parameterTables") == "true")
                {
                    WriteParameterTables(w, function == null ? functionCall : function.GetAttribute("name"));
                }
                w.WriteEndElement();
            }
            return text.ToString();
        }

        private static void WriteRange(XmlWriter w, string name, string number)
        {
            w.WriteStartElement("fdt", name, Fdt);
            w.WriteStartElement("fdt", "NumberData", Fdt);
            w.WriteAttributeString("number", number);
            w.WriteEndElement();
            w.WriteEndElement();
        }
    }

    /// <summary>
    /// The user interface of a DTM function: a list of the device type's parameters, under the
    /// DTM's tool bar (when the frame's ShowArea asks for it) with its connection buttons and the
    /// frame's project and tool, read from the frame's properties.
    /// </summary>
    internal sealed class DtmWindow : IEnvironmentWindowCallback
    {
        private readonly DTMListItem item;
        private readonly XmlElement deviceType;
        private ListView view;
        private Panel frame;
        private ToolStripButton connect;
        private ToolStripButton disconnect;

        public DtmWindow(DTMListItem item)
        {
            this.item = item;
            deviceType = item.DTMDeviceTypeInfo.DeviceTypeInfo.Element;
        }

        public Control GetUserInterface()
        {
            if (view == null)
            {
                view = new ListView { View = View.Details, Dock = DockStyle.Fill, FullRowSelect = true };
                view.Columns.Add("Group", 100);
                view.Columns.Add("Name", 100);
                view.Columns.Add("Descriptor", 220);
                view.Columns.Add("Value", 80);
                view.Columns.Add("Unit", 60);
                foreach (XmlElement parameter in deviceType.SelectNodes("Group/Parameter"))
                {
                    view.Items.Add(new ListViewItem(new[]
                    {
                        ((XmlElement)parameter.ParentNode).GetAttribute("name"), parameter.GetAttribute("name"),
                        parameter.GetAttribute("descriptor"), parameter.GetAttribute("value"), parameter.GetAttribute("unit")
                    }));
                }
                connect = new ToolStripButton("Connect", null, delegate { item.Connect(); ShowConnection(); });
                disconnect = new ToolStripButton("Disconnect", null, delegate { item.Disconnect(); ShowConnection(); });
                ToolStrip toolBar = new ToolStrip();
                toolBar.Items.AddRange(new ToolStripItem[] { connect, disconnect, new ToolStripSeparator(), new ToolStripLabel(GetFrameText()) });
                toolBar.Visible = item.ShowsArea("ToolBar");
                frame = new Panel { Dock = DockStyle.Fill };
                frame.Controls.Add(view);
                frame.Controls.Add(toolBar);
                ShowConnection();
            }
            return frame;
        }

        public void OnWindowClosed()
        {
            if (view != null)
            {
                view.Dispose();
                frame.Dispose();
                view = null;
            }
        }

        private void ShowConnection()
        {
            connect.Enabled = !item.IsConnected;
            disconnect.Enabled = item.IsConnected;
        }

        /// <summary>
        /// "Project (password protected) - Tool V1.0", from the frame's properties.
        /// </summary>
        private string GetFrameText()
        {
            string text = item.GetFrameProperty("ProjectName") ?? string.Empty;
            if (item.GetFrameProperty("ProjectPasswordEnabled") == "true")
            {
                text += " (password protected)";
            }
            string tool = item.GetFrameProperty("ToolIdentification");
            if (!string.IsNullOrEmpty(tool))
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(tool);
                text += " - " + document.SelectSingleNode("ToolIdentification/Name/@value").Value + " V" +
                        document.SelectSingleNode("ToolIdentification/Version/@value").Value;
            }
            return text;
        }
    }
}
