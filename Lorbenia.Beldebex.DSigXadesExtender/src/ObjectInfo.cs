/*
 * Describes one object in a message container: its attributes and its stored data, either
 * re-serialised XML or Base64 text, as named by Encoding.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace Lorbenia.Beldebex.DSigXadesExtender
{
    [Serializable]
    public class ObjectInfo
    {
        /// <summary>
        /// Defaults apply only to the parameterless constructor used by serializers; the internal
        /// constructor overwrites every field.
        /// </summary>
        private string id = "";
        private string name = "";
        private string description = "";
        private string classAttr = "";
        private bool? isSigned = false;
        private string mimeType = "";
        private string encoding = "";
        private string objectData = "";

        public ObjectInfo()
        {

        }

        /// <summary>
        /// Name and Description are reduced to null when blank, so GetMessageContainer omits those
        /// attributes; other values are kept as passed.
        /// </summary>
        internal ObjectInfo(string id, string name, string description, string classAttr,
            bool? isSigned, string mimeType, string encoding, string objectData)
        {
            this.id = id;
            this.name = String.IsNullOrWhiteSpace(name) ? null : name;
            this.description = String.IsNullOrWhiteSpace(description) ? null : description;
            this.classAttr = classAttr;
            this.isSigned = isSigned;
            this.mimeType = mimeType;
            this.encoding = encoding;
            this.objectData = objectData;
        }


        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Renamed so serialized output uses Class, the attribute name in the container XML.
        /// </summary>
        [XmlElement(ElementName = "Class")]
        public string ClassAttr
        {
            get { return classAttr; }
            set { classAttr = value; }
        }

        /// <summary>
        /// Null means the IsSigned attribute is omitted when the container is written.
        /// </summary>
        public bool? IsSigned
        {
            get { return isSigned; }
            set { isSigned = value; }
        }

        public string MimeType
        {
            get { return mimeType; }
            set { mimeType = value; }
        }

        public string Encoding
        {
            get { return encoding; }
            set { encoding = value; }
        }

        /// <summary>
        /// Internal and read-only, so XmlSerializer leaves the data out of GetObjectInfo output;
        /// GetObjectData returns it.
        /// </summary>
        internal string ObjectData
        {
            get { return objectData; }
        }
    }
}
