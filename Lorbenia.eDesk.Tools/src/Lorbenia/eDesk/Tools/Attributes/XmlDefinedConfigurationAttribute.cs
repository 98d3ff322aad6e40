using System;

namespace Lorbenia.eDesk.Tools.Attributes
{
    /// <summary>
    /// Marks a configuration group, or its type, whose properties are mapped by XPath.
    /// </summary>
    public class XmlDefinedConfigurationAttribute : Attribute
    {
        public XmlDefinedConfigurationAttribute() { }
    }
}
