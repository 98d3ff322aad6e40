using System.Collections.Specialized;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugin {
    /// <summary>
    /// Obal nad načítaným XAdES-BP pluginom, cez ktorý s ním hostiteľ pracuje.
    /// </summary>
    public class PluginHostBp {
        /// <summary>
        /// Assigned once. A null plugin is not rejected here; it fails only at the first forwarded
        /// call with a NullReferenceException.
        /// </summary>
        private readonly IPluginBp plugin;

        public PluginHostBp(IPluginBp plugin) {
            this.plugin = plugin;
        }

        public string ErrorMessage { get { return plugin.ErrorMessage; } }
        public string TypeName { get { return plugin.TypeName; } }
        public string PluginVersion { get { return plugin.PluginVersion; } }
        public bool SetData(object data, Core.DigestAlgs digestAlg) { return plugin.SetData(data, digestAlg); }
        public string GetObjectId(object data) { return plugin.GetObjectId(data); }
        public string GetObjectDescription(object data) { return plugin.GetObjectDescription(data); }
        public byte[] GetObjectData() { return plugin.GetObjectData(); }
        public string GetMimeType() { return plugin.GetMimeType(); }
        public StringCollection GetXadesDataObjectFormats() { return plugin.GetXadesDataObjectFormats(); }
        /// <summary>
        /// Host callers use this member name; it forwards to IPluginBp.GetDSReferences.
        /// </summary>
        public StringCollection GetDSRefernces() { return plugin.GetDSReferences(); }
    }
}
