using System;
using System.Collections.Specialized;

using Lorbenia.Kep.DSigner.Digest;

namespace Lorbenia.Kep.DSigner.Xades.Plugins
{
    /// <summary>
    /// Interface for XAdES-BP plugin
    /// </summary>
    internal interface IPluginBp
    {
        /// <summary>
        /// Error description 
        /// <value>String</value>
        /// </summary>
        string ErrorMessage { get; }

        /// <summary>
        /// Same as IPlugin.SetData but without the envelope namespace argument. Failure is reported
        /// only as false, with the text in ErrorMessage.
        /// </summary>
        bool SetData(object data, DigestAlgs hashAlg);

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
        /// Returns the object bytes themselves, which IPlugin does not offer.
        /// </summary>
        byte[] GetObjectData();
        StringCollection GetXadesDataObjectFormats();
        StringCollection GetDSReferences();

        string GetMimeType();
    }
}
