using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Valrotra.QESPortal.BridgeApi.Client.NetFx.V1;
using Valrotra.QESPortal.BridgeApi.Client.NetFx.V1.Models;
using Lorbenia.Beldebex.DSigner;
using Lorbenia.Beldebex.DSigner.Common.Utils;
using System.Collections.Generic;



#region Vynimka BridgeException


/// <summary>
/// Vynimka obaluje chyby vznikle z QesPortalBridgeException
/// </summary>
[Serializable]
internal class BridgeException : System.ApplicationException
{
    public BridgeException() { }
    public BridgeException(string p_message) : base(p_message) { }
    public BridgeException(string p_message, System.Exception p_inner) : base(p_message, p_inner) { }
    protected BridgeException(
        System.Runtime.Serialization.SerializationInfo p_info,
        System.Runtime.Serialization.StreamingContext p_context)
        : base(p_info, p_context) { }

    /// <summary>
    /// Konstruktor vynimky z chyby QesPortalBridgeApiException
    /// </summary>
    /// <param name="p_bridgeException">povodna vynimka</param>
    internal BridgeException(QesPortalBridgeApiException<ErrorResponseModel> p_bridgeException) : base(GetMessage(p_bridgeException), p_bridgeException) { }

    /// <summary>
    /// Metoda, ktora vracia textovu a strojovu hodnotu chyby
    /// </summary>
    /// <param name="p_bridgeException">povodna vynimka</param>
    /// <returns>Text chyby</returns>
    private static string GetMessage(QesPortalBridgeApiException<ErrorResponseModel> p_bridgeException)
    {
        // Combines the service's message, its locations joined by ", " and its error id into one
        // text.
        return string.Format
        (
            "{0}. Umiestnenia chyby: {1}. Chybovy kod: {2}",
            p_bridgeException.Result.Exception,
            string.Join(", ", p_bridgeException.Result.Messages),
            p_bridgeException.Result.ErrorId
        );
    }
}

#endregion

#region CredentialPair

/// <summary>
/// Dvojica kluc - hodnota
/// </summary>
internal sealed class CredentialPair
{
    /// <summary>
    /// Kluc
    /// </summary>
    private string _key;
    /// <summary>
    /// Hodnota
    /// </summary>
    private string _value;

    public CredentialPair()
    {
    }

    public string Key() { return _key; }
    /// <summary>
    /// Setter overloads share the getter's name, so read and write are told apart only by the
    /// argument.
    /// </summary>
    public void Key(string p_value) { _key = p_value; }

    public string Value() { return _value; }
    public void Value(string p_value) { _value = p_value; }
}

#endregion

#region WebClient

/// <summary>
/// Specialna podtrieda pre WebClient, ktora si zapamata URL odozvy
/// </summary>
internal sealed class UriCapturingWebClient : WebClient
{
    /// <summary>
    /// URL, ktora je vratena po stiahnuti 
    /// </summary>
    public Uri ResponseUri;

    public UriCapturingWebClient()
    {
    }

    /// <summary>
    /// Zavolanie obycajneho WebClient-a, ktory stiahne odozvu zo servera
    /// </summary>
    /// <param name="p_request">poziadavka</param>
    /// <param name="p_result">stav asynchronnej operacie</param>
    /// <returns>odozva servera</returns>
    override protected WebResponse GetWebResponse(WebRequest p_request, IAsyncResult p_result)
    {
        WebResponse l_response = base.GetWebResponse(p_request, p_result);
        // Stores the final address, which differs from the requested one after redirects; it is
        // overwritten by each new response.
        ResponseUri = l_response.ResponseUri;
        return l_response;
    }

    /// <summary>
    /// Zavolanie obycajneho WebClient-a, ktory synchronne stiahne odozvu zo servera
    /// </summary>
    /// <param name="p_request">poziadavka</param>
    /// <returns>odozva servera</returns>
    override protected WebResponse GetWebResponse(WebRequest p_request)
    {
        WebResponse l_response = base.GetWebResponse(p_request);
        ResponseUri = l_response.ResponseUri;
        return l_response;
    }
}

