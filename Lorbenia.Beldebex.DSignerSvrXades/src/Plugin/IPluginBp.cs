using System.Collections.Specialized;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugin {
    /// <summary>
    /// Rozhranie XAdES-BP pluginu: dáta objektu a jeho MIME typ pre ASiC kontajner, ds:Reference a xades:DataObjectFormat.
    /// </summary>
    public interface IPluginBp {
        string ErrorMessage { get; }
        bool SetData(object data, Core.DigestAlgs digestAlg);
        string TypeName { get; }
        string PluginVersion { get; }
        string GetObjectId(object data);
        string GetObjectDescription(object data);
        byte[] GetObjectData();
        StringCollection GetXadesDataObjectFormats();
        StringCollection GetDSReferences();
        string GetMimeType();
    }
}
