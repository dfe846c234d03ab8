using System.Xml.Serialization;

namespace MelteRel.ApplicationBase.Common.DataObjects.DeviceHelpData
{
    /// <summary>
    /// Root of a device's help menu description:
    /// &lt;HelpProviders&gt;&lt;HelpItem&gt;&lt;MenuItem displayedMenuName="..."&gt;&lt;HelpItem&gt;...
    /// &lt;/HelpItem&gt;&lt;/MenuItem&gt;&lt;/HelpItem&gt;&lt;HelpItem&gt;&lt;FileItem displayedName="..." fileName="..."/&gt;
    /// &lt;/HelpItem&gt;&lt;/HelpProviders&gt;
    /// </summary>
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class HelpProviders
    {
        [XmlElement("HelpItem")]
        public HelpItemType[] HelpItem { get; set; }
    }

    /// <summary>
    /// One entry of a help menu: Item is either a submenu or a file.
    /// </summary>
    public class HelpItemType
    {
        [XmlElement("FileItem", typeof(HelpItemTypeFileItem))]
        [XmlElement("MenuItem", typeof(HelpItemTypeMenuItem))]
        public object Item { get; set; }
    }

    /// <summary>
    /// A submenu with its own entries.
    /// </summary>
    public class HelpItemTypeMenuItem
    {
        [XmlElement("HelpItem")]
        public HelpItemType[] HelpItem { get; set; }

        [XmlAttribute]
        public string displayedMenuName { get; set; }
    }

    /// <summary>
    /// A help file, opened with the program that the system associates with it.
    /// </summary>
    public class HelpItemTypeFileItem
    {
        [XmlAttribute]
        public string displayedName { get; set; }

        [XmlAttribute]
        public string fileName { get; set; }
    }
}
