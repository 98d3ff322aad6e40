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
    /// Plugin main class of the XAdES (non-BP) signer for PngObject: shows the image in
    /// PngVisualizer and hands the host the ds:Objects, ds:Manifests, data object formats and
    /// references it built.
    /// </summary>
    [PluginDescription("D.Signer/XAdES BELDEBEX Png plugin.")]
    public class PngMain : IPlugin
    {
        private PngVisualizer _controlVisualizer;
        private string _errorMessage = string.Empty;

        public UserControl GetVisualizer()
        {
            return _controlVisualizer;
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
        }

        /// <summary>
        /// Each call builds a new visualizer that replaces the earlier one's objects, manifests,
        /// formats and references.
        /// </summary>
        public bool SetData(object data, DigestAlgs digestAlg, string envelopeNS, string langCode)
        {
            _errorMessage = string.Empty;
            _controlVisualizer = new PngVisualizer();
            // The data must be a PngObject, or the cast throws. envelopeNS is handed to the
            // visualizer unchanged.
            if (_controlVisualizer.ProcessData((PngObject)data, digestAlg, envelopeNS))
                return true;

            _errorMessage = _controlVisualizer.ErrorMessage;
            return false;
        }

        /// <summary>
        /// Before SetData, this getter and the other three list getters return a new empty list,
        /// never null.
        /// </summary>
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
            // The full name of PngObject, so moving or renaming that class changes it.
            get { return typeof(PngObject).FullName; }
        }

        public string PluginVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public string GetObjectId(object data)
        {
            return ((PngObject)data).ObjectId;
        }

        public string GetObjectDescription(object data)
        {
            return ((PngObject)data).ObjectDescription;
        }

        public string GetObjectFormatIdentifier(object data)
        {
            return ((PngObject)data).ObjectFormatIdentifier;
        }

        public void CleanUp()
        {
        }
    }
}
