namespace Lorbenia.Beldebex.DViewerW.Utils
{
    /// <summary>
    /// The names of the certificate-provider files (the embedded Visualizations/Visualizations.xml, the machine-wide
    /// folders and the override file): the elements of each provider kind, their attributes and the two namespaces.
    /// A provider is listed when its Active attribute is true (the default).
    /// </summary>
    sealed partial class Providers
    {
        private const string XmlPrefix = "se";
        private const string XmlNamespace = "http://www.vendor.example/dviewer/providers";
        private const string XmlOldPrefix = "sev1";
        private const string XmlOldNamespace = "http://www.vendor.example/dviewer/providers/v1";

        private const string XmlRootTag = "Providers";
        // a Windows certificate store (CertificateStoreSource)
        private const string XmlEnumTag = "StoreProvider";
        // certificate files (ConfigGroup): Get holds a file, ParameterNewVersion the store
        private const string XmlOverrideTag = "FileProvider";
        // a provider that is switched off (ProviderFile)
        private const string XmlDecoderTag = "PlaceholderProvider";
        // an exclusion by name (LocalizedResource); it is written, not read
        private const string XmlForbiddenTag = "ExcludedProvider";
        private const string XmlLinkPTag = "LnkP";
        private const string XmlSetTag = "Get";
        private const string XmlEnumDefTag = "ParameterNewVersion";
        private const string XmlChangeTag = "Change";

        private const string StrXmlActive = "Active";
        private const string StrXmlTrue = "true";
        private const string StrXmlValue = "paramType";

        private static class Resources
        {
            internal const string ErrNoInternalXmlResource = "Missing embedded resource (Visualizations.xml).";
        }
    }
}
