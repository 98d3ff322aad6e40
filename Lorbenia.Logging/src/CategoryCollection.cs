/*
 * Keeps each string value only once. Add and AddRange ignore values already present, and the list
 * is serialized as a Categories element with Item children.
 */
namespace Lorbenia.Logging
{
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    [CollectionDataContract(Name = "Categories", Namespace = LoggingNamespace.Namespace, ItemName = "Item")]
    [XmlRoot(ElementName = "Categories", Namespace = LoggingNamespace.Namespace)]
    public class CategoryCollection : Collection<string>
    {
        public void Add(string item)
        {
            // IndexOf uses default string equality, so matching is ordinal and case-sensitive:
            // "Audit" and "audit" are both kept.
            if (IndexOf(item) < 0)
            {
                base.Add(item);
            }
        }

        public void AddRange(IEnumerable<string> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }
    }
}
