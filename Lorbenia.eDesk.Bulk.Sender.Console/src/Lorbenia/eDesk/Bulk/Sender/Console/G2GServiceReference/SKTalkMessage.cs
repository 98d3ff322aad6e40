using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Lorbenia.eDesk.Bulk.Sender.Console.G2GServiceReference
{
    using System.Xml;

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [DebuggerStepThrough]
    [XmlType(Namespace = "http://gov.sk/SKTalkMessage")]
    public class SKTalkMessage : INotifyPropertyChanged
    {
        private string envelopeVersionField;

        private SKTalkMessageHeader headerField;

        private SKTalkMessageBody bodyField;

        public SKTalkMessage()
        {
        }

        [XmlElement(Order = 0)]
        public string EnvelopeVersion
        {
            get
            {
                return envelopeVersionField;
            }
            set
            {
                envelopeVersionField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564479));
            }
        }

        [XmlElement(Order = 1)]
        public SKTalkMessageHeader Header
        {
            get
            {
                return headerField;
            }
            set
            {
                headerField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564421));
            }
        }

        [XmlElement(Order = 2)]
        public SKTalkMessageBody Body
        {
            get
            {
                return bodyField;
            }
            set
            {
                bodyField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813565070));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [DebuggerStepThrough]
    [XmlType(Namespace = "http://gov.sk/SKTalkMessage", AnonymousType = true)]
    public class SKTalkMessageHeader : INotifyPropertyChanged
    {
        private SKTalkMessageHeaderMessageInfo messageInfoField;

        private SKTalkMessageHeaderSenderInfo senderInfoField;

        private ArrayOfSKTalkMessageHeaderComponentComponent[] routingInfoField;

        public SKTalkMessageHeader()
        {
        }

        [XmlElement(Order = 0)]
        public SKTalkMessageHeaderMessageInfo MessageInfo
        {
            get
            {
                return messageInfoField;
            }
            set
            {
                messageInfoField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564526));
            }
        }

        [XmlElement(Order = 1)]
        public SKTalkMessageHeaderSenderInfo SenderInfo
        {
            get
            {
                return senderInfoField;
            }
            set
            {
                senderInfoField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564544));
            }
        }

        [XmlArray(Order = 2)]
        [XmlArrayItem("Component", IsNullable = false)]
        public ArrayOfSKTalkMessageHeaderComponentComponent[] RoutingInfo
        {
            get
            {
                return routingInfoField;
            }
            set
            {
                routingInfoField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564495));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [DebuggerStepThrough]
    [XmlType(Namespace = "http://gov.sk/SKTalkMessage")]
    public class SKTalkMessageHeaderMessageInfo : INotifyPropertyChanged
    {
        private string classField;

        private string pospIDField;

        private string pospVersionField;

        private System.Guid messageIDField;

        private System.Guid correlationIDField;

        private System.Guid referenceIDField;

        private bool referenceIDFieldSpecified;

        private string businessIDField;

        private ArrayOfChannelInfoTypeChannelChannel[] channelInfoField;

        private ArrayOfChannelInfoTypeChannelChannel[] channelInfoReplyField;

        public SKTalkMessageHeaderMessageInfo()
        {
        }

        [XmlElement(Order = 0)]
        public string Class
        {
            get
            {
                return classField;
            }
            set
            {
                classField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813565063));
            }
        }

        [XmlElement(Order = 1)]
        public string PospID
        {
            get
            {
                return pospIDField;
            }
            set
            {
                pospIDField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564497));
            }
        }

        [XmlElement(Order = 2)]
        public string PospVersion
        {
            get
            {
                return pospVersionField;
            }
            set
            {
                pospVersionField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564592));
            }
        }

        [XmlElement(Order = 3)]
        public System.Guid MessageID
        {
            get
            {
                return messageIDField;
            }
            set
            {
                messageIDField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564594));
            }
        }

        [XmlElement(Order = 4)]
        public System.Guid CorrelationID
        {
            get
            {
                return correlationIDField;
            }
            set
            {
                correlationIDField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564546));
            }
        }

        [XmlElement(Order = 5)]
        public System.Guid ReferenceID
        {
            get
            {
                return referenceIDField;
            }
            set
            {
                referenceIDField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564566));
            }
        }

        [XmlIgnore]
        public bool ReferenceIDSpecified
        {
            get
            {
                return referenceIDFieldSpecified;
            }
            set
            {
                referenceIDFieldSpecified = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564648));
            }
        }

        [XmlElement(Order = 6)]
        public string BusinessID
        {
            get
            {
                return businessIDField;
            }
            set
            {
                businessIDField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564609));
            }
        }

        [XmlArray(Order = 7)]
        [XmlArrayItem("Channel", IsNullable = false)]
        public ArrayOfChannelInfoTypeChannelChannel[] ChannelInfo
        {
            get
            {
                return channelInfoField;
            }
            set
            {
                channelInfoField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564628));
            }
        }

        [XmlArray(Order = 8)]
        [XmlArrayItem("Channel", IsNullable = false)]
        public ArrayOfChannelInfoTypeChannelChannel[] ChannelInfoReply
        {
            get
            {
                return channelInfoReplyField;
            }
            set
            {
                channelInfoReplyField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564710));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [DebuggerStepThrough]
    [XmlType(Namespace = "http://gov.sk/SKTalkMessage", AnonymousType = true)]
    public class SKTalkMessageHeaderSenderInfo : INotifyPropertyChanged
    {
        private string securityMethodField;

        private SKTalkMessageHeaderSenderInfoSecurityToken securityTokenField;

        private SKTalkMessageHeaderSenderInfoIdentity identityField;

        public SKTalkMessageHeaderSenderInfo()
        {
        }

        [XmlElement(Order = 0)]
        public string SecurityMethod
        {
            get
            {
                return securityMethodField;
            }
            set
            {
                securityMethodField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564683));
            }
        }

        [XmlElement(Order = 1)]
        public SKTalkMessageHeaderSenderInfoSecurityToken SecurityToken
        {
            get
            {
                return securityTokenField;
            }
            set
            {
                securityTokenField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564690));
            }
        }

        [XmlElement(Order = 2)]
        public SKTalkMessageHeaderSenderInfoIdentity Identity
        {
            get
            {
                return identityField;
            }
            set
            {
                identityField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564774));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [DebuggerStepThrough]
    [XmlType(Namespace = "http://gov.sk/SKTalkMessage", AnonymousType = true)]
    public class SKTalkMessageHeaderSenderInfoSecurityToken : INotifyPropertyChanged
    {
        private System.Xml.XmlElement[] anyField;

        public SKTalkMessageHeaderSenderInfoSecurityToken()
        {
        }

        [XmlAnyElement(Order = 0)]
        public System.Xml.XmlElement[] Any
        {
            get
            {
                return anyField;
            }
            set
            {
                anyField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564436));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [DebuggerStepThrough]
    [XmlType(Namespace = "http://gov.sk/SKTalkMessage", AnonymousType = true)]
    public class SKTalkMessageHeaderSenderInfoIdentity : INotifyPropertyChanged
    {
        private System.Xml.XmlElement[] anyField;

        public SKTalkMessageHeaderSenderInfoIdentity()
        {
        }

        [XmlAnyElement(Order = 0)]
        public System.Xml.XmlElement[] Any
        {
            get
            {
                return anyField;
            }
            set
            {
                anyField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564436));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [DebuggerStepThrough]
    [XmlType(Namespace = "http://gov.sk/SKTalkMessage", AnonymousType = true)]
    public class SKTalkMessageBody : INotifyPropertyChanged
    {
        private System.Xml.XmlElement[] anyField;

        public SKTalkMessageBody()
        {
        }

        [XmlAnyElement(Order = 0)]
        public System.Xml.XmlElement[] Any
        {
            get
            {
                return anyField;
            }
            set
            {
                anyField = value;
                RaisePropertyChanged(StringResolver.ResolveString(-1813564436));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
