using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lorbenia.Beldebex.DSigXades.Plugin;
using System.Windows.Controls;
using static Lorbenia.Beldebex.DSigner.Core;
using Lorbenia.Beldebex.DSigXades.Plugins.FormsWPF;
using Lorbenia.Beldebex.DSigXades.Plugins;
using System.Reflection;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{

    [PluginDescription("D.Signer/XAdES BP Pdf plugin.")]
    /// <summary>
    /// Plugin main class definition
    /// </summary>
    public class PdfBpMain : IPluginBp
    {

        #region Services
        private PdfBpVisualizer _controlVisualizer;
        #endregion

        #region Constructor
        public PdfBpMain()
        {
        }

        #endregion

        #region IPDSigPlugin Members
        public UserControl GetVisualizer()
        {
            return _controlVisualizer;
        }

        /// <summary>
        /// Error message in the case of erorr in ProcessData function.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
        }

        /// <summary>
        /// Error message.
        /// </summary>
        private string _errorMessage = string.Empty;

        /// <summary>
        /// Process Data before signing. Input parameter could be data from file or data from webservice.
        /// </summary>
        /// <param name="data">Input data.</param>
        /// <param name="digestAlg">Default digest algorithm.</param>
        /// <param name="langCode">Language code. For using in Plugin Forms.</param>
        /// <returns></returns>
        public bool SetData(object data, DigestAlgs digestAlg, string langCode)
        {
            _errorMessage = string.Empty;

            LocalizationSettings.SupportedLanguages appLanguage;
            // The result of the parse is ignored. If langCode does not parse, LoadResources gets
            // whatever value TryParseLanguage left in the out parameter.
            LocalizationSettings.TryParseLanguage(langCode, out appLanguage);
            LocalizationSettings.LoadResources(appLanguage);

            try
            {
                // A new visualizer is created on every call, so the results from the previous call
                // are dropped.
                _controlVisualizer = new PdfBpVisualizer();

                // The cast fails for anything other than a PdfBpObject. That exception is caught
                // below and reported through ErrorMessage.
                if (_controlVisualizer.ProcessData(((PdfBpObject)data), digestAlg) == false)
                {
                    _errorMessage = _controlVisualizer.ErrorMessage;
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                _errorMessage = StringLookup.LoadString(2045721810) + ex.ToString();
            }

            return false;
        }

        public byte[] GetDataOctetStream(object data, DigestAlgs digestAlg)
        {
            PdfBpObject pdfData = ((PdfBpObject)data);

            // A raw octet stream is refused when conversion is requested, because signing the
            // source bytes would not match the converted document.
            if (pdfData.Convert)
            {
                _errorMessage = StringLookup.LoadString(2045721648);
                return null;
            }

            return Convert.FromBase64String(pdfData.SourcePdfBase64);
        }

        /// <summary>
        /// Returns file object data.
        /// </summary>
        /// <returns>Bytes array</returns>
        public byte[] GetObjectData()
        {
            // Null until SetData has run.
            if (_controlVisualizer != null)
                return _controlVisualizer.ObjectData;

            return null;
        }

        /// <summary>
        /// Returns list of Xades data object formats. For use in web service.
        /// </summary>
        /// <returns></returns>
        public List<string> GetXadesDataObjectFormats()
        {
            if (_controlVisualizer != null)
            {
                return this._controlVisualizer.XadesDataObjectFormats;
            }

            return new List<string>();
        }

        /// <summary>
        /// Returns list of signed pararametrs for signing.
        /// </summary>
        /// <returns></returns>
        public List<string> GetDSReferences()
        {
            if (_controlVisualizer != null)
            {
                return this._controlVisualizer.DSReferences;
            }

            return new List<string>();
        }
        #endregion

        #region IPDSigPluginBp Members

        /// <summary>
        /// Type name for identify create parametrs
        /// </summary>
        public string TypeName
        {
            get { return typeof(PdfBpObject).FullName; }
        }

        /// <summary>
        /// Plugin version.
        /// </summary>
        public string PluginVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// Returns DataObject Id
        /// </summary>
        /// <param name="data">PdfObject</param>
        /// <returns>ObjectId</returns>
        public string GetObjectId(object data)
        {
            return ((PdfBpObject)data).ObjectId;
        }

        /// <summary>
        /// Returns object description.
        /// </summary>
        /// <param name="data">PdfObject</param>
        /// <returns>ObjectDescription</returns>
        public string GetObjectDescription(object data)
        {
            return ((PdfBpObject)data).ObjectDescription;
        }

        /// <summary>
        /// Returns mime type as input
        /// </summary>
        /// <returns>MimeType</returns>
        public string GetMimeType()
        {
            // Throws if SetData has not created the visualizer yet.
            return _controlVisualizer.MimeType;
        }

        /// <summary>
        /// Returns Object format identifier
        /// </summary>
        /// <param name="data">PdfObject</param>
        /// <returns>ObjectFormatIdentifier</returns>
        public string GetObjectFormatIdentifier(object data)
        {
            return ((PdfBpObject)data).ObjectFormatIdentifier;
        }

        /// <summary>
        /// Cleanup pdf libraries
        /// </summary>
        public void CleanUp()
        {
            if (_controlVisualizer != null)
                _controlVisualizer.DisposeViewer();
        }

        public string GetReferenceId(object data)
        {
            return ((PdfBpObject)data).ReferenceId;
        }

        /// <summary>
        /// Every combination of digest algorithms is accepted.
        /// </summary>
        public bool ValidateIdotsDigestAlg(Object data, DigestAlgs signDigestAlg, DigestAlgs idotsDigestAlg)
        {
            return true;
        }

        #endregion
    }
}
