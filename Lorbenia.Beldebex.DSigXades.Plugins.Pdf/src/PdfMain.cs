using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;
using Lorbenia.Beldebex.DSigXades.Plugin;
using Lorbenia.Beldebex.DSigXades.Plugins.FormsWPF;
using static Lorbenia.Beldebex.DSigner.Core;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    /// <summary>
    /// Plugin main class of the XAdES (non-BP) signer: shows the PdfObject in PdfVisualizer and
    /// hands the host the ds:Objects, ds:Manifests, data object formats and references it built.
    /// </summary>
    [PluginDescription("D.Signer/XAdES BELDEBEX Pdf plugin.")]
    public class PdfMain : IPlugin
    {
        private PdfVisualizer _controlVisualizer;
        private string _errorMessage = string.Empty;

        public UserControl GetVisualizer()
        {
            return _controlVisualizer;
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
        }

        public bool SetData(object data, DigestAlgs digestAlg, string envelopeNS, string langCode)
        {
            _errorMessage = string.Empty;

            LocalizationSettings.SupportedLanguages appLanguage;
            LocalizationSettings.TryParseLanguage(langCode, out appLanguage);
            LocalizationSettings.LoadResources(appLanguage);

            try
            {
                _controlVisualizer = new PdfVisualizer();

                if (_controlVisualizer.ProcessData((PdfObject)data, digestAlg, envelopeNS) == false)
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

        public List<string> GetDSObjects()
        {
            return _controlVisualizer != null ? _controlVisualizer.DSObjects : new List<string>();
        }

        public List<string> GetDSManifests()
        {
            return _controlVisualizer != null ? _controlVisualizer.DSManifests : new List<string>();
        }

        public List<string> GetXadesDataObjectFormats()
        {
            return _controlVisualizer != null ? _controlVisualizer.XadesDataObjectFormats : new List<string>();
        }

        public List<string> GetDSReferences()
        {
            return _controlVisualizer != null ? _controlVisualizer.DSReferences : new List<string>();
        }

        public string TypeName
        {
            get { return typeof(PdfObject).FullName; }
        }

        public string PluginVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public string GetObjectId(object data)
        {
            return ((PdfObject)data).ObjectId;
        }

        public string GetObjectDescription(object data)
        {
            return ((PdfObject)data).ObjectDescription;
        }

        public string GetObjectFormatIdentifier(object data)
        {
            return ((PdfObject)data).ObjectFormatIdentifier;
        }

        /// <summary>
        /// Closes the document shown in the visualizer.
        /// </summary>
        public void CleanUp()
        {
            if (_controlVisualizer != null)
                _controlVisualizer.UnloadDocument();
        }
    }
}
