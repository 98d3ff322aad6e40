using System;

namespace Lorbenia.eDesk.Tools.Attributes
{
    /// <summary>
    /// XPath into the configuration file. For reading, it should select a text node or an
    /// attribute.
    /// </summary>
    public class XPathAttribute: Attribute
    {
        public string XPath { get; set; }
        public XPathAttribute(string xpath)
        {
            XPath = xpath;
        }
    }
}
