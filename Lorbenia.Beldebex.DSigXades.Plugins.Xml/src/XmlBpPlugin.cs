#region Usings

using System;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using System.Reflection;
using Lorbenia.Beldebex.DSigner;
using Lorbenia.Beldebex.DSigXades.Plugin;
using Lorbenia.Beldebex.DSigXades.Plugins.Utils;

#endregion

namespace Lorbenia.Beldebex.DSigXades.Plugins;

/// <summary>
/// API wrapper for DSig.XmlBpPlugin.
/// </summary>
[ComVisible(true)]
[Guid("146778C0-C4DC-4536-8850-D51DEE8E69E6")]
[ClassInterface(ClassInterfaceType.AutoDual)]
[ProgId("DSig.XmlBpPlugin")]
public class XmlBpPlugin : ISafetyOptions, IXmlBpPlugin
{
  #region Public fields

  /// <summary>
  /// The data for this MediaDestinationTypeDescription should be transformed to text/txt(e.q. Plain text).
  /// </summary>
  public const String MEDIA_DESTINATION_TYPE_DESC_TXT = "TXT";

  /// <summary>
  /// The data for this MediaDestinationTypeDescription should be transformed to text/html(e.q. HTML).
  /// </summary>
  public const String MEDIA_DESTINATION_TYPE_DESC_HTML = "HTML";

  /// <summary>
  /// The data for this MediaDestinationTypeDescription should be transformed to applicationxhtml_+xml(e.q. XHTML).
  /// </summary>
  public const String MEDIA_DESTINATION_TYPE_DESC_XHTML = "XHTML";

  #endregion

  #region Private fields

  private string errorMessage;

  #endregion

  #region Constructor(s)

  /// <summary>
  /// Initializes a new instance of <see cref="XmlBpPlugin"/> class.
  /// </summary>
  public XmlBpPlugin()
  {
    // Starts empty so ErrorMessage never returns null before the first create call.
    errorMessage = String.Empty;
  }

  #endregion

  #region Public constants

#pragma warning disable CS0618 // Type or member is obsolete
  ///<summary>
  /// Default namespace URI for imported Data Container version 1.0.
  ///</summary>
  public static readonly string XDC_NAMESPACE_URI_V1_0 = XmlDataContainer.XDC_NAMESPACE_URI_V1_0;
  ///<summary>
  /// Default namespace URI for imported Data Container version 1.1.
  ///</summary>
  public static readonly string XDC_NAMESPACE_URI_V1_1 = XmlDataContainer.XDC_NAMESPACE_URI_V1_1;
  #endregion
  #pragma warning restore CS0618 // Type or member is obsolete

  #region COM Registration

