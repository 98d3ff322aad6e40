using Valrotra.QESPortal.BridgeApi.Client.NetFx.V1;

namespace Lorbenia.Beldebex.DSigner.Common.Mobile
{
    /// <summary>
    /// Session property names, language codes of the QR link and messages used by MobileSigner.
    /// </summary>
    internal static class States
    {
        public const string NO_CONNECTION_ON_GET = "No bridge session: CreateSession must succeed first.";
        public const string PROPERTY_PULL_SETTINGS = PropertyNames.ScaPullSettings;
        public const string PROPERTY_SCA_INFO = PropertyNames.ScaInfo;
        public const string PROPERTY_SCD_INFO = PropertyNames.ScdInfo;
        public const string LANGUAGE_SK = "sk";
        public const string LANGUAGE_EN = "en";
    }
}
