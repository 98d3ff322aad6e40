using System;
using System.Runtime.InteropServices;

namespace Lorbenia.Beldebex.DSigXades.Plugins;

/// <summary>
/// Provides wrapper for the DSig.XmlBpPlugin DLL.
/// </summary>
[ComVisible(true)]
[Guid("946535E3-900E-4F2B-B8B3-F8765493B225")]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface IXmlBpPlugin
{
  /// <summary>
  /// Creates an instance of <see cref="XmlBpObject"/> class.
  /// </summary>
  /// <param name="_objectId">Data Object identifier.</param>
  /// <param name="_objectDescription">Reference description.</param>
  /// <param name="_objectFormatIdentifier">The format of the object.</param>
  /// <param name="_xdcXMLData">Input XML data in UTF-8.</param>
  /// <param name="_xdcIdentifier">The identifier for the Data Container.</param>
  /// <param name="_xdcVersion">The version of the Data Container Format against which the Data Container is specified, for example "1.0".</param>
  /// <param name="_xdcUsedXSD">The XSD used to validate the DataContainer document; valid only when _xdcIncludeRefs is true.</param>
  /// <param name="_xsdReferenceURI">The uri of the object containing the XML Schema with which the XML input data needs to be validated.</param>
  /// <param name="_xdcUsedXSLT">The XSLT(s) used to transform the input XML data document to a new XML representation; valid only when _xdcIncludeRefs is true.</param>
  /// <param name="_xslReferenceURI">The uri of the object containing the XSL input file that SHALL be applied to the input XML data to transform it to a format intended for human reading.</param>
  /// <param name="_xslMediaDestinationTypeDescription">One or more values indicating the media data type; <see cref="XmlBpPlugin.MEDIA_DESTINATION_TYPE_DESC_TXT"/>,<see cref="XmlBpPlugin.MEDIA_DESTINATION_TYPE_DESC_HTML"/> and <see cref="XmlBpPlugin.MEDIA_DESTINATION_TYPE_DESC_XHTML"/>.</param>
  /// <param name="_xslXSLTLanguage">This element can be used to specify the language that are used in this XSLT; valid only when _xdcIncludeRefs is true.</param>
  /// <param name="_xslTargetEnvironment">This element can be used to specify for which environment this XSLT is designed; valid only when _xdcIncludeRefs is true.</param>
  /// <param name="_xdcIncludeRefs">Indicates if the XSD, XSLT element(s) should be included in the Data Container or not.</param>
  /// <param name="_xdcNamespaceURI">This element can be used to specify the XML namespace of the document.</param>
  [DispId(1)]
  object CreateObject(string _objectId, string _objectDescription, string _objectFormatIdentifier, string _xdcXMLData, string _xdcIdentifier
    , string _xdcVersion, string _xdcUsedXSD, string _xsdReferenceURI, string _xdcUsedXSLT, string _xslReferenceURI, string _xslMediaDestinationTypeDescription
    , string _xslXSLTLanguage, string _xslTargetEnvironment
    , bool _xdcIncludeRefs, String _xdcNamespaceURI);

  /// <summary>
  /// Creates an instance of <see cref="XmlBpObject"/> class.
  /// </summary>
  /// <param name="_objectId">Data Object identifier. Corresponds to the input parameter id from <see cref="IXmlPlugin.CreateObject"/>.</param>
  /// <param name="_objectDescription">Reference description. Corresponds to the input parameter description from <see cref="IXmlPlugin.CreateObject"/>.</param>
  /// <param name="_objectFormatIdentifier">The format of the object.</param>
  /// <param name="_xdcXDCB64">Base64 encoded XDC document, that must be validated against the provided xmldoc.xsd scheme. XDC will be signed.</param>
  /// <param name="_xdcUsedXSD">The XSD used to validate the DataContainer document.</param>
  /// <param name="_xdcUsedXSLT">The XSLT(s) used to transform the input XML data document to a new XML representation.</param>
  [DispId(2)]
  object CreateObject2(string _objectId, string _objectDescription, string _objectFormatIdentifier, string _xdcXDCB64, string _xdcUsedXSD, string _xdcUsedXSLT);

  /// <summary>
  /// Error returned during object create.
  /// </summary>
  [DispId(3)]
  String ErrorMessage { get; }
}
