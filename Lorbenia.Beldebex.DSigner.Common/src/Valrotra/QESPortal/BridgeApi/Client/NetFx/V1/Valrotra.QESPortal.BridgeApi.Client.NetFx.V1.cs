namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1
{
    using System = global::System;

    /// <summary>Enumeracia obsahujuca moznosti stavu session-u.</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum BridgeSessionStateModel
    {

        /// <summary>Sesia inicializovana, volajuci moze nastavit parametre.</summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute(Value = @"SessionInitialized")]
        SessionInitialized = 0,

        /// <summary>Specifikovany certifikat, moze nasledovat vytvorenie a odoslanie hodnoty hashu.</summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute(Value = @"CertificateSpecified")]
        CertificateSpecified = 1,

        /// <summary>Specifikovany hash, moze nasledovat prevzatie vysledneho podpisu.</summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute(Value = @"HashSpecified")]
        HashSpecified = 2,

        /// <summary>Specifikovany podpis, moze nasledovat prevzatie ziskaneho stavu ulohy na serveri (napr. vysledok kontroly podpisu).</summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute(Value = @"SignatureSpecified")]
        SignatureSpecified = 3,

        /// <summary>Nastala chyba, moze nasledovat prevzatie informacie o chybe.</summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute(Value = @"ErrorSpecified")]
        ErrorSpecified = 4,
    }

}

namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1
{
    using System = global::System;

    /// <summary>
    /// SCD half of the bridge. It pushes the certificate, pulls the hash and pushes the raw
    /// signature. This follows the order of the states CertificateSpecified, HashSpecified and
    /// SignatureSpecified. It mirrors ISCAApiClient: each value one side pushes is the value the
    /// other side pulls. Every value travels wrapped in EncryptedValueModel.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public interface ISCDApiClient
    {
        /// <summary>Nastavi hodnotu certifikatu klienta.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task PushCertificateAsync(string sessionId, EncryptedValueModel model);

        /// <summary>Nastavi hodnotu certifikatu klienta.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task PushCertificateAsync(string sessionId, EncryptedValueModel model, System.Threading.CancellationToken cancellationToken);

        /// <summary>Ziska hodnotu hashu.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<EncryptedValueModel> PullHashAsync(string sessionId);

        /// <summary>Ziska hodnotu hashu.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<EncryptedValueModel> PullHashAsync(string sessionId, System.Threading.CancellationToken cancellationToken);

        /// <summary>Nastavi hodnotu podpisu.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task PushRawSignatureAsync(string sessionId, EncryptedValueModel model);

        /// <summary>Nastavi hodnotu podpisu.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task PushRawSignatureAsync(string sessionId, EncryptedValueModel model, System.Threading.CancellationToken cancellationToken);

    }
}

namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1
{
    using System = global::System;

    /// <summary>
    /// Names of session properties. Each constant's value is exactly its own name, so renaming a
    /// constant alone does not change the string, but editing a value does.
    /// </summary>
    public static class PropertyNames
    {
        /// <summary>
        /// Describes which signing algorithms are supported.
        /// </summary>
        public const string SupportedAlgorithms = @"SupportedAlgorithms";
        public const string ScaInfo = @"ScaInfo";
        public const string ScdInfo = @"ScdInfo";
        /// <summary>
        /// Pull settings exist as a pair, one for each side, matching the Sca and Scd clients.
        /// </summary>
        public const string ScaPullSettings = @"ScaPullSettings";
        public const string ScdPullSettings = @"ScdPullSettings";
    }

}

namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1
{
    using System = global::System;

    /// <summary>
    /// Session operations shared by both sides. Every call except CreateSessionAsync takes a
    /// sessionId string. Properties and the error record are read and written per session.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public interface ICommonApiClient
    {
        /// <summary>Ukonci sessiu. V pripade multi-krokoveho procesu je odporucane volat tuto operaciu pri chybe i ukonceni.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task CloseSessionAsync(string sessionId);

        /// <summary>Ukonci sessiu. V pripade multi-krokoveho procesu je odporucane volat tuto operaciu pri chybe i ukonceni.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task CloseSessionAsync(string sessionId, System.Threading.CancellationToken cancellationToken);

        /// <summary>Vytvori session.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BridgeSessionModel> CreateSessionAsync(CreateSessionModel model);

        /// <summary>Vytvori session.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<BridgeSessionModel> CreateSessionAsync(CreateSessionModel model, System.Threading.CancellationToken cancellationToken);

        /// <summary>Vrati aktualny stav session-u.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<GetStateResponse> GetStateAsync(string sessionId);

        /// <summary>Vrati aktualny stav session-u.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<GetStateResponse> GetStateAsync(string sessionId, System.Threading.CancellationToken cancellationToken);

        /// <summary>Nastavi hodnotu properties.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task SetPropertiesAsync(string sessionId, PropertiesModel model);

        /// <summary>Nastavi hodnotu properties.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task SetPropertiesAsync(string sessionId, PropertiesModel model, System.Threading.CancellationToken cancellationToken);

        /// <summary>Vrati hodnotu properties.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<PropertiesModel> GetPropertiesAsync(string sessionId);

        /// <summary>Vrati hodnotu properties.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<PropertiesModel> GetPropertiesAsync(string sessionId, System.Threading.CancellationToken cancellationToken);

        /// <summary>Nastavi chybu.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task SetErrorAsync(string sessionId, ClientErrorModel model);

        /// <summary>Nastavi chybu.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task SetErrorAsync(string sessionId, ClientErrorModel model, System.Threading.CancellationToken cancellationToken);

        /// <summary>Vrati chybu.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ClientErrorModel> GetErrorAsync(string sessionId);

        /// <summary>Vrati chybu.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<ClientErrorModel> GetErrorAsync(string sessionId, System.Threading.CancellationToken cancellationToken);

    }

    /// <summary>
    /// Groups the three clients under one entry point. Sca and Scd are opposite halves of one
    /// exchange, and Common serves both.
    /// </summary>
    public interface IQesPortalBridgeApiClient
    {
        /// <summary>
        /// Get-only, so callers cannot swap the client after construction.
        /// </summary>
        ICommonApiClient Common { get; }

        ISCAApiClient Sca { get; }

        ISCDApiClient Scd { get; }
    }

}

namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1.Models
{
    using System = global::System;

    /// <summary>Object implementujuci rozhranie ISessionModel.</summary>
    public interface ISessionModel
    {
        /// <summary>
        /// Read-write, so the id can be assigned after the object is created.
        /// </summary>
        string SessionId { get; set; }
    }

    /// <summary>Enumeracia obsahujuca typy podporovanych podpisovacich algoritmov.</summary>
    [Newtonsoft.Json.JsonConverter(typeof(SignatureTypeModelConverter))]
    public enum SignatureTypeModel
    {

        /// <summary>
        /// Explicit numbers keep each member's value stable if members are reordered. This enum has
        /// no EnumMember attributes, unlike BridgeSessionStateModel, so any string form is the
        /// member name itself. RsaPkcs1 is RSA with PKCS#1 v1.5 padding.
        /// </summary>
        RsaPkcs1 = 0,

        /// <summary>
        /// RSA with probabilistic PSS padding.
        /// </summary>
        RsaPss = 1,

        /// <summary>
        /// Elliptic-curve DSA. No RSA padding applies here.
        /// </summary>
        Ecdsa = 2,

        // The names the signer windows use; SignatureTypeModelConverter keeps the wire names
        // above whichever name the code uses.
        PKCS1 = RsaPkcs1,
        RSA = RsaPkcs1,
        RSA_PSS = RsaPss,
        ECDSA = Ecdsa,
    }
}

namespace Valrotra.QESPortal.BridgeApi.Client.NetFx.V1
{
    using System = global::System;

    /// <summary>
    /// SCA half of the bridge. It pulls the certificate, pushes the hash computed over it, then
    /// pulls the raw signature. This is the reverse direction of each ISCDApiClient call on the
    /// same session.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("NSwag", "13.18.2.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public interface ISCAApiClient
    {
        /// <summary>Ziska hodnotu certifikatu klienta.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<EncryptedValueModel> PullCertificateAsync(string sessionId);

        /// <summary>Ziska hodnotu certifikatu klienta.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<EncryptedValueModel> PullCertificateAsync(string sessionId, System.Threading.CancellationToken cancellationToken);

        /// <summary>Nastavi hodnotu hashu.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task PushHashAsync(string sessionId, EncryptedValueModel model);

        /// <summary>Nastavi hodnotu hashu.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task PushHashAsync(string sessionId, EncryptedValueModel model, System.Threading.CancellationToken cancellationToken);

        /// <summary>Ziska hodnotu podpisu.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<EncryptedValueModel> PullRawSignatureAsync(string sessionId);

        /// <summary>Ziska hodnotu podpisu.</summary>
        /// <exception cref="QesPortalBridgeException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<EncryptedValueModel> PullRawSignatureAsync(string sessionId, System.Threading.CancellationToken cancellationToken);

    }
}
