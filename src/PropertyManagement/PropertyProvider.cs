/*
 * Keeps a dictionary of named string properties for the "FDT" domain, seeded in the constructor.
 * Callers read, set and subscribe by IDs that may carry a case-insensitive "FDT::" prefix, which
 * is stripped before lookup. A few IDs that are not stored are computed on each read from
 * ToolIdentity or ProjectService. Changes on subscribed properties go out through
 * propertyService.NotifyChange under their prefixed name. Incoming NotifyChange calls are
 * republished as the global InformationChanged event. Construction reads ShowArea.xml under the
 * startup folder, so that file must exist.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using MelteRel.ApplicationBase.Common.DataObjects;
using MelteRel.ApplicationBase.Interface.PropertyManagement;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.Infrastructure.Interface;
using System;
using JaldeMex.Cet.LookAndFeel;
using System.Windows.Forms;
using OEMFDTContainer.Runtime.Callbacks;

namespace MelteRel.ApplicationBase.Common.PropertyManagement
{
    public class PropertyProvider : IPropertyProvider, IPropertyCallback
    {
        #region consts

        private const string CURRENT_DOMAIN = "FDT";
        /// <summary>
        /// "FDT::" is both stripped from incoming IDs and prepended to outgoing change
        /// notifications.
        /// </summary>
        private const string DOMAIN_PREFIX = CURRENT_DOMAIN + "::";
        private const string PROPERTY_BUFFER_NAME = "Property";

        #endregion

        /// <summary>
        /// Keys are bare property names. Every entry holds a Property object except "PropertyList",
        /// whose value is null.
        /// </summary>
        private readonly Dictionary<string, IProperty> properties = new Dictionary<string, IProperty>();
        private IPropertyService propertyService;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyProvider"/> class.
        /// </summary>
        public PropertyProvider()
        {
            // The null entry makes "PropertyList" appear in the list buffer. GetProperty answers
            // it before the dictionary lookup, and SetProperty and Subscribe refuse it because its
            // value is null.
            properties.Add("PropertyList", null);
            properties.Add("fdtDomainId", new Property("fdtDomainId", CURRENT_DOMAIN));
            properties.Add("IsPS3Fdt", new Property("IsPS3Fdt", "true"));
            properties.Add("ActiveAction", new Property("ActiveAction", string.Empty));
            // Runs during construction, so a missing or unreadable ShowArea.xml makes the
            // constructor throw.
            string showAreaBuffer = GetShowAreaBuffer();
            properties.Add("ShowArea", new Property("ShowArea", showAreaBuffer));
            properties.Add("SoftwareRevision",
                           new Property("SoftwareRevision", ""));
        }

        /// <summary>
        /// The file is a string.Format template whose {0}, {1} and {2} receive "false", "true" and
        /// "true". Any literal braces in it must be doubled, or string.Format throws
        /// FormatException.
        /// </summary>
        private string GetShowAreaBuffer()
        {
            string xmlFilePath = Path.Combine(Application.StartupPath, "./data/Xml/ShowArea.xml");
            string initialBuffer = File.ReadAllText(xmlFilePath);
            string buffer = string.Format(initialBuffer, "false", "true", "true");
            ValidateXmlBuffer(buffer);
            return buffer;
        }

        /// <summary>
        /// Parses the buffer, reads the schema file and validates against it. Any validation event
        /// turns the result false. Any exception, such as malformed XML or a missing schema file,
        /// returns false instead of propagating.
        /// </summary>
        private bool ValidateXmlBuffer(string xmlBuffer)
        {
            string schemaFilePath = Path.Combine(Application.StartupPath, "./data/Schemas/ShowAreaSchema.xsd");
            XmlDocument doc = new XmlDocument();
            // With no resolver, no external resources are fetched while the buffer is loaded.
            doc.XmlResolver = null;

            bool validationStatus = true;
            try
            {
                doc.LoadXml(xmlBuffer);
                XmlSchema schema;
                using (System.IO.StreamReader reader = new System.IO.StreamReader(schemaFilePath))
                    schema = XmlSchema.Read(reader, null);
                doc.Schemas.Add(schema);
                // Because a handler is supplied, schema errors and warnings call it instead of
                // throwing. Each call clears validationStatus, and validation carries on to the
                // end.
                doc.Validate(delegate(object sender, ValidationEventArgs args) 
                {
                    validationStatus = false; 
                });
            }
            catch (System.Exception)
            {
                return false;
            }
            return validationStatus;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyProvider"/> class.
        /// </summary>
        /// <param name="propertyService">The property service.</param>
        public PropertyProvider(IPropertyService propertyService) : this()
        {
            // this() has already seeded the property table, so only the service reference is added
            // here.
            this.propertyService = propertyService;
        }

        #region IPropertyProvider Members

        /// <summary>
        /// Published globally through the event broker. The empty delegate means raising it never
        /// meets a null invocation list, even with no subscribers.
        /// </summary>
        [EventPublication("InformationChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<KeyValuePair<string, string>>> InformationChanged = delegate { };

        /// <summary>
        /// Injected as a required service. PropertyProvider_PropertyChanged depends on it being
        /// set, either here or by the second constructor.
        /// </summary>
        [ServiceDependency(Required = true)]
        public IPropertyService PropertyService
        {
            set { propertyService = value; }
        }

        [ServiceDependency]
        public IToolIdentity ToolIdentity { get; set; }

        [ServiceDependency]
        public IProjectService ProjectService { get; set; }

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <param name="propertyID">The property ID.</param>
        public string GetProperty(string propertyID)
        {
            // Returning early also keeps a null ID away from GetPropertyKeyInternal, which would
            // throw on it.
            if (string.IsNullOrEmpty(propertyID))
                return null;
            // Case is ignored in the prefix, so "fdt::ShowArea" and "ShowArea" both resolve to the
            // key "ShowArea".
            string propertyKey = GetPropertyKeyInternal(propertyID);

            // PropertyList
            if (propertyKey == "PropertyList")
            {
                // The list is rebuilt on every call, so it reflects entries added or removed since
                // construction.
                return GetPropertyListBuffer();
            }

            // Computed IDs apply only when no stored entry has that name. A property later added
            // as "ProjectName" would therefore hide the computed value.
            if (!properties.ContainsKey(propertyKey))
            {
                switch (propertyKey)
                {
                    case "ToolIdentification":
                        return GetToolIdentification();
                    case "ProjectPasswordEnabled":
                        // Without a project service or an active project the answer is null.
                        // Otherwise it is "true" when the project has a non-empty ProtectionHash
                        // and "false" when it does not.
                        if (ProjectService == null || ProjectService.ActiveProject == null)
                            return null;
                        return !string.IsNullOrEmpty(ProjectService.Project.ProtectionHash) ? "true" : "false";
                    case "ProjectPassword":
                        if (ProjectService == null || ProjectService.ActiveProject == null)
                            return null;
                        return Utility.GetClearText(ProjectService.Project.ProtectionHash);
                    case "ProjectName":
                        if (ProjectService != null && ProjectService.ActiveProject != null)
                        {
                            // Example on Windows: "C:\Data\Plant.A.prj" yields "Plant.A.prj" after
                            // the last separator, then "Plant" before the first dot. When there is
                            // no separator, LastIndexOf gives -1 and Substring(0) keeps the whole
                            // name.
                            string projectName = ProjectService.Project.Name;
                            int i = projectName.LastIndexOf(Path.DirectorySeparatorChar);

                            projectName = projectName.Substring(i + 1);
                            if (projectName.IndexOf(".") >= 0)
                                projectName = projectName.Substring(0, projectName.IndexOf("."));

                            // Names are capped at 30 characters, after the folder and extension
                            // are removed.
                            if (projectName.Length > 30)
                                projectName = projectName.Substring(0, 30);

                            return projectName;

                        }
                        return null;
                    default:
                        return null;
                }
            }
            else
            {
                // Only "PropertyList" holds null, and it was answered earlier, so Value is read
                // from a non-null Property here.
                return properties[propertyKey].Value;
            }
        }

        /// <summary>
        /// Returns null without a tool identity. Otherwise it returns an XML document with an XML
        /// declaration, in the form &lt;ToolIdentification&gt;&lt;Name value=.../&gt;&lt;Version
        /// value=.../&gt;&lt;CetLevel value="Cet2"/&gt;&lt;/ToolIdentification&gt;. Attribute
        /// values are escaped by the writer.
        /// </summary>
        private string GetToolIdentification()
        {
            if (ToolIdentity == null)
                return null;
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();

            // Disposing the writer flushes its buffered output into sb, so sb is read only after
            // the using block ends.
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("ToolIdentification");

                writer.WriteStartElement("Name");
                writer.WriteAttributeString("value", ToolIdentity.ProgramName);
                writer.WriteEndElement();

                writer.WriteStartElement("Version");
                writer.WriteAttributeString("value", ToolIdentity.ProgramVersion);
                writer.WriteEndElement();

                writer.WriteStartElement("CetLevel");
                writer.WriteAttributeString("value", "Cet2");
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndDocument();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Adds the property.
        /// </summary>
        /// <param name="propertyID">The property ID.</param>
        /// <param name="value">The value.</param>
        public bool AddProperty(string propertyID, string value)
        {
            // Returns false for an empty or already present ID and never overwrites. The ID is
            // stored exactly as given, without the prefix stripping that GetProperty, SetProperty
            // and Subscribe apply.
            if (string.IsNullOrEmpty(propertyID))
                return false;

            if (properties.ContainsKey(propertyID))
                return false;

            properties.Add(propertyID, new Property(propertyID, value));
            return true;
        }

        /// <summary>
        /// Removes the property.
        /// </summary>
        /// <param name="propertyID">The property ID.</param>
        public bool RemoveProperty(string propertyID)
        {
            // Matches the ID literally. It can remove seeded entries too; after "PropertyList" is
            // removed, GetProperty still returns the list, because it checks that name before the
            // lookup.
            if (string.IsNullOrEmpty(propertyID))
                return false;

            if (!properties.ContainsKey(propertyID))
                return false;

            properties.Remove(propertyID);
            return true;
        }

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <param name="propertyID">The property ID.</param>
        /// <param name="value">The value.</param>
        public void SetProperty(string propertyID, string value)
        {
            if (string.IsNullOrEmpty(propertyID))
                return;

            // Unknown IDs and the null "PropertyList" entry are silently ignored. SetProperty
            // never creates an entry; AddProperty does that.
            string propertyKey = GetPropertyKeyInternal(propertyID);
            if (!properties.ContainsKey(propertyKey) || properties[propertyKey] == null)
                return;
            properties[propertyKey].Value = value;
        }

        /// <summary>
        /// Lists every stored key, "PropertyList" included, in the dictionary's enumeration order.
        /// For example, it yields &lt;PropertyList&gt;&lt;Property
        /// name="PropertyList"/&gt;&lt;Property name="fdtDomainId"/&gt;...&lt;/PropertyList&gt;.
        /// Computed IDs such as "ProjectName" are not listed.
        /// </summary>
        private string GetPropertyListBuffer()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<PropertyList>");

            foreach (string propName in properties.Keys)
            {
                sb.Append("<Property name=\"" + propName + "\"/>");
            }

            sb.Append("</PropertyList>");

            return sb.ToString();
        }

        /// <summary>
        /// Subscribes the specified property ID.
        /// </summary>
        /// <param name="propertyID">The property ID.</param>
        public bool Subscribe(string propertyID)
        {
            if (string.IsNullOrEmpty(propertyID))
                return false;

            string propertyKey = GetPropertyKeyInternal(propertyID);
            if (!properties.ContainsKey(propertyKey) || properties[propertyKey] == null)
                return false;
            // Event handlers stack, so subscribing twice forwards each change twice, and one
            // UnSubscribe removes only one of them.
            properties[propertyKey].PropertyChanged += PropertyProvider_PropertyChanged;
            return true;
        }

        /// <summary>
        /// Uns the subscribe.
        /// </summary>
        /// <param name="propertyID">The property ID.</param>
        public bool UnSubscribe(string propertyID)
        {
            if (string.IsNullOrEmpty(propertyID))
                return false;
            string propertyKey = GetPropertyKeyInternal(propertyID);
            if (!properties.ContainsKey(propertyKey) || properties[propertyKey] == null)
                return false;
            // Removing a handler that was never attached has no effect, yet the method still
            // returns true for a known property.
            properties[propertyKey].PropertyChanged -= PropertyProvider_PropertyChanged;
            return true;
        }

        /// <summary>
        /// Sends "FDT" as the source and the prefixed name, so a change to ShowArea is reported as
        /// "FDT::ShowArea" with its current value.
        /// </summary>
        private void PropertyProvider_PropertyChanged(object sender, PropertyEventArgs e)
        {
            // notify change to property service
            // the notification is propagated to all subscribers cross-domain
            // IMPORTANT : add the prefix FDT to sub domains
            propertyService.NotifyChange(CURRENT_DOMAIN, DOMAIN_PREFIX + e.Property.Name, e.Property.Value);
        }

        /// <summary>
        /// Notifies the change.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="propertyID">The property ID.</param>
        /// <param name="value">The value.</param>
        public int NotifyChange(string source, string propertyID, string value)
        {
            // Called by the property service for incoming changes. The source string becomes the
            // event sender, the ID and value become the event data, and the return is always 0.
            KeyValuePair<string, string> item = new KeyValuePair<string, string>(propertyID, value);
            OnInformationChanged(source, item);
            return 0;
        }

        /// <summary>
        /// Properties this instance.
        /// </summary>
        public List<IProperty> Properties()
        {
            return null;
        }

        private void OnInformationChanged(object sender, KeyValuePair<string, string> data)
        {
            InformationChanged(sender, new EventArgs<KeyValuePair<string, string>>(data));
        }

        /// <summary>
        /// Finds the prefix anywhere in the ID, ignoring case under the current culture, and keeps
        /// the text after its first occurrence. So "fdt::X" and "Dev.FDT::X" both give "X", while
        /// an ID with no prefix is returned unchanged.
        /// </summary>
        private static string GetPropertyKeyInternal(string propertyID)
        {
            string propertyKey = propertyID;

            // retrieves p look for the property name
            // e.g. if propertyID = FDT::PropertyID, then 
            // 'PropertyID' is the property name
            int index = propertyID.IndexOf(DOMAIN_PREFIX,
                                           0, StringComparison.CurrentCultureIgnoreCase);
            if (index != -1)
            {
                propertyKey = propertyID.Substring(index + DOMAIN_PREFIX.Length);
            }

            return propertyKey;
        }

        #endregion
    }
}
