// Stand-in for FairyGUI.Utils.XML: a read-only view of an XML element parsed with System.Xml. Used for
// the strings source and for the plain package files.
using System.Collections.Generic;
using System.Xml;

namespace FairyGUI.Utils
{
    public class XML
    {
        private readonly XmlElement element;

        public XML(string text)
        {
            var document = new XmlDocument();
            document.LoadXml(text);
            element = document.DocumentElement;
        }

        private XML(XmlElement element)
        {
            this.element = element;
        }

        /// <summary>The element's tag name.</summary>
        public string name => element.Name;

        /// <summary>The element's inner text.</summary>
        public string text => element.InnerText;

        public string GetAttribute(string attrName, string defValue = null)
        {
            return element.HasAttribute(attrName) ? element.GetAttribute(attrName) : defValue;
        }

        /// <summary>The child elements, all of them or those with the given tag name.</summary>
        public List<XML> Elements(string selector = null)
        {
            var list = new List<XML>();
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node is XmlElement child && (selector == null || child.Name == selector))
                {
                    list.Add(new XML(child));
                }
            }
            return list;
        }
    }
}
