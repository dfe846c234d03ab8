#region using directives

using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Xml;
using MSXML2;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using MelteRel.ApplicationBase.Common.Helpers;
using MelteRel.ApplicationBase.Common.Properties;
using MelteRel.ApplicationBase.Interface.ProjectManagement;
using MelteRel.ApplicationBase.Interface.Services;
using MelteRel.Infrastructure.Interface.Services;
using JaldeMex.Cet.LookAndFeel;

#endregion



namespace MelteRel.ApplicationBase.Common.Services
{
    /// <summary>
    /// Builds the report HTML. It collects XML documentation from the active device's DTM, appends
    /// tool metadata, then applies the XSL loaded once at construction.
    /// </summary>
    [Service(typeof(IPrintManagementService))]
    public class PrintManagementService : IPrintManagementService
    {
        #region Constants

        private const string SCHEMA_FOLDER = "FDT XML Schemas";

        // Query string to select nodes from xml transformed in html. Setting template
        // for every View into the DTMDocumentationStyle.xsl file
        private const string QUERY_STRING_DTM = "//DTMStyleForCompleteDocument/*";

        // Style Sheet resource file
        private const string XSL_DTM_DOCUMENTATION_STYLE = "\\DTMDocumentationStyle.xsl";

        // Document metadata. SoMove root elements and attributes names
        private const string XML_ELEMENT_SOMOVEINFO = "SoMoveInfo";
        
        private const string XML_ELEMENT_FDTINFO = "FdtInfo";
        private const string XML_ELEMENT_DTMINFO = "DtmInfo";

        private const string XML_ATTRIB_TITLE = "Title";
        private const string XML_ATTRIB_VERSION = "Version";
        private const string XML_ATTRIB_COPYRIGHT = "Copyright";
        
        private const string XML_ATTRIB_DATE = "Date";
        private const string XML_ATTRIB_DATE_FORMAT = "dd-MMMM-yyyy";

        private const string XML_ATTRIB_DEVICEINFORMATION = "DeviceInformation";
        private const string XML_ATTRIB_DEVICETYPE = "DeviceType";
        private const string XML_ATTRIB_DEVICENAME = "DeviceName";
        private const string XML_ATTRIB_DESCRIPTION = "Description";
        private const string XML_ATTRIB_VENDOR = "Vendor";
        private const string XML_ATTRIB_MANUFACTURER = "Manufacturer";

        private const string XML_ATTRIB_IMAGE = "Image";
        
        private const string XML_ATTRIB_PARAMETER = "Parameter";
        private const string XML_ATTRIB_VALUE = "Value";
        private const string XML_ATTRIB_LOWERVALUE = "LowerValue";
        private const string XML_ATTRIB_UPPERVALUE = "UpperValue";



        // Used for documentation
        private const string XML_ROOT_FDT = "FDT";

        private const string IMAGE_PATH = "Data\\Images\\";

        private const string HTML_OPEN_TAGS = "<html><head><div>";
        private const string HTML_CLOSE_TAGS = "</div></head></html>";

        private const string IMAGE_NAME = "SoMoveLite.png";

        #endregion

        private PrinterSettings printerSettings;
        private PageSettings pageSettings;

        private IProjectService projectService;

        MSXML2.DOMDocument30 m_styleSheetDOM;
        private IToolIdentity toolIdentityService;

        [InjectionConstructor]
        public PrintManagementService([ServiceDependency]IProjectService projectService, [ServiceDependency]IToolIdentity toolIdentityService)
        {
            this.projectService = projectService;
            this.toolIdentityService = toolIdentityService;

            // Loaded once. If the file is missing or fails to parse, m_styleSheetDOM stays null
            // and Transform hands back the XML untransformed.
            SetStyleSheet(toolIdentityService.ToolDataPath + "\\" + SCHEMA_FOLDER + XSL_DTM_DOCUMENTATION_STYLE);
            printerSettings = new PrinterSettings();
        
            pageSettings = new PageSettings();
        }



        #region IPrintManagementService Members

        

        public PrinterSettings PrinterSettings
        {
            get
            {
                return printerSettings;
            }
            set
            {
                printerSettings = value;
            }
        }

        public PageSettings PageSettings
        {
            get
            {
                return pageSettings;
            }
            set
            {
               pageSettings = value;
            }
        }

        /// <summary>
        /// Regenerated on every read, because each get opens the DTM and queries its documentation
        /// again.
        /// </summary>
        public string HtmlData
        {
            get
            {
                return Transform(GetDocumentationXML());
            }

        }



        #region PUBLIC METHODS

        /// <summary>
        /// Generates the Xml Documentation of the selected node.
        /// </summary>
        /// <returns></returns>
        public string GetDocumentationXML()

