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
    /// Plugin main class of the XAdES-BP signer for AnyObjectBpObject: the file goes into the container as it
    /// is; BinaryBpVisualizer shows it and builds its data object format and reference.
    /// </summary>
    [PluginDescription("D.Signer/XAdES BP AnyObject plugin.")]
    public class AnyObjectBpMain : IPluginBp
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

        public bool SetData(object data, DigestAlgs digestAlg, string langCode)
        {
            _errorMessage = string.Empty;
            AnyObjectBpObject obj = (AnyObjectBpObject)data;
            _controlVisualizer = new BinaryBpVisualizer();
            if (_controlVisualizer.ProcessData(obj.ObjectId, obj.ObjectDescription, obj.ObjectFormatIdentifier, obj.ReferenceId, obj.SourceBase64, obj.MimeType, digestAlg))
                return true;

            _errorMessage = _controlVisualizer.ErrorMessage;
            return false;
        }

        public byte[] GetDataOctetStream(object data, DigestAlgs digestAlg)
        {
            return Convert.FromBase64String(((AnyObjectBpObject)data).SourceBase64);
        }

        public byte[] GetObjectData()
        {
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
            get { return typeof(AnyObjectBpObject).FullName; }
        }

        public string PluginVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public string GetObjectId(object data)
        {
            return ((AnyObjectBpObject)data).ObjectId;
        }

        public string GetObjectDescription(object data)
        {
            return ((AnyObjectBpObject)data).ObjectDescription;
        }

        public string GetObjectFormatIdentifier(object data)
        {
            return ((AnyObjectBpObject)data).ObjectFormatIdentifier;
        }

        public string GetReferenceId(object data)
        {
            return ((AnyObjectBpObject)data).ReferenceId;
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