  /// <summary>
  /// Register the com plugin.
  /// </summary>
  /// <param name="key">The key.</param>
  [ComRegisterFunction]
  public static void RegisterClass(string key)
  {
    // Strip off HKEY_CLASSES_ROOT\ from the passed key as you don't need it.
    var nstrKey = new StringBuilder(key);
    // COM passes the full path including the hive, but Registry.ClassesRoot.OpenSubKey expects a
    // path relative to that hive.
    _ = nstrKey.Replace(@"HKEY_CLASSES_ROOT\", String.Empty);

    // Open the CLSID\{guid} key for write access.
    var subKey = Registry.ClassesRoot.OpenSubKey(nstrKey.ToString(), true);

    // And create the 'Control' key - this allows it to show up in the ActiveX control container.
    subKey.CreateSubKey("Control").Close();

    // Next create the CodeBase entry - needed if not string named and GACced.
    var inprocKey = subKey.OpenSubKey("InprocServer32", true);
    // Assembly.CodeBase is a file URI to the loaded assembly, so COM can find the DLL outside the
    // GAC.
    inprocKey.SetValue("CodeBase", Assembly.GetExecutingAssembly().CodeBase);
    inprocKey.Close();

    subKey.Close();
  }

  /// <summary>
  /// Unregister the com plugin.
  /// </summary>
  /// <param name="key">The key.</param>
  [ComUnregisterFunction]
  public static void UnregisterClass(string key)
  {
    // Strip off HKEY_CLASSES_ROOT\ from the passed key as you don't need it.
    var nstrKey = new StringBuilder(key);
    _ = nstrKey.Replace(@"HKEY_CLASSES_ROOT\", String.Empty);

    // Open the CLSID\{guid} key for write access.
    var subKey = Registry.ClassesRoot.OpenSubKey(nstrKey.ToString(), true);

    // Delete the 'Control' key, but don't throw an exception if it does not exist.
    subKey.DeleteSubKey("Control", false);

    // Next open up InprocServer32.
    subKey.OpenSubKey("InprocServer32", true);

    // And delete the CodeBase key, again not throwing if missing.
    subKey.DeleteSubKey("CodeBase", false);

    subKey.Close();
  }

  #endregion

  #region Implementation of IObjectSafety

  /// <summary>
  /// Implementation of IObjectSafety.GetInterfaceSafetyOptions
  /// </summary>
  public int GetInterfaceSafetyOptions(ref Guid riid,
      out int pdwSupportedOptions, out int pdwEnabledOptions)
  {
    // Both flags together give 0x1 | 0x2 = 3. The same value is reported as supported and enabled
    // for every riid.
    pdwSupportedOptions = ((int)ObjectSafetyOptions.INTERFACESAFE_FOR_UNTRUSTED_CALLER) | ((int)ObjectSafetyOptions.INTERFACEINTERFACESAFE_FOR_UNTRUSTED_DATA);
    pdwEnabledOptions = ((int)ObjectSafetyOptions.INTERFACESAFE_FOR_UNTRUSTED_CALLER) | ((int)ObjectSafetyOptions.INTERFACEINTERFACESAFE_FOR_UNTRUSTED_DATA);
    // 0 is S_OK. Returning it directly works because the interface methods are PreserveSig.
    return 0;
  }

  /// <summary>
  /// Implementation of IObjectSafety.SetInterfaceSafetyOptions
  /// </summary>
  public int SetInterfaceSafetyOptions(ref Guid riid,
      int dwOptionSetMask, int dwEnabledOptions)
  {
    // The Dll wrapper is always safe for scripting
    return 0;
  }

  /// <summary>
  /// ObjectSafetyOptions
  /// </summary>
  [Flags]
  private enum ObjectSafetyOptions
  {
    /// <summary>
    /// INTERFACESAFE_FOR_UNTRUSTED_CALLER
    /// </summary>
    INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001,

    /// <summary>
    /// INTERFACEINTERFACESAFE_FOR_UNTRUSTED_DATA
    /// </summary>
    INTERFACEINTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002,
  }

  #endregion

  #region IXmlBpPlugin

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
  public object CreateObject(string _objectId, string _objectDescription, string _objectFormatIdentifier, string _xdcXMLData, string _xdcIdentifier, string _xdcVersion, string _xdcUsedXSD, string _xsdReferenceURI, string _xdcUsedXSLT, string _xslReferenceURI, string _xslMediaDestinationTypeDescription, string _xslXSLTLanguage, string _xslTargetEnvironment, bool _xdcIncludeRefs, string _xdcNamespaceURI)
  {
    // Cleared first so a message from an earlier failed call does not survive a successful one.
    errorMessage = String.Empty;

    // The comparison is ordinal and case-sensitive, so "html" is rejected here, unlike
    // XmlPlugin.CreateObject2, which upper-cases first. A null value also fails and yields a
    // message with an empty name.
    if (_xslMediaDestinationTypeDescription != MEDIA_DESTINATION_TYPE_DESC_TXT
        && _xslMediaDestinationTypeDescription != MEDIA_DESTINATION_TYPE_DESC_HTML
        && _xslMediaDestinationTypeDescription != MEDIA_DESTINATION_TYPE_DESC_XHTML)
    {
      errorMessage = "The " + _xslMediaDestinationTypeDescription + " is not a valid Media Destination Type Description";
      return null;
    }

    // Only the two known container namespaces pass. Any other value, including null, returns
    // before the object id is touched.
    if (_xdcNamespaceURI != XmlDataContainer.XDC_NAMESPACE_URI_V1_0
        && _xdcNamespaceURI != XmlDataContainer.XDC_NAMESPACE_URI_V1_1)
    {
      errorMessage = "Unsupported namespace: " + _xdcNamespaceURI + ". Only 'http://schemas.example/xmlcontainer/XmlContainerV1.xsd' is supported.";
      return null;
    }

    // Name normalization.
    try
    {
      // Runs only after both value checks pass, so a bad media type or namespace is reported ahead
      // of a bad object id.
      _objectId = Core.NormalizeAndValidatePath(_objectId);
    }
    catch (ArgumentException ae)
    {
      errorMessage = "The ObjectId is not valid. " + ae.Message;
      return null;
    }

    // Maybe string is secured as base64.
    _xdcXMLData = XmlNormalizer.Base64DecodeIfEncoded(_xdcXMLData);
    // The XML data, XSD and XSLT are each decoded only if they look Base64 encoded; plain XML
    // passes through unchanged.
    _xdcUsedXSD = XmlNormalizer.Base64DecodeIfEncoded(_xdcUsedXSD);
    _xdcUsedXSLT = XmlNormalizer.Base64DecodeIfEncoded(_xdcUsedXSLT);

    // errParam is set before each parse, so the catch block names the parameter that failed.
    String errParam = String.Empty;

    try
    {
      errParam = "XsdReferenceURI";
      // Both reference URIs are mandatory here. The Uri constructor rejects null, empty and
      // relative strings, and any of these makes the call return null.
      _ = new Uri(_xsdReferenceURI);

      errParam = "XslReferenceURI";
      _ = new Uri(_xslReferenceURI);

      // The format identifier is optional and is checked only when it holds non-whitespace text.
      if (!String.IsNullOrWhiteSpace(_objectFormatIdentifier))
      {
        errParam = "ObjectFormatIdentifier";
        _ = new Uri(_objectFormatIdentifier);
      }

      errParam = "XdcNamespaceURI";
      _ = new Uri(_xdcNamespaceURI);      
    }
    catch (Exception ex)
    {
      errorMessage = "The " + errParam + " input parameter is not a valid uri: " + ex.ToString();
      return null;
    }

    // A fresh GUID on every call gives each created object its own reference id.
    String refId = String.Format(XmlBpObject.REFERENCE_ID_XDC_PATTERN, Guid.NewGuid().ToString());

    errorMessage = String.Empty;
    // String.Empty stands in for the source container document, which only CreateObject2 has.
    return new XmlBpObject(_objectId, _objectDescription, _objectFormatIdentifier
            , _xdcXMLData, _xdcIdentifier, _xdcVersion, _xdcUsedXSD, _xsdReferenceURI, _xdcUsedXSLT, _xslReferenceURI
            , _xslMediaDestinationTypeDescription, _xslXSLTLanguage, _xslTargetEnvironment
            , _xdcIncludeRefs, _xdcNamespaceURI, String.Empty, refId);
  }

  /// <summary>
  /// Creates an instance of <see cref="XmlBpObject"/> class.
  /// </summary>
  /// <param name="_objectId">Data Object identifier. Corresponds to the input parameter id from <see cref="IXmlPlugin.CreateObject"/>.</param>
  /// <param name="_objectDescription">Reference description. Corresponds to the input parameter description from <see cref="IXmlPlugin.CreateObject"/>.</param>
  /// <param name="_objectFormatIdentifier">The format of the object.</param>
  /// <param name="_xdcXDCB64">Base64 encoded XDC document, that must be validated against the provided xmldoc.xsd scheme. XDC will be signed.</param>
  /// <param name="_xdcUsedXSD">The XSD used to validate the DataContainer document.</param>
  /// <param name="_xdcUsedXSLT">The XSLT(s) used to transform the input XML data document to a new XML representation.</param>
  public object CreateObject2(string _objectId, string _objectDescription, string _objectFormatIdentifier
      , string _xdcXDCB64, string _xdcUsedXSD, string _xdcUsedXSLT)
  {
    errorMessage = String.Empty;

    // Every container-derived value below comes from the imported document, not from call
    // parameters.
    var xdc = new XmlDataContainer();
      int result = xdc.Initialize2(_xdcXDCB64);
      // A non-zero result means the import failed. Both the code and the container's own message
      // go into errorMessage.
      if (result != 0)
      {
        errorMessage = "Faild to import from Base64 encoded document. Result: " + result.ToString() + ". Error message: " + xdc.GetErrorMessage();
        return null;
      }
       // Same case-sensitive check as CreateObject, applied to the value read from the imported
       // container.
       if (xdc.XslMediaDestinationTypeDescription != MEDIA_DESTINATION_TYPE_DESC_TXT
        && xdc.XslMediaDestinationTypeDescription != MEDIA_DESTINATION_TYPE_DESC_HTML
        && xdc.XslMediaDestinationTypeDescription != MEDIA_DESTINATION_TYPE_DESC_XHTML)
      {
        errorMessage = "The " + xdc.XslMediaDestinationTypeDescription + " is not a valid Media Destination Type Description";
        return null;
      }

    // Name normalization.
    try
    {
      _objectId = Core.NormalizeAndValidatePath(_objectId);
    }
    catch (ArgumentException ae)
    {
      errorMessage = "The ObjectId is not valid. " + ae.Message;
      return null;
    }

      // Maybe string is secured as base64.
      var xdcXMLData = XmlNormalizer.Base64DecodeIfEncoded(xdc.XdcXMLData);
      // With IncludeRefs set, the container does not supply the XSD and XSLT itself, so the caller
      // must pass both. Otherwise the caller's values are ignored and replaced by the container's.
      if (xdc.XdcIncludeRefs)
      {
        if (String.IsNullOrWhiteSpace(_xdcUsedXSD) || String.IsNullOrWhiteSpace(_xdcUsedXSLT))
        {
          errorMessage = "No xsd or xslt has been provided, while imported xdc.IncludeRefs = true";
          return null;
        }
        _xdcUsedXSD = XmlNormalizer.Base64DecodeIfEncoded(_xdcUsedXSD);
        _xdcUsedXSLT = XmlNormalizer.Base64DecodeIfEncoded(_xdcUsedXSLT);
      }
      else
      {
        _xdcUsedXSD = xdc.XdcUsedXSD;
        _xdcUsedXSLT = xdc.XdcUsedXSLT;
      }

      String errParam = String.Empty;

      try
      {
        // Unlike CreateObject, the reference URIs are optional here and are parsed only when
        // present.
        if (!String.IsNullOrWhiteSpace(xdc.XsdReferenceURI))
        {
          errParam = "XsdReferenceURI";
          _ = new Uri(xdc.XsdReferenceURI);
        }

        if (!String.IsNullOrWhiteSpace(xdc.XslReferenceURI))
        { 
          errParam = "XslReferenceURI";
          _ = new Uri(xdc.XslReferenceURI);
        }

        if (!String.IsNullOrWhiteSpace(_objectFormatIdentifier))
        {
          errParam = "ObjectFormatIdentifier";
          _ = new Uri(_objectFormatIdentifier);
        }

        // The namespace URI is always parsed. A missing or relative namespace in the imported
        // container therefore fails the call.
        errParam = "XdcNamespaceURI";
        _ = new Uri(xdc.XdcNamespaceURI);
      }
      catch (Exception ex)
      {
        errorMessage = "The " + errParam + " input parameter is not a valid uri: " + ex.ToString();
        return null;
      }

      String refId = String.Format(XmlBpObject.REFERENCE_ID_XDC_PATTERN, Guid.NewGuid().ToString());

      errorMessage = String.Empty;
      // The original Base64 document is passed through alongside the values extracted from it.
      return new XmlBpObject(_objectId, _objectDescription, _objectFormatIdentifier
              , xdcXMLData, xdc.XdcIdentifier, xdc.XdcVersion, _xdcUsedXSD, xdc.XsdReferenceURI, _xdcUsedXSLT, xdc.XslReferenceURI
              , xdc.XslMediaDestinationTypeDescription, xdc.XslXSLTLanguage, xdc.XslTargetEnvironment
              , xdc.XdcIncludeRefs, xdc.XdcNamespaceURI, _xdcXDCB64, refId);
  }

  /// <summary>
  /// Error returned during object create.
  /// </summary>
  public string ErrorMessage
  {
    get { return errorMessage; }
  }
  #endregion
}
