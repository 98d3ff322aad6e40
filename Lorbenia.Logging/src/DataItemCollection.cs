/*
 * A keyed list of DataItem values, looked up by item Name.
 */
namespace Lorbenia.Logging
{
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    [CollectionDataContract(Name = "Data", Namespace = LoggingNamespace.Namespace, ItemName = "Item")]
    [XmlRoot(ElementName = "Data", Namespace = LoggingNamespace.Namespace)]
    public class DataItemCollection : KeyedCollection<string, DataItem>
    {
        /// <summary>
        /// Name is the key, so adding a second item with an existing Name throws; items with a null
        /// Name are stored but can't be found by key.
        /// </summary>
        protected override string GetKeyForItem(DataItem item)
        {
            return item.Name;
        }
    }
}
