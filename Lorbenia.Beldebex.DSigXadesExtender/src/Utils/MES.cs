/*
 * Merges several XAdES signature documents into one xzepds:DataSignatures document, and splits
 * such a document back into one xzep:DataEnvelope per signature. CreateMES scans each input with a
 * forward-only reader and collects ds:Object and ds:Signature elements into dictionaries keyed by
 * Id. A repeated object Id is accepted only when its content hash matches, so an object shared by
 * several signatures is written once, followed by all signatures. DecomposeMES refills the same
 * dictionaries from a combined document, then createXAdESDocuments wraps each signature with the
 * objects its manifest references and marks those objects as used. Both public methods clear the
 * shared dictionaries before starting, and the writer field is replaced for every output document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;

namespace Lorbenia.Beldebex.DSigXadesExtender.Utils
{
    internal class MES
    {
        /// <summary>
        /// Result codes of both public methods: zero means success and every failure is negative.
        /// </summary>
        public enum MESError
        {
            Ok = 0,

            BadInputXades = -3,
            ObjectDuplicity = -4,
            SignatureObjectDuplicity = -5,
            BadInputDataObject = -6,
            DataObjectIdMissing = -7,
            DataObjectXmlnsRootMissing = -8,

            BadMESDocument = -9
        }

        /// <summary>
        /// Shared by CreateMES, addBeginRoot and createXAdESDocuments, and recreated over a new
        /// StringWriter for each output document.
        /// </summary>
        private XmlTextWriter xw;

        /// <summary>
        /// These URIs are used both to match elements while reading and to bind the fixed prefixes
        /// in createNamespaceManager.
        /// </summary>
        private const string ds = @"http://www.w3.org/2000/09/xmldsig#";
        private const string xades = @"http://uri.etsi.org/01903/v1.3.2#";
        private const string xzep = @"http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0";
        private const string xzepds = @"http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_data_signatures/v1.0";
        

        private string currentSignature;
        /// <summary>
        /// Holds the root ds:Object of the input that parseDataObjects is currently checking.
        /// </summary>
        private XmlNode currentDataObject;
                       

        //hash data object -> xml data object
        private Dictionary<string, string> dataObjects; 
        //hash data object -> identifier data object
        private Dictionary<string, string> dataObjectsHash;
        //hash identifier signature -> xml signature
        private Dictionary<string, string> signatureObjects; 
        //try if data object was referenced
        private Dictionary<string, bool> referencedDataObject;

        /// <summary>
        /// Rebuilt for each signature in createXAdESDocuments so that XPath queries use the fixed
        /// prefixes, whatever prefixes the signature itself uses.
        /// </summary>
        private XmlNamespaceManager nameSpaceManager;

        public MES()
        {
            // The dictionaries are allocated once here and only cleared by later calls, never
            // replaced.
            initVariables();
        }

        /// <summary>
        /// creates Mulitple Embedded Signatures (MES) with XAdES data objects
        /// described any data object and information about MES envelope
        /// </summary>
        /// <param name="inDataEnvelope">multiple xades data envelopes</param>
        /// <param name="inDataObjects">data objects</param>
        /// <param name="inURI">URI for DataSignatures XML Element</param>
        /// <param name="inID">id for DataSignatures XML Element</param>
        /// <param name="inDescription">Description for DataSignatures XML Element</param>
        /// <param name="outDataSignatures">string with all data signatures</param>
        public MESError CreateMES(List<string> inDataEnvelope, List<string> inDataObjects, string inURI,
                                  string inID, string inDescription, out string outDataSignatures)
        {
            // On any early error return the output stays null and nothing has been written.
            outDataSignatures = null;
            MESError result = MESError.Ok;
            StringWriter sw = new StringWriter();
            xw = new XmlTextWriter(sw);

            // Clears anything left by an earlier CreateMES or DecomposeMES call on this instance.
            resetVariables();

            // Signatures are parsed first, so their objects are already stored when standalone
            // objects are checked. A standalone object whose Id matches one of them fails with
            // ObjectDuplicity, even if its content is identical, because parseDataObjects compares
            // Ids only.
            result = parseXadesDocs(inDataEnvelope);
            if (result != MESError.Ok)
                return result;

            if (inDataObjects != null)
            {
                result = parseDataObjects(inDataObjects);
                if (result != MESError.Ok)
                    return result;
            }

            // The root start tag is left open here and closed after all objects and signatures
            // have been written raw inside it. WriteRaw copies the stored markup without escaping
            // or checking it.
            addBeginRoot(inURI, inID, inDescription);

            //insert data objects
            foreach (string obj in dataObjects.Values)
                xw.WriteRaw(obj);

            //insert signatures
            foreach (string sigEl in signatureObjects.Values)
                xw.WriteRaw(sigEl);

            // Closes xzepds:DataSignatures. Close then ends the writer so that the StringWriter
            // holds the finished document.
            xw.WriteEndElement();

            xw.Flush();
            xw.Close();

            outDataSignatures = sw.ToString();

            return result;
        }

        /// <summary>
        /// parses and chekcs all data objects, which is in input
        /// </summary>
        /// <param name="dataObjects">input data objects for decomposition</param>
        private MESError parseDataObjects(List<string> dataObjects)
        {
            MESError result = MESError.Ok;
            XmlDocument doc;
            XmlNamespaceManager nm;
            string dataObjectID;

            foreach (string dataObject in dataObjects)
            {
                // A fresh document for each input. The null resolver keeps external resources from
                // being fetched, and PreserveWhitespace keeps OuterXml close to the input text.
                doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.PreserveWhitespace = true;

                try { doc.LoadXml(dataObject); }
                catch (XmlException) { return MESError.BadInputDataObject; }

                // The manager binds the fixed ds prefix, so the XPath matches on namespace URI
                // even if the input uses another prefix or a default namespace.
                nm = createNamespaceManager(doc);

                // The input's document element must be ds:Object. Any other root, such as a whole
                // envelope, gives BadInputDataObject.
                currentDataObject = doc.SelectSingleNode(@"/ds:Object", nm);

                if (currentDataObject == null)
                    return MESError.BadInputDataObject;

                // Looks up the unprefixed attribute named Id, and an empty value is treated the
                // same as a missing one.
                XmlAttribute currentIdAttr = currentDataObject.Attributes[@"Id"];

                if (currentIdAttr == null)
                    return MESError.DataObjectIdMissing;

                dataObjectID = currentIdAttr.Value;

                if (string.IsNullOrEmpty(dataObjectID))
                    return MESError.DataObjectIdMissing;

                // Requires a namespace declaration on the object element itself, found as any
                // attribute whose name contains "xmlns", e.g. xmlns:ds="...". Its OuterXml then
                // carries its own bindings when pasted into the combined document.
                bool xmlnsAttFound = false;

                foreach (XmlAttribute attr in currentDataObject.Attributes)
                {
                    if (attr.Name.Contains("xmlns"))
                    {
                        xmlnsAttFound = true;
                        break;
                    }
                }

                if (!xmlnsAttFound)
                    return MESError.DataObjectXmlnsRootMissing;

                // Duplicates are checked against both objects taken from signature documents and
                // earlier standalone objects.
                if (this.dataObjects.ContainsKey(dataObjectID))
                    return MESError.ObjectDuplicity;

                this.dataObjects.Add(dataObjectID, currentDataObject.OuterXml);
            }

            return result;
        }

        private void addBeginRoot(string uri, string id, string description)
        {
            // The prefixed name goes to the one-argument overload, and the namespace is declared
            // by an explicit xmlns attribute. Empty URI, Id or Description values are simply
            // omitted.
            xw.WriteStartElement(@"xzepds:DataSignatures");
            xw.WriteAttributeString(@"xmlns:xzepds", xzepds);

            //uri is required element
            if (!string.IsNullOrEmpty(uri))
                xw.WriteAttributeString(@"URI", uri);

            if (!string.IsNullOrEmpty(id))
                xw.WriteAttributeString(@"Id", id);

            if (!string.IsNullOrEmpty(description))
                xw.WriteAttributeString(@"Description", description);
        }

        /// <summary>
        /// parse those XadES documents,inputs must be correct XML documents
        /// </summary>
        /// <param name="xadesDocuments">xades input documents</param>
        private MESError parseXadesDocs(List<string> xadesDocuments)
        {
            MESError result = MESError.Ok;

            foreach (string xadesDoc in xadesDocuments)
            {
                currentSignature = xadesDoc;

                // Normalization is off, so attribute values and line endings are read as written.
                // Namespaces must be on for NamespaceURI to be resolved in the match below.
                XmlTextReader reader = new XmlTextReader(new StringReader(xadesDoc));
                reader.XmlResolver = null;
                reader.Normalization = false;
                reader.Namespaces = true;

                string currentElementId = null;

                try
                {
                    reader.Read();
                    // ReadOuterXml already leaves the reader on the node after the element it
                    // consumed, so the matching branches continue without calling Read. Only other
                    // nodes advance through Read at the bottom. Elements nested inside a consumed
                    // ds:Signature are therefore never visited on their own.
                    while (true)
                    {
                        currentElementId = null;

                        // Elements are recognised by namespace URI and local name, not by prefix.
                        if ((reader.NodeType == XmlNodeType.Element) && (reader.NamespaceURI.Equals(ds)))
                        {
                            if (reader.LocalName.Equals("Object"))
                            {
                                // If the element has no attributes, the reader stays on the
                                // element, whose name is not "Id", so the loop ends with a null
                                // Id. The match uses the qualified name, so a prefixed attribute
                                // such as x:Id is ignored.
                                reader.MoveToFirstAttribute();
                                do
                                {
                                    if (reader.Name.Equals("Id"))
                                    {
                                        currentElementId = reader.Value;
                                        break;
                                    }
                                } while (reader.MoveToNextAttribute());
                                // Returns to the element so that ReadOuterXml reads the whole
                                // element rather than the attribute.
                                reader.MoveToElement();

                                if (currentElementId == null)
                                {
                                    return MESError.DataObjectIdMissing;
                                }

                                string xmlDataObject = reader.ReadOuterXml();

                                // Base64-encoded objects are hashed on their re-encoded decoded
                                // bytes, so "QUJD\nREVG" and "QUJDREVG" hash the same. Other
                                // objects are hashed on their canonical form, so differences that
                                // canonicalisation removes do not affect the hash.
                                string dataObject = getBase64Data(xmlDataObject);
                                string dataObjectHash;
                                if (dataObject == null)
                                {
                                    dataObjectHash = computeHash(canonicalize(xmlDataObject));
                                }
                                else
                                {
                                    dataObjectHash = computeHash(dataObject);
                                }


                                // The same Id may come from several signature documents: equal
                                // hashes keep the first stored copy, and different hashes fail
                                // with ObjectDuplicity.
                                if (dataObjects.ContainsKey(currentElementId))
                                {
                                    if (dataObjectsHash[currentElementId] != dataObjectHash)
                                        return MESError.ObjectDuplicity;
                                }
                                else
                                {
                                    dataObjects.Add(currentElementId, xmlDataObject);
                                    dataObjectsHash.Add(currentElementId, dataObjectHash);
                                }
                                continue;
                            }
                            else if (reader.LocalName.Equals("Signature"))
                            {
                                reader.MoveToFirstAttribute();
                                do
                                {
                                    if (reader.Name.Equals("Id"))
                                    {
                                        currentElementId = reader.Value;
                                        break;
                                    }
                                } while (reader.MoveToNextAttribute());
                                reader.MoveToElement();

                                // A ds:Signature without an Id makes the input invalid, and
                                // signature Ids must be unique across all inputs.
                                if (currentElementId == null)
                                    return MESError.BadInputXades;
                                if (signatureObjects.ContainsKey(currentElementId))
                                    return MESError.SignatureObjectDuplicity;

                                // The stored signature text includes its nested ds:Object
                                // elements, such as the qualifying properties.
                                currentSignature = reader.ReadOuterXml();
                                signatureObjects.Add(currentElementId, currentSignature);
                                continue;
                            }
                        }

                        if (!reader.Read())
                            break;
                    }
                }
                catch (XmlException) { return MESError.BadInputXades; }
            }

            return result;
        }

        /// <summary>
        /// Odbali a oddeli XadES Document-y a data objekty
        /// </summary>
        /// <param name="inDataSignatures">Dokument ds:DataSignatures</param>
        /// <param name="outDataEnvelope">Skupina XadES dokumentov</param>
        /// <param name="outDataObjects">Skupina dokumentov ds:Object</param>
        /// <returns>Navratova hodnota obsahujúca chyby vytvarania XadES dokumentov</returns>
        public MESError DecomposeMES(string inDataSignatures, out List<string> outDataEnvelope, out List<string> outDataObjects, out string outURI, out string outID, out string outDescription)
        {
            MESError result = MESError.Ok;

            // The lists are created before any return, so callers always receive non-null lists.
            // On error they hold no envelopes, and objects are added only after a complete scan.
            outDataEnvelope = new List<string>();
            outDataObjects = new List<string>();

            resetVariables();

            outURI = null;
            outID = null;
            outDescription = null;

            string currentElementId;
            string tmpStr;

            try
            {
                XmlTextReader reader = new XmlTextReader(new StringReader(inDataSignatures));
                reader.XmlResolver = null;
                reader.Read();
                while (true)
                {
                    currentElementId = null;

                    // Unlike parseXadesDocs, elements are matched here by local name only, so
                    // DataSignatures, Object and Signature are accepted in any namespace.
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // The root's attributes are copied out, but the element is not consumed,
                        // so Read at the bottom moves into its children.
                        if (reader.LocalName.Equals("DataSignatures"))
                        {
                            reader.MoveToFirstAttribute();
                            do
                            {
                                // Matched by local name, so a prefixed Id, URI or Description
                                // attribute is copied as well.
                                if (reader.LocalName.Equals("Id"))
                                {
                                    outID = reader.Value;
                                }
                                else if (reader.LocalName.Equals("URI"))
                                {
                                    outURI = reader.Value;
                                }
                                else if (reader.LocalName.Equals("Description"))
                                {
                                    outDescription = reader.Value;
                                }
                            } while (reader.MoveToNextAttribute());
                            reader.MoveToElement();
                        }
                        else if (reader.LocalName.Equals("Object"))
                        {
                            reader.MoveToFirstAttribute();
                            do
                            {
                                if (reader.Name.Equals("Id"))
                                {
                                    currentElementId = reader.Value;
                                    break;
                                }
                            } while (reader.MoveToNextAttribute());
                            reader.MoveToElement();

                            tmpStr = reader.ReadOuterXml();

                            // A missing or repeated Id is reported as BadMESDocument.
                            if (currentElementId == null || dataObjects.ContainsKey(currentElementId))
                                return MESError.BadMESDocument;
                            dataObjects.Add(currentElementId, tmpStr);
                            // Every object starts unreferenced, and createXAdESDocuments sets the
                            // flag when a manifest points to it.
                            referencedDataObject[currentElementId] = false;
                            continue;
                        }
                        else if (reader.LocalName.Equals("Signature"))
                        {
                            reader.MoveToFirstAttribute();
                            do
                            {
                                if (reader.Name.Equals("Id"))
                                {
                                    currentElementId = reader.Value;
                                    break;
                                }
                            } while (reader.MoveToNextAttribute());
                            reader.MoveToElement();

                            tmpStr = reader.ReadOuterXml();

                            // A signature without an Id, or with an Id already seen, makes the
                            // whole document invalid.
                            if (currentElementId == null || signatureObjects.ContainsKey(currentElementId))
                                return MESError.BadMESDocument;
                            signatureObjects.Add(currentElementId, tmpStr);
                            continue;
                        }
                    }

                    if (!reader.Read())
                        break;
                }
            }
            catch (XmlException)
            {
                return MESError.BadMESDocument;
            }

            // Envelopes are built only after the full scan because a manifest may reference
            // objects placed anywhere in the document.
            result = createXAdESDocuments(outDataEnvelope);

            // Objects referenced by no manifest are returned on their own rather than inside any
            // envelope.
            foreach (KeyValuePair<string, bool> pair in referencedDataObject)
            {
                if (!pair.Value)
                {
                    outDataObjects.Add(dataObjects[pair.Key]);
                }
            }

            return result;
        }

        private MESError createXAdESDocuments(List<string> xadesDocs)
        {
            MESError result=MESError.Ok;

            foreach (string signatureObj in signatureObjects.Values)
            {
                StringWriter sw = new StringWriter();
                // Each signature gets its own writer and string, and the result is added to the
                // caller's list.
                xw = new XmlTextWriter(sw);

                xw.WriteStartElement(@"xzep:DataEnvelope");
                xw.WriteAttributeString(@"xmlns:xzep", xzep);

                XmlDocument xmlDocSignature = new XmlDocument();
                xmlDocSignature.XmlResolver = null;
                xmlDocSignature.PreserveWhitespace = true;
                xmlDocSignature.LoadXml(signatureObj);

                // The envelope declares the xmldsig namespace under the prefix that the manager
                // maps to it.
                nameSpaceManager = createNamespaceManager(xmlDocSignature);
                string nsPrefixDs = nameSpaceManager.LookupPrefix(ds);
                if (nsPrefixDs == null)
                    nsPrefixDs = @"ds";

                xw.WriteAttributeString(@"xmlns:" + nsPrefixDs, ds);

                // When the signature carries an ArchiveTimeStamp, no data objects are copied into
                // its envelope and none are marked. They are returned as leftovers unless another
                // signature references them.
                if (xmlDocSignature.SelectSingleNode(@"/ds:Signature" +
                                                     @"/ds:Object" +
                                                     @"/xades:QualifyingProperties" +
                                                     @"/xades:UnsignedProperties" +
                                                     @"/xades:UnsignedSignatureProperties" +
                                                     @"/xades:ArchiveTimeStamp", nameSpaceManager) == null)
                {
                    // A manifest reference URI such as "#obj1" loses its first character and
                    // becomes the key "obj1". A key absent from dataObjects makes the indexer
                    // throw KeyNotFoundException.
                    foreach (XmlNode reference in xmlDocSignature.SelectNodes(
                                                    @"/ds:Signature" +
                                                    @"/ds:Object" +
                                                    @"/ds:Manifest" +
                                                    @"/ds:Reference", nameSpaceManager))
                    {
                        string dataObjectID = reference.Attributes[@"URI"].Value.Substring(1);
                        xw.WriteRaw(dataObjects[dataObjectID]);
                        // An object referenced by several signatures is copied into each of their
                        // envelopes.
                        referencedDataObject[dataObjectID] = true;
                    }
                }

                // The signature follows its referenced objects inside the envelope.
                xw.WriteRaw(signatureObj);

                xw.WriteEndElement();

                xw.Flush();
                xw.Close();

                xadesDocs.Add(sw.ToString());
            }

            return result;
        }

        private void initVariables()
        {
            dataObjects = new Dictionary<string, string>();
            dataObjectsHash = new Dictionary<string, string>();
            signatureObjects = new Dictionary<string, string>();
            referencedDataObject = new Dictionary<string, bool>();
        }

        /// <summary>
        /// Empties the dictionaries without replacing them, so each public call starts from empty
        /// state.
        /// </summary>
        private void resetVariables()
        {
            dataObjects.Clear();
            dataObjectsHash.Clear();
            signatureObjects.Clear();
            referencedDataObject.Clear();
        }

        private String computeHash(String inString)
        {
            // SHA-1 over the UTF-8 bytes, rendered by BitConverter as dash-separated uppercase hex
            // pairs such as "0A-1B-...". The value is only compared for equality with other
            // hashes.
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();

            String outString = BitConverter.ToString(
                                           sha1.ComputeHash(
                                                    System.Text.Encoding.UTF8.GetBytes(inString)
                                                            )
                                                ).Trim();

            return outString;
        }

        private string getBase64Data(string objectElement)
        {
            try
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                xDoc.LoadXml(objectElement);

                // A missing Encoding attribute, a parse error or invalid base64 all end in the
                // bare catch and return null. Null sends the caller to canonical hashing instead.
                if (!xDoc.DocumentElement.Attributes["Encoding"].Value.EndsWith("base64"))
                    return null;

                // FromBase64String skips white space, so decoding and re-encoding gives one
                // normalised string for equal bytes.
                return System.Convert.ToBase64String(System.Convert.FromBase64String(xDoc.DocumentElement.InnerText));
            }
            catch { return null; }
        }

        private String canonicalize(string xml)
        {
            // Inclusive canonicalisation with comments removed, since the constructor argument
            // false excludes comments.
            XmlDsigC14NTransform c14n = new XmlDsigC14NTransform(false);

            // The reader parses the string as an element fragment with no context. Unlike the
            // readers in parseXadesDocs and DecomposeMES, it enables normalisation.
            XmlTextReader reader = new XmlTextReader(xml, XmlNodeType.Element, null);
            reader.XmlResolver = null;
            reader.Normalization = true;
            XmlDocument xdoc = new XmlDocument();
            xdoc.PreserveWhitespace = true;

            xdoc.Load(reader);
            c14n.LoadInput(xdoc);
            // The transform's output is a stream of the canonical bytes, which is read back as
            // text for hashing.
            Stream s = c14n.GetOutput() as Stream;
            StreamReader sr = new StreamReader(s);
            string strReadToEnd = sr.ReadToEnd();
            sr.Close();
            return strReadToEnd;
        }

        ///<summary>pomocna metoda vytvaria Namespace Managera</summary>
        private XmlNamespaceManager createNamespaceManager(XmlDocument xmlDoc)
        {
            string nsPrefixDs = @"ds";
            string nsPrefixXades = @"xades";
            string nsPrefixXzep = @"xzep";
            string nsPrefixXzepds = @"xzepds";

            // The manager shares the document's name table and binds four fixed prefixes, which
            // the XPath expressions in this class rely on regardless of the prefixes used in the
            // documents.
            XmlNamespaceManager result = new XmlNamespaceManager(xmlDoc.NameTable);
            result.AddNamespace(nsPrefixDs, ds);
            result.AddNamespace(nsPrefixXades, xades);
            result.AddNamespace(nsPrefixXzep, xzep);
            result.AddNamespace(nsPrefixXzepds, xzepds);

            return result;
        }
    }
}