#endregion

// Left out of the build: the device (SCD) side of the bridge; Parse has no caller and its
// QesPortalBridgeSCDClient.ParseSessionLink is left out too (it does not compile).
#if BRIDGE_SCD_SIDE
#region BridgeRequestInfo

/// <summary>
/// Informacie o poziadavke ziskane z odkazu relacie
/// </summary>
internal sealed class BridgeRequestInfo
{
    /// <summary>
    /// Adresa koncoveho bodu
    /// </summary>
    private string _endpoint;
    /// <summary>
    /// Identifikator relacie
    /// </summary>
    private string _sessionId;
    /// <summary>
    /// Data poziadavky
    /// </summary>
    private byte[] _payload;
    /// <summary>
    /// Identifikator algoritmu
    /// </summary>
    private string _algorithm;
    /// <summary>
    /// Podpis
    /// </summary>
    private string _signature;
    /// <summary>
    /// Druh spravy
    /// </summary>
    private MessageKind _context;
    /// <summary>
    /// Adresa klienta
    /// </summary>
    private string _clientEndpoint;
    /// <summary>
    /// Jazyk
    /// </summary>
    private string _language;

    internal BridgeRequestInfo()
    {
    }

    public string Endpoint() { return _endpoint; }
    internal void Endpoint(string value) { _endpoint = value; }

    public string SessionId() { return _sessionId; }
    internal void SessionId(string value) { _sessionId = value; }

    public byte[] Payload() { return _payload; }
    internal void Payload(byte[] value) { _payload = value; }

    public string Algorithm() { return _algorithm; }
    internal void Algorithm(string value) { _algorithm = value; }

    public string Signature() { return _signature; }
    internal void Signature(string value) { _signature = value; }

    public MessageKind Context() { return _context; }
    internal void Context(MessageKind value) { _context = value; }

    public string ClientEndpoint() { return _clientEndpoint; }
    internal void ClientEndpoint(string value) { _clientEndpoint = value; }

    public string Language() { return _language; }
    internal void Language(string value) { _language = value; }

    /// <summary>
    /// Vytvori informacie o poziadavke z odkazu
    /// </summary>
    /// <param name="p_link">odkaz</param>
    /// <returns>informacie o poziadavke</returns>
    public static BridgeRequestInfo Parse(string p_link)
    {
        if (p_link == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(-467493677));
        }
        // The link must be an absolute URI; otherwise the constructor throws UriFormatException.
        Uri l_uri = new Uri(p_link);
        // The query is decoded as UTF-8 and only one parameter decides how the link is parsed.
        string l_kind = HttpUtility.ParseQueryString(l_uri.Query, Encoding.UTF8)[StringDecoder.DecodeString(-467493690)];
        if (string.IsNullOrEmpty(l_kind))
        {
            throw new ArgumentException(StringDecoder.DecodeString(-467493825), StringDecoder.DecodeString(-467493879));
        }
        if (l_kind == StringDecoder.DecodeString(-467493764))
        {
            return QesPortalBridgeSCDClient.ParseSessionLink(p_link);
        }
        // Any other value of the parameter is rejected.
        throw new ArgumentException(StringDecoder.DecodeString(-467493772), StringDecoder.DecodeString(-467493449));
    }
}

#endregion
#endif

#region DisabledProvider

/// <summary>
/// Vypnuty security provider
/// </summary>
internal sealed class DisabledProvider : ProviderBase
{
    public DisabledProvider(string p_id)
    {
        Id = p_id;
        // Keeps the id, so saved parameters can still match a provider that is switched off.
        Disabled = true;
    }
}

#endregion

#region SessionCipher

internal sealed class SessionCipher
{
    private readonly byte[] _key;
    private readonly JsonSerializerSettings _jsonSerializerSettings;

