/*
 * Defines plain JSON shapes for a signing session's exchanges. Five of them carry a sessionId and
 * implement ISessionModel, while PullSettingsModel holds polling options. No property here is
 * marked required, so missing JSON fields leave strings, arrays and objects null and leave numbers
 * and flags at zero or false. Byte arrays travel through Newtonsoft.Json as base64 strings.
 */
namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1.Models
{
    using System = global::System;

    /// <summary>
    /// Pairs the session's certificate bytes with the signature types offered for it. Both stay
    /// null until they are set or read from JSON.
    /// </summary>
    public class CertificateModel : ISessionModel
    {
        private string _sessionId;
        private byte[] _certificate;
        private SignatureTypeModel[] _availableSignatureTypes;
    
        public CertificateModel()
        {
        }
    
        [global::Newtonsoft.Json.JsonProperty("sessionId")]
        public string SessionId
        {
            get { return _sessionId; }
            set { _sessionId = value; }
        }
    
        [global::Newtonsoft.Json.JsonProperty("certificate")]
        public byte[] Certificate
        {
            get { return _certificate; }
            set { _certificate = value; }
        }
    
        [global::Newtonsoft.Json.JsonProperty("availableSignatureTypes")]
        public SignatureTypeModel[] AvailableSignatureTypes
        {
            get { return _availableSignatureTypes; }
            set { _availableSignatureTypes = value; }
        }
    }

    /// <summary>
    /// Carries a hash for a session: the hash algorithm as an OID string, the raw digest bytes and
    /// one chosen signature type. The digest is sent as base64, not hex.
    /// </summary>
    public class HashDataModel : ISessionModel
    {
        private string _sessionId;
        private string _hashOid;
        private byte[] _hashValue;
        private SignatureTypeModel _signatureType;

        public HashDataModel()
        {
        }
    
        [global::Newtonsoft.Json.JsonProperty("sessionId")]
        public string SessionId
        {
            get { return _sessionId; }
            set { _sessionId = value; }
        }
    
        [global::Newtonsoft.Json.JsonProperty("hashOid")]
        public string HashOid
        {
            get { return _hashOid; }
            set { _hashOid = value; }
        }
    
        [global::Newtonsoft.Json.JsonProperty("hashValue")]
        public byte[] HashValue
        {
            get { return _hashValue; }
            set { _hashValue = value; }
        }
    
        [global::Newtonsoft.Json.JsonProperty("signatureType")]
        public SignatureTypeModel SignatureType
        {
            get { return _signatureType; }
            set { _signatureType = value; }
        }
    }

    /// <summary>
    /// Holds polling options with no range checks. A missing maxPullCount or
    /// millisecondsBetweenPulls reads as 0, and a missing useServerSentEvents reads as false.
    /// </summary>
    public class PullSettingsModel 
    {
        private int _maxPullCount;
        private int _millisecondsBetweenPulls;
        private bool _useServerSentEvents;

        public PullSettingsModel()
        {
        }
    
        [global::Newtonsoft.Json.JsonProperty("maxPullCount")]
        public int MaxPullCount
        {
            get { return _maxPullCount; }
            set { _maxPullCount = value; }
        }
    
        [global::Newtonsoft.Json.JsonProperty("millisecondsBetweenPulls")]
        public int MillisecondsBetweenPulls
        {
            get { return _millisecondsBetweenPulls; }
            set { _millisecondsBetweenPulls = value; }
        }
    
        [global::Newtonsoft.Json.JsonProperty("useServerSentEvents")]
        public bool UseServerSentEvents
        {
            get { return _useServerSentEvents; }
            set { _useServerSentEvents = value; }
        }
    }

    /// <summary>
    /// Reports the SCA's name and version for a session, plus its document entries as plain
    /// strings. Documents is null, not empty, when the JSON omits it.
    /// </summary>
    public class ScaInfoModel : ISessionModel
    {
        private string _sessionId;
        private string _scaName;
        private string _scaVersion;
        private string[] _documents;

        public ScaInfoModel()
        {
        }
    
        [global::Newtonsoft.Json.JsonProperty("sessionId")]
        public string SessionId
        {
            get { return _sessionId; }
            set { _sessionId = value; }
        }
    
        [global::Newtonsoft.Json.JsonProperty("scaName")]
        public string ScaName
        {
            get { return _scaName; }
            set { _scaName = value; }
        }
    
        [global::Newtonsoft.Json.JsonProperty("scaVersion")]
        public string ScaVersion
        {
            get { return _scaVersion; }
            set { _scaVersion = value; }
        }
    
        [global::Newtonsoft.Json.JsonProperty("documents")]
        public string[] Documents
        {
            get { return _documents; }
            set { _documents = value; }
        }
    }

    /// <summary>
    /// Has the same shape as ScaInfoModel without documents: the session, the SCD name and the SCD
    /// version.
    /// </summary>
    public class ScdInfoModel : ISessionModel
    {
        private string _sessionId;
        private string _scdName;
        private string _scdVersion;

        public ScdInfoModel()
        {
        }
    
        [global::Newtonsoft.Json.JsonProperty("sessionId")]
        public string SessionId
        {
            get { return _sessionId; }
            set { _sessionId = value; }
        }
    
        [global::Newtonsoft.Json.JsonProperty("scdName")]
        public string ScdName
        {
            get { return _scdName; }
            set { _scdName = value; }
        }
    
        [global::Newtonsoft.Json.JsonProperty("scdVersion")]
        public string ScdVersion
        {
            get { return _scdVersion; }
            set { _scdVersion = value; }
        }
    }
    
    /// <summary>
    /// Carries the signature bytes for a session, base64-encoded in JSON.
    /// </summary>
    public class SignatureDataModel : ISessionModel
    {
        private string _sessionId;
        private byte[] _signature;

        public SignatureDataModel()
        {
        }
    
        [global::Newtonsoft.Json.JsonProperty("sessionId")]
        public string SessionId
        {
            get { return _sessionId; }
            set { _sessionId = value; }
        }
    
        [global::Newtonsoft.Json.JsonProperty("signature")]
        public byte[] Signature
        {
            get { return _signature; }
            set { _signature = value; }
        }
    }
}
