using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.DSigXades.Plugins;

/// <summary>
/// Provides wrapper for the DSig.XmlPlugin DLL.
/// </summary>
[Guid("836810EF-E3B6-43E7-A7E8-0AB4FD89B00F")]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface IXmlPlugin
{
  /// <summary>
  /// Creates an instance of the <see cref="XmlObject"/> class with the provided parameters.
  /// </summary>
  /// <param name="objectId">Object identifier.</param>
  /// <param name="objectDescription">Description of the object.</param>
  /// <param name="sourceXml">Source XML input in UTF-8.</param>
  /// <param name="sourceXsd">Source XSD.</param>
  /// <param name="namespaceUri">Namespace URI for the data container.</param>
  /// <param name="xsdReference">XSD reference (URI) or external path to the XSD file.</param>
  /// <param name="sourceXsl">Source XSL used for transforming the Xml data.</param>
  /// <param name="xslReference">External XSL (URI) or external file containing the XSL data.</param>
  /// <returns>An instance of the <see cref="XmlObject"/> class.</returns>
  [DispId(1)]
  object CreateObject(string objectId, string objectDescription, string sourceXml, string sourceXsd,
                      string namespaceUri, string xsdReference, string sourceXsl, string xslReference);


  /// <summary>
  /// Retrieves the error message related to the <see cref="XmlPlugin"/> instance.
  /// </summary>
  [DispId(2)]
  string ErrorMessage { get; }


  /// <summary>
  /// Creates an instance of the <see cref="XmlObject"/> class with the provided parameters.
  /// </summary>
  /// <param name="objectId">Object identifier.</param>
  /// <param name="objectDescription">Description of the object.</param>
  /// <param name="sourceXml">Source XML input in UTF-8.</param>
  /// <param name="sourceXsd">Source XSD.</param>
  /// <param name="namespaceUri">Namespace URI for the data container.</param>
  /// <param name="xsdReference">XSD reference (URI) or external path to the XSD file.</param>
  /// <param name="sourceXsl">Source XSL used for transforming the Xml data.</param>
  /// <param name="xslReference">External XSL (URI) or external file containing the XSL data.</param>
  /// <param name="transformType">The type of transformation type that will be done after XSL is applied on top the XML.</param>
  /// <returns>An instance of the <see cref="XmlObject"/> class.</returns>
  [DispId(3)]
  object CreateObject2(string objectId, string objectDescription, string sourceXml, string sourceXsd,
                      string namespaceUri, string xsdReference, string sourceXsl, string xslReference, string transformType);
}
