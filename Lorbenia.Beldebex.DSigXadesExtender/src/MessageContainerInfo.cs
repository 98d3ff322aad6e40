/*
 * Holds the header of one message container and its list of objects; MessageContainer fills it on
 * Initialize, appends to the list, and reads it when writing the container or reporting info.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Lorbenia.Beldebex.DSigXadesExtender
{
    /// <summary>
    /// Only public properties reach XmlSerializer and JavaScriptSerializer, so the header is
    /// serialized but the object list is not.
    /// </summary>
    [Serializable]
    public class MessageContainerInfo
    {
        private string messageId;
        private string senderId;
        private string recipientId;
        private string messageType;
        private string messageSubject;
        private string senderBusinessReference;
        private string recipientBusinessReference;
        /// <summary>
        /// Created with the instance and never replaced, so ObjectInfoList is never null.
        /// </summary>
        private List<ObjectInfo> objectInfoList = new List<ObjectInfo>();

        /// <summary>
        /// Public parameterless constructor needed by XmlSerializer, which GetMessageContainerInfo
        /// uses.
        /// </summary>
        public MessageContainerInfo()
        {

        }

        /// <summary>
        /// Required identifiers are stored as given; optional values that are null, empty or
        /// whitespace become null, which decides whether their elements are written.
        /// </summary>
        internal MessageContainerInfo(string messageId, string senderId, string recipientId, string messageType,
            string messageSubject, string senderBusinessReference, string recipientBusinessReference)
        {
            this.messageId = messageId;
            this.senderId = senderId;
            this.recipientId = recipientId;
            this.messageType = messageType;
            this.messageSubject = String.IsNullOrWhiteSpace(messageSubject) ? null : messageSubject;
            this.senderBusinessReference = String.IsNullOrWhiteSpace(senderBusinessReference) ? null : senderBusinessReference;
            this.recipientBusinessReference = String.IsNullOrWhiteSpace(recipientBusinessReference) ? null : recipientBusinessReference;
        }


        public string MessageId
        {
            get { return messageId; }
            set { messageId = value; }
        }

        public string SenderId
        {
            get { return senderId; }
            set { senderId = value; }
        }

        public string RecipientId
        {
            get { return recipientId; }
            set { recipientId = value; }
        }

        public string MessageType
        {
            get { return messageType; }
            set { messageType = value; }
        }

        public string MessageSubject
        {
            get { return messageSubject; }
            set { messageSubject = value; }
        }

        public string SenderBusinessReference
        {
            get { return senderBusinessReference; }
            set { senderBusinessReference = value; }
        }

        public string RecipientBusinessReference
        {
            get { return recipientBusinessReference; }
            set { recipientBusinessReference = value; }
        }

        /// <summary>
        /// Internal and getter-only: callers outside the assembly add objects only through
        /// MessageContainer, and serializers skip it.
        /// </summary>
        internal List<ObjectInfo> ObjectInfoList
        {
            get { return objectInfoList; }
        }
    }
}
