using System;
using System.Collections.Generic;
using System.Xml;

namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Informacie o jednom datovom objekte podpisu: identifikacia, typ, odtlacok, a obsah bud ako
    /// XML uzol ds:Object (ObjectNode), alebo ako bajty (ObjectData).
    /// </summary>
    public class DataObjectInfo : IComparable<DataObjectInfo>
    {
        public DataObjectInfo(string objectId, string mimeType, string identifier, string verifDataObjectVersion, string description,
            string objectDigestMethod, string objectDigestValue, XmlNode objectNode, byte[] objectData)
        {
            ObjectId = objectId;
            MimeType = mimeType;
            Identifier = identifier;
            VerifDataObjectVersion = verifDataObjectVersion;
            Description = description;
            ObjectDigestMethod = objectDigestMethod;
            ObjectDigestValue = objectDigestValue;
            ObjectNode = objectNode;
            ObjectData = objectData;
        }

        public string ObjectId { get; set; }
        public string MimeType { get; set; }
        public string Identifier { get; set; }
        /// <summary>
        /// Identifikator (namespace) overovacieho objektu, ktory sa k objektu vztahuje.
        /// </summary>
        public string VerifDataObjectVersion { get; set; }
        public string Description { get; set; }
        public string ObjectDigestMethod { get; set; }
        public string ObjectDigestValue { get; set; }
        public XmlNode ObjectNode { get; set; }
        public byte[] ObjectData { get; set; }
        public string VisualTransformType { get; set; }
        public string VisualTransformReferenceURI { get; set; }

        /// <summary>
        /// Poradie podla ObjectId (compareObjects triedi oba zoznamy pred porovnanim).
        /// </summary>
        public int CompareTo(DataObjectInfo other)
        {
            return string.CompareOrdinal(ObjectId, other == null ? null : other.ObjectId);
        }
    }

    /// <summary>
    /// Zoznam datovych objektov obalky.
    /// </summary>
    public class DataObjectInfoList : List<DataObjectInfo>
    {
        public void Add(string objectId, string mimeType, string identifier, string verifDataObjectVersion, string description,
            string objectDigestMethod, string objectDigestValue, XmlNode objectNode, byte[] objectData)
        {
            Add(new DataObjectInfo(objectId, mimeType, identifier, verifDataObjectVersion, description, objectDigestMethod, objectDigestValue, objectNode, objectData));
        }

        /// <summary>
        /// Prvy objekt s danym ObjectId, alebo null.
        /// </summary>
        public DataObjectInfo GetDataObject(string objectId)
        {
            return Find(o => o.ObjectId == objectId);
        }
    }
}
