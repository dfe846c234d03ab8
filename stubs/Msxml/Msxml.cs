// Stand-in for the MSXML 3 COM library (MSXML2 interop): the DOM document and node members the
// print service uses, handed on to System.Xml and XslCompiledTransform (XSLT 1.0 only).
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace MSXML2
{
    public interface IXMLDOMNode
    {
        /// <summary>
        /// The first node matching the XPath expression, or null.
        /// </summary>
        IXMLDOMNode selectSingleNode(string queryString);

        /// <summary>
        /// Transforms this node with the given style sheet node (an XSLT document or its
        /// xsl:stylesheet element) and returns the result text.
        /// </summary>
        string transformNode(IXMLDOMNode stylesheet);
    }

    public interface DOMDocument30 : IXMLDOMNode
    {
        bool validateOnParse { get; set; }

        bool resolveExternals { get; set; }

        bool async { get; set; }

        /// <summary>
        /// Loads the document from a string; false when the text is not well-formed XML.
        /// </summary>
        bool loadXML(string bstrXML);
    }

    public class DOMDocument30Class : XMLDOMNode, DOMDocument30
    {
        public DOMDocument30Class()
            : base(new XmlDocument())
        {
        }

        public bool validateOnParse { get; set; }

        public bool resolveExternals { get; set; }

        public bool async { get; set; }

        public bool loadXML(string bstrXML)
        {
            XmlDocument document = (XmlDocument)Node;
            document.XmlResolver = resolveExternals ? new XmlUrlResolver() : null;
            if (string.IsNullOrEmpty(bstrXML))
            {
                document.RemoveAll();
                return false;
            }
            try
            {
                document.LoadXml(bstrXML);
                return true;
            }
            catch (XmlException)
            {
                document.RemoveAll();
                return false;
            }
        }
    }

    /// <summary>
    /// A node of a DOM document.
    /// </summary>
    public class XMLDOMNode : IXMLDOMNode
    {
        internal XMLDOMNode(XmlNode node)
        {
            Node = node;
        }

        internal XmlNode Node { get; private set; }

        public IXMLDOMNode selectSingleNode(string queryString)
        {
            XmlNode node = Node.SelectSingleNode(queryString);
            return node == null ? null : new XMLDOMNode(node);
        }

        public string transformNode(IXMLDOMNode stylesheet)
        {
            XslCompiledTransform transform = new XslCompiledTransform();
            using (XmlReader reader = new XmlNodeReader(((XMLDOMNode)stylesheet).Node))
            {
                transform.Load(reader);
            }
            XmlWriterSettings settings = transform.OutputSettings.Clone();
            settings.OmitXmlDeclaration = true;
            StringWriter result = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(result, settings))
            {
                transform.Transform(Node, writer);
            }
            return result.ToString();
        }
    }
}
