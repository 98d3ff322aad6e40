using System.Collections.Specialized;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugin {
    /// <summary>
    /// Rozhranie XAdES pluginu: z objektu vytvorí ds:Object, ds:Manifest, ds:Reference a xades:DataObjectFormat.
    /// </summary>
    public interface IPlugin {
        string ErrorMessage { get; }
        /// <summary>
        /// envelopeNS je celá deklarácia menného priestoru obálky, napr. xmlns:xzep="uri".
        /// </summary>
        bool SetData(object data, Core.DigestAlgs digestAlg, string envelopeNS);
        string TypeName { get; }
        string PluginVersion { get; }
        string GetObjectId(object data);
        string GetObjectDescription(object data);
        StringCollection GetDSObjects();
        StringCollection GetDSManifests();
        StringCollection GetXadesDataObjectFormats();
        StringCollection GetDSReferences();
    }
}
