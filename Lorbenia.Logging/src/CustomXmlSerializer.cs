/*
 * Reads and writes LogEntry as XML by hand. Serialize writes a LogEntry element with the scalar
 * fields in a fixed order, then a Categories list of Item strings, then a Data list of Item
 * elements holding Name, IsSensitive and Data. Deserialize walks the same shape with a pull loop
 * and uses two flags to tell whether an Item belongs to Categories or Data. It matches elements by
 * lowercased local name only, so namespace and letter case are ignored. Level is written as the
 * enum name so that Enum.Parse can read it back.
 */
namespace Lorbenia.Logging
{
    using System;
    using System.Xml;

    public class CustomXmlSerializer
    {
        /// <summary>
        /// Reads from the reader's current position up to the LogEntry end tag, which it consumes,
        /// or until the input runs out. Fields that are not found keep the defaults from the
        /// LogEntry constructor, and unknown elements are skipped with their whole subtree.
        /// </summary>
        public LogEntry Deserialize(XmlReader reader)
        {
            LogEntry result = new LogEntry();

            // These two flags tell the two kinds of Item element apart: they are set by the
            // Categories start tag and the outer Data start tag, and cleared by the matching end
            // tags.
            bool readingCategories = false;
            bool readingData = false;
            // Holds the Data item being filled. It is set to null once the item is added, so a
            // Name, Data or IsSensitive element outside an Item is skipped.
            DataItem currentDataItem = new DataItem();

            while (true)
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.LocalName.ToLowerInvariant() == "logentry")
                    {
                        reader.Read();
                        continue;
                    }
                    else if (readingData)
                    {
                        // Only item fields are handled here; any other element name falls through
                        // to the entry-level switch below.
                        switch (reader.LocalName.ToLowerInvariant())
                        {
                            case "item":
                                currentDataItem = new DataItem();
                                reader.Read();
                                continue;

                            // Inside the Data list, a data element is the item's value, not the
                            // list. ReadElementContentAsString also consumes its end tag, so the
                            // next Data end tag seen belongs to the list.
                            case "data":
                                if (currentDataItem == null) { reader.Skip(); continue; }
                                currentDataItem.Data = reader.ReadElementContentAsString();
                                continue;

                            case "name":
                                if (currentDataItem == null) { reader.Skip(); continue; }
                                currentDataItem.Name = reader.ReadElementContentAsString();
                                continue;

                            case "issensitive":
                                if (currentDataItem == null) { reader.Skip(); continue; }
                                currentDataItem.IsSensitive = reader.ReadElementContentAsBoolean();
                                continue;
                        }
                    }

                    switch (reader.LocalName.ToLowerInvariant())
                    {
                        case "logentry":
                            reader.Read();
                            continue;

                        case "id":
                            result.Id = reader.ReadElementContentAsString();
                            continue;

                        case "code":
                            result.Code = reader.ReadElementContentAsString();
                            continue;

                        case "computer":
                            result.Computer = reader.ReadElementContentAsString();
                            continue;

                        case "correlationid":
                            result.CorrelationId = reader.ReadElementContentAsString();
                            continue;

                        case "transactionid":
                            result.TransactionId = reader.ReadElementContentAsString();
                            continue;

                        case "message":
                            result.Message = reader.ReadElementContentAsString();
                            continue;

                        // Both process and application fill Application, so whichever comes later
                        // in the document wins.
                        case "process":
                            result.Application = reader.ReadElementContentAsString();
                            continue;

                        case "application":
                            result.Application = reader.ReadElementContentAsString();
                            continue;

                        case "source":
                            result.Source = reader.ReadElementContentAsString();
                            continue;

                        case "timecreated":
                            result.TimeCreated = reader.ReadElementContentAsDateTime();
                            continue;

                        case "level":
                            // Enum.Parse here is case-sensitive and throws on a name SeverityLevel
                            // doesn't define, so Level must carry the exact enum name, as
                            // Serialize writes it.
                            result.Level = (SeverityLevel)Enum.Parse(typeof(SeverityLevel), reader.ReadElementContentAsString());
                            continue;

                        case "categories":
                            reader.Read();
                            readingCategories = true;
                            continue;

                        // Category items are read whole, end tag included; an Item seen while
                        // neither list is open is skipped.
                        case "item":
                            if (!readingCategories) { reader.Skip(); continue; }
                            result.Categories.Add(reader.ReadElementContentAsString());
                            continue;

                        case "data":
                            readingData = true;
                            reader.Read();
                            continue;

                        default:
                            reader.Skip();
                            continue;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    if (reader.LocalName.ToLowerInvariant() == "logentry")
                    {
                        reader.ReadEndElement();
                        break;
                    }
                    else if (reader.LocalName.ToLowerInvariant() == "categories")
                    {
                        reader.ReadEndElement();
                        readingCategories = false;
                    }
                    else if (reader.LocalName.ToLowerInvariant() == "item")
                    {
                        // Category items consume their own end tag when read, so an Item end tag
                        // here closes a Data item, which is then added to the entry. A second item
                        // with the same Name makes that Add throw.
                        reader.ReadEndElement();
                        if (readingData)
                        {
                            result.Data.Add(currentDataItem);
                            currentDataItem = null;
                        }
                    }
                    else if (reader.LocalName.ToLowerInvariant() == "data")
                    {
                        if (readingData)
                        {
                            readingData = false;
                            reader.ReadEndElement();
                        }
                    }
                }
                else if (!reader.Read())
                {
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes one LogEntry element in the logging namespace. Child elements are written with no
        /// namespace argument, so they stay in that default namespace, in the order given by the
        /// Order values on LogEntry.
        /// </summary>
        public void Serialize(XmlWriter writer, LogEntry entry)
        {
            writer.WriteStartElement("LogEntry", LoggingNamespace.Namespace);
            writer.WriteElementString("Id", entry.Id);
            // TimeCreated is converted to UTC and written with a Z suffix.
            writer.WriteElementString("TimeCreated", XmlConvert.ToString(entry.TimeCreated, XmlDateTimeSerializationMode.Utc));
            writer.WriteElementString("Level", entry.Level.ToString());
            writer.WriteElementString("Code", entry.Code);
            writer.WriteElementString("Message", entry.Message);
            writer.WriteElementString("Computer", entry.Computer);
            writer.WriteElementString("Application", entry.Application);
            writer.WriteElementString("Source", entry.Source);
            writer.WriteElementString("CorrelationId", entry.CorrelationId);
            writer.WriteElementString("TransactionId", entry.TransactionId);

            writer.WriteStartElement("Categories");
            foreach (var item in entry.Categories)
            {
                writer.WriteElementString("Item", item);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Data");
            foreach (var item in entry.Data)
            {
                writer.WriteStartElement("Item");
                writer.WriteElementString("Name", item.Name);
                // XmlConvert writes the lowercase true or false that ReadElementContentAsBoolean
                // expects.
                writer.WriteElementString("IsSensitive", XmlConvert.ToString(item.IsSensitive));
                writer.WriteElementString("Data", item.Data);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }
    }
}
