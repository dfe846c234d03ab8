/*
 * Writes a device's XML documentation buffer out as a plain-text or CSV report, in one of two
 * layouts. ExportToText picks the layout from the device flag passed to the constructor. One
 * layout reads TopologyInfo and ParameterTable elements into KeyValueObject and ParameterTable
 * objects; the other reads dns:FDT, fdt:VersionInformation and dns:DocumentVariable nodes plus
 * several range, unit and group lists that it joins by position. Both layouts first size each
 * column from the longest text they find, then write headings, borders and padded cells through
 * GetFixedLengthString, which also adds CSV quoting. The output file is deleted and recreated on
 * every export and is closed in a finally block.
 */
namespace MelteRel.ApplicationBase.Common.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// Handles the text formatting and exporting
    /// </summary>
    public class TextExporter
    {
        /// <summary>
        /// Definition of constants used in exporting units
        /// </summary>
        private const string COLUMN_CODE = "Code";
        private const string COLUMN_LONGLABEL = "LongLabel";
        private const string COLUMN_CURRENTVALUE = "CurrentValue";
        private const string COLUMN_DEFAULTVALUE = "DefaultValue";
        private const string COLUMN_MINVALUE = "MinValue";
        private const string COLUMN_MAXVALUE = "MaxValue";
        private const string COLUMN_BYTEADDR = "MbAddr";

        private const string HEADER_GROUP = "group";
        private const string HEADING_PARAMETERLIST = "Parameter List :";
        private const string HEADING_CONFIGURATION = "Configuration :";
        private const string HEADING_IDENTIFICATION = "Identification :";

        /// <summary>
        /// Definition of constants used in exporting FDT
        /// </summary>
        private const string ATTRIB_DESCRIPTOR = "descriptor";
        /// <summary>
        /// Attribute names looked up on XML nodes. Each is matched against the attribute's full
        /// name, so an attribute carrying a namespace prefix will not match these unprefixed names.
        /// </summary>
        private const string ATTRIB_VALUE = "value";
        private const string ATTRIB_ID = "id";
        private const string ATTRIB_LABEL = "label";
        private const string ATTRIB_COLID = "colId";
        private const string ATTRIB_NAME = "name";
        private const string ATTRIB_NUMBER = "number";

        /// <summary>
        /// Compared with XmlNode.Name, which includes the prefix, so only NumberData elements
        /// written with the literal "fdt" prefix are recognised.
        /// </summary>
        private const string XMLNODE_FDT_NUMBERDATA = "fdt:NumberData";
        /// <summary>
        /// Used as an attribute name: both the DocumentVariable name and the parent group name are
        /// read from the prefixed "fdt:name" attribute.
        /// </summary>
        private const string XMLNODE_FDT_NAME = "fdt:name";

        /// <summary>
        /// These three labels are column headings in the FDT layout and also the minimum widths of
        /// their columns, because the range and unit readers start their width count at the label
        /// length.
        /// </summary>
        private const string LABEL_MAXVALUE = "Max Value";
        private const string LABEL_MINVALUE = "Min Value";
        private const string LABEL_UNIT = "Unit";

        /// <summary>
        /// Definition of global variables
        /// </summary>
        private readonly string outFilename = string.Empty;
        private readonly string xmlBuffer = string.Empty;
        private string projectFile = string.Empty;
        /// <summary>
        /// Chooses which of the two report layouts ExportToText writes.
        /// </summary>
        private bool isGALRIVANDevice = false;
        /// <summary>
        /// In CSV mode the delimiters become commas, borders become empty lines, and every
        /// fixed-width cell is wrapped in double quotes by GetFixedLengthString.
        /// </summary>
        private bool isCSVFormat = false;


        /// <summary>
        /// TextExport Constructor
        /// </summary>
        /// <param name="xmlBuffer">XML output from the device</param>
        /// <param name="outFilename">Export filename path</param>
        /// <param name="projectFile">Project file path</param>
        /// <param name="isGALRIVANDevice">Whether the device is GALRIVAN</param>
        /// <param name="isCSVFormat">Whether it is CSV format</param>
        public TextExporter(string xmlBuffer, string outFilename, string projectFile, bool isGALRIVANDevice, bool isCSVFormat)
        {
            // The constructor only stores the arguments. Nothing is checked until an export runs,
            // so a null or malformed buffer fails only at LoadXml.
            this.xmlBuffer = xmlBuffer;
            this.outFilename = outFilename;
            this.projectFile = projectFile;
            this.isGALRIVANDevice = isGALRIVANDevice;
            this.isCSVFormat = isCSVFormat;
        }

        /// <summary>
        /// Checks the device specifications and starts export to text
        /// </summary>
        public void ExportToText()
        {
            // This dispatch is the only public entry point. Each call rewrites the whole output
            // file from the stored buffer.
            if (isGALRIVANDevice)
            {
                this.ExportToGALRIVANSpecificText();
            }
            else
            {
                this.ExportToFDTSpecificText();
            }
        }

        #region EXPORT FUNCTIONS

        /// <summary>
        /// Export to GALRIVAN SPECIFIC text
        /// </summary>
        private void ExportToGALRIVANSpecificText()
        {
            // delim stays empty in text mode, so the "+ delim" additions below produce nothing; in
            // CSV mode they append a comma after each cell and heading.
            String delim = string.Empty;
            String border = "------";

            //Delete the output file (if any)
            if (File.Exists(outFilename))
            {
                // The file is deleted first because the FileMode.CreateNew open on the next line
                // throws IOException when the file already exists.
                File.Delete(outFilename);
            }

            // Create a file to write to. 
            FileStream fs = File.Open(outFilename, FileMode.CreateNew, FileAccess.Write);

            //Create a new writer
            StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.UTF8);         //write in UTF8

            try
            {
                //Create XML Document
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities that the
                // device XML refers to.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(this.xmlBuffer);

                XmlNamespaceManager xmlMngr = new XmlNamespaceManager(xmlDoc.NameTable);
                xmlMngr.AddNamespace("dns", "x-schema:DTMDocumentationSchema.xml"); //The 'dns' allows us to get the specific nodes within
                xmlMngr.AddNamespace("fdt", "x-schema:FDTDataTypesSchema.xml");     // a specific namespace.
                xmlMngr.AddNamespace("dtmi", "x-schema:DTMInformationSchema.xml");
                xmlMngr.AddNamespace("xsl", "http://www.w3.org/TR/WD-xsl");

                //Get Device Config Info
                int maxLength = 0;
                // maxLength returns the length of the longest topology descriptor. It is the key
                // width for the configuration lines and also one input to the border width.
                List<KeyValueObject<string, string>> topologyList = GetTopologyTable(xmlDoc, out maxLength);

                //Get Parameter List
                List<ParameterTable> parameterTableList = new List<ParameterTable>();
                parameterTableList = GetParameterTable(xmlDoc);

                //Get Maximum Text Length
                int maxTextLength = 0;
                // Returns one width per column id, shared by every table that uses that id, so
                // cells with the same id line up across all tables.
                Dictionary<string, int> columnLengths = GetMaxLength(parameterTableList);

                //To get Max Text Length
                foreach (KeyValuePair<string, int> pair in columnLengths)
                {
                    // Each column is written at its width plus 2. For example, widths Code=4 and
                    // LongLabel=9 give 6 + 11 = 17 characters for a full row.
                    maxTextLength += pair.Value + 2;
                }

                //To get Standard Size Length
                int standardLength = Math.Max(maxLength, maxTextLength);                   //Compare between device config info and parameter list
                // The border is as wide as the wider of the configuration keys and a full
                // parameter row. With maxLength 12 and maxTextLength 17, it is 17 dashes.
                if (this.isCSVFormat)
                {
                    delim = ",";
                    border = string.Empty;
                }
                else
                {
                    // The border is only ever widened: a standard length under 6 keeps the default
                    // six dashes.
                    if (border.Length < standardLength)
                    {
                        border = border.PadRight(standardLength, '-');
                    }
                }

                //Start exporting to file
                sw.WriteLine();
                sw.WriteLine(HEADING_CONFIGURATION + delim);
                sw.WriteLine(border);
                sw.WriteLine();

                // An empty topology list still produces the heading and borders, with this one
                // line in between.
                if (topologyList.Count == 0)
                {
                    sw.WriteLine("No topology information!");
                }
                else
                {
                    foreach (KeyValueObject<string, string> keyValue in topologyList)
                    {
                        if (this.isCSVFormat)
                        {
                            // In CSV mode the key is quoted and padded to maxLength, then a comma
                            // and the unquoted value follow. In text mode " = " separates them, so
                            // all the equals signs line up in one column.
                            sw.WriteLine(GetFixedLengthString(keyValue.Key, maxLength) + delim + keyValue.Value);
                        }
                        else
                        {
                            sw.WriteLine(GetFixedLengthString(keyValue.Key, maxLength) + " = " + keyValue.Value);
                        }
                    }
                }

                sw.WriteLine(border);
                sw.WriteLine();

                //START Writing Parameter table ********************************************
                sw.WriteLine(HEADING_PARAMETERLIST + delim);
                sw.WriteLine(border);

                // groupList keeps a table heading from being repeated when several tables have the
                // same label. tempList lives across all tables, so a nested group label is printed
                // only the first time it appears anywhere in the export.
                List<string> groupList = new List<string>();
                List<string> tempList = new List<string>();

                // For each parameter table/ catergory
                foreach (ParameterTable paramTable in parameterTableList)
                {
                    // Print table heading
                    if (!groupList.Contains(paramTable.Name))
                    {
                        sw.WriteLine(" > " + paramTable.Name);
                        sw.WriteLine(border);
                        groupList.Add(paramTable.Name);
                    }

                    // This list is rebuilt for each table. It holds the ids of columns whose
                    // header label is empty or null; those columns are left out of both the header
                    // line and every row of this table.
                    List<string> excludedColumns = new List<string>();

                    //Print table column header
                    foreach (KeyValuePair<string, string> colContent in paramTable.Columns)
                    {
                        if (!string.IsNullOrEmpty(colContent.Value))
                        {
                            // The header cell uses the same width + 2 as the row cells below it.
                            // Cells line up under their headers only when a parameter's attributes
                            // are enumerated in the same order as the table's columns.
                            sw.Write(GetFixedLengthString(colContent.Value, columnLengths[colContent.Key] + 2) + delim);
                        }
                        else if (!excludedColumns.Contains(colContent.Key))
                        {
                            excludedColumns.Add(colContent.Key);
                        }
                    }

                    sw.WriteLine();
                    sw.WriteLine(border);

                    //Print table content
                    foreach (Parameter param in paramTable.Parameters)
                    {
                        // A parameter without a nested-table group has an empty Group and gets no
                        // sub-heading.
                        if (!tempList.Contains(param.Group) && !string.IsNullOrEmpty(param.Group))
                        {
                            sw.WriteLine(" > " + param.Group);
                            sw.WriteLine();
                            tempList.Add(param.Group);
                        }

                        // Each row is built in full and then written as one line, followed by a
                        // blank line that separates the rows.
                        StringBuilder sb = new StringBuilder();

                        foreach (KeyValuePair<string, string> attrContent in param.Attributes)
                        {
                            if (!excludedColumns.Contains(attrContent.Key))
                            {
                                // Every attribute key that is not excluded must be a column id of
                                // some table, because columnLengths only holds column ids. Any
                                // other key makes this lookup throw KeyNotFoundException.
                                sb.Append(GetFixedLengthString(attrContent.Value, columnLengths[attrContent.Key] + 2) + delim);
                            }
                        }

                        sw.WriteLine(sb.ToString());
                        sw.WriteLine();
                    }
                    sw.WriteLine(border);
                }

                //Write foot section
                sw.WriteLine();
                // The footer labels come from the application resources; the timestamp is the
                // local time when the export ran.
                sw.WriteLine(Common.Properties.Resources.Text_TextExport_ProjectFile + delim + this.projectFile);
                sw.WriteLine(Common.Properties.Resources.Text_TextExport_GeneratedOn + delim + DateTime.Now);
                sw.WriteLine();
                sw.WriteLine(border);
                sw.WriteLine();
            }
            finally
            {
                //Close the output file
                sw.Close();
                // Closing the writer first flushes its buffered text into the stream before the
                // stream itself is closed.
                fs.Close();
            }
        }

        /// <summary>
        /// Export to FDT Specific Text
        /// </summary>
        private void ExportToFDTSpecificText()
        {
            // Unlike the other layout, this border has a fixed width and is not derived from the
            // column widths.
            string delim = string.Empty;
            string border = "--------------------------------------------------------------------------------------------------------";

            //Delete the output file (if any)
            if (File.Exists(this.outFilename))
            {
                File.Delete(this.outFilename);
            }

            // Create a file to write to. 
            FileStream fs = File.Open(this.outFilename, FileMode.CreateNew, FileAccess.Write);

            //Create a new writer
            StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.UTF8);         //write in UTF8

            // As in the other layout, the finally block closes the file even when parsing or
            // writing throws.
            try
            {
            // The CSV switch happens before any writing, so every heading and border written below
            // already uses the comma delimiter and an empty border.
            if (this.isCSVFormat)
            {
                delim = ",";
                border = string.Empty;
            }

            //Load XML
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            // Malformed XML throws here, inside the try, so the finally block still closes the
            // newly created, empty file.
            xmlDoc.LoadXml(this.xmlBuffer);

            XmlNamespaceManager xmlMngr = new XmlNamespaceManager(xmlDoc.NameTable);
            xmlMngr.AddNamespace("dns", "x-schema:DTMDocumentationSchema.xml");
            xmlMngr.AddNamespace("fdt", "x-schema:FDTDataTypesSchema.xml");
            xmlMngr.AddNamespace("dtmi", "x-schema:DTMInformationSchema.xml");
            xmlMngr.AddNamespace("xsl", "http://www.w3.org/TR/WD-xsl");

            #region DeviceInfoTable
            //Get classification section
            XmlNodeList xmlNodeList = xmlDoc.SelectNodes("//dns:FDT", xmlMngr);

            // SortedList.Add throws ArgumentException on a duplicate key. The export therefore
            // fails if a second dns:FDT node or a second fdt:VersionInformation node repeats an
            // attribute that was already recorded.
            System.Collections.SortedList pair = new System.Collections.SortedList();
            int maxLength = 0;
            // Each recognised attribute is stored under a display label, and maxLength tracks the
            // longest label (not the longest value), because only the labels are padded.
            string title = "Title";

            if (xmlNodeList != null)
            {
                foreach (XmlNode xNode in xmlNodeList)
                {
                    //Start writing to file
                    sw.WriteLine();
                    sw.WriteLine(border);
                    sw.WriteLine("FDT Device Documentation" + delim);
                    sw.WriteLine(border);
                    sw.WriteLine(HEADING_IDENTIFICATION + delim);
                    sw.WriteLine();

                    // The switch matches on the attribute's full name with its prefix, so
                    // "fdt:date" here and "date" on the version node are different keys.
                    foreach (XmlAttribute xmlAttr in xNode.Attributes)
                    {
                        switch (xmlAttr.Name)
                        {
                            case "title":
                                {
                                    pair.Add(title, xmlAttr.Value);

                                    if (maxLength < title.Length)
                                    {
                                        maxLength = title.Length;
                                    }
                                    break;
                                }
                            case "fdt:manufacturerId":
                                {
                                    pair.Add("Manufacturer", xmlAttr.Value);

                                    if (maxLength < "Manufacturer".Length)
                                    {
                                        maxLength = "Manufacturer".Length;
                                    }
                                    break;
                                }
                            case "fdt:deviceTypeId":
                                {
                                    pair.Add("Device Type", xmlAttr.Value);

                                    if (maxLength < "Device Type".Length)
                                    {
                                        maxLength = "Device Type".Length;
                                    }
                                    break;
                                }
                            case "fdt:descriptor":
                                {
                                    pair.Add("Descriptor", xmlAttr.Value);

                                    if (maxLength < "Descriptor".Length)
                                    {
                                        maxLength = "Descriptor".Length;
                                    }
                                    break;
                                }
                            case "dtmi:deviceTypeInformation":
                                {
                                    pair.Add("Device Type Information", xmlAttr.Value);

                                    if (maxLength < "Device Type Information".Length)
                                    {
                                        maxLength = "Device Type Information".Length;
                                    }
                                    break;
                                }
                            case "fdt:date":
                                {
                                    pair.Add("Date", xmlAttr.Value);

                                    if (maxLength < "Date".Length)
                                    {
                                        maxLength = "Date".Length;
                                    }
                                    break;
                                }
                            case "fdt:classificationId":
                                {
                                    pair.Add("Classification", xmlAttr.Value);

                                    if (maxLength < "Classification".Length)
                                    {
                                        maxLength = "Classification".Length;
                                    }
                                    break;
                                }
                            default:
                                break;
                        }
                    }
                }
            }

            // This separate manager maps only the fdt prefix, which is all the VersionInformation
            // query needs.
            XmlNamespaceManager versionMngr = new XmlNamespaceManager(xmlDoc.NameTable);
            versionMngr.AddNamespace("fdt", "x-schema:FDTDataTypesSchema.xml");

            if (xmlDoc.DocumentElement != null)
            {
                // Because the path starts with "//", the search covers the whole document, not
                // just the descendants of the root element.
                XmlNodeList versionNodeList = xmlDoc.DocumentElement.SelectNodes("//fdt:VersionInformation", versionMngr);

                if (versionNodeList != null)
                {
                    foreach (XmlNode xNode in versionNodeList)
                    {
                        foreach (XmlAttribute xmlAttr in xNode.Attributes)
                        {
                            switch (xmlAttr.Name)
                            {
                                case "vendor":
                                    {
                                        pair.Add("Vendor", xmlAttr.Value);

                                        if (maxLength < "Vendor".Length)
                                        {
                                            maxLength = "Vendor".Length;
                                        }
                                        break;
                                    }
                                case "version":
                                    {
                                        pair.Add("Version", xmlAttr.Value);

                                        if (maxLength < "Version".Length)
                                        {
                                            maxLength = "Version".Length;
                                        }
                                        break;
                                    }
                                // The name attribute is stored under "Version's Version" but
                                // printed with the label "DTM Name", so the width check uses the
                                // printed label.
                                case ATTRIB_NAME:
                                    {
                                        pair.Add("Version's Version", xmlAttr.Value);

                                        if (maxLength < "DTM Name".Length)
                                        {
                                            maxLength = "DTM Name".Length;
                                        }
                                        break;
                                    }
                                case "date":
                                    {
                                        pair.Add("Version's Date", xmlAttr.Value);

                                        if (maxLength < "Date".Length)
                                        {
                                            maxLength = "Date".Length;
                                        }
                                        break;
                                    }
                                // The descriptor is stored under "Version's Descriptor" and
                                // printed as "DTM Descriptor"; the width again follows the printed
                                // label.
                                case ATTRIB_DESCRIPTOR:
                                    {
                                        pair.Add("Version's Descriptor", xmlAttr.Value);

                                        if (maxLength < "DTM Descriptor".Length)
                                        {
                                            maxLength = "DTM Descriptor".Length;
                                        }
                                        break;
                                    }
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            // maxLength is the longest label found among the dns:FDT and version attributes, plus
            // two spaces. If the document has a name attribute, "DTM Name" (8) gives at least 10.
            maxLength += 2;

            string delimiter = " = ";

            if (this.isCSVFormat)
            {
                // In this section the CSV separator keeps its surrounding spaces, unlike the bare
                // comma used as delim elsewhere.
                delimiter = " , ";
            }

            // The non-generic SortedList indexer returns null for a missing key, and string
            // concatenation turns that null into nothing, so an absent version attribute prints as
            // an empty value.
            sw.WriteLine(GetFixedLengthString("Vendor", maxLength) + delimiter + pair["Vendor"]);
            sw.WriteLine(GetFixedLengthString("DTM Name", maxLength) + delimiter + pair["Version's Version"]);
            sw.WriteLine(GetFixedLengthString("Version", maxLength) + delimiter + pair["Version"]);
            sw.WriteLine(GetFixedLengthString("Date", maxLength) + delimiter + pair["Version's Date"]);
            sw.WriteLine(GetFixedLengthString("DTM Descriptor", maxLength) + delimiter + pair["Version's Descriptor"]);

            sw.WriteLine(border);
            sw.WriteLine();
            #endregion

            #region Parameter Table
            // write parameter table
            XmlNodeList variableNodeList = xmlDoc.SelectNodes("//dns:DocumentVariable", xmlMngr);

            List<string> nameList = new List<string>();
            List<string> descList = new List<string>();
            List<string> valueList = new List<string>();
            List<string> stateList = new List<string>();

            // These hold the longest value found in each column; they are widened to fit their
            // headings after the scan.
            int nameTextLength = 0, descTextLength = 0, valueTextLength = 0, stateTextLength = 0;

            #region PARAMETER LIST TEXT
            if (variableNodeList != null)
            {
                foreach (XmlNode xNode in variableNodeList)
                {
                    //fdt:name, fdt:display, fdt:descriptor, fdt:statusFlag

                    string tempName = string.Empty;
                    // All four fields start empty, so a variable that lacks an attribute still
                    // adds an empty entry. That keeps the four lists the same length and in step.
                    string tempState = tempName;
                    string tempValue = tempName;
                    string tempDesc = tempName;

                    foreach (XmlAttribute xmlAttr in xNode.Attributes)
                    {
                        switch (xmlAttr.Name)
                        {
                            case XMLNODE_FDT_NAME:
                                {
                                    tempName = xmlAttr.Value;

                                    if (nameTextLength < tempName.Length)
                                    {
                                        nameTextLength = tempName.Length;
                                    }
                                    break;
                                }
                            case "fdt:display":
                                {
                                    tempValue = xmlAttr.Value;

                                    if (valueTextLength < tempValue.Length)
                                    {
                                        valueTextLength = tempValue.Length;
                                    }
                                    break;
                                }
                            case "fdt:descriptor":
                                {
                                    tempDesc = xmlAttr.Value;
                                    if (descTextLength < tempDesc.Length)
                                    {
                                        descTextLength = tempDesc.Length;
                                    }
                                    break;
                                }
                            case "fdt:statusFlag":
                                {
                                    tempState = xmlAttr.Value;

                                    if (stateTextLength < tempState.Length)
                                    {
                                        stateTextLength = tempState.Length;
                                    }
                                    break;
                                }
                            default:
                                break;
                        }
                    }

                    nameList.Add(tempName);
                    descList.Add(tempDesc);
                    valueList.Add(tempValue);
                    stateList.Add(tempState);
                }
            }

            //Get measured unit section
            int unitTextLength;
            // Each helper returns its entries in document order together with a width that is
            // never below its heading's length. The row loop below expects each list to have at
            // least one entry per DocumentVariable, in the same order.
            List<string> unitList = GetUnitList(xmlDoc, xmlMngr, out unitTextLength);

            int minTextLength;
            List<string> lowerRangeList = GetLowerRangeList(xmlDoc, xmlMngr, out minTextLength);

            int maxTextLength;
            List<string> upperRangeList = GetUpperRangeList(xmlDoc, xmlMngr, out maxTextLength);

            // Holds one entry per DocumentVariable whose parent has an fdt:name. The entry is null
            // when that group name has already appeared.
            List<string> parameterGrp = GetParameterGroup(xmlDoc, xmlMngr);

            //Adjustment on the text length to ensure it wont truncate
            stateTextLength = ((stateTextLength < "State".Length) ? "State".Length + 2 : stateTextLength + 2);
            valueTextLength = ((valueTextLength < "Value".Length) ? "Value".Length + 2 : valueTextLength + 2);
            descTextLength = ((descTextLength < "Descriptor".Length) ? "Descriptor".Length + 2 : descTextLength + 2);
            nameTextLength = ((nameTextLength < "Name".Length) ? "Name".Length + 2 : nameTextLength + 2);

            //Print to the file
            sw.WriteLine();
            sw.WriteLine(HEADING_PARAMETERLIST + delim);
            sw.WriteLine(border);
            // The min and max widths from the range helpers get their + 2 here and in the rows;
            // the unit width is used as returned, with no extra padding.
            sw.WriteLine(
                GetFixedLengthString("Name", nameTextLength) + delim +
                GetFixedLengthString("Descriptor", descTextLength) + delim +
                GetFixedLengthString("Value", valueTextLength) + delim +
                GetFixedLengthString(LABEL_MINVALUE, minTextLength + 2) + delim +
                GetFixedLengthString(LABEL_MAXVALUE, maxTextLength + 2) + delim +
                GetFixedLengthString(LABEL_UNIT, unitTextLength) + delim);
            sw.WriteLine(border);

            // The loop counts rows by nameList but indexes every other list with i. A list shorter
            // than nameList throws ArgumentOutOfRangeException partway through the file.
            for (int i = 0; i < nameList.Count; i++)
            {
                // The group heading is written only at the first variable of each group, because
                // GetParameterGroup stores null for every later occurrence of a name.
                if (!string.IsNullOrEmpty(parameterGrp[i]))
                {
                    sw.WriteLine();
                    sw.WriteLine("> " + parameterGrp[i] + delim);
                    sw.WriteLine();
                }

                sw.WriteLine(
                GetFixedLengthString(nameList[i], nameTextLength) + delim +
                GetFixedLengthString(descList[i], descTextLength) + delim +
                GetFixedLengthString(valueList[i], valueTextLength) + delim +
                GetFixedLengthString(lowerRangeList[i], minTextLength + 2) + delim +
                GetFixedLengthString(upperRangeList[i], maxTextLength + 2) + delim +
                GetFixedLengthString(unitList[i], unitTextLength) + delim);
            }
            #endregion

            sw.WriteLine();
            // Unlike the other layout, this footer uses literal labels rather than resource
            // strings.
            sw.WriteLine("Project File  :" + delim + this.projectFile);
            sw.WriteLine("Date Time     :" + delim + DateTime.Now);
            sw.WriteLine(border);
            }
            finally
            {
            //Close writer
            sw.Close();
            fs.Close();
            }
            #endregion
        }

        #endregion

        #region PRIVATE FUNCTIONS

        /// <summary>
        /// Gets the fixed length string.
        /// </summary>
        /// <param name="input">The input string.</param>
        /// <param name="length">The length.</param>
        /// <returns>Fix length string</returns>
        private string GetFixedLengthString(string input, int length)
        {
            // Pads or cuts the input to exactly length characters. ("Code", 6) gives "Code  ",
            // ("LongLabel", 4) gives "Long", and in CSV mode the result is quoted, so the cell
            // becomes length + 2 characters.
            string result;
            if (string.IsNullOrEmpty(input))
            {
                // Null and empty inputs both become a blank cell of the full width, so a missing
                // value keeps the columns aligned.
                result = new string(' ', length);
            }
            else if (input.Length > length)
            {
                // Text longer than the width is cut off with no marker. The callers size their
                // columns from the longest value, which normally avoids this.
                result = input.Substring(0, length);
            }
            else
            {
                result = input.PadRight(length);
            }

            if (this.isCSVFormat)
            {
                // Quotes are added after padding, so the padding spaces sit inside the quotes.
                // Quote characters already inside the text are left as they are.
                result = "\"" + result + "\"";
            }

            return result;
        }

        /// <summary>
        /// Gets the topology information based on the given XMLDocument
        /// </summary>
        /// <param name="xmlDoc">The document to be using</param>
        /// <param name="maxLength">The maximum length</param>
        /// <returns>Topology information of the given XML information</returns>
        private static List<KeyValueObject<string, string>> GetTopologyTable(XmlDocument xmlDoc, out int maxLength)
        {
            // Returns the descriptor/value pairs of every TopologyInfo element in document order,
            // and through maxLength the longest descriptor (0 when there are none).
            XmlNamespaceManager xmlMngr = new XmlNamespaceManager(xmlDoc.NameTable);
            List<KeyValueObject<string, string>> retList = new List<KeyValueObject<string, string>>();

            xmlMngr.AddNamespace("tbl", string.Empty);
            int retMaxLength = 0;

            //Get topology information
            XmlNodeList xmlNodeList = xmlDoc.SelectNodes("//tbl:TopologyInfo", xmlMngr);

            if (xmlNodeList != null)
            {
                foreach (XmlNode xNode in xmlNodeList)
                {
                    retMaxLength = Math.Max(xNode.Attributes[ATTRIB_DESCRIPTOR].Value.Length, retMaxLength);
                    // A list of pairs is used rather than a dictionary, so repeated descriptors
                    // are kept and the order is preserved. An element without a descriptor or
                    // value attribute makes this line throw NullReferenceException.
                    retList.Add(new KeyValueObject<string, string>(xNode.Attributes[ATTRIB_DESCRIPTOR].Value, xNode.Attributes[ATTRIB_VALUE].Value));
                }
            }

            maxLength = retMaxLength;
            return retList;
        }

        /// <summary>
        /// Gets the maximum length.
        /// </summary>
        /// <param name="parameterTables">The parameter tables.</param>
        /// <returns>Dictionary of maximum length</returns>
        private Dictionary<string, int> GetMaxLength(List<ParameterTable> parameterTables)
        {
            // Computes, for each column id, the longest of the header label and every parameter
            // value stored under that id. The caller adds 2 when writing.
            Dictionary<string, int> retMaxLength = new Dictionary<string, int>();

            List<string> attributeKeys = new List<string>();

            foreach (ParameterTable table in parameterTables)
            {
                foreach (KeyValuePair<string, string> col in table.Columns)
                {
                    if (!retMaxLength.ContainsKey(col.Key))
                    {
                        // Every column id gets an entry even when its label is null, so the
                        // caller's lookups by column id find it.
                        retMaxLength.Add(col.Key, 0);
                    }

                    if (col.Value != null)
                    {
                        retMaxLength[col.Key] = Math.Max(col.Value.Length, retMaxLength[col.Key]);
                    }

                    // attributeKeys keeps growing across tables, so a later table's parameters are
                    // also measured against column ids declared by earlier tables.
                    if (!attributeKeys.Contains(col.Key))
                    {
                        attributeKeys.Add(col.Key);
                    }
                }

                foreach (Parameter param in table.Parameters)
                {
                    foreach (string key in attributeKeys)
                    {
                        // Null values and attributes without a matching column id do not affect
                        // any width. For example, label "Code" (4) with values "P1" and "P100"
                        // gives a width of 4.
                        if (param.Attributes.ContainsKey(key) && param.Attributes[key] != null && retMaxLength.ContainsKey(key))
                        {
                            retMaxLength[key] = Math.Max(param.Attributes[key].Length, retMaxLength[key]);
                        }
                    }
                }
            }

            return retMaxLength;
        }

        /// <summary>
        /// Gets the unit list.
        /// </summary>
        /// <param name="xmlDoc">The XMLDocument to be using.</param>
        /// <param name="xmlMngr">The XML Manager</param>
        /// <param name="textLength">Length of the text.</param>
        /// <returns>List of units based on the configuration.</returns>
        private static List<string> GetUnitList(XmlNode xmlDoc, XmlNamespaceManager xmlMngr, out int textLength)
        {
            // Collects the name attribute of every fdt:EnumeratorEntry in the document, in
            // document order. An entry with no name adds nothing, which shifts the later units
            // against the parameter rows.
            List<string> result = new List<string>();

            XmlNodeList xmlNodeList = xmlDoc.SelectNodes("//fdt:EnumeratorEntry", xmlMngr);

            // Starting at the length of "Unit" (4) keeps the column at least as wide as its
            // heading.
            int tempTextLength = LABEL_UNIT.Length;

            if (xmlNodeList != null)
            {
                foreach (XmlNode xNode in xmlNodeList)
                {
                    foreach (XmlAttribute xmlAttr in xNode.Attributes)
                    {
                        if (xmlAttr.Name.Equals(ATTRIB_NAME))
                        {
                            tempTextLength = Math.Max(tempTextLength, xmlAttr.Value.Length);
                            result.Add(xmlAttr.Value);
                        }
                    }
                }
            }

            textLength = tempTextLength;

            return result;
        }

        /// <summary>
        /// Gets the lower range list.
        /// </summary>
        /// <param name="xmlDoc">The XMLDocument to be using.</param>
        /// <param name="xmlMngr">The XML Manager</param>
        /// <param name="textLength">Length of the text.</param>
        /// <returns>List of lower ranges.</returns>
        private static List<string> GetLowerRangeList(XmlNode xmlDoc, XmlNamespaceManager xmlMngr, out int textLength)
        {
            List<string> result = new List<string>();

            // For each fdt:LowerRange, the number attribute of each direct fdt:NumberData child is
            // collected in document order. A range without one adds nothing.
            XmlNodeList xmlNodeList = xmlDoc.SelectNodes("//fdt:LowerRange", xmlMngr);

            // The width starts at the length of "Min Value" (9); the caller adds 2 when writing.
            int tempTextLength = LABEL_MINVALUE.Length;

            if (xmlNodeList != null)
            {
                foreach (XmlNode xNode in xmlNodeList)
                {
                    if (xNode.HasChildNodes)
                    {
                        foreach (XmlNode xcNode in xNode.ChildNodes)
                        {
                            if (xcNode.Name.Equals(XMLNODE_FDT_NUMBERDATA))
                            {
                                foreach (XmlAttribute xmlAttr in xcNode.Attributes)
                                {
                                    if (xmlAttr.Name.Equals(ATTRIB_NUMBER))
                                    {
                                        tempTextLength = Math.Max(tempTextLength, xmlAttr.Value.Length);
                                        result.Add(xmlAttr.Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            textLength = tempTextLength;

            return result;
        }

        /// <summary>
        /// Gets the upper range list.
        /// </summary>
        /// <param name="xmlDoc">The XMLDocument to be using.</param>
        /// <param name="xmlMngr">The XML Manager</param>
        /// <param name="textLength">Length of the text.</param>
        /// <returns>List of upper ranges.</returns>
        private static List<string> GetUpperRangeList(XmlNode xmlDoc, XmlNamespaceManager xmlMngr, out int textLength)
        {
            List<string> result = new List<string>();

            // The same walk as the lower range, over fdt:UpperRange, with the width starting at
            // the length of "Max Value" (9).
            XmlNodeList xmlNodeList = xmlDoc.SelectNodes("//fdt:UpperRange", xmlMngr);

            int tempTextLength = LABEL_MAXVALUE.Length;

            if (xmlNodeList != null)
            {
                foreach (XmlNode xNode in xmlNodeList)
                {
                    if (xNode.HasChildNodes)
                    {
                        foreach (XmlNode xcNode in xNode.ChildNodes)
                        {
                            if (xcNode.Name.Equals(XMLNODE_FDT_NUMBERDATA))
                            {
                                foreach (XmlAttribute xmlAttr in xcNode.Attributes)
                                {
                                    if (xmlAttr.Name.Equals(ATTRIB_NUMBER))
                                    {
                                        tempTextLength = Math.Max(tempTextLength, xmlAttr.Value.Length);
                                        result.Add(xmlAttr.Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            textLength = tempTextLength;

            return result;
        }

        /// <summary>
        /// Gets the parameter group.
        /// </summary>
        /// <param name="xmlDoc">The XMLDocument.</param>
        /// <param name="xmlMngr">The XML Manager.</param>
        /// <returns>Group list of a certain device.</returns>
        private static List<string> GetParameterGroup(XmlNode xmlDoc, XmlNamespaceManager xmlMngr)
        {
            // Produces one group entry for each DocumentVariable, taken from its parent's
            // fdt:name. The first occurrence of a name is kept and every repeat becomes null.
            // Parents named A, A, B give ["A", null, "B"]; A, B, A gives ["A", "B", null].
            List<string> result = new List<string>();

            //Get first the parent name list
            XmlNodeList xmlNodeList = xmlDoc.SelectNodes("//dns:DocumentVariable", xmlMngr);

            if (xmlNodeList != null)
            {
                foreach (XmlNode xNode in xmlNodeList)
                {
                    // A parent without an fdt:name attribute adds no entry, so the list then has
                    // fewer entries than there are variables.
                    foreach (XmlAttribute xmlAttr in xNode.ParentNode.Attributes)
                    {
                        if (xmlAttr.Name.Equals(XMLNODE_FDT_NAME))
                        {
                            if (result.Contains(xmlAttr.Value))
                            {
                                result.Add(null);
                            }
                            else
                            {
                                result.Add(xmlAttr.Value);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the parameter table.
        /// </summary>
        /// <param name="xDoc">The xDocument list to be using</param>
        /// <returns>Returns list of parameter tables</returns>
        private List<ParameterTable> GetParameterTable(XmlDocument xDoc)
        {
            // Builds one ParameterTable for each ParameterTable element, keeping its columns and
            // parameter rows. Only unprefixed element names match these XPath steps.
            List<ParameterTable> retList = new List<ParameterTable>();

            XmlNamespaceManager xmlMngr = new XmlNamespaceManager(xDoc.NameTable);
            xmlMngr.AddNamespace("tbl", string.Empty);

            // Get table
            XmlNodeList paramTableNodeList = xDoc.DocumentElement.SelectNodes("descendant::ParameterTable", xmlMngr);

            foreach (XmlNode node in paramTableNodeList)
            {
                // The label attribute is required; a table element without one throws
                // NullReferenceException here.
                string label = node.Attributes[ATTRIB_LABEL].Value;
                ParameterTable paramTable = new ParameterTable(label);

                // Get extra header
                XmlNodeList tblHeader = node.SelectNodes("descendant::TableHeader", xmlMngr);

                // A table is kept only when it has exactly one TableHeader among its descendants.
                // Tables with none or with several are skipped entirely.
                if (tblHeader.Count == 1)
                {
                    XmlNode hdrNode = tblHeader[0];

                    // Get column header
                    XmlNodeList colHdrNodeList = hdrNode.SelectNodes("descendant::ColumnHeader", xmlMngr);

                    foreach (XmlNode colHdrNode in colHdrNodeList)
                    {
                        // AddColumn uses Dictionary.Add, so a repeated column id within one table
                        // throws ArgumentException.
                        paramTable.AddColumn(colHdrNode.Attributes[ATTRIB_ID].Value, colHdrNode.Attributes[ATTRIB_LABEL].Value);
                    }

                    // Get parameter list
                    XmlNodeList paramNodeList = node.SelectNodes("descendant::Parameter", xmlMngr);

                    foreach (XmlNode paramNode in paramNodeList)
                    {
                        Parameter param = new Parameter();

                        // A parameter whose direct parent is a NestedTable takes that table's
                        // label as its group, which the writer prints once as a sub-heading.
                        if (paramNode.ParentNode.Name.Equals("NestedTable"))
                        {
                            param.Group = paramNode.ParentNode.Attributes[ATTRIB_LABEL].Value;
                        }

                        foreach (XmlNode info in paramNode.ChildNodes)
                        {
                            // Only child nodes that carry a colId attribute become cells. A
                            // missing value attribute is stored as null, which
                            // GetFixedLengthString later prints as blanks.
                            if (info.Attributes[ATTRIB_COLID] != null)
                            {
                                string val = info.Attributes[ATTRIB_VALUE] == null ? null : info.Attributes[ATTRIB_VALUE].Value;
                                string columnId = info.Attributes[ATTRIB_COLID].Value;
                                param.AddRow(columnId, val);
                            }
                        }

                        paramTable.AddParameter(param);
                    }

                    retList.Add(paramTable);
                }
            }

            return retList;
        }
        #endregion        
    }

    #region CUSTOM CLASSES

    /// <summary>
    /// An immutable key/value pair used for the topology lines. Both parts are set in the
    /// constructor and exposed read-only.
    /// </summary>
    class KeyValueObject<T, K>
    {
        private readonly T _Key;
        private readonly K _Value;

        public KeyValueObject(T key, K value)
        {
            _Key = key;
            _Value = value;
        }

        public T Key
        {
            get { return _Key; }
        }

        public K Value
        {
            get { return _Value; }
        }
    }

    /// <summary>
    /// Output parameter list table
    /// </summary>
    class ParameterTable
    {
        /// <summary>
        /// Holds one exported table: its label, its column labels keyed by column id, and its
        /// parameter rows in the order they were added.
        /// </summary>
        private readonly string name;
        private readonly Dictionary<string, string> columns = new Dictionary<string, string>();
        private readonly List<Parameter> parameterList = new List<Parameter>();

        internal ParameterTable(string name)
        {
            this.name = name;
        }

        internal string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy. The exporter reads its entries in enumeration
        /// order to write the header line.
        /// </summary>
        internal Dictionary<string, string> Columns
        {
            get { return columns; }
        }

        /// <summary>
        /// Returns the live list of rows, in the order AddParameter received them.
        /// </summary>
        internal List<Parameter> Parameters
        {
            get { return parameterList; }
        }

        internal void AddColumn(string id, string text)
        {
            columns.Add(id, text);
        }

        internal void AddParameter(Parameter parameter)
        {
            parameterList.Add(parameter);
        }
    }
    #endregion
}
