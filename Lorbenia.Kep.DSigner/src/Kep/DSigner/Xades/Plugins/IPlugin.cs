using System;
using System.Collections.Specialized;

using Lorbenia.Kep.DSigner.Digest;

namespace Lorbenia.Kep.DSigner.Xades.Plugins
{
    /// <summary>
    /// Interface for XAdES plugin
    /// </summary>
    internal interface IPlugin
    {
        /// <summary>
        /// Error description 
        /// <value>String</value>
        /// </summary>
        string ErrorMessage { get; }

        /// <summary>
        /// Sets the digest value processed by the selected digest algorithm and the subsequent canonicalization. 
        /// (example. {http://document.gov/schema}:MyData). 
        /// <para>
        /// NOTE: We do not compute the digest here. We use gested value.
        /// </para>
        /// </summary>
        /// <param name="data">Data object.</param>
        /// <param name="hashAlg">Selected digest algorithm.</param>
        /// <param name="envelopeNS">Namespace of the envelope element, if relevant.</param>
        /// <returns>True if the operation was successfuly finished, otherwise returns false</returns>
        /// 
        bool SetData(object data, DigestAlgs hashAlg, string envelopeNS);

        /// <summary>
        /// Plugin type name
        /// <value>String</value>
        /// </summary>
        string TypeName { get; }

        /// <summary>
        /// Plugin version number
        /// </summary>
        string PluginVersion { get; }

        /// <summary>
        /// Obtains the object id of the Data Object
        /// </summary>
        /// <param name="data">Data object.</param>
        /// <returns>The object id of the Data Object, null in case of an error</returns>
        /// 
        string GetObjectId(object data);
        /// <summary>
        /// Obtains the description of the Data Object.
        /// </summary>
        /// <param name="data">Data object.</param>
        /// <returns>The description of the Data Object, null in case of an error.</returns>
        /// 
        string GetObjectDescription(object data);

        /// <summary>
        /// These collections mirror the XMLDSig ds:Object, ds:Manifest and ds:Reference elements
        /// and the XAdES DataObjectFormat element.
        /// </summary>
        StringCollection GetDSObjects();
        StringCollection GetDSManifests();
        StringCollection GetXadesDataObjectFormats();
        /// <summary>
        /// Unlike IPluginBp, this interface exposes ds:Object and ds:Manifest collections, but
        /// offers no raw object bytes and no MIME type.
        /// </summary>
        StringCollection GetDSReferences();
    }
}