        {
            Dictionary<string, string> documents = new Dictionary<string, string>();

            XmlDocument rootDocument = null;
            {
                // ActiveNode must be an IDeviceBase, or the cast throws InvalidCastException. The
                // proxy is disposed at the end of this block, so every DTM call has to happen
                // inside it.
                using (OEMFDTContainer.Runtime.IDTMProxy dtmProxy = ((IDeviceBase)projectService.ActiveNode).DTMListItem.OpenDTM())
                {
                    {
                        Jigfdt.Fdt100.IDtmDocumentation dtm = dtmProxy.FDTDTM as Jigfdt.Fdt100.IDtmDocumentation;
                        // Yields an empty string when the DTM lacks IDtmDocumentation, but null
                        // when nothing is printable, so callers get two different empty results.
                        if (dtm == null)
                            return string.Empty;

                        int countOfStandardFunctions = dtmProxy.DTMFunctions.StandardFunctions.Length;
                        int countOfFunctions = dtmProxy.DTMFunctions.Functions.Length;

                        OEMFDTContainer.Runtime.Xml.DTMStandardFunction[] ListOfStandardFunctions = dtmProxy.DTMFunctions.StandardFunctions;
                        OEMFDTContainer.Runtime.Xml.DTMFunction[] ListOfFunctions = dtmProxy.DTMFunctions.Functions;
                        // Standard functions are queried before other functions. documents is a
                        // Dictionary, so a FunctionID appearing twice across both lists makes Add
                        // throw ArgumentException.
                        for (int i = 0; i < countOfStandardFunctions; i++) // Analysis the documentation of StandardFunction
                        {
                            if (ListOfStandardFunctions[i].IsPrintable)
                            {
                                string functionKeyId = ListOfStandardFunctions[i].FunctionID.ToString();
                                string documentation = dtmProxy.GetDocumentation(functionKeyId);

                                documents.Add(functionKeyId, documentation);
                            }
                        }

                        for (int i = 0; i < countOfFunctions; i++) // Analysis the documentation of Function
                        {
                            if (ListOfFunctions[i].IsPrintable)
                            {
                                string functionKeyId = ListOfFunctions[i].FunctionID.ToString();
                                string documentation = dtmProxy.GetDocumentation(functionKeyId);

                                documents.Add(functionKeyId, documentation);
                            }
                        }

 


                        bool rootLoaded = false;
                        rootDocument = new XmlDocument();
                        // With no resolver, DTDs and external entities referenced by the
                        // DTM-supplied XML are not fetched.
                        rootDocument.XmlResolver = null;

                        if (documents.Count == 0)
                            return null;

                        XmlDocument tempDocument = null;

                        // The first enumerated entry is loaded into rootDocument, and Dictionary
                        // does not guarantee enumeration order. Each later entry is parsed
                        // separately, so malformed XML in any entry throws XmlException, and its
                        // documentation is added under the first entry's root. The DTM's version
                        // information, which every entry repeats, is kept once.
                        foreach (KeyValuePair<string, string> documentInfo in documents)
                        {
                            if (!rootLoaded)
                            {
                                rootDocument.LoadXml(documentInfo.Value);
                                rootLoaded = true;
                            }
                            else
                            {
                                tempDocument = new XmlDocument();
                                tempDocument.XmlResolver = null;
                                tempDocument.LoadXml(documentInfo.Value);
                                foreach (XmlNode node in tempDocument.DocumentElement.ChildNodes)
                                    if (node.LocalName != "VersionInformation")
                                        rootDocument.DocumentElement.AppendChild(rootDocument.ImportNode(node, true));
                            }
                        }

                    }
                }
            }

            // Append the information of this document. Parameters constants like project name, file name, date, etc.
            {
                // Metadata goes under the first FDT element only. Without one, nothing is appended
                // and the XML is returned as loaded.
                XmlNodeList nodes = rootDocument.GetElementsByTagName(XML_ROOT_FDT);
                XmlNodeList metaData = GetSoMoveXmlNodes().ChildNodes;
                foreach (XmlNode item in metaData)
                {
                    if (nodes.Count > 0)
                        nodes[0].AppendChild(rootDocument.ImportNode(item, true));

                }

 

                // Get the Xml Document as XML
                return rootDocument.OuterXml;
            }
        }

