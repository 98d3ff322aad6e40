/*
 * Defines the IDispatch contract of an XML data container: the caller loads a document with
 * Initialize or Initialize2, treats a non-zero result as failure with text from GetErrorMessage,
 * then reads the parsed fields through the read-only properties, as XmlBpPlugin.CreateObject2
 * does.
 */
#region Usings

using System;
using System.Runtime.InteropServices;

#endregion

namespace Lorbenia.Beldebex.DSigXades.Plugins.Utils;

/// <summary>
/// XML data container.
/// </summary>
[ComVisible(true)]
[Guid("55E21DAB-5C25-4468-8C18-03C7AE6DF9AA")]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface IXmlDataContainer
{
  #region Public funtions

  [DispId(1)]
  String GetErrorMessage();

  [DispId(2)]
  Int32 Initialize(String xdcDoc);

  /// <summary>
  /// Takes Base64 text; XmlBpPlugin.CreateObject2 passes its caller's document here.
  /// </summary>
  [DispId(3)]
  Int32 Initialize2(String xdcDocB64);
  #endregion

  #region Properties

  [DispId(4)]
  String XdcIdentifier { get; }

  /// <summary>
  /// If true, XmlBpPlugin.CreateObject2 ignores XdcUsedXSD and XdcUsedXSLT and requires
  /// caller-supplied ones instead.
  /// </summary>
  [DispId(5)]
  Boolean XdcIncludeRefs { get; }

  [DispId(6)]
  String XdcUsedXSD { get; }

  [DispId(7)]
  String XdcUsedXSLT { get; }

  [DispId(8)]
  String XdcVersion { get; }

  [DispId(9)]
  String XdcXMLData { get; }

  [DispId(10)]
  string XsdReferenceURI { get; }

  [DispId(11)]
  String XsdReferenceTransformAlg { get; }

  [DispId(12)]
  String XsdReferenceDigestMethod { get; }

  [DispId(13)]
  String XsdReferenceDigestValue { get; }

  [DispId(14)]
  String XslMediaDestinationTypeDescription { get; }

  [DispId(15)]
  String XslReferenceURI { get; }

  [DispId(16)]
  String XslReferenceTransformAlg { get; }

  [DispId(17)]
  String XslReferenceDigestMethod { get; }

  [DispId(18)]
  String XslReferenceDigestValue { get; }

  [DispId(19)]
  String XslTargetEnvironment { get; }

  [DispId(20)]
  String XslXSLTLanguage { get; }

  [DispId(21)]
  String XdcNamespaceURI { get; }

  #endregion
}
