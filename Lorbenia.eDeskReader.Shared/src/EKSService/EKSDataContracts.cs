using System;
using System.Runtime.Serialization;

namespace Lorbenia.eDeskReader.Shared.EKSService
{
    // Data contracts of the EKS service reference (IEKSService.cs), with the members the reader uses.

    [DataContract(Name = "Message", Namespace = "http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
    public class Message
    {
        /// <summary>
        /// DataMember names default to the property names, so renaming a property changes the
        /// element read from the service and leaves it at its default.
        /// </summary>
        [DataMember]
        public long IdMessage { get; set; }

        [DataMember]
        public string MessageId { get; set; }

        [DataMember]
        public string CorrelationId { get; set; }

        [DataMember]
        public string Class { get; set; }

        [DataMember]
        public string Title { get; set; }

        /// <summary>
        /// Nullable, so a message without a delivery date reads as null.
        /// </summary>
        [DataMember]
        public DateTime? DateDelivery { get; set; }

        [DataMember]
        public string Body { get; set; }

        [DataMember]
        public string SkTalk { get; set; }
    }

    [DataContract(Name = "Folder", Namespace = "http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
    public class Folder
    {
        [DataMember]
        public int IdFolder { get; set; }

        /// <summary>
        /// Nullable; a missing or nil parent stays null.
        /// </summary>
        [DataMember]
        public int? IdFolderParent { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool SystemFolder { get; set; }
    }

    /// <summary>
    /// With no members declared, any content of this type is skipped when deserializing.
    /// </summary>
    [DataContract(Name = "MessagePart", Namespace = "http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
    public class MessagePart
    {
    }

    [DataContract(Name = "Filter", Namespace = "http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
    public class Filter
    {
        [DataMember]
        public FilterItem[] Items { get; set; }
    }

    [DataContract(Name = "FilterItem", Namespace = "http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
    public class FilterItem
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// No members are declared, so the fault's details are not read into this object.
    /// </summary>
    [DataContract(Name = "EDeskFault", Namespace = "http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
    public class EDeskFault
    {
    }

    /// <summary>
    /// The contract name and namespace must match the service's exactly, or the serializer does not
    /// match the reply to this type.
    /// </summary>
    [DataContract(Name = "ArrayResultOfMessage3PnOaN_Pm", Namespace = "http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
    public class ArrayResultOfMessage3PnOaN_Pm
    {
        /// <summary>
        /// Size of the whole result, not of this page; the paging loops in eDeskManager stop when
        /// the collected count equals it.
        /// </summary>
        [DataMember]
        public int TotalCount { get; set; }

        [DataMember]
        public Message[] Values { get; set; }
    }

    [DataContract(Name = "ArrayResultOfFolder3PnOaN_Pm", Namespace = "http://schemas.datacontract.org/2004/07/Anasoft.eDesk.eDeskII")]
    public class ArrayResultOfFolder3PnOaN_Pm
    {
        [DataMember]
        public int TotalCount { get; set; }

        [DataMember]
        public Folder[] Values { get; set; }
    }
}