        /// <summary>
        /// Transforms the Xml document to an Html using the given Style Sheet.
        /// If the Style sheet could not loaded, the method returns the input Xml.
        /// </summary>
        /// <param name="xmlToTransform">Xml document wide string</param>
        /// <returns>Html document wide string</returns>
        public string Transform(string xmlToTransform)
        {
            
            // In case that the Style sheet could not loaded we returns the xml
            string result = xmlToTransform;
            // Without a style sheet the input is returned unchanged, so callers may receive raw
            // XML rather than HTML.
            if (m_styleSheetDOM != null)
            {
                MSXML2.DOMDocument30 xmlDOM = new DOMDocument30Class();

                // Initialize the DOM
                xmlDOM.validateOnParse = false;

                // resolveExternals false keeps external entities from being fetched. async false
                // makes loadXML finish before it returns, which the result check relies on.
                xmlDOM.resolveExternals = false;

                xmlDOM.async = false;

                // Load the Xml Document wide string
                if (xmlDOM.loadXML(xmlToTransform))
                {
                    // Set the node that xsl transformation will be transform


                    IXMLDOMNode rootDTMStyleNode = xmlDOM.selectSingleNode(
                            PrintManagementService.QUERY_STRING_DTM);

                    // Transform and put the result into a variable
                    if (rootDTMStyleNode != null)
                        result = xmlDOM.transformNode(rootDTMStyleNode);
                    else
                    {
                        // Used only when the document has no element under
                        // DTMStyleForCompleteDocument. Otherwise that first child, passed to
                        // transformNode as the style sheet, takes the place of this file.
                        result = xmlDOM.transformNode(m_styleSheetDOM);
                    }
                    
                }
                else // If the document could not not loaded
                {
                    // loadXML returns false on malformed or empty input, and the report then shows
                    // the nothing-to-print message instead of failing.
                    result = HTML_OPEN_TAGS + Resources.Message_NothingToPrint + HTML_CLOSE_TAGS;
                }
            }
            return result;
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>

        /// Gets the Style sheet file and parses it and obtains a MSXML DOM
        /// </summary>
        /// <param name="styleSheetFilePath">file name and path for style sheet file</param>
        /// Sets the local instance of the style sheet Dom object.
        private void SetStyleSheet(string styleSheetFilePath)
        {

            if (!File.Exists(styleSheetFilePath))
                return;

            string xslDocument = FileHelper.ReadAllText(styleSheetFilePath);
            // Create the DOM Document
            m_styleSheetDOM = new DOMDocument30Class();

            // Initialize the DOM

            m_styleSheetDOM.validateOnParse = false;

            m_styleSheetDOM.resolveExternals = false;

            m_styleSheetDOM.async = false;
            // Loads the document and checks for errors

            try
            {
                // Load errors may be reported as false or thrown, and both leave the field null so
                // Transform falls back to raw XML.
                if (!m_styleSheetDOM.loadXML(xslDocument))
                {
                    // Style sheet not loaded
                    m_styleSheetDOM = null;
                }
            }
            catch (System.Exception)
            {
                m_styleSheetDOM = null;
            }

        }

        #endregion

        /// <summary>
        /// Builds SoMoveInfo with FdtInfo (tool identity, date, logo path) and DtmInfo (localized
        /// column captions) for the style sheet to render.
        /// </summary>
        private XmlDocument GetSoMoveXmlNodes()
        {
            XmlDocument metaDataDocument = new XmlDocument();
            XmlElement somoveInfo = metaDataDocument.CreateElement(XML_ELEMENT_SOMOVEINFO);

            XmlElement fdtInfo = metaDataDocument.CreateElement(XML_ELEMENT_FDTINFO);
            fdtInfo.SetAttribute(XML_ATTRIB_TITLE, toolIdentityService.ProgramName);
            fdtInfo.SetAttribute(XML_ATTRIB_VERSION, toolIdentityService.ProgramVersion);
            fdtInfo.SetAttribute(XML_ATTRIB_COPYRIGHT, toolIdentityService.Copyright);
            // The month is written out in full as a word in the current culture's language.
            fdtInfo.SetAttribute(XML_ATTRIB_DATE, DateTime.Now.ToString(XML_ATTRIB_DATE_FORMAT));
            // GetFullPath resolves against the current working directory, not the assembly folder,
            // so the logo path depends on where the process was started.
            fdtInfo.SetAttribute(XML_ATTRIB_IMAGE, Path.GetFullPath(IMAGE_PATH + IMAGE_NAME));


            XmlElement dtmInfo = metaDataDocument.CreateElement(XML_ELEMENT_DTMINFO);

            dtmInfo.SetAttribute(XML_ATTRIB_DEVICEINFORMATION, Resources.Print_Attrib_DeviceInformation);
            dtmInfo.SetAttribute(XML_ATTRIB_DEVICETYPE, Resources.Print_Attrib_DeviceType);
            dtmInfo.SetAttribute(XML_ATTRIB_DEVICENAME, Resources.Print_Attrib_DeviceName);
            // This Date is a caption, unlike FdtInfo's Date, which holds the value.
            dtmInfo.SetAttribute(XML_ATTRIB_DATE, Resources.Print_Attrib_Date);
            dtmInfo.SetAttribute(XML_ATTRIB_DESCRIPTION, Resources.Print_Attrib_Description);
            dtmInfo.SetAttribute(XML_ATTRIB_VENDOR, Resources.Print_Attrib_Vendor);
            dtmInfo.SetAttribute(XML_ATTRIB_MANUFACTURER, Resources.Print_Attrib_Manufacturer);

            dtmInfo.SetAttribute(XML_ATTRIB_PARAMETER, Resources.Print_Attrib_Parameter);
            dtmInfo.SetAttribute(XML_ATTRIB_VALUE, Resources.Print_Attrib_Value);
            dtmInfo.SetAttribute(XML_ATTRIB_LOWERVALUE, Resources.Print_Attrib_LowerValue);
            dtmInfo.SetAttribute(XML_ATTRIB_UPPERVALUE, Resources.Print_Attrib_UpperValue);

            somoveInfo.AppendChild(fdtInfo);
            somoveInfo.AppendChild(dtmInfo);
            metaDataDocument.AppendChild(somoveInfo);
            return metaDataDocument;
        }

        #endregion
    }
}
