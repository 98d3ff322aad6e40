using System;

namespace Lorbenia.eDesk.Tools.Attributes
{
    /// <summary>
    /// Associates a member with a configuration section key.
    /// </summary>
    public class SectionKeyAttribute : Attribute
    {
        public string SectionKey { get; set; }
        
        public SectionKeyAttribute(string sectionKey)
        {
            SectionKey = sectionKey;
        }
    }
}
