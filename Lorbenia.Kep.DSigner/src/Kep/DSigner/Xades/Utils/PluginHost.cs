using System;
using System.Collections.Specialized;
using Lorbenia.Kep.DSigner.Digest;
using Lorbenia.Kep.DSigner.Xades.Plugins;

namespace Lorbenia.Kep.DSigner.Xades.Utils
{
    /// <summary>
    /// Wraps an IPlugin and forwards every member to it unchanged.
    /// </summary>
    internal class PluginHost
    {
        /// <summary>
        /// The host holds no state of its own. Every member reaches the plugin given to the
        /// constructor.
        /// </summary>
        private IPlugin plugin;

        public PluginHost(IPlugin plg)
        {
            plugin = plg;
        }

        public string ErrorMessage { get { return plugin.ErrorMessage; } }
        /// <summary>
        /// envelopeNS is passed through unchanged. PluginHostBp.SetData has no such parameter.
        /// </summary>
        public bool SetData(object data, DigestAlgs hashAlg, string envelopeNS) { return plugin.SetData(data, hashAlg, envelopeNS); }
        public string TypeName { get { return plugin.TypeName; } }
        public string PluginVersion { get { return plugin.PluginVersion; } }
        public string GetObjectId(object data) { return plugin.GetObjectId(data); }
        public string GetObjectDescription(object data) { return plugin.GetObjectDescription(data); }
        public StringCollection GetDSObjects() { return plugin.GetDSObjects(); }
        public StringCollection GetDSManifests() { return plugin.GetDSManifests(); }
        public StringCollection GetXadesDataObjectFormats() { return plugin.GetXadesDataObjectFormats(); }
        /// <summary>
        /// The host method is spelled GetDSRefernces while the plugin method is GetDSReferences.
        /// Callers use the host spelling.
        /// </summary>
        public StringCollection GetDSRefernces() { return plugin.GetDSReferences(); }
    }

    /// <summary>
    /// Wraps an IPluginBp and forwards every member to it unchanged.
    /// </summary>
    internal class PluginHostBp
    {
        private IPluginBp plugin;

        /// <summary>
        /// A null plg is accepted here. The first forwarded member then throws
        /// NullReferenceException.
        /// </summary>
        public PluginHostBp(IPluginBp plg)
        {
            plugin = plg;
        }

        public string ErrorMessage { get { return plugin.ErrorMessage; } }
        public bool SetData(object data, DigestAlgs hashAlg) { return plugin.SetData(data, hashAlg); }
        /// <summary>
        /// XadesBpSignature compares this value with an object's full type name to choose the
        /// plugin, so it must match the object type exactly.
        /// </summary>
        public string TypeName { get { return plugin.TypeName; } }
        public string PluginVersion { get { return plugin.PluginVersion; } }
        public string GetObjectId(object data) { return plugin.GetObjectId(data); }
        public string GetObjectDescription(object data) { return plugin.GetObjectDescription(data); }
        public byte[] GetObjectData() { return plugin.GetObjectData(); }
        public StringCollection GetXadesDataObjectFormats() { return plugin.GetXadesDataObjectFormats(); }
        public StringCollection GetDSRefernces() { return plugin.GetDSReferences(); }
        public string GetMimeType() { return plugin.GetMimeType(); }
    }
}
