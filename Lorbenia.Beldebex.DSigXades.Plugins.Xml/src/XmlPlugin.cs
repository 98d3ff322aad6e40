#region Usings

using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using Lorbenia.Beldebex.DSigXades.Plugins.Utils;

#endregion

namespace Lorbenia.Beldebex.DSigXades.Plugins;

/// <summary>
/// Provides wrapper for the DSig.XmlPlugin DLL.
/// </summary>
[Guid("DC4BD3B3-53CD-4A3E-9228-896302EE97AA")]
[ClassInterface(ClassInterfaceType.AutoDual)]
[ProgId("DSig.XmlPlugin")]
public class XmlPlugin : ISafetyOptions, IXmlPlugin
{
  private string errorMessage;

  /// <summary>
  /// Initializes a new instance of the <see cref="XmlPlugin" /> class.
  /// </summary>
  public XmlPlugin()
  {
    // Starts empty so ErrorMessage never returns null before the first create call.
    errorMessage = String.Empty;
  }

  #region EC registration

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

  #region XmlPlugin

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
  public object CreateObject(string objectId, string objectDescription, string sourceXml, string sourceXsd,
                             string namespaceUri, string xsdReference, string sourceXsl, string xslReference)
  {
    // Fixed to TXT with an empty version. Unlike CreateObject2, this call does not mark the object
    // as container version 1.0.
    return XmlObjectCreate(objectId, objectDescription, sourceXml, sourceXsd, namespaceUri, xsdReference,
                           sourceXsl, xslReference, XmlBpPlugin.MEDIA_DESTINATION_TYPE_DESC_TXT,
                           String.Empty);
  }

  /// <summary>
  /// Creates an instance of the <see cref="XmlObject"/> class.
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
  public object CreateObject2(string objectId, string objectDescription, string sourceXml, string sourceXsd,
                              string namespaceUri, string xsdReference, string sourceXsl, string xslReference, string transformType)
  {
    errorMessage = String.Empty;

    // A null transformType throws NullReferenceException here instead of setting errorMessage.
    // Upper-casing accepts any letter case of TXT or HTML.
    switch(transformType.ToUpper())
    {
    case XmlBpPlugin.MEDIA_DESTINATION_TYPE_DESC_TXT:
      {
         return XmlObjectCreate(objectId, objectDescription, sourceXml, sourceXsd, namespaceUri, xsdReference,
                           sourceXsl, xslReference, XmlBpPlugin.MEDIA_DESTINATION_TYPE_DESC_TXT,
                           XmlDataContainer.XML_DATA_CONTAINER_VERSION_1_0);
      }

    case XmlBpPlugin.MEDIA_DESTINATION_TYPE_DESC_HTML:
      {
        return XmlObjectCreate(objectId, objectDescription, sourceXml, sourceXsd, namespaceUri, xsdReference,
                          sourceXsl, xslReference, XmlBpPlugin.MEDIA_DESTINATION_TYPE_DESC_HTML,
                          XmlDataContainer.XML_DATA_CONTAINER_VERSION_1_0);
      }

    // XHTML, although a known media type in XmlBpPlugin, is not accepted here.
    default:
      {
        errorMessage = "Unsupported XML object transform type: " + transformType + ".";
        return null;
      }
    }
  }

  /// <summary>
  /// Retrieves the error message related to the <see cref="XmlPlugin"/> instance.
  /// </summary>
  public string ErrorMessage
  {
    get { return errorMessage; }
  }

  /// <summary>
  /// Creates an instance of the <see cref="XmlObject"/> class.
  /// </summary>
  /// <param name="objectId">Object identifier.</param>
  /// <param name="objectDescription">Object description.</param>
  /// <param name="sourceXml">Source XML input in UTF-8.</param>
  /// <param name="sourceXsd">Source XSD.</param>
  /// <param name="namespaceUri">Namespace URI for the data container.</param>
  /// <param name="xsdReference">XSD reference (URI) or external path to the XSD file.</param>
  /// <param name="sourceXsl">Source XSL used for transforming the Xml data.</param>
  /// <param name="xslReference">External XSL (URI) or external file containing the XSL data.</param>
  /// <param name="transformType">The type of transformation type that will be done after XSL is applied on top the XML.</param>
  /// <param name="version">Version of the container.</param>
  /// <returns>An instance of the <see cref="XmlObject"/> class.</returns>
  private object XmlObjectCreate(string objectId, string objectDescription, string sourceXml, string sourceXsd,
                             string namespaceUri, string xsdReference, string sourceXsl, string xslReference,
  string transformType, string version)
  {
    // The description is checked first, so with both a bad description and a bad id only the
    // description is reported.
    if(string.IsNullOrEmpty(objectDescription))
    {
      errorMessage = "The object description (" + objectDescription + ") must be non-empty string.";
      return null;
    }

    // \w in .NET already covers Unicode letters, digits and underscore, so ids such as "obj-1.a"
    // match but spaces and slashes do not.
    var reg = new System.Text.RegularExpressions.Regex(@"^[\w\d.-]+$");
    if (string.IsNullOrEmpty(objectId) || !reg.IsMatch(objectId))
    {
      errorMessage = "The Data Object Id (" + objectId + ") must be a non-empty string, where allowed symbols are [a-zA-z_0-9], )." ;
      return null;
    }

    // Maybe string is secured as base64.
    sourceXml = XmlNormalizer.Base64DecodeIfEncoded(sourceXml);
    // Each source is decoded only if it looks Base64 encoded, and this happens before any URI
    // check.
    sourceXsd = XmlNormalizer.Base64DecodeIfEncoded(sourceXsd);
    sourceXsl = XmlNormalizer.Base64DecodeIfEncoded(sourceXsl);

    // errParam is set before each parse, so the catch block names the parameter that failed.
    String errParam = String.Empty;

    try
    {
      errParam = "namespaceUri";
      // An empty or whitespace-only namespace is allowed and skips parsing. A null namespace
      // throws from Trim, which is caught and reported as a namespaceUri error.
      if (namespaceUri.Trim() != String.Empty)
      {
        _ = new Uri(namespaceUri);
      }
      
      errParam = "XsdReferenceURI";
      // Both references are mandatory and must be absolute. A local path such as C:\a.xsd parses
      // as a file URI, but a relative path throws.
      _ = new Uri(xsdReference);
      
      errParam = "XslReferenceURI";
      _ = new Uri(xslReference);
    }
    catch (Exception ex)
    {
      errorMessage = "The uri of the parameter " + errParam + " input parameter is not a valid uri: " + ex.ToString();
      return null;
    }

    // Cleared again so a successful result always leaves an empty message, including calls through
    // CreateObject, which does not clear it first.
    errorMessage = String.Empty;
    return new XmlObject(objectId, objectDescription, sourceXml, sourceXsd, namespaceUri, xsdReference,
                             sourceXsl, xslReference, transformType, version);
  }

  #endregion
}
