using System;
using System.Xml;

namespace XMLModel
{
    /// <summary>
    /// Reads an XML settings file: its root, the named or numbered children of a node and their
    /// attributes.
    /// </summary>
    public class CXMLFile
    {
        private string m_FileName;
        private XmlDocument m_Document;
        private string m_Error = "";

        public CXMLFile(string sFileName)
        {
            m_FileName = sFileName;
        }

        public string ErrorMessage
        {
            get { return m_Error; }
        }

        /// <summary>
        /// Loads the file: 0, or -1 when it is missing and -2 when it is not well-formed XML, with
        /// ErrorMessage set.
        /// </summary>
        public int loadXml()
        {
            if (!System.IO.File.Exists(m_FileName))
            {
                m_Error = "Can't find xml file \"" + m_FileName + "\"";
                return -1;
            }
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(m_FileName);
                m_Document = doc;
                return 0;
            }
            catch (Exception ex)
            {
                m_Error = ex.Message;
                return -2;
            }
        }

        /// <summary>
        /// The name of the root element.
        /// </summary>
        public string GettagName()
        {
            return m_Document.DocumentElement.Name;
        }

        /// <summary>
        /// The first child of the node (of the root element when null) with the name, in any case;
        /// null when there is none.
        /// </summary>
        public XmlNode getNode(XmlNode nodeParent, string sName)
        {
            foreach (XmlNode node in (nodeParent ?? m_Document.DocumentElement).ChildNodes)
            {
                if (string.Compare(node.Name, sName, true) == 0)
                {
                    return node;
                }
            }
            return null;
        }

        public XmlNode getNode(XmlNode nodeParent, int iIndex)
        {
            return nodeParent.ChildNodes[iIndex];
        }

        public int getChildNodeCount(XmlNode node)
        {
            return node.ChildNodes.Count;
        }

        /// <summary>
        /// The attribute's value, "" when the node has no such attribute.
        /// </summary>
        public string getNodeAttrValue(XmlNode node, string sAttrName)
        {
            XmlAttribute attr = node.Attributes == null ? null : node.Attributes[sAttrName];
            return attr == null ? "" : attr.Value;
        }
    }
}
