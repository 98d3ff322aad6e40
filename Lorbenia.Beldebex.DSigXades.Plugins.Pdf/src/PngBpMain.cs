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
    /// Plugin main class of the XAdES-BP signer for PngBpObject: the file goes into the container as it
    /// is; BinaryBpVisualizer shows it and builds its data object format and reference.
    /// </summary>
    [PluginDescription("D.Signer/XAdES BP Png plugin.")]
    public class PngBpMain : IPluginBp
    {
        private BinaryBpVisualizer _controlVisualizer;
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
        /// Each call builds a new visualizer, so data, formats and references from an earlier call
        /// are replaced. The data must be a PngBpObject or the cast throws.
        /// </summary>
        public bool SetData(object data, DigestAlgs digestAlg, string langCode)
        {
            _errorMessage = string.Empty;
            PngBpObject obj = (PngBpObject)data;
            _controlVisualizer = new BinaryBpVisualizer();
            // The MIME type is fixed to image/png. The factory checked the content as PNG through
            // PngPlugin.IsPng.
            if (_controlVisualizer.ProcessData(obj.ObjectId, obj.ObjectDescription, obj.ObjectFormatIdentifier, obj.ReferenceId, obj.SourcePngBase64, "image/png", digestAlg))
                return true;

            // The message is copied so it stays readable after the call.
            _errorMessage = _controlVisualizer.ErrorMessage;
            return false;
        }

        /// <summary>
        /// Decodes the base64 again on every call, and the digest algorithm plays no part. Text
        /// that is not valid base64 throws FormatException.
        /// </summary>
        public byte[] GetDataOctetStream(object data, DigestAlgs digestAlg)
        {
            return Convert.FromBase64String(((PngBpObject)data).SourcePngBase64);
        }

        public byte[] GetObjectData()
        {
            // Before SetData this gives null, while the list getters give empty lists.
            return _controlVisualizer != null ? _controlVisualizer.ObjectData : null;
        }

        public List<string> GetXadesDataObjectFormats()
        {
            return _controlVisualizer != null ? _controlVisualizer.XadesDataObjectFormats : new List<string>();
        }

        public List<string> GetDSReferences()
        {
            return _controlVisualizer != null ? _controlVisualizer.DSReferences : new List<string>();
        }

        public string GetMimeType()
        {
            return _controlVisualizer.MimeType;
        }

        public string TypeName
        {
            // This is the full name of PngBpObject, so moving or renaming that class changes it.
            get { return typeof(PngBpObject).FullName; }
        }

        public string PluginVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public string GetObjectId(object data)
        {
            return ((PngBpObject)data).ObjectId;
        }

        public string GetObjectDescription(object data)
        {
            return ((PngBpObject)data).ObjectDescription;
        }

        public string GetObjectFormatIdentifier(object data)
        {
            return ((PngBpObject)data).ObjectFormatIdentifier;
        }

        public string GetReferenceId(object data)
        {
            return ((PngBpObject)data).ReferenceId;
        }

        public void CleanUp()
        {
        }

        /// <summary>
        /// Every combination of digest algorithms is accepted.
        /// </summary>
        public bool ValidateIdotsDigestAlg(object data, DigestAlgs signDigestAlg, DigestAlgs idotsDigestAlg)
        {
            return true;
        }
    }
}
