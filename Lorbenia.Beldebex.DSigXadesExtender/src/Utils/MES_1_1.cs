/*
 * Merges several XAdES data envelopes, plus optional standalone ds:Object documents, into one
 * DataSignatures document, and splits such a document back into separate envelopes. CreateMES
 * clears the shared dictionaries and lets parseXadesDocs collect each envelope's objects,
 * signatures and DataEnvelope attributes. parseDataObjects then adds the standalone objects, and
 * the root, DispatchNotesData, objects and signatures are written in that order through the xw
 * writer. DecomposeMES streams a DataSignatures document into the same dictionaries, has
 * createXAdESDocuments rebuild one envelope per signature from the objects its references name,
 * then requires every root object to have been referenced. The dictionaries and writer are
 * instance fields cleared at the start of each public call, so one call's data is replaced by the
 * next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.IO;
using System.Xml.XPath;

namespace Lorbenia.Beldebex.DSigXadesExtender.Utils
{
    /// <summary>
    /// Holds per-call state in instance dictionaries, so CreateMES and DecomposeMES on one instance
    /// overwrite each other's collected data; the protected constructor lets a derived class supply
    /// another root namespace and set of accepted envelope namespaces.
    /// </summary>
    class MES_1_1
    {
        /// <summary>
        /// Shared writer: CreateMES points it at the whole output, createXAdESDocuments replaces it
        /// once per signature, and addBeginRoot and addDispatchNotesData write to whichever writer
        /// is current when they run.
        /// </summary>
        XmlTextWriter xw;


        #region XML ns

        /// <summary>
        /// Matched against NamespaceURI in parseXadesDocs to spot Object and Signature elements,
        /// and bound to the "ds" prefix for every XPath query.
        /// </summary>
        private const String ds = "http://www.w3.org/2000/09/xmldsig#";
        private const String xades = "http://uri.etsi.org/01903/v1.3.2#";

        /// <summary>
        /// Namespaces of the DataEnvelope element; xzep20 is also compared with a signature's
        /// SignatureVersion namespace to pick the reference path.
        /// </summary>
        protected const String xzep10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0";
        protected const String xzep11 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1";
        protected const String xzep20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v2.0";

        // data signatures namespace (v1.1 here, v2.0 in MES_2_0) and the xades_beldebex versions it takes
        private readonly String xzepds;
        /// <summary>
        /// Checked with Array.IndexOf in parseXadesDocs, so a DataEnvelope in any other namespace
        /// contributes no Id, URI or Description.
        /// </summary>
        private readonly String[] xzepVersions;
        #endregion


        // current process signature
        private String currentSignature;
        // current process data signature
        private XmlNode currentDataObject;

        // dataObjects Id and content
        private Dictionary<String, String> dataObjects;
        // dispatch data objects Id and content
        private Dictionary<String, String> dispatchDataObjects;
        // data objects hash
        private Dictionary<String, String> dataObjectsHash;

        // signature objects
        private Dictionary<String, String> signatureObjects;
        // referenced data objects
        private Dictionary<String, bool> referencedDataObject;

        /// <summary>
        /// Links one envelope's Id, URI and Description to the Id of the signature it wrapped; this
        /// link is what DispatchNotesData stores and what createXAdESDocuments uses to restore the
        /// envelope attributes.
        /// </summary>
        private class DataEnvelopeAttrs
        {
            public String Id;
            public String URI;
            public String Description;
            public String IdSignature;

            public DataEnvelopeAttrs()
            {
                // A null member means the attribute was absent; addDispatchNotesData and
                // createXAdESDocuments leave null values out of their output.
                Id = null;
                URI = null;
                Description = null;
                IdSignature = null;
            }
        }

        /// <summary>
        /// Atributes of data envelops
        /// </summary>
        private List<DataEnvelopeAttrs> dataEnvelopeAttrs;


        /// <summary>
        /// XmlNamespaceManager
        /// </summary>
        private XmlNamespaceManager nameSpaceManager;

        /// <summary>
        /// Every failure value is negative, and each method returns the first failure it meets,
        /// skipping the remaining work.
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
            BadMESDocument = -9,
            UnreferencedDataObjectFound = -10,
            InconsistentSignatureVersion = -11
        };

        /// <summary>
        /// Writes v1.1 data-signature roots and accepts envelopes in the xzep10 or xzep11
        /// namespaces.
        /// </summary>
        public MES_1_1()
            : this("http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_data_signatures/v1.1", xzep10, xzep11)
        {
        }

        /// <summary>
        /// initVariables must run here because resetVariables only clears the collections and would
        /// fail on null fields.
        /// </summary>
        protected MES_1_1(String xzepds, params String[] xzepVersions)
        {
            this.xzepds = xzepds;
            this.xzepVersions = xzepVersions;
            initVariables();
        }

        /// <summary>
        /// Create Multiple Electronic Signature 
        /// <para>For create MES can use param:</para>
        /// <para>inDataEnvelope (1 .. n)</para>
        /// <para>inDataObjects (0 .. n)</para> 
        /// </summary>
        /// <param name="inDataEnvelope">xades signatures</param>
        /// <param name="inDataObjects">data objects</param>
        /// <param name="inURI">value of uri attribute</param>
        /// <param name="inID">value of id attribute</param>
        /// <param name="inDescription">value of description attribute</param>
        /// <param name="outMesDocument">MES document</param>
        /// <returns>process result</returns>
        public MESError CreateMES(List<String> inDataEnvelope, List<String> inDataObjects, String inURI, String inID, String inDescription, out String outMesDocument)
        {
            // Stays null on every error return, since the document text is produced only at the
            // end.
            outMesDocument = null;

            MESError result = MESError.Ok;

            // reset class variables
            resetVariables();

            // parse xades docs
            result = parseXadesDocs(inDataEnvelope);

            // On failure the dictionaries keep whatever was parsed so far; the next public call
            // clears them.
            if (result != MESError.Ok)
                return result;

            // parse data objects
            if (inDataObjects != null)
            {
                // Standalone objects go into dispatchDataObjects; they are parsed after the
                // envelopes so an Id clash with an envelope object can be reported as
                // ObjectDuplicity.
                result = parseDataObjects(inDataObjects);
                if (result != MESError.Ok)
                    return result;
            }

            // The writer is created only after all input has been validated, so a failed call
            // writes nothing.
            StringWriter str = new StringWriter();
            xw = new XmlTextWriter(str);

            // add begin root DataSignatures
            addBeginRoot(inURI, inID, inDescription);

            // add DispatchNotes data
            addDispatchNotesData();

            // add data objects to output document
            foreach (String dataObject in dataObjects.Values)
            {
                // WriteRaw inserts the stored outer XML unchanged and unescaped; because objects
                // are keyed by Id, an object shared by several envelopes appears once.
                xw.WriteRaw(dataObject);
            }

            // add signature objects
            foreach (String signature in signatureObjects.Values)
            {
                // Signatures follow the objects as direct children of the root, each still
                // carrying its own namespace declarations.
                xw.WriteRaw(signature);
            }

            // end root element
            xw.WriteEndElement();

            // Flush and Close push any buffered text into the StringWriter before it is read; no
            // XML declaration is written because WriteStartDocument is not called.
            xw.Flush();
            xw.Close();

            outMesDocument = str.ToString();

            return result;
        }

        /// <summary>
        /// Create xades signatures and other data objects from MES document
        /// </summary>
        /// <param name="inMesDocument">MES document</param>
        /// <param name="outDataEnvelope">xades signatures</param>
        /// <param name="outDataObjects">data objects</param>
        /// <param name="outURI">value of uri attribute</param>
        /// <param name="outID">value of id attribute</param>
        /// <param name="outDescription">value of description attribute</param>
        /// <returns>process result</returns>
        public MESError DecomposeMES(String inMesDocument, 
                                     out List<String> outDataEnvelope, out List<String> outDataObjects, 
                                     out String outURI, out String outID, out String outDescription)
        {
            // success state
            MESError result = MESError.Ok;

            // reset class variables
            resetVariables();

            // The out lists are created up front, so even error returns hand the caller empty
            // lists rather than null.
            outDataEnvelope = new List<string>();
            outDataObjects = new List<String>();
            // reset class variables
            resetVariables();

            // These remain null when the root lacks the matching attribute.
            outURI = null;
            outID = null;
            outDescription = null;

            // Only XmlException is turned into BadMESDocument; it also covers parsing errors
            // raised inside createXAdESDocuments, which runs within this try.
            try
            {
                XmlTextReader xr = new XmlTextReader(new StringReader(inMesDocument));
                // A null resolver keeps the reader from fetching any external DTD or entity.
                xr.XmlResolver = null;

                // init read
                xr.Read();

                // Branches that take a whole element with ReadOuterXml use continue and skip the
                // Read at the bottom, because ReadOuterXml already moves the reader past the
                // element; a second Read would skip a sibling.
                while (true)
                {

                    String id = null;

                    // Elements are recognised by local name only; an Object nested inside a
                    // Signature is consumed with the Signature's outer XML and never seen on its
                    // own.
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        // root DataSignatures
                        if (xr.LocalName.Equals("DataSignatures"))
                        {
                            // attributes
                            xr.MoveToFirstAttribute();

                            // If the root has no attributes, MoveToFirstAttribute leaves the
                            // reader on the element, the body runs once without matching, and the
                            // loop ends.
                            do
                            {
                                if (xr.LocalName.Equals("Id"))
                                    outID = xr.Value;
                                else if (xr.LocalName.Equals("URI"))
                                    outURI = xr.Value;
                                else if (xr.LocalName.Equals("Description"))
                                    outDescription = xr.Value;

                            } while (xr.MoveToNextAttribute());
                            // Returning to the element makes the next Read continue after the
                            // root's start tag and into its children.
                            xr.MoveToElement();

                        }

                        // Data objects 
                        else if (xr.LocalName.Equals("Object"))
                        {
                            // Id attribute
                            xr.MoveToFirstAttribute();

                            // Name is the qualified name, so a prefixed attribute such as p:Id
                            // does not count as the Id.
                            do
                            {
                                if (xr.Name.Equals("Id"))
                                {
                                    id = xr.Value;
                                    break;
                                }
                            } while (xr.MoveToNextAttribute());
                            xr.MoveToElement();

                            // ReadOuterXml returns the element with its whole subtree and leaves
                            // the reader on the node after it.
                            String documentId = xr.ReadOuterXml();
                            // A missing or repeated Id is reported as BadMESDocument.
                            if (id == null || dataObjects.ContainsKey(id))
                                return MESError.BadMESDocument;
                            // Root objects are also entered in referencedDataObject as false;
                            // createXAdESDocuments sets them to true as signatures reference them.
                            dataObjects.Add(id, documentId);

                            // insert data object to verify reference
                            referencedDataObject[id] = false;
                            continue;
                        }

                        // Signatures objects 
                        else if (xr.LocalName.Equals("Signature"))
                        {
                            // Id attribute
                            xr.MoveToFirstAttribute();

                            do
                            {
                                if (xr.Name.Equals("Id"))
                                {
                                    id = xr.Value;
                                    break;
                                }
                            } while (xr.MoveToNextAttribute());
                            xr.MoveToElement();

                            String signatureId = xr.ReadOuterXml();
                            // A signature without an Id, or one repeating an earlier Id, makes the
                            // whole document BadMESDocument.
                            if (id == null || signatureObjects.ContainsKey(id))
                                return MESError.BadMESDocument;
                            signatureObjects.Add(id, signatureId);
                            continue;
                        }

                        // DispatchNotesData
                        else if (xr.LocalName.Equals("DispatchNotesData"))
                        {
                            // Moves onto the first child of DispatchNotesData; the inner loop
                            // expects DataEnvelopeAttributes and Object children, and any other
                            // node ends it and hands control back to the outer loop.
                            xr.Read();

                            while (true)
                            {
                                if (xr.LocalName.Equals("DataEnvelopeAttributes"))
                                {
                                    // DataEnvelopes element
                                    DataEnvelopeAttrs dea = new DataEnvelopeAttrs();

                                    // signature id attribute
                                    xr.MoveToFirstAttribute();

                                    // Only TargetSignatureId is read from the attributes;
                                    // createXAdESDocuments later compares it with each signature
                                    // Id key.
                                    do
                                    {
                                        if (xr.Name.Equals("TargetSignatureId"))
                                        {
                                            dea.IdSignature = xr.Value;
                                            break;
                                        }
                                    } while (xr.MoveToNextAttribute());
                                    xr.MoveToElement();

                                    // An empty DataEnvelopeAttributes element yields an entry
                                    // holding only the signature Id; otherwise the children are
                                    // read until its own end tag.
                                    if (!xr.IsEmptyElement)
                                    {

                                        while (true)
                                        {
                                            if (xr.NodeType == XmlNodeType.EndElement && xr.LocalName.Equals("DataEnvelopeAttributes"))
                                                break;

                                            if (xr.NodeType == XmlNodeType.Element)
                                            {
                                                // ReadElementContentAsString leaves the reader past
                                                // the child's end tag, so these branches do not call
                                                // Read again.
                                                if (xr.LocalName.Equals("DataEnvelopeId"))
                                                    dea.Id = xr.ReadElementContentAsString();
                                                else if (xr.LocalName.Equals("DataEnvelopeURI"))
                                                    dea.URI = xr.ReadElementContentAsString();
                                                else if (xr.LocalName.Equals("DataEnvelopeDescr"))
                                                    dea.Description = xr.ReadElementContentAsString();
                                                else
                                                    xr.Read();
                                            }
                                            else
                                                xr.Read();
                                        }
                                    }

                                    // Entries are kept in document order; createXAdESDocuments
                                    // takes the first entry whose TargetSignatureId matches.
                                    dataEnvelopeAttrs.Add(dea);

                                } // DataEnvelopeAttributes

                                // DispatchNotes data objects
                                else if (xr.LocalName.Equals("Object"))
                                {
                                    // Objects inside DispatchNotesData are kept apart from root
                                    // objects: they need no reference and are returned as
                                    // outDataObjects.
                                    String doId = null;

                                    // id attribute
                                    xr.MoveToFirstAttribute();

                                    do
                                    {
                                        if (xr.Name.Equals("Id"))
                                        {
                                            doId = xr.Value;
                                            break;
                                        }
                                    } while (xr.MoveToNextAttribute());

                                    xr.MoveToElement();

                                    // As in the root branch, ReadOuterXml already advanced the
                                    // reader, hence the continue.
                                    String documentId = xr.ReadOuterXml();
                                    if (doId == null || dispatchDataObjects.ContainsKey(doId))
                                        return MESError.BadMESDocument;
                                    dispatchDataObjects.Add(doId, documentId);
                                    continue;
                                }
                                else
                                    break;

                                if (xr.NodeType == XmlNodeType.EndElement && xr.LocalName.Equals("DispatchNotesData"))
                                    break;

                                xr.Read();

                            } // while

                        } // DispatchNotesData

                    } // end of element

                    // read next node
                    bool ret = xr.Read();

                    if (!ret)
                        break;

                } // while




                // This runs before the unreferenced check because it is what marks data objects as
                // referenced; every root Object must be reached through some signature's Manifest
                // reference (v2.0: SignedInfo reference), or the result is UnreferencedDataObjectFound even when each envelope
                // was built.
                result = createXAdESDocuments(outDataEnvelope);

                // found unreferenced data object
                foreach (KeyValuePair<String,bool> pair in referencedDataObject)
                {
                    // The first unreferenced root object ends the call; outDataEnvelope keeps the
                    // envelopes already built.
                    if (!pair.Value)
                        return MESError.UnreferencedDataObjectFound;
                }

                foreach (KeyValuePair<String, String> pair in dispatchDataObjects)
                {
                    // Standalone objects are returned exactly as they appeared inside
                    // DispatchNotesData.
                    outDataObjects.Add(pair.Value);
                }

            }
            catch (XmlException)
            {
                return MESError.BadMESDocument;
            }



            return result;
        }


        /// <summary>
        /// Create XAdES documents from current class variables
        /// </summary>
        /// <returns></returns>
        private MESError createXAdESDocuments(List<String> xadesDocs)
        {
            // Stays Ok unless an early return reports a version mismatch or a missing referenced
            // object.
            MESError result = MESError.Ok;

            // iterate throw all signatures
            foreach (KeyValuePair<String, String> pair in signatureObjects)
            {
                // original xades signature value
                String signature = pair.Value;

                StringWriter str = new StringWriter();
                // A fresh writer per signature, so each envelope becomes its own document string.
                xw = new XmlTextWriter(str);

                // These stay null when no DataEnvelopeAttributes entry targets this signature, and
                // the envelope then gets no URI, Id or Description attributes.
                String uri = null;
                String id = null;
                String descr = null;

                // split attributes are not longer needed => find by content

                foreach (DataEnvelopeAttrs dea in dataEnvelopeAttrs)
                {
                    // Matches the TargetSignatureId read from DispatchNotesData against the Id key
                    // under which the signature was stored.
                    if (dea.IdSignature == pair.Key)
                    {
                        uri = dea.URI;
                        id = dea.Id;
                        descr = dea.Description;
                        break;
                    }
                }

                // The DOM serves only the XPath queries below; the envelope receives the stored
                // signature text, not a re-serialised tree.
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.PreserveWhitespace = true;
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(signature);

                // A second, streaming pass over the same text locates SignatureVersion, since its
                // namespace is not known in advance.
                XmlTextReader xr = new XmlTextReader(new StringReader(signature));
                xr.XmlResolver = null;

                #region XAdES version
                // XAdES signature format is stored in SignatureVersion element
                String nsVersion = "";
                // Both stay empty when no SignatureVersion element is found.
                String xzepPrefix = "";

                while (xr.Read())
                {
                    // The first SignatureVersion element in any namespace decides; its text must
                    // equal its own namespace URI, so content N inside an element in namespace N
                    // passes, while content M returns InconsistentSignatureVersion.
                    if (xr.LocalName.Equals("SignatureVersion"))
                    {
                        // namespace and version has to match

                        nsVersion = xr.NamespaceURI;
                        // The signature's own prefix is reused for the rebuilt DataEnvelope
                        // element and its namespace declaration.
                        xzepPrefix = xr.Prefix;

                        String version = xr.ReadElementContentAsString();

                        if (nsVersion.Equals(version))
                            // namespace match with version
                            break;
                        else
                            // namespace and version do not match
                            return MESError.InconsistentSignatureVersion;
                    }
                }

                #endregion




                // init namespace manager
                nameSpaceManager = createNamespaceManager(xmlDoc);

                // open data envelope
                xw.WriteStartElement(String.Format("{0}:DataEnvelope", xzepPrefix));

                // ns for output document
                String dsNsPrefix = nameSpaceManager.LookupPrefix(ds);

                if (dsNsPrefix == null)
                    dsNsPrefix = "ds";

                // Declares the envelope namespace found in SignatureVersion and the ds namespace
                // on the DataEnvelope element itself.
                xw.WriteAttributeString(String.Format("xmlns:{0}", xzepPrefix), nsVersion);
                xw.WriteAttributeString("xmlns:" + dsNsPrefix, ds);

                // attributes
                if (uri != null)
                    xw.WriteAttributeString("URI", uri);
                // Only values recovered from DispatchNotesData are written; absent ones are
                // omitted, not written empty.
                if (id != null)
                    xw.WriteAttributeString("Id", id);
                if (descr != null)
                    xw.WriteAttributeString("Description", descr);

                // if signature is tssp type signature, don't write linked objects
                if (xmlDoc.SelectSingleNode("/ds:Signature/ds:Object/xades:QualifyingProperties/xades:UnsignedProperties/xades:UnsignedSignatureProperties/xades:ArchiveTimeStamp", nameSpaceManager) == null)
                {


                    // find links to related data objects: a v2.0 signature references them from SignedInfo
                    // (Type Object), older ones through their Manifests
                    String refPath = nsVersion.Equals(xzep20) ? "/ds:Signature/ds:SignedInfo/ds:Reference[@Type='" + ds + "Object']" : "/ds:Signature/ds:Object/ds:Manifest/ds:Reference";
                    // Each reference URI is expected to be a same-document link; Substring(1)
                    // drops its first character, so "#obj1" becomes the key obj1.
                    foreach (XmlNode refNode in xmlDoc.SelectNodes(refPath, nameSpaceManager))
                    {
                        // remove '#' prefix from id name
                        string refId = refNode.Attributes["URI"].Value.Substring(1);

                        // A reference to an Id that is not a root object, or whose stored XML is
                        // empty, fails the whole decomposition; an object referenced by several
                        // signatures is copied into each of their envelopes.
                        if (!dataObjects.ContainsKey(refId) || String.IsNullOrEmpty(dataObjects[refId]))
                        {
                            return MESError.DataObjectIdMissing;
                        }

                        // insert related data object
                        xw.WriteRaw(dataObjects[refId]);

                        // mark referencedataobject as used
                        referencedDataObject[refId] = true;
                    }
                }

                // write signature to output document
                xw.WriteRaw(signature);

                // end data envelope
                xw.WriteEndElement();

                // Flushing and closing before ToString makes sure the full envelope text is
                // captured.
                xw.Flush();
                xw.Close();

                // Envelopes are added in the order signatures are enumerated from
                // signatureObjects.
                xadesDocs.Add(str.ToString());
                
            }

            // Reaching this point means every signature produced an envelope.
            return result;
        }



        /// <summary>
        /// Must run after addBeginRoot, which declares the xzepds prefix used by these element
        /// names; DispatchNotesData is written even when there are no envelopes or standalone
        /// objects.
        /// </summary>
        private void addDispatchNotesData()
        {
            xw.WriteStartElement("xzepds:DispatchNotesData");

            // One DataEnvelopeAttributes element per parsed input envelope, in input order, tying
            // its attributes to the signature Id it wrapped.
            foreach (DataEnvelopeAttrs dea in dataEnvelopeAttrs)
            {
                xw.WriteStartElement("xzepds:DataEnvelopeAttributes");
                xw.WriteAttributeString("TargetSignatureId", dea.IdSignature);

                // Child elements are written only for non-null values, so DecomposeMES restores
                // exactly the attributes the input envelope had.
                if (dea.Id != null)
                {
                    xw.WriteStartElement("xzepds:DataEnvelopeId");
                    xw.WriteString(dea.Id);
                    xw.WriteEndElement();
                }

                if (dea.URI != null)
                {
                    xw.WriteStartElement("xzepds:DataEnvelopeURI");
                    xw.WriteString(dea.URI);
                    xw.WriteEndElement();
                }

                if (dea.Description != null)
                {
                    xw.WriteStartElement("xzepds:DataEnvelopeDescr");
                    xw.WriteString(dea.Description);
                    xw.WriteEndElement();
                }

                xw.WriteEndElement();
            }

            foreach (String value in dispatchDataObjects.Values)
            {
                // Standalone objects are nested here, which is how DecomposeMES tells them apart
                // from root objects that need a signature reference.
                xw.WriteRaw(value);
            }

            xw.WriteEndElement();
        }


        /// <summary>
        /// Add begin root element for MES
        /// </summary>
        /// <param name="uri">value of uri attribute</param>
        /// <param name="id">value of id attribute</param>
        /// <param name="description">value of description attribute</param>
        private void addBeginRoot(String uri, String id, String description)
        {
            // Opens the root element without closing it; CreateMES writes the children and the
            // matching end tag.
            xw.WriteStartElement("xzepds:DataSignatures");
            // The namespace is declared through a plain xmlns attribute, so xzepds decides which
            // data-signature version the root carries.
            xw.WriteAttributeString("xmlns:xzepds", xzepds);

            // Empty strings are treated like null here, unlike addDispatchNotesData, which checks
            // only for null.
            if (!String.IsNullOrEmpty(uri))
                xw.WriteAttributeString("URI", uri);

            if (!String.IsNullOrEmpty(id))
                xw.WriteAttributeString("Id", id);

            if (!String.IsNullOrEmpty(description))
                xw.WriteAttributeString("Description", description);
        }


        /// <summary>
        /// Parse xades documents
        /// </summary>
        /// <param name="xadesDocuments">xades documents as string</param>
        /// <returns></returns>
        private MESError parseXadesDocs(List<String> xadesDocuments)
        {
            // Each input document is streamed once; Objects, Signatures and DataEnvelope
            // attributes found in it are collected, and one DataEnvelopeAttrs entry per document
            // is appended at the end.
            MESError result = MESError.Ok;

            // parse all xades documents
            foreach (String xadesDoc in xadesDocuments)
            {
                // data envelope attributes
                DataEnvelopeAttrs dea = new DataEnvelopeAttrs();

                currentSignature = xadesDoc;

                XmlTextReader xr = new XmlTextReader(new StringReader(xadesDoc));
                // Without normalization attribute values keep their original characters, and
                // namespace support is needed for the NamespaceURI checks below.
                xr.Normalization = false; // disable normalization of attribute-value pair character
                xr.Namespaces = true; // namespace resolving function
                xr.XmlResolver = null;

                try
                {

                    // init read
                    xr.Read();

                    while (true)
                    {

                        String id = null;

                        // Only elements in the ds namespace are candidates; because a Signature is
                        // consumed whole, only Objects lying outside any Signature reach the
                        // Object branch.
                        if (xr.NodeType == XmlNodeType.Element && xr.NamespaceURI.Equals(ds))
                        {

                          

                            // Signature objects
                            if (xr.LocalName.Equals("Object"))
                            {
                                xr.MoveToFirstAttribute();

                                // Id attribute
                                do
                                {
                                    if (xr.Name.Equals("Id"))
                                    {
                                        id = xr.Value;
                                        break;
                                    }
                                } while (xr.MoveToNextAttribute());
                                
                                xr.MoveToElement();

                                // An Object without an Id cannot be referenced later, so the whole
                                // input is rejected.
                                if (id == null)
                                    return MESError.DataObjectIdMissing;

                                String idvalue = xr.ReadOuterXml();

                                String hash;
                                // compute hash of data object
                                String base64Data = this.getBase64Data(idvalue);
                                // Base64 objects are compared by decoded and re-encoded content
                                // and other objects by their C14N form, so two copies that differ
                                // only in base64 line breaks or in formatting removed by
                                // canonicalisation hash the same.
                                if (base64Data == null)
                                    hash = this.computeHash(this.canonicalize(idvalue));
                                else
                                    hash = this.computeHash(base64Data);




                                // A repeated Id with equal hash is the same object signed by
                                // another envelope and is kept once, as first seen; a repeated Id
                                // with different content is rejected.
                                if (dataObjects.ContainsKey(id))
                                {
                                    // found the same data object 
                                    if (dataObjectsHash[id] == hash)
                                        continue;
                                    else
                                        // found data object with same id but different content
                                        return MESError.ObjectDuplicity;
                                }
                                else
                                {
                                    dataObjects.Add(id, idvalue);
                                    dataObjectsHash.Add(id, hash);
                                }

                                // continue
                                continue;
                            }


                            else if (xr.LocalName.Equals("Signature"))
                            {

                                // Id attribute
                                xr.MoveToFirstAttribute();

                                do
                                {
                                    // When one envelope holds several Signature elements,
                                    // dea.IdSignature ends up with the last one's Id.
                                    if (xr.Name.Equals("Id"))
                                    {
                                        id = xr.Value;
                                        // save signature id
                                        dea.IdSignature = xr.Value;
                                        break;
                                    }
                                } while (xr.MoveToNextAttribute());

                                xr.MoveToElement();

                                // A signature with no Id attribute is reported as BadInputXades.
                                if (id == null)
                                    return MESError.BadInputXades;
                                // Signature Ids must be unique across all input envelopes because
                                // they key signatureObjects and link DispatchNotesData entries.
                                if (signatureObjects.ContainsKey(id))
                                    return MESError.SignatureObjectDuplicity;

                                // signature xml content
                                currentSignature = xr.ReadOuterXml();

                                // The stored text is the full Signature element, including any
                                // Objects nested inside it.
                                signatureObjects.Add(id, currentSignature);

                                // continue
                                continue;
                            }
                        }
     

                        
                        // root data object element ('DataEnvelope')
                        if ((xr.NodeType == XmlNodeType.Element) && Array.IndexOf(xzepVersions, xr.NamespaceURI) >= 0)
                        {
                            // Copies Id, URI and Description from the envelope root; DecomposeMES
                            // later restores them through DispatchNotesData.
                            if (xr.LocalName.Equals("DataEnvelope"))
                            {
                                xr.MoveToFirstAttribute();

                                do
                                {
                                    if (xr.LocalName.Equals("Id"))
                                        dea.Id = xr.Value;
                                    else if (xr.LocalName.Equals("URI"))
                                        dea.URI = xr.Value;
                                    else if (xr.LocalName.Equals("Description"))
                                        dea.Description = xr.Value;

                                } while (xr.MoveToNextAttribute());

                            }
                        }


                        // read next node
                        bool ret = xr.Read();

                        // Read returns false at the end of the document, which finishes this
                        // input.
                        if (!ret)
                            break;

                    } // while

                }
                catch (XmlException)
                {
                    // Malformed XML in any envelope aborts the call; data from earlier envelopes
                    // stays until the next reset.
                    return MESError.BadInputXades;
                }

                // Added even when no DataEnvelope or Signature was found, in which case every
                // member stays null.
                dataEnvelopeAttrs.Add(dea);
                
            }
            
            return result;
        }


        /// <summary>
        /// Parse data objects
        /// </summary>
        /// <param name="dataObjects"></param>
        /// <returns></returns>
        private MESError parseDataObjects(List<String> dataObjects)
        {
            // Each standalone input must be a whole XML document whose root is ds:Object with a
            // non-empty Id and a namespace declaration on that root.
            MESError result = MESError.Ok;

            // parse all data object
            foreach (String dataObject in dataObjects)
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.PreserveWhitespace = true; 
                xmlDoc.XmlResolver = null;
                try
                {
                    xmlDoc.LoadXml(dataObject);
                }
                catch (XmlException)
                {
                    // Unparseable input is reported as BadInputDataObject rather than letting the
                    // XmlException escape.
                    return MESError.BadInputDataObject;
                }
   

                XmlNamespaceManager xmlNsmgr = createNamespaceManager(xmlDoc);
  
                // find data object
                currentDataObject = xmlDoc.SelectSingleNode("/ds:Object", xmlNsmgr);

                if (currentDataObject == null)
                    return MESError.BadInputDataObject;

                // find Id attribute (id is required)
                XmlAttribute idAttr = currentDataObject.Attributes["Id"];

                if (idAttr == null)
                    return MESError.DataObjectIdMissing;

                String id = idAttr.Value;

                // An empty Id is rejected just like a missing one, since it could not be the
                // target of a reference.
                if (string.IsNullOrEmpty(id))
                    return MESError.DataObjectIdMissing;


                // check if root object contain xmlns attribute (at least one xmlns has to be)
                bool hasXmlns = false;
                foreach (XmlAttribute atr in currentDataObject.Attributes)
                {
                    // Matches any attribute whose name contains xmlns, so both a default
                    // declaration and a prefixed one such as xmlns:ds satisfy the check.
                    if (atr.Name.Contains("xmlns"))
                    {
                        hasXmlns = true;
                        break;
                    }
                }

                if (!hasXmlns)
                    return MESError.DataObjectXmlnsRootMissing;

     
                // find if object is already contained in output data list
                if (this.dataObjects.ContainsKey(id) || dispatchDataObjects.ContainsKey(id))
                {
                    return MESError.ObjectDuplicity;
                }
                else
                    dispatchDataObjects.Add(id, currentDataObject.OuterXml);

            } // foreach data objects


            return result;
        }


        /// <summary>
        /// Compute hash of string
        /// </summary>
        /// <param name="inString"></param>
        /// <returns></returns>
        private String computeHash(String inString)
        {
            // SHA-1 over the UTF-8 bytes, rendered by BitConverter as hyphen-separated uppercase
            // hex pairs such as 0A-1B; the value is compared only for equality between copies of
            // an object.
            return BitConverter.ToString(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(inString))).Trim();
        }

        /// <summary>
        /// Get base64 value if data object is encoded 
        /// </summary>
        /// <param name="objectElement"></param>
        /// <returns></returns>
        private String getBase64Data(String objectElement)
        {
            // Returns null when the Encoding attribute is absent, does not end with base64, the
            // content is not valid base64, or the XML fails to load, because the catch turns every
            // exception into null.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(objectElement);

                // if object isnt encoded in bae64 return with no errors
                if (!xmlDoc.DocumentElement.Attributes["Encoding"].Value.EndsWith("base64"))
                    return null;

                // Decoding and re-encoding drops whitespace that FromBase64String ignores, so
                // "QUJD" followed by a line break and "REVG" yields "QUJDREVG", the same as the
                // unbroken text.
                return System.Convert.ToBase64String(System.Convert.FromBase64String(xmlDoc.DocumentElement.InnerText));
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Canonicalize xml value
        /// </summary>
        /// <param name="xml">xml for canonicalization</param>
        /// <returns>canonicalized value</returns>
        private String canonicalize(String xml)
        {
            // Inclusive C14N with comments excluded, so copies of an object that differ in
            // comments, attribute order or quoting canonicalise to the same text.
            XmlDsigC14NTransform TR = new XmlDsigC14NTransform(false);
            // The string is parsed as an element fragment with normalization on, unlike the reader
            // in parseXadesDocs.
            XmlTextReader textReader = new XmlTextReader(xml, XmlNodeType.Element, null);
            textReader.Normalization = true;
            textReader.XmlResolver = null;
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.XmlResolver = null;
            doc.Load(textReader);
            TR.LoadInput(doc);

            // GetOutput returns the canonical bytes as a Stream, which is read back as a string
            // for hashing.
            StreamReader reader = new StreamReader((Stream)TR.GetOutput());
            String ret = reader.ReadToEnd();
            reader.Close();
            return ret;
        }


        /// <summary>
        /// Load namespaces to manager
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        private XmlNamespaceManager createNamespaceManager(XmlDocument xmlDoc)
        {
            // Prefixes are fixed for XPath use and need not match the prefixes the document itself
            // uses.
            String nsDS = "ds";
            String nsXades = "xades";
            String nsXzepds = "xzepds";

            // create namespace manager and insert ns
            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(xmlDoc.NameTable);
            xmlnsManager.AddNamespace(nsDS, ds);
            xmlnsManager.AddNamespace(nsXades, xades);
            // xzepds is the instance's own data-signature namespace, so the same manager works for
            // both root versions.
            xmlnsManager.AddNamespace(nsXzepds, xzepds);

            return xmlnsManager;
        }


        /// <summary>
        /// Init class variables
        /// </summary>
        private void initVariables()
        {
            // Called once from the constructor; later calls reuse these instances through
            // resetVariables.
            dataObjects = new Dictionary<String, String>();
            dispatchDataObjects = new Dictionary<String, String>();
            dataObjectsHash = new Dictionary<String, String>();

            signatureObjects = new Dictionary<String, String>();

            referencedDataObject = new Dictionary<String, bool>();

            dataEnvelopeAttrs = new List<DataEnvelopeAttrs>();
        }


        /// <summary>
        /// reset class variables
        /// </summary>
        private void resetVariables()
        {
            // Clearing instead of reallocating keeps the same collections; dataObjects and
            // dataEnvelopeAttrs must start empty because CreateMES and DecomposeMES treat any
            // existing entries as duplicates or as envelope data.
            dataObjects.Clear();
            dispatchDataObjects.Clear();
            dataObjectsHash.Clear();
            signatureObjects.Clear();
            referencedDataObject.Clear();
            dataEnvelopeAttrs.Clear();
        }
    }
}
