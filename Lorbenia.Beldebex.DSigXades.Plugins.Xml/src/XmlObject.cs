#region Usings

using System;

#endregion

namespace Lorbenia.Beldebex.DSigXades.Plugins;

/// <summary>
/// Xml object that holds all data necessary for visualization and for DsIg operations.
/// </summary>
public class XmlObject
{
  /// <summary>
  /// The defaults hold only until the constructor runs. It assigns every field as given, so null
  /// arguments stay null.
  /// </summary>
  private String objectId = String.Empty;
  private String objectDescription = String.Empty;
  private String sourceXml = String.Empty;
  private String sourceXsd = String.Empty;
  private String namespaceUri = String.Empty;
  private String xsdReference = String.Empty;
  private String sourceXsl = String.Empty;
  private String xslReference = String.Empty;
  private String transformType = String.Empty;
  private String version = String.Empty;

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
  public XmlObject(String objectId, String objectDescription, String sourceXml, String sourceXsd, String namespaceUri, String xsdReference,
                   String sourceXsl, String xslReference, String transformType, String version)
  {
    // Fields are assigned only here and exposed only through getters, so an instance does not
    // change after construction.
    this.objectId = objectId;
    this.objectDescription = objectDescription;
    this.sourceXml = sourceXml;
    this.sourceXsd = sourceXsd;
    this.namespaceUri = namespaceUri;
    this.xsdReference = xsdReference;
    this.sourceXsl = sourceXsl;
    this.xslReference = xslReference;
    this.transformType = transformType;
    this.version = version;
  }

  /// <summary>
  /// Object identifier.
  /// </summary>
  public String ObjectId
  {
    get { return objectId; }
  }

  /// <summary>
  /// A description of the object. Mainly for human consumption.
  /// </summary>
  public String ObjectDescription
  {
    get { return objectDescription; }
  }

  /// <summary>
  /// The Xml source data.
  /// </summary>
  public String SourceXml
  {
    get { return sourceXml; }
  }

  /// <summary>
  /// XSD source data.
  /// </summary>
  public String SourceXsd
  {
    get { return sourceXsd; }
  }

  /// <summary>
  /// XML namespace for the Data Container. Referenced to match the targetNamespace in the xsl file.
  /// </summary>
  public String NamespaceUri
  {
    get { return namespaceUri; }
  }

  /// <summary>
  /// XSD reference (URI) or external path.
  /// </summary>
  public String XsdReference
  {
    get { return xsdReference; }
  }

  /// <summary>
  /// XSL Source data.
  /// </summary>
  public String SourceXsl
  {
    get { return sourceXsl; }
  }

  /// <summary>
  /// XSL reference (URI) or external path.
  /// </summary>
  public String XslReference
  {
    get { return xslReference; }
  }

  /// <summary>
  /// Transformation type applied by the VG plugin after XSL is applied on top of the XML.
  /// </summary>
  public String TransformType
  {
    get { return transformType; }
  }

  /// <summary>
  /// Version of the Data Container.
  /// </summary>
  public String Version
  {
    get { return version; }
  }

  /// <summary>
  /// Debug helper conversion to string.
  /// </summary>
  public override string ToString()
  {
    String nl = Environment.NewLine;
    // Every value except the last gets a trailing newline, so each label starts on its own line.
    // For example, ids "a" and "b" produce "ObjectId: a", then a newline, then "ObjectDescription:
    // b". The array binds to the params object[] overload.
    return String.Format("ObjectId: {0}" +
                         "ObjectDescription: {1}" +
                         "SourceXml: {2}" +
                         "SourceXsd: {3}" +
                         "NamespaceUri: {4}" +
                         "XsdReference: {5}" +
                         "SourceXsl: {6}" +
                         "XslReference: {7}" +
                         "TransformType: {8}" +
                         "Version: {9}",
                 new String[] {objectId+nl, objectDescription+nl, sourceXml+nl,sourceXsd+nl, namespaceUri+nl,
                  xsdReference+nl, sourceXsl+nl, xslReference+nl, transformType+nl, version} );
  }
}
