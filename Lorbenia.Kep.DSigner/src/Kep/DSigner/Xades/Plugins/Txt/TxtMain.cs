/*
 * Converts a TxtObject into XAdES pieces for a base64-encoded text object and its companion
 * verification object. processData stores the digest algorithm and envelope namespace, clears the
 * four collections and calls createObjects. createObjects builds two ds:Object strings and two
 * DataObjectFormat fragments. The envelope namespace decides the reference layout: v2.0 references
 * point straight at the ds:Objects; any other value adds two ds:Manifest strings and references
 * that digest those manifests. Every collection is filled in pairs, the text first and its
 * verification data second, so entries with the same index belong together.
 */
using Lorbenia.Kep.DSigner.Digest;
using Lorbenia.Kep.DSigner.Utils;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Txt
{
    internal class TxtMain : IPlugin
    {
        private DigestAlgs digestAlg;
        private String dsNS = "http://www.w3.org/2000/09/xmldsig#";
        /// <summary>
        /// This namespace is used for the TXTVerificationData element and also as the
        /// xades:Identifier in the second DataObjectFormat.
        /// </summary>
        private String verificationDataNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_txt/v1.0";
        /// <summary>
        /// This URI serves both as the ds:Object Encoding and as the ds:Transform that decodes the
        /// object content before digesting.
        /// </summary>
        private String b64AlgUri = "http://www.w3.org/2000/09/xmldsig#base64";
        private String digestAlgUri = "";
        /// <summary>
        /// This must be a full namespace declaration such as xmlns:p="uri", because it is pasted
        /// verbatim into the ds:Object and ds:Manifest start tags and is split at '=' in
        /// createObjects.
        /// </summary>
        private String envelopeNS = "";
        private String errorMessage = "";

        private TxtObject                  data                      = null;
        /// <summary>
        /// The getters return these collections by reference. dsManifests stays empty for the v2.0
        /// envelope.
        /// </summary>
        private StringCollection           dsObjects                 = new StringCollection();
        private StringCollection           dsManifests               = new StringCollection();
        private StringCollection           xadesDataObjectFormats    = new StringCollection();
        private StringCollection           dsReferences              = new StringCollection();

        /// <summary>
        /// createObjects compares only against EnvelopeNS20; any other envelope namespace,
        /// including v1.0 and v1.1, takes the manifest layout.
        /// </summary>
        internal class EnvelopeNamespaces
        {
          internal const string EnvelopeNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0";
          internal const string EnvelopeNS11 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1";
          internal const string EnvelopeNS20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v2.0";
        }

        #region IPlugin Members

          public String ErrorMessage
          {
            get { return errorMessage; }
          }

          public Boolean SetData(Object data, DigestAlgs digestAlg, String envelopeNS)
          {
              errorMessage = "";
              // The cast is outside processData's try block, so an object of another type raises
              // InvalidCastException to the caller instead of returning false.
              if (processData((TxtObject)data, digestAlg,envelopeNS))
              {
                 return true;
              }

              return false;
          }

          public String TypeName
          {
            get { return typeof(TxtObject).FullName; }
          }

          public String PluginVersion
          {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
          }

          public String GetObjectId(Object data)
          {
            return ((TxtObject)data).ObjectId;
          }

          public String GetObjectDescription(Object data)
          {
            return ((TxtObject)data).ObjectDescription;
          }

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

          public StringCollection GetDSReferences()
          {
              return dsReferences;
          }

        #endregion

          internal Boolean processData(TxtObject data, DigestAlgs digestAlg, String envelopeNS)
          {
              this.envelopeNS = envelopeNS;
              this.digestAlg = digestAlg;
              this.digestAlgUri = DigestHelper.GetDigestAlgUri(this.digestAlg);


              this.data            = data;

              // The collections are cleared before validation, so a failed call never leaves the
              // previous object's fragments behind.
              dsObjects.Clear();
              dsManifests.Clear();
              xadesDataObjectFormats.Clear();
              dsReferences.Clear();

              try
              {
                 // Only the empty string is refused here. A null SourceTxt, null data or null
                 // envelopeNS throws, and the catch below turns that into false, as it does for
                 // any exception in createObjects.
                 if (data.SourceTxt.Length == 0) // is empty
                 {
                     errorMessage = "TxtMain.processData 10 - empty input parameter: SourceTxt";
                     return false;
                 }

                 createObjects();
              }
              catch (Exception ex)
              {
                  errorMessage = "TxtMain.processData 100: " + ex.ToString();
                  return false;
              }

              return true;
          }
          private void createObjects()
          {
              // One GUID is shared by all ids of this call, so the text ids and the verification
              // ids differ only by "VerificationObject". With ObjectId "doc", the manifest ids are
              // "Manifestdoc_<guid>" and "ManifestdocVerificationObject_<guid>".
              String randomId         = Guid.NewGuid().ToString();
              String dsObject           = "";
              // ObjectId is concatenated into Id attributes and '#' fragments without escaping, so
              // it has to be a valid XML id, which the TxtPlugin pattern enforces.
              String objectId        = String.Format("{0}",data.ObjectId);
              String verObject          = "";
              String verObjectId      = String.Format("{0}VerificationObject",data.ObjectId);
              String dsManifest         = "";
              String manifestId       = String.Format("Manifest{0}_{1}", objectId, randomId);
              String verDSManifest      = "";
              String verManifestId    = String.Format("Manifest{0}_{1}", verObjectId, randomId);
              String xadesDOFormat      = "";
              String xadesVerDOFormat   = "";
              String dsReference        = "";
              String dsVerReference     = "";
              String refId = ""; // ID of ds:Reference to sourceXml
              String refVerId = ""; // ID of ds:Reference to verObject

              //aby nam fungovala verzia txt 1.0 a 1.1
              int pos = envelopeNS.IndexOf('=');
              // envelopeNS is split at its first '=', and the '="' and the closing quote are
              // dropped. For xmlns:p="abc" (13 characters, '=' at index 7), this reads 3
              // characters from index 9, giving abc. Without an '=', Substring throws and
              // processData returns false.
              string envelopeName = envelopeNS.Substring(0, pos);
              string envelopeEndResult = envelopeNS.Substring(pos + 2, envelopeNS.Length - pos - 3);

              string verNS = verificationDataNS10;
              // v2.0 references point straight at the ds:Objects, so their ids come from the
              // object ids. Otherwise they come from the manifest ids, for example
              // "ReferenceManifestdoc_<guid>".
              if (envelopeEndResult == EnvelopeNamespaces.EnvelopeNS20)
              {

                  refId = String.Format("Reference{0}_{1}", objectId, randomId);
                  refVerId = String.Format("Reference{0}_{1}", verObjectId, randomId);
              }
              else
              {

                  refId = String.Format("Reference{0}", manifestId);
                  refVerId = String.Format("Reference{0}", verManifestId);
              }
              // The object holds the base64 of the UTF-8 text. Its reference declares the base64
              // transform, which decodes the content again, so sourceTxtDigest is taken over the
              // raw UTF-8 bytes rather than over this base64 content.
              dsObject = "<ds:Object Encoding=\"" + b64AlgUri + "\" Id=\"" + objectId + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">" + XmlHelper.FormatBase64(Encoding.UTF8.GetBytes(data.SourceTxt)) + "</ds:Object>";
              // The verification object is an empty TXTVerificationData element whose DataTarget
              // points at the text object's Id.
              verObject = "<ds:Object Id=\"" + verObjectId + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">";
                  verObject += "<TXTVerificationData xmlns=\"" + verNS + "\" DataTarget=\"#" + objectId + "\">";
                  verObject += "</TXTVerificationData></ds:Object>";

              // Create Datasigobject Digest
              String sourceTxtDigest = XmlHelper.FormatBase64(DigestHelper.ComputeDigest(Encoding.UTF8.GetBytes(data.SourceTxt), digestAlg));
              // The digest is taken over the canonical form of the exact string above, matching
              // the C14N transform declared in its reference; changing verObject after this line
              // would make the digest disagree.
              String verDataDigest   = XmlHelper.FormatBase64(DigestHelper.ComputeDigest(XmlHelper.Canonicalize(verObject), digestAlg));
              // The manifests are built before the references because the non-v2.0 references
              // digest the canonicalized manifest strings.
              if (envelopeEndResult != EnvelopeNamespaces.EnvelopeNS20)
              {
                  dsManifest = "<ds:Manifest Id=\"" + manifestId + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">";
                  dsManifest = dsManifest + "<ds:Reference Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + objectId + "\">";
                  dsManifest = dsManifest + "<ds:Transforms><ds:Transform Algorithm=\"" + b64AlgUri + "\" /></ds:Transforms>";
                  dsManifest = dsManifest + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + sourceTxtDigest + "</ds:DigestValue></ds:Reference></ds:Manifest>";

                  verDSManifest = "<ds:Manifest Id=\"" + verManifestId + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">";
                  verDSManifest = verDSManifest + "<ds:Reference Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + verObjectId + "\">";
                  verDSManifest = verDSManifest + "<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri + "\" /></ds:Transforms>";
                  verDSManifest = verDSManifest + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + verDataDigest + "</ds:DigestValue></ds:Reference></ds:Manifest>";
              }

              // Create XadesDataObjectFormat
              StringWriter  sw = new StringWriter();
              XmlTextWriter xw = new XmlTextWriter(sw);

              xw.WriteStartElement("xades:DataObjectFormat");
              xw.WriteAttributeString("ObjectReference", "#" + refId);
              // Unlike TxtBpMain, this writes Description and Identifier unconditionally;
              // TxtPlugin refuses a blank description and a non-URI identifier before a TxtObject
              // exists.
              xw.WriteElementString("xades:Description", data.ObjectDescription);
              xw.WriteStartElement("xades:ObjectIdentifier");
              xw.WriteElementString("xades:Identifier", data.ObjectFormatIdentifier);
              xw.WriteEndElement();
              xw.WriteElementString("xades:MimeType", "text/plain");
              xw.WriteElementString("xades:Encoding", b64AlgUri);
              xw.WriteEndElement();
              xw.Close();

              xadesDOFormat = sw.ToString();

              sw = new StringWriter();
              xw = new XmlTextWriter(sw);

              // The second format describes the verification object and points at refVerId; in the
              // v1.x layout that is the reference to its manifest.
              xw.WriteStartElement("xades:DataObjectFormat");
              xw.WriteAttributeString("ObjectReference", "#" + refVerId);
              xw.WriteElementString("xades:Description", "Verifikačné dáta pre " + data.ObjectDescription);
              xw.WriteStartElement("xades:ObjectIdentifier");
              xw.WriteElementString("xades:Identifier", verNS);
              xw.WriteEndElement();
              xw.WriteElementString("xades:MimeType", "application/xml");
              xw.WriteEndElement();
              xw.Close();

              xadesVerDOFormat = sw.ToString();

              // Create DSReference
              if (envelopeEndResult != EnvelopeNamespaces.EnvelopeNS20)
              {
                  // In the non-v2.0 layout, each ds:Reference targets a ds:Manifest, and its
                  // digest covers that manifest's canonicalized string, which is added to
                  // dsManifests below unchanged.
                  dsReference = "<ds:Reference Id=\"" + refId + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" URI=\"#" + manifestId + "\">";
                  dsReference = dsReference + "<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri + "\" /></ds:Transforms>";
                  dsReference = dsReference + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + XmlHelper.FormatBase64(DigestHelper.ComputeDigest(XmlHelper.Canonicalize(dsManifest), digestAlg)) + "</ds:DigestValue></ds:Reference>";

                  dsVerReference = "<ds:Reference Id=\"" + refVerId + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" URI=\"#" + verManifestId + "\">";
                  dsVerReference = dsVerReference + "<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri + "\" /></ds:Transforms>";
                  dsVerReference = dsVerReference + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + XmlHelper.FormatBase64(DigestHelper.ComputeDigest(XmlHelper.Canonicalize(verDSManifest), digestAlg)) + "</ds:DigestValue></ds:Reference>";
              }
              else
              {
                  // In the v2.0 layout, the references target the ds:Objects directly and reuse
                  // the digests computed above, so no manifests are produced.
                  dsReference = "<ds:Reference Id=\"" + refId + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + objectId + "\">";
                  dsReference = dsReference + "<ds:Transforms><ds:Transform Algorithm=\"" + b64AlgUri + "\" /></ds:Transforms>";
                  dsReference = dsReference + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + sourceTxtDigest + "</ds:DigestValue></ds:Reference>";

                  dsVerReference = "<ds:Reference Id=\"" + refVerId + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + verObjectId + "\">";
                  dsVerReference = dsVerReference + "<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri + "\" /></ds:Transforms>";
                  dsVerReference = dsVerReference + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + verDataDigest + "</ds:DigestValue></ds:Reference>";
              }

              // Each collection gets its entries in the same order, which keeps index 0 on the
              // text and index 1 on its verification data.
              dsObjects.Add(dsObject);
              dsObjects.Add(verObject);

              if (envelopeEndResult != EnvelopeNamespaces.EnvelopeNS20)
              {
                  dsManifests.Add(dsManifest);
                  dsManifests.Add(verDSManifest);
              }

              xadesDataObjectFormats.Add(xadesDOFormat);
              xadesDataObjectFormats.Add(xadesVerDOFormat);

              dsReferences.Add(dsReference);
              dsReferences.Add(dsVerReference);
          }
    }
}
