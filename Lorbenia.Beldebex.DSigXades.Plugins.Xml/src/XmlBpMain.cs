using Lorbenia.Beldebex.DSigner;
using Lorbenia.Beldebex.DSigXades.Plugin;
using Lorbenia.Beldebex.DSigXades.Plugins.FormsWPF;
using Lorbenia.Beldebex.DSigXades.Plugins.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Controls;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// Main XmlBp class for end-app DSigXades plugins management
    /// </summary>
    [PluginDescription("D.Signer/XAdES BP Xml plugin.")]
    public class XmlBpMain : IPluginBp
    {
        private string m_errorMessage = string.Empty;

        /// <summary>
        /// XmlBp text visualizer
        /// </summary>
        private XmlTxtBpVisualizer m_txtVisualizer;
        /// <summary>
        /// XmlBp html visualizer
        /// </summary>
        private XmlHtmlBpVisualizer m_htmlVisualizer;

        /// <summary>
        /// Main constructor
        /// </summary>
        public XmlBpMain()
        {
        }

        /// <summary>
        /// Returns inicialized visualizer. Throw exception if no data was set.
        /// </summary>
        public UserControl GetVisualizer()
        {
            // SetData leaves at most one visualizer non-null, so the order of these checks only
            // decides which kind is returned. A failed ProcessData still leaves its visualizer
            // assigned, so this returns it even after SetData returned false.
            if (m_txtVisualizer != null) return m_txtVisualizer;
            if (m_htmlVisualizer != null) return m_htmlVisualizer;
            throw new Exception("Neinicializován žádný vizualizátor, zavolejte metodu \"SetData()\"" + 
                ", nebo pokud již bylo v dané instanci zavoláno, tak pro vypsání chybové zprávy zavolejte atribut \"ErrorMessage\".");
        }

        /// <summary>
        /// Retuns error message if visualizer was not inicialized.
        /// </summary>
        public string ErrorMessage
        {
            get { return m_errorMessage; }
        }

        /// <summary>
        /// IPlugin interface implementation <br />
        /// Set inicialized XmlBpObject object.
        /// </summary>
        /// <param name="data">Xml data object XmlBpObject</param>
        /// <param name="digestAlg">Hash function - MD5, SHA1 or SHA256</param>
        /// <param name="langCode">Language code. Currently only czech localization is supported.</param>
        /// <returns>Successful</returns>
        public bool SetData(object data, Core.DigestAlgs digestAlg, string langCode)
        {
            // Cleared first so that a message from an earlier call is never reported after a later
            // success.
            m_errorMessage = string.Empty;
            LabelFormatter.SupportedLanguages currentLanguage;
            // The parse result is not checked; whatever value the out parameter receives becomes
            // the current language.
            LabelFormatter.ParseLanguage(langCode, out currentLanguage);
            LabelFormatter.SetCurrentLanguage(currentLanguage);

            // Throws InvalidCastException for any other type, and a null data object fails on the
            // property access below.
            XmlBpObject xdatact = (XmlBpObject)data;
            // The match is case-insensitive, so "txt", "Html" and "xhtml" are all accepted.
            switch (xdatact.XslMediaDestinationTypeDescription.ToUpper())
            {
                case "TXT":
                    m_txtVisualizer = new XmlTxtBpVisualizer();
                    // Only one visualizer is kept, so the other one is dropped before processing.
                    m_htmlVisualizer = null;
                    if (m_txtVisualizer.ProcessData((XmlBpObject)data, digestAlg))
                        return true;
                    m_errorMessage = m_txtVisualizer.ErrorMessage;
                    return false;
                case "HTML":
                    m_htmlVisualizer = new XmlHtmlBpVisualizer();
                    m_txtVisualizer = null;
                    if (m_htmlVisualizer.ProcessData((XmlBpObject)data, digestAlg))
                        return true;
                    m_errorMessage = m_htmlVisualizer.ErrorMessage;
                    return false;
                // XHTML uses the same HTML visualizer as HTML.
                case "XHTML":
                    m_htmlVisualizer = new XmlHtmlBpVisualizer();
                    m_txtVisualizer = null;
                    if (m_htmlVisualizer.ProcessData((XmlBpObject)data, digestAlg))
                        return true;
                    m_errorMessage = m_htmlVisualizer.ErrorMessage;
                    return false;
                // Unknown formats set only the message; visualizers from an earlier successful
                // call stay in place and are still returned by the getters.
                default:
                    m_errorMessage = "Formát zobrazení '" + xdatact.XslMediaDestinationTypeDescription.ToUpper() + "' není podporován.";
                    return false;
            }
        }

        /// <summary>
        /// IPlugin interface implementation <br />
        /// Return data object octet stream
        /// </summary>
        /// <param name="data">Xml data object XmlBpObject</param>
        /// <param name="digestAlg">Hash function - MD5, SHA1 or SHA256</param>
        /// <returns>Octet steam</returns>
        public byte[] GetDataOctetStream(object data, Core.DigestAlgs digestAlg)
        {
            // The cast is outside the try block, so a wrong data type propagates instead of being
            // turned into a null result.
            XmlBpObject xdatact = (XmlBpObject)data;

            try
            {
                // Both referenced documents are canonicalized before hashing and use the same
                // algorithm as the signature, whose OID is passed for both references below.
                string xsdRefDigestValue = Core.ComputeDigest(Core.Canonicalize(xdatact.XdcUsedXSD), digestAlg);
                string xsltRefDigestValue = Core.ComputeDigest(Core.Canonicalize(xdatact.XdcUsedXSLT), digestAlg);

                XmlDataContainer xdc = new XmlDataContainer(xdatact.XdcXMLData, xdatact.XdcIdentifier, xdatact.XdcVersion,
                                    xdatact.XdcUsedXSD, xdatact.XsdReferenceURI, string.Empty,
                                    Core.GetDigestAlgOid(digestAlg), xsdRefDigestValue, xdatact.XdcUsedXSLT,
                                    xdatact.XslReferenceURI, string.Empty, Core.GetDigestAlgOid(digestAlg),
                                    xsltRefDigestValue, xdatact.XslMediaDestinationTypeDescription, xdatact.XslXSLTLanguage,
                                    xdatact.XslTargetEnvironment, xdatact.XdcIncludeRefs, xdatact.XdcNamespaceURI);

                // The built container is canonicalized again, so the returned bytes are the
                // canonical form of the whole container.
                Stream xmlStream = Core.Canonicalize(xdc.BuildXmlString());
                byte[] result = new byte[xmlStream.Length];
                xmlStream.Read(result, 0, result.Length);
                xmlStream.Close();
                return result;
            }
            catch (Exception ex)
            {
                // Failures are reported through ErrorMessage with the object id prepended, and the
                // caller gets null instead of an exception.
                m_errorMessage = "Data ID: '" + xdatact.ObjectId + "' : " + ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// IPlugin interface implementation <br />
        /// Return base64 octet stream
        /// </summary>
        public byte[] GetObjectData()
        {
            if (m_txtVisualizer != null)
                return m_txtVisualizer.ObjectData;
            if (m_htmlVisualizer != null)
                return m_htmlVisualizer.ObjectData;
            // Null means SetData has not succeeded in selecting a visualizer, or CleanUp has run.
            return null;
        }

        /// <summary>
        /// Xsl stylesheet extension for formating xml report (for example CZ_REPORT - 
        /// UsedXSLT[@MediaType='CZ_REPORT']/xsl:transform/xsl:output[@extension='htm']/@extension) <br />
        /// If report is txt file return empty list
        /// </summary>
        public System.Collections.Generic.List<string> GetXadesDataObjectFormats()
        {
            if (m_txtVisualizer != null)
                return m_txtVisualizer.XadesDataObjectFormats;
            if (m_htmlVisualizer != null)
                return m_htmlVisualizer.XadesDataObjectFormats;
            // A new empty list is returned on every call when no visualizer exists, so callers may
            // modify it.
            return new List<string>();
        }

        /// <summary>
        /// Return report (for example CZ_REPORT - 
        /// UsedXSLT[@MediaType='CZ_REPORT']/xsl:transform/xsl:template/xsl:message) <br />
        /// If report is txt file return empty list
        /// </summary>
        public System.Collections.Generic.List<string> GetDSReferences()
        {
            if (m_txtVisualizer != null)
                return m_txtVisualizer.DSReferences;
            if (m_htmlVisualizer != null)
                return m_htmlVisualizer.DSReferences;
            return new List<string>();
        }

        /// <summary>
        /// IPlugin interface implementation <br />
        /// Return XmlBpObject namespace and typename
        /// </summary>
        public string TypeName
        {
            get { return typeof(XmlBpObject).FullName; }
        }

        /// <summary>
        /// IPlugin interface implementation <br />
        /// Return plugin assembly version
        /// </summary>
        public string PluginVersion
        {
            get
            {
                // This is the version of the plugin assembly, not of the host application.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// IPlugin interface implementation <br />
        /// Object id
        /// </summary>
        public string GetObjectId(object data)
        {
            return ((XmlBpObject)data).ObjectId;
        }

        /// <summary>
        /// IPlugin interface implementation <br />
        /// Object description
        /// </summary>
        public string GetObjectDescription(object data)
        {
            return ((XmlBpObject)data).ObjectDescription;
        }

        /// <summary>
        /// IPlugin interface implementation <br />
        /// Data object mime type
        /// </summary>
        public string GetMimeType()
        {
            if (m_txtVisualizer != null)
                return m_txtVisualizer.MimeType;
            if (m_htmlVisualizer != null)
                return m_htmlVisualizer.MimeType;
            return string.Empty;
        }

        /// <summary>
        /// IPlugin interface implementation <br />
        /// Data object format identifier (MIME type or OID)
        /// </summary>
        public string GetObjectFormatIdentifier(object data)
        {
            return ((XmlBpObject)data).ObjectFormatIdentifier;
        }

        /// <summary>
        /// IPlugin interface implementation <br />
        /// Reset all temporary object and frees all visualizers
        /// </summary>
        public void CleanUp()
        {
            // Only the visualizers are released; ErrorMessage keeps its last value until the next
            // SetData.
            if (m_txtVisualizer != null)
                m_txtVisualizer = null;
            if (m_htmlVisualizer != null)
                m_htmlVisualizer = null;
        }

        /// <summary>
        /// IPlugin interface implementation <br />
        /// Return XmlBpObject reference id
        /// </summary>
        public string GetReferenceId(object data)
        {
            return ((XmlBpObject)data).ReferenceId;
        }

        /// <summary>
        /// IPlugin interface implementation <br />
        /// Validate Idots timestamp digest alg with sign digest alg <br />
        /// Only warning for direct data (XmlData type = XmlData)
        /// </summary>
        /// <param name="data">XmlBpObject object</param>
        /// <param name="signDigestAlg">Sign digest alg</param>
        /// <param name="idotsDigestAlg">Idots digest alg</param>
        /// <returns>True if alg were the same</returns>
        public bool ValidateIdotsDigestAlg(object data, Core.DigestAlgs signDigestAlg, Core.DigestAlgs idotsDigestAlg)
        {
            // When no references are included, any pair of algorithms is accepted. Otherwise the
            // timestamp and signature algorithms must be equal.
            return false == ((XmlBpObject)data).XdcIncludeRefs || signDigestAlg == idotsDigestAlg;
        }
    }
}
