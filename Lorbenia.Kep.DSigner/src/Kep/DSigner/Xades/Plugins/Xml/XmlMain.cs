/*
 * Turns one XmlObject into the XML fragments a XAdES signature needs. It validates the source XML,
 * XSD and XSL, runs the XSL transform and screens its output, then builds ds:Object, ds:Manifest,
 * xades:DataObjectFormat and ds:Reference strings. SetData drives processData, which clears the
 * four shared collections, runs the checks in a fixed order and, only when all pass, calls
 * createObjects to fill them. The Get methods then hand out those same collections. On failure the
 * reason is kept in errorMessage and read through ErrorMessage; xsdValidation shares two further
 * fields with its validation callback.
 */
using System;
using System.Collections.Specialized;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Text;
using System.IO;
using System.Reflection;
using Lorbenia.Kep.DSigner.Error;
using Lorbenia.Kep.DSigner.Xades;
using Lorbenia.Kep.DSigner.Digest;
using Lorbenia.Kep.DSigner.Utils;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Xml
{
      internal class XmlMain : IPlugin
      {
            /// <summary>
            /// Namespace bound to the ds prefix in every Object and Manifest string that
            /// createObjects builds.
            /// </summary>
            private string dsNS = "http://www.w3.org/2000/09/xmldsig#";
            /// <summary>
            /// Namespace of the XMLVerificationDataReferences element for version 1.0 verification
            /// data; createObjects also falls back to it when the envelope is not the 2.0 one.
            /// </summary>
            private string verificationDataNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_xml/v1.0";
            /// <summary>
            /// Version 2.0 counterpart; only when this namespace is chosen does createObjects emit
            /// VisualTransformType.
            /// </summary>
            private string verificationDataNS20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_xml/v2.0";

            /// <summary>
            /// validationCallBack sets the flag to false on any schema error during xsdValidation,
            /// which sets it to true before reading; the builder collects the texts of those
            /// errors.
            /// </summary>
            private bool schemaValidationFlag;
            private StringBuilder schemaValidationMessage;

            /// <summary>
            /// Set at the start of each processData call and read by createObjects for digest
            /// computation and for the DigestMethod Algorithm attributes.
            /// </summary>
            private DigestAlgs digestAlg;
            private string digestAlgUri = "";
            /// <summary>
            /// Raw attribute text pasted into the opening tag of each Object and Manifest;
            /// createObjects also cuts the quoted namespace value out of it.
            /// </summary>
            private string envelopeNS = "";
            private string errorMessage = "";
            private XmlObject data;

            /// <summary>
            /// Hold the output of the last successful processData run: index 0 is the data entry
            /// and index 1 the verification-data entry, except dsManifests, which stays empty for
            /// the 2.0 envelope. They are cleared on each call, not replaced.
            /// </summary>
            private StringCollection dsObjects = new StringCollection();
            private StringCollection dsManifests = new StringCollection();
            private StringCollection xadesDataObjectFormats = new StringCollection();
            private StringCollection dsReferences = new StringCollection();

            public string ErrorMessage
            {
                  get { return errorMessage; }
            }

            /// <summary>
            /// Envelope namespace values compared against the URI cut from envelopeNS; when it
            /// equals EnvelopeNS20, createObjects makes references point straight at objects
            /// instead of at manifests.
            /// </summary>
            internal class EnvelopeNamespaces
            {
                  internal const string EnvelopeNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0";
                  internal const string EnvelopeNS11 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1";
                  internal const string EnvelopeNS20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v2.0";
            }


            /// <summary>
            /// Resets errorMessage and forwards to processData. The cast happens outside
            /// processData's try block, so an argument of another type throws InvalidCastException
            /// to the caller instead of returning false.
            /// </summary>
            public bool SetData(Object data, DigestAlgs digestAlg, string envelopeNS)
            {      
                  errorMessage = "";
                  if(processData((XmlObject) data, digestAlg, envelopeNS)) 
                  {
                        return true;
                  }
                  return false;
            }

            public string TypeName
            {
                  // Full name of XmlObject, the type that SetData and the Get methods cast their
                  // argument to.
                  get { return typeof(XmlObject).FullName; }
            }

            public string PluginVersion
            {
                  get 
                  {
                        // Reports the version of the assembly that contains this class.
                        return Assembly.GetExecutingAssembly().GetName().Version.ToString();
                  }
            }

            /// <summary>
            /// Like GetObjectDescription, throws InvalidCastException for any argument that is not
            /// an XmlObject.
            /// </summary>
            public string GetObjectId(object data)
            {
                  return ((XmlObject)data).ObjectId;
            }

            public string GetObjectDescription(object data)
            {
                  return ((XmlObject)data).ObjectDescription;
            }

            /// <summary>
            /// Returns the live collection, not a copy: a later SetData on this instance clears it,
            /// so a caller that keeps the reference sees its contents change.
            /// </summary>
            public StringCollection GetDSObjects()
            {
                  return dsObjects;
            }

            public StringCollection GetDSManifests()
            {
                  return dsManifests;
            }

            public StringCollection GetXadesDataObjectFormats()
            {                                       
                  return xadesDataObjectFormats;
            }

            public System.Collections.Specialized.StringCollection GetDSReferences()
            {
                  return dsReferences;
            }


            // XML Schema validation method
            private bool xsdValidation(string sourceXML, string sourceXSD, string namespaceURI, out string errorMessage)
            {
                  // Returns true only when both namespace checks pass and a full validating read
                  // reports no schema error. String.Format("{0}", x) turns null into an empty
                  // string, so a null TargetNamespace matches an empty namespaceURI; e.g.
                  // namespaceURI "" and a schema without targetNamespace pass the first check.
                  // Every failure, including XSD parse errors thrown by XmlSchema.Read, becomes
                  // false with the exception text in errorMessage.
                  errorMessage = "";
                  try
                  {
                        XmlTextReader sourceReader = new XmlTextReader(sourceXML, XmlNodeType.Document, null);
                        sourceReader.Normalization = true;
                        // With a null resolver, external resources the document refers to are not
                        // fetched while it is read.
                        sourceReader.XmlResolver = null;
                        XmlSchema xmlSchema = XmlSchema.Read(new XmlTextReader(sourceXSD, XmlNodeType.Document, null) { Normalization = true }, null);
                        // The caller's namespace must equal the schema's target namespace, and the
                        // root element's namespace must equal it as well.
                        if (string.Format("{0}", namespaceURI) != string.Format("{0}", xmlSchema.TargetNamespace))
                              throw new Exception("invalid namespaces. " + namespaceURI + " != " + xmlSchema.TargetNamespace);
                        
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(sourceXML);
                        
                        // if xsd targetNamespace==null and xml namespace is not empty => schemaVaildation returns true
                        if (String.Format("{0}", xmlDoc.DocumentElement.NamespaceURI) != String.Format("{0}", xmlSchema.TargetNamespace))
                        {
                              throw new Exception("different namespaces: XML document namespace '" + xmlDoc.DocumentElement.NamespaceURI + "' != XSD schema namespace '" + xmlSchema.TargetNamespace + "'");
                        }

                        XmlReaderSettings readerSettings = new XmlReaderSettings();
                        readerSettings.ValidationType = ValidationType.Schema;
                        readerSettings.ConformanceLevel = ConformanceLevel.Auto;
                        readerSettings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                        readerSettings.ValidationEventHandler += new ValidationEventHandler(validationCallBack);
                        // A null resolver on the schema set means imports or includes in the XSD
                        // are not loaded from elsewhere.
                        readerSettings.Schemas.XmlResolver = null;   
                        readerSettings.Schemas.Add(xmlSchema);
                        // Reset just before reading because validationCallBack only ever clears
                        // the flag and appends, so values from an earlier call would otherwise
                        // carry over.
                        schemaValidationFlag = true;
                        schemaValidationMessage = new StringBuilder();

                        using (XmlReader reader = XmlReader.Create(sourceReader, readerSettings))
                        {
                              // Reading to the end drives the validation; because a handler is
                              // attached, schema errors arrive through validationCallBack rather
                              // than as exceptions.
                              while (reader.Read()) { }
                        }
                        
                        // Collected error texts become the exception message, which the catch
                        // wraps into errorMessage.
                        if (!schemaValidationFlag)
                              throw new Exception(schemaValidationMessage.ToString());

                        return true;
                  }

                  catch (Exception e)
                  {
                        errorMessage = "XmlMain.xsdValidation 10 exception: " + e.ToString();
                        return false;
                  }
            }

            private void validationCallBack(object sender, ValidationEventArgs args)
            {
                  // ReportValidationWarnings routes warnings here too, but only Error severity
                  // marks the run failed; messages are appended with no separator.
                  if (args.Severity == XmlSeverityType.Error)
                  {
                        schemaValidationFlag = false;
                        schemaValidationMessage.Append(args.Message);
                  }
            }


            // XSL validation method
            private bool xslValidation(string sourceXSL, out string errMsg)
            {
                  // Checks only that the XSL text parses as XML. It is not compiled here, so
                  // stylesheet errors surface later in transform and end as processData error 100.
                  errMsg = "";
                  try
                  {
                        XmlDocument document = new XmlDocument();
                        document.PreserveWhitespace = true;
                        document.LoadXml(sourceXSL);               
                        return true;
                  }
                  catch (XmlException)
                  {                  
                        errMsg = "XmlMain.xslValidation 1: source xsl file is not xml.";
                  }
                  return false;
            }

            // URI schema validation method
            private bool uriValidation(string sourceURI)
            {
                  // Accepts only strings the Uri constructor parses as an absolute URI; a relative
                  // path such as schema.xsd has no scheme, throws UriFormatException and yields
                  // false.
                  try
                  {
                        Uri uri = new Uri(sourceURI);
                        return true;
                  }
                  catch (UriFormatException)
                  {
                        return false;
                  }
            }

            private bool xmlValidation(string sourceXML, out string errMsg)
            {
                  // The result depends only on whether LoadXml succeeds: true when it parses,
                  // false with a message on XmlException.
                  errMsg = "";
                  try
                  {
                        XmlDocument document = new XmlDocument();
                        document.PreserveWhitespace = true;
                        document.LoadXml(sourceXML);

                        // ak sa nenachadza default namespace, tak ho pridame
                        if (document.DocumentElement.Attributes.GetNamedItem("xmlns") == null)
                        {
                              XmlAttribute xmlAtt = document.CreateAttribute("xmlns");
                              xmlAtt.InnerText = "";
                              // ak nema atributy, tak dame na posledne miesto
                              if (document.DocumentElement.Attributes.Count == 0) document.DocumentElement.Attributes.Append(xmlAtt);
                              // ak ma atributy, tak dame na prve miesto
                              else document.DocumentElement.Attributes.InsertBefore(xmlAtt, document.DocumentElement.Attributes[0]);
                              sourceXML = document.DocumentElement.OuterXml;
                        }
                        return true;
                  }

                  catch (XmlException)
                  {
                        errMsg = "XmlMain.xmlValidation 1: source xml file is not xml.";
                  }
                  return false;
            }

            private bool checkForValidCharacters(string transformedData, out string errMsg)
            {
                  // Writes the transformed text as the content of a test element and parses it
                  // back. The writer escapes markup characters such as < and &, so those pass,
                  // while the reader with Normalization on checks character ranges, so characters
                  // outside the XML range make the load throw.
                  errMsg = "";
                  try
                  {
                        StringWriter sw = new StringWriter();
                        XmlTextWriter xw = new XmlTextWriter(sw);
                        xw.WriteStartElement("test");
                        xw.WriteString(transformedData);
                        xw.WriteEndElement();
                        xw.Close();
                        XmlTextReader xtReader = new XmlTextReader(sw.ToString(), XmlNodeType.Element, null);
                        xtReader.Normalization = true;

                        // ak obsahuje transformedData neplatne znaky, tak load metoda padne                              
                        XmlDocument doc = new XmlDocument();
                        doc.PreserveWhitespace = true;
                        doc.Load(xtReader);
                        return true;
                  }
                  catch (Exception e)
                  {
                        errMsg = "XmlMain.checkForValidCharacters 1: transformed xml contains invalid characters. Error=" + e.ToString();
                        return false;
                  }
            }
            
            private bool checkForValidHtml(string transformedData, out string errMsg)
            {
                  // Rejects the transformed output on the first hit of an applet, object, script,
                  // iframe, link or embed tag, checked in that order, then on anything
                  // HtmlParser.HasActiveContent flags. Each tag name gets its own new HtmlParser
                  // over the whole text, and error numbers 1 to 7 tell which check failed.
                  errMsg = "";

                  HtmlTag tag;
                  HtmlParser htmlParser = new HtmlParser(transformedData);

                  while (htmlParser.ParseNext("applet", out tag))
                  {
                        errMsg = "XmlMain.checkForValidHtml 1: transformedData contains applet tag.";
                        return false;
                  }

                  htmlParser = new HtmlParser(transformedData);
                  while (htmlParser.ParseNext("object", out tag))
                  {
                        errMsg = "XmlMain.checkForValidHtml 2: transformedData contains object tag.";
                        return false;
                  }

                  htmlParser = new HtmlParser(transformedData);
                  while (htmlParser.ParseNext("script", out tag))
                  {
                        errMsg = "XmlMain.checkForValidHtml 3: transformedData contains script tag.";
                        return false;
                  }

                  htmlParser = new HtmlParser(transformedData);
                  while (htmlParser.ParseNext("iframe", out tag))
                  {
                        errMsg = "XmlMain.checkForValidHtml 4: transformedData contains iframe tag.";
                        return false;
                  }

                  htmlParser = new HtmlParser(transformedData);
                  while (htmlParser.ParseNext("link", out tag))
                  {
                        errMsg = "XmlMain.checkForValidHtml 5: transformedData contains link tag.";
                        return false;
                  }

                  htmlParser = new HtmlParser(transformedData);
                  while (htmlParser.ParseNext("embed", out tag))
                  {
                        errMsg = "XmlMain.checkForValidHtml 6: transformedData contains embed tag.";
                        return false;
                  }

                  if (HtmlParser.HasActiveContent(transformedData))
                  {
                        errMsg = "XmlMain.checkForValidHtml 7: transformedData contains event handler attribute or javascript url.";
                        return false;
                  }

                  return true;
            }

            private string transform(string xslt, string xml)
            {
                  // Both inputs must be non-empty, or ArgumentNullException is thrown; processData
                  // reports it as error 100.
                  if (string.IsNullOrEmpty(xslt))
                        throw new ArgumentNullException("xslt is null or empty.");
                  if (string.IsNullOrEmpty(xml))
                        throw new ArgumentNullException("xml is null or empty.");

                  XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                  // A DTD inside the stylesheet is allowed, while the null resolver keeps external
                  // entities and DTD files from being fetched.
                  xmlReaderSettings.ProhibitDtd = false;
                  xmlReaderSettings.XmlResolver = null;

                  XslCompiledTransform xslTransform = new XslCompiledTransform();
                  XmlReader xmlReader = XmlReader.Create(new StringReader(xslt), xmlReaderSettings);
                  xslTransform.Load(xmlReader);

                  // The source is read into an XPathDocument for the transform. No argument list
                  // is passed, so stylesheet parameters keep their defaults.
                  XPathDocument xpathDoc = new XPathDocument(new StringReader(xml));

                  StringBuilder sb = new StringBuilder();
                  StringWriter sw = new StringWriter(sb);

                  xslTransform.Transform(xpathDoc, null, sw);
                  return sb.ToString();
            }

            internal bool processData(XmlObject data, DigestAlgs digestAlg, string envelopeNS)
            {
                  // State for createObjects is stored before any check, and the result collections
                  // are cleared up front, so a failed call leaves them empty rather than holding
                  // the previous object's fragments.
                  this.envelopeNS = envelopeNS;
                  this.digestAlg = digestAlg;
                  this.digestAlgUri = DigestHelper.GetDigestAlgUri(this.digestAlg);
                  this.data = data;

                  dsObjects.Clear();
                  dsManifests.Clear();
                  xadesDataObjectFormats.Clear();
                  dsReferences.Clear();
  
                  try
                  {
                        // Each empty required input fails with its own numbered message, 10 to 50,
                        // while NamespaceUri may be empty. A null property throws
                        // NullReferenceException here, which the catch reports as error 100.
                        if(data.SourceXml.Length == 0)
                        {
                              errorMessage = "XmlMain.processData 10 - empty input parameter: SourceXML";
                              return false;
                        }
                        if (data.SourceXsd.Length == 0)
                        {
                              errorMessage = "XmlMain.processData 20 - empty input parameter: SourceXSD";
                              return false;
                        }
                        if (data.SourceXsl.Length == 0)
                        {
                              errorMessage = "XmlMain.processData 30 - empty input parameter: SourceXSL";
                              return false;
                        }
                        if (data.XsdReference.Length == 0)
                        {
                              errorMessage = "XmlMain.processData 40 - empty input parameter: XsdReference";
                              return false;
                        }
                        if (data.XslReference.Length == 0)
                        {
                              errorMessage = "XmlMain.processData 50 - empty input parameter: XslReference";
                              return false;
                        }
                        
                        string errMsg = "";
                        
                        // validate sourceXml            
                        if (!xmlValidation(data.SourceXml, out errMsg))
                        {
                              errorMessage = errMsg;
                              return false;
                        }

                        // validate Xml against Xsd schema
                        if (!xsdValidation(data.SourceXml, data.SourceXsd, data.NamespaceUri, out errMsg))
                        {
                              errorMessage = errMsg;
                              return false;
                        }
                        
                        // validate sourceXsl            
                        if (!xslValidation(data.SourceXsl, out errMsg))
                        {
                              errorMessage = errMsg;
                              return false;
                        }

                        // validate xsdReference
                        if (!uriValidation(data.XsdReference))                        
                        {
                              errorMessage = "XmlMain.processData 60: source xsd URI is not URI.";
                              return false;
                        }
                        
                        // validate xslReference
                        if (!uriValidation(data.XslReference))
                        {
                              errorMessage = "XmlMain.processData 70: source xsl URI is not URI.";
                              return false;
                        }

                        // The transform runs only after every check passes. TXT output must pass
                        // the XML character check and HTML output the tag and active-content scan;
                        // any other TransformType skips screening. The comparisons are
                        // case-sensitive, and XmlPlugin stores exactly these uppercase literals.
                        string transformedData = transform(data.SourceXsl, data.SourceXml);
                        if (data.TransformType == "TXT")
                        {
                              if (!checkForValidCharacters(transformedData, out errMsg))
                              {
                                    errorMessage = errMsg;
                                    return false;
                              }
                        } else if (data.TransformType == "HTML")
                        {
                              if (!checkForValidHtml(transformedData, out errMsg))
                              {
                                    errorMessage = errMsg;
                                    return false;
                              }
                        }

                        // Reached only when all checks pass; any exception from transform or
                        // createObjects, such as a stylesheet that fails to compile, ends as error
                        // 100.
                        createObjects();
                  }

                  catch(Exception e)
                  {
                        errorMessage = "XmlMain.processData 100: " + e.ToString();
                        return false;
                  }
                  return true;
            }

            private void createObjects()
            {
                  // A fresh GUID per call suffixes the manifest Ids and the 2.0 reference Ids, so
                  // repeated calls with the same ObjectId get distinct Ids. Example: ObjectId Doc1
                  // gives object Ids Doc1 and Doc1VerificationObject and manifest Ids
                  // ManifestDoc1_<guid> and ManifestDoc1VerificationObject_<guid>.
                  Guid guid = Guid.NewGuid();
                  String hashString = guid.ToString();

                  String objectBefore = "";
                  String objectAfter = "";

                  String manifestBefore = "";
                  String manifestAfter = "";

                  String dataObjectFormatBefore = "";
                  String dataObjectFormatAfter = "";

                  String referenceBefore = "";
                  String referenceAfter = "";
                  
                  String dataObjectId = string.Format("{0}", data.ObjectId);
                  
                  String dataVerificationObjectId = string.Format("{0}VerificationObject", data.ObjectId);

                  String manifestId = string.Format("Manifest{0}_{1}", dataObjectId, hashString);

                  String verificationDataManifestId = string.Format("Manifest{0}_{1}", dataVerificationObjectId, hashString);
                  
                  String referenceDataId = string.Empty;
                  String referenceVerificationDataId = string.Empty;
                  // envelopeNS is attribute text such as xmlns="abc", and the value between =" and
                  // the closing quote is cut out. Trace: length 11, '=' at index 5, start 7,
                  // length 11-5-3 = 3, giving abc. An empty envelopeNS gives Substring(1, -2),
                  // which throws; processData reports that as error 100.
                  string envNS = envelopeNS.Substring(envelopeNS.IndexOf('=') + 2, envelopeNS.Length - envelopeNS.IndexOf('=') - 3);

                  // nastavime default hodnotu, kedze vo vstupnych argumentoch nie je definovany typ XmlVerificationDataReference
                  string verificationDataNS = (envNS == EnvelopeNamespaces.EnvelopeNS20) ? verificationDataNS20 : verificationDataNS10;

                  // en/dekodujeme podla vstupneho argumentu pri vytvarani XmlObject instance
                  // Version 1.0 - zastarala hodnota, na spatnu kompatibilitu
                  // Version 2.0 - stiahne k sebe beldebex obalku a validaciu
                  if (data.Version == "1.0")
                        verificationDataNS = verificationDataNS10;
                  else if (data.Version == "2.0")
                        verificationDataNS = verificationDataNS20;

                  // pri najnovsom envelope odkazuju Reference elementy priamo na objekty, inak na manifesty
                  if (envNS == EnvelopeNamespaces.EnvelopeNS20)
                  {
                        // For ObjectId Doc1 the data reference Id is ReferenceDoc1_<guid> here and
                        // ReferenceManifestDoc1_<guid> in the else branch; each DataObjectFormat's
                        // ObjectReference points at these Ids.
                        referenceDataId = string.Format("Reference{0}_{1}", dataObjectId, hashString);
                        referenceVerificationDataId = string.Format("Reference{0}_{1}", dataVerificationObjectId, hashString);
                  }
                  else
                  {
                        referenceDataId = string.Format("Reference{0}", manifestId);
                        referenceVerificationDataId = string.Format("Reference{0}", verificationDataManifestId);
                  }

                  // The source is parsed as an element fragment with no resolver and with
                  // whitespace kept, so the root's OuterXml embedded below keeps the input's
                  // formatting.
                  XmlTextReader xtReader = new XmlTextReader(data.SourceXml, XmlNodeType.Element, null);
                  xtReader.Normalization = true;
                  xtReader.XmlResolver = null;

                  XmlDocument xmlToObject = new XmlDocument();
                  xmlToObject.PreserveWhitespace = true;

                  xmlToObject.Load(xtReader);

                  // If the root has no declaration for its own prefix (xmlns for an unprefixed
                  // root, xmlns:p for prefix p), an empty xmlns attribute is appended before
                  // serialisation. For an unprefixed root this writes xmlns="", which keeps the
                  // root out of any default namespace that envelopeNS declares on the enclosing
                  // ds:Object.
                  bool insertDefaultNamespace = true;
                  string prefix = xmlToObject.DocumentElement.Prefix;

                  if (prefix == "")
                  {
                        foreach (XmlAttribute attribute in xmlToObject.DocumentElement.Attributes)
                        {
                              if (attribute.Name == "xmlns")
                              {
                                    insertDefaultNamespace = false;
                                    break;
                              }
                        }
                  }
                  else
                  {
                        foreach (XmlAttribute attribute in xmlToObject.DocumentElement.Attributes)
                        {
                              if (attribute.Name == "xmlns:" + prefix)
                              {
                                    insertDefaultNamespace = false;
                                    break;
                              }
                        }
                  }

                  if (insertDefaultNamespace)
                  {
                        XmlAttribute xmlAtt = xmlToObject.CreateAttribute("xmlns");
                        xmlToObject.DocumentElement.Attributes.Append(xmlAtt);
                  }

                  // Schema and stylesheet digests are taken over their canonical form, matching
                  // the C14N Transform declared in each of their ds:Reference elements.
                  Stream xmlXsdText = XmlHelper.Canonicalize(data.SourceXsd);
                  Stream xmlXslText = XmlHelper.Canonicalize(data.SourceXsl);
                  string xmlXsdDigest = XmlHelper.FormatBase64(DigestHelper.ComputeDigest(xmlXsdText, digestAlg));
                  string xmlXslDigest = XmlHelper.FormatBase64(DigestHelper.ComputeDigest(xmlXslText, digestAlg));

                  // The data object wraps the root element, and trailing CR and LF are trimmed so
                  // they do not enter its digest. dataObjectId goes in unescaped; XmlPlugin's Id
                  // pattern keeps it free of quotes and markup.
                  objectBefore = "<ds:Object Id=\"" + dataObjectId + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">" +
                                          xmlToObject.DocumentElement.OuterXml.TrimEnd('\r', '\n') +
                                       "</ds:Object>";

                  // pridana novy object s verifikacnymi datami
                  objectAfter = "<ds:Object Id=\"" + dataVerificationObjectId + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">";
                  // DataTarget points back to the data object by Id. The reference URIs below pass
                  // through SecurityElement.Escape because they sit in attribute values, e.g. &
                  // becomes &amp;.
                  objectAfter += "<XMLVerificationDataReferences xmlns=\"" + verificationDataNS + "\" DataTarget=\"#" + dataObjectId + "\">";
                  // verifikacne data zobralizujuce referencie
                  objectAfter += "<SchemaReference><ds:Reference URI=\"" + System.Security.SecurityElement.Escape(data.XsdReference) + "\">";
                  objectAfter += "<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri + "\" /></ds:Transforms>";
                  objectAfter += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + xmlXsdDigest + "</ds:DigestValue></ds:Reference></SchemaReference>";
                  objectAfter += "<VisualTransformReference>";

                  // VisualTransformType appears only in 2.0 verification data, whichever envelope
                  // is used.
                  if (verificationDataNS == verificationDataNS20)
                  {
                        objectAfter += "<VisualTransformType>" + data.TransformType.ToUpper() + "</VisualTransformType>";
                  }

                  objectAfter += "<ds:Reference URI=\"" + System.Security.SecurityElement.Escape(data.XslReference) + "\">";
                  objectAfter += "<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri + "\" /></ds:Transforms>";
                  objectAfter += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + xmlXslDigest + "</ds:DigestValue></ds:Reference></VisualTransformReference></XMLVerificationDataReferences></ds:Object>";

                  // object digests
                  Stream digestObjText = XmlHelper.Canonicalize(objectBefore);
                  // Both objects are canonicalised and digested; in the 2.0 envelope these digests
                  // go straight into the References, otherwise into the Manifests.
                  Stream digestObjVerText = XmlHelper.Canonicalize(objectAfter);

                  string dataObjDigest = XmlHelper.FormatBase64(DigestHelper.ComputeDigest(digestObjText, digestAlg));
                  string verificationDataObjDigest = XmlHelper.FormatBase64(DigestHelper.ComputeDigest(digestObjVerText, digestAlg));

                  // Manifest
                  if (envNS != EnvelopeNamespaces.EnvelopeNS20)
                  {
                        // For older envelopes each Manifest holds one Reference to its object with
                        // that object's digest, and the signature References below digest the
                        // canonical manifest instead.
                        manifestBefore = "<ds:Manifest Id=\"" + manifestId + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">";
                        manifestBefore = manifestBefore + "<ds:Reference Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + dataObjectId + "\">";
                        manifestBefore = manifestBefore + "<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri + "\" /></ds:Transforms>";
                        manifestBefore = manifestBefore + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + dataObjDigest + "</ds:DigestValue></ds:Reference></ds:Manifest>";

                        manifestAfter = "<ds:Manifest Id=\"" + verificationDataManifestId + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">";
                        manifestAfter = manifestAfter + "<ds:Reference Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + dataVerificationObjectId + "\">";
                        manifestAfter = manifestAfter + "<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri + "\" /></ds:Transforms>";
                        manifestAfter = manifestAfter + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + verificationDataObjDigest + "</ds:DigestValue></ds:Reference></ds:Manifest>";
                  }

                  // DataObjectFormat
                  StringWriter sw = new StringWriter();
                  // XmlTextWriter escapes ObjectDescription and XsdReference as element text. The
                  // data format is identified by XsdReference, the verification format by the
                  // verification-data namespace, and both declare application/xml.
                  XmlTextWriter xw = new XmlTextWriter(sw);
                  xw.WriteStartElement("xades:DataObjectFormat");
                  xw.WriteAttributeString("ObjectReference", "#" + referenceDataId);
                  xw.WriteElementString("xades:Description", data.ObjectDescription);
                  xw.WriteStartElement("xades:ObjectIdentifier");
                  xw.WriteElementString("xades:Identifier", data.XsdReference);
                  xw.WriteEndElement();
                  xw.WriteElementString("xades:MimeType", "application/xml");
                  xw.WriteEndElement();
                  xw.Close();
                  dataObjectFormatBefore = sw.ToString();

                  StringWriter sw1 = new StringWriter();
                  XmlTextWriter xw1 = new XmlTextWriter(sw1);
                  xw1.WriteStartElement("xades:DataObjectFormat");
                  xw1.WriteAttributeString("ObjectReference", "#" + referenceVerificationDataId);
                  xw1.WriteElementString("xades:Description", "Verifikačné dáta pre " + data.ObjectDescription);
                  xw1.WriteStartElement("xades:ObjectIdentifier");
                  xw1.WriteElementString("xades:Identifier", verificationDataNS);
                  xw1.WriteEndElement();
                  xw1.WriteElementString("xades:MimeType", "application/xml");
                  xw1.WriteEndElement();
                  xw1.Close();
                  dataObjectFormatAfter = sw1.ToString();

                  // References
                  if (envNS != EnvelopeNamespaces.EnvelopeNS20)
                  {
                        // build reference for manifest
                        referenceBefore = "<ds:Reference Id=\"" + referenceDataId + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" URI=\"#" + manifestId + "\">";
                        referenceBefore = referenceBefore + "<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri + "\" /></ds:Transforms>";
                        referenceBefore = referenceBefore + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + XmlHelper.FormatBase64(DigestHelper.ComputeDigest(XmlHelper.Canonicalize(manifestBefore), digestAlg)) + "</ds:DigestValue></ds:Reference>";

                        referenceAfter = "<ds:Reference Id=\"" + referenceVerificationDataId + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" URI=\"#" + verificationDataManifestId + "\">";
                        referenceAfter = referenceAfter + "<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri + "\" /></ds:Transforms>";
                        referenceAfter = referenceAfter + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + XmlHelper.FormatBase64(DigestHelper.ComputeDigest(XmlHelper.Canonicalize(manifestAfter), digestAlg)) + "</ds:DigestValue></ds:Reference>";
                  }
                  else
                  {
                        // build reference for object
                        referenceBefore = "<ds:Reference Id=\"" + referenceDataId + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + dataObjectId + "\">";
                        referenceBefore = referenceBefore + "<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri + "\" /></ds:Transforms>";
                        referenceBefore = referenceBefore + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + dataObjDigest + "</ds:DigestValue></ds:Reference>";

                        referenceAfter = "<ds:Reference Id=\"" + referenceVerificationDataId + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + dataVerificationObjectId + "\">";
                        referenceAfter = referenceAfter + "<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri + "\" /></ds:Transforms>";
                        referenceAfter = referenceAfter + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + verificationDataObjDigest + "</ds:DigestValue></ds:Reference>";
                  }

                  // The collections are filled only here, after every string is built, data entry
                  // first; an exception earlier leaves all of them empty.
                  dsObjects.Add(objectBefore);
                  dsObjects.Add(objectAfter);

                  if (envNS != EnvelopeNamespaces.EnvelopeNS20)
                  {
                        dsManifests.Add(manifestBefore);
                        dsManifests.Add(manifestAfter);
                  }
                  xadesDataObjectFormats.Add(dataObjectFormatBefore);
                  xadesDataObjectFormats.Add(dataObjectFormatAfter);
                  dsReferences.Add(referenceBefore);
                  dsReferences.Add(referenceAfter);
            }
      }
}
