using System.Collections.Specialized;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugin {
    /// <summary>
    /// Obal nad načítaným pluginom, cez ktorý s ním hostiteľ pracuje.
    /// </summary>
    public class PluginHost {
        /// <summary>
        /// Assigned once. A null plugin is not rejected here; it fails only at the first forwarded
        /// call with a NullReferenceException.
        /// </summary>
        private readonly IPlugin plugin;

        public PluginHost(IPlugin plugin) {
            this.plugin = plugin;
        }

        public string ErrorMessage { get { return plugin.ErrorMessage; } }
        public string TypeName { get { return plugin.TypeName; } }
        public string PluginVersion { get { return plugin.PluginVersion; } }
        public bool SetData(object data, Core.DigestAlgs digestAlg, string envelopeNS) { return plugin.SetData(data, digestAlg, envelopeNS); }
        public string GetObjectId(object data) { return plugin.GetObjectId(data); }
        public string GetObjectDescription(object data) { return plugin.GetObjectDescription(data); }
        public StringCollection GetDSObjects() { return plugin.GetDSObjects(); }
        public StringCollection GetDSManifests() { return plugin.GetDSManifests(); }
        public StringCollection GetXadesDataObjectFormats() { return plugin.GetXadesDataObjectFormats(); }
        /// <summary>
        /// Host callers use this member name; it forwards to IPlugin.GetDSReferences.
        /// </summary>
        public StringCollection GetDSRefernces() { return plugin.GetDSReferences(); }
    }
}
