using System.Windows;
using System.Windows.Controls;
using System;
using System.Collections.Generic;

namespace Lorbenia.Beldebex.DSigXades.Plugin
{
    /// <summary>
    /// Contract for plugins whose signed content comes back as lists of strings for objects,
    /// manifests, data object formats and references.
    /// </summary>
    public interface IPlugin
    {
        /// <summary>
        /// Returns GUI for Host
        /// </summary>
        /// <returns>User control</returns>
        UserControl GetVisualizer();

        /// <summary>
        /// Gets last error message from Plugin
        /// </summary>
        string ErrorMessage { get; }

        /// <summary>
        /// Method which receives data for plugin
        /// </summary>
        /// <param name="data">Data for plugin</param>
        /// <returns>True if data was successfully updated</returns>
        bool SetData(Object data, Lorbenia.Beldebex.DSigner.Core.DigestAlgs hashAlg, string envelopeNS,string langCode);

        /// <summary>
        /// Plugin name (can be used by Host in generated HTML)
        /// </summary>
        string TypeName { get; }

        /// <summary>
        /// Plugin version (can be used by host in generated HTML)
        /// </summary>
        string PluginVersion { get; }

        /// <summary>
        /// Object id - i.e. parametry.ico:super_ico_datasx1;IÈO Betriebliche Dokumentation:LZ.IÈO.1-6.1
        /// </summary>
        string GetObjectId(Object data);



        /// <summary>
        ///  Object description used in <dsig:Description> in XADES atributes
        ///  - used in EdeskUI control, don't use any special characters or word including point
        ///  Example: parametry.ico
        /// </summary>
        string GetObjectDescription(Object data);

        /// <summary>
        /// These four lists provide the object, manifest, data object format and reference entries
        /// the host puts into the signature.
        /// </summary>
        List<string> GetDSObjects();
        List<string> GetDSManifests();

        List<string> GetXadesDataObjectFormats();
        List<string> GetDSReferences();

        /// <summary>
        ///  Object Format Identifier used in <xades:Identifier> field in  <xades:ObjectFormat>
        ///  - used in EDESK BP
        ///  Example:  #
        /// </summary>
        string GetObjectFormatIdentifier(Object data);

        /// <summary>
        /// Plugin cleanup.
        /// </summary>
        void CleanUp();
      

    }



    /// <summary>
    /// Contract for plugins that return the signed content as raw bytes with a MIME type rather
    /// than as object and manifest lists.
    /// </summary>
    public interface IPluginBp
    {
        /// <summary>
        /// Returns GUI for Host
        /// </summary>
        /// <returns>User control</returns>
        UserControl GetVisualizer();

        /// <summary>
        /// Gets last error message from Plugin
        /// </summary>
        string ErrorMessage { get; }

        /// <summary>
        /// Method which receives data for plugin
        /// </summary>
        /// <param name="data">Data for plugin</param>
        /// <returns>True if data was successfully updated</returns>
        bool SetData(Object data, Lorbenia.Beldebex.DSigner.Core.DigestAlgs hashAlg, string langCode);

        /// <summary>
        /// Plugin name (can be used by Host in generated HTML)
        /// </summary>
        string TypeName { get; }

        /// <summary>
        /// Plugin version (can be used by host in generated HTML)
        /// </summary>
        string PluginVersion { get; }

        /// <summary>
        /// Object id - i.e. parametry.ico:super_ico_datasx1;IÈO Betriebliche Dokumentation:LZ.IÈO.1-6.1
        /// </summary>
        string GetObjectId(Object data);



        /// <summary>
        ///  Object description used in <dsig:Description> in XADES atributes
        ///  - used in EdeskUI control, don't use any special characters or word including point
        ///  Example: parametry.ico
        /// </summary>
        string GetObjectDescription(Object data);
        /// <summary>
        /// Takes no argument, so it returns data held from the last SetData call.
        /// </summary>
        byte[] GetObjectData();

        List<string> GetXadesDataObjectFormats();
        List<string> GetDSReferences();

        string GetMimeType();

        /// <summary>
        ///  Object Format Identifier used in <xades:Identifier> field in  <xades:ObjectFormat>
        ///  - used in EDESK BP
        ///  Example:  #
        /// </summary>
        string GetObjectFormatIdentifier(Object data);

        /// <summary>
        /// Plugin cleanup.
        /// </summary>
        void CleanUp();

        /// <summary>
        /// Takes the digest algorithm as well as the data, so the returned bytes may depend on the
        /// chosen algorithm.
        /// </summary>
        byte[] GetDataOctetStream(object data, Lorbenia.Beldebex.DSigner.Core.DigestAlgs digestAlg);

        string GetReferenceId(Object data);

        /// <summary>
        /// Receives both the signature digest algorithm and a separate idots digest algorithm, so
        /// the plugin decides whether that pair is accepted for the given data.
        /// </summary>
        bool ValidateIdotsDigestAlg(object data, Lorbenia.Beldebex.DSigner.Core.DigestAlgs signDigestAlg, Lorbenia.Beldebex.DSigner.Core.DigestAlgs idotsDigestAlg);

    }
}