    public SessionCipher(byte[] p_key)
    {
        if (p_key == null)
        {
            throw new ArgumentNullException("p_key");
        }
        // Exactly 32 bytes are required, the key size for AES-256.
        if (p_key.Length != 32)
        {
            throw new BridgeException("p_key must be 32 byte long");
        }
        _key = p_key;
        _jsonSerializerSettings = new JsonSerializerSettings()
        {
            Formatting = Formatting.None,
            Converters =
            {
                new StringEnumConverter()
            }
        };
    }

    internal EncryptedValueModel EncryptSession<T>(T p_value) where T : ISessionModel
    {
        byte[] l_clearValue = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(p_value, _jsonSerializerSettings));
        // A fresh random vector for every message; it travels Base64-encoded in the parameters and
        // must be sent together with the ciphertext.
        byte[] l_initializationVector = new byte[32];
        using (var l_rng = System.Security.Cryptography.RandomNumberGenerator.Create())
        {
            l_rng.GetBytes(l_initializationVector);
        }
        byte[] l_encryptedValue = AesGmc.Encrypt(l_clearValue, _key, l_initializationVector, 12);
        return new EncryptedValueModel()
        {
            Algorithm = "aes_256-gmc-12",
            EncryptedValue = l_encryptedValue,
            Parameters = new Dictionary<string, string>()
            {
                {"initializationVector", Convert.ToBase64String(l_initializationVector) }
            }
        };
    }

    public string EncryptToJson<T>(T p_value, BridgeSessionModel p_session) where T : ISessionModel
    {
        if (p_value == null)
        {
            throw new ArgumentNullException("p_value");
        }
        if (p_session == null)
        {
            throw new ArgumentNullException("p_session");
        }
        // The session id is written into the value before encryption, so the receiver can check it
        // after decrypting; this changes the caller's object.
        p_value.SessionId = p_session.SessionId;
        return JsonConvert.SerializeObject(EncryptSession(p_value), _jsonSerializerSettings);
    }

    internal T DecryptSession<T>(EncryptedValueModel p_value, string p_expectedSessionId) where T : ISessionModel
    {
        byte[] l_clearValue;
        // Only this algorithm identifier is accepted, and it must match the one written by
        // EncryptSession exactly.
        if (p_value.Algorithm == "aes_256-gmc-12")
        {
            l_clearValue = Decrypt(p_value);
        }
        else
        {
            throw new BridgeException("Unsupported cypher method " + p_value.Algorithm + StringDecoder.DecodeString(-467493116));
        }
        T l_decryptedValue = JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(l_clearValue), _jsonSerializerSettings);
        // Rejects a message that decrypts correctly but belongs to another session.
        if (l_decryptedValue.SessionId != p_expectedSessionId)
        {
            throw new BridgeException("Session id mismatch");
        }
        return l_decryptedValue;
    }

    public T DecryptFromJson<T>(string p_encryptedValue, BridgeSessionModel p_session) where T : ISessionModel
    {
        if (p_encryptedValue == null)
        {
            throw new ArgumentNullException("p_encryptedValue");
        }
        if (p_session == null)
        {
            throw new ArgumentNullException("p_session");
        }
        var l_cipherValue = JsonConvert.DeserializeObject<EncryptedValueModel>(p_encryptedValue, _jsonSerializerSettings);
        return DecryptSession<T>(l_cipherValue, p_session.SessionId);
    }

    private byte[] Decrypt(EncryptedValueModel p_value)
    { 
        string l_initializationVector;
        // A missing vector is reported as a BridgeException; a malformed one makes
        // FromBase64String throw FormatException.
        if (!p_value.Parameters.TryGetValue("initializationVector", out l_initializationVector))
        {
            throw new BridgeException("mandatory initializationVector parameter not found");
        }
        byte[] l_initializationVectorBytes = Convert.FromBase64String(l_initializationVector);
        // The 12 must equal the value used in EncryptSession, or decryption fails.
        return AesGmc.Decrypt(p_value.EncryptedValue, _key, l_initializationVectorBytes, 12/* ensure matches algorithm parameters */);
    }
}

#endregion
