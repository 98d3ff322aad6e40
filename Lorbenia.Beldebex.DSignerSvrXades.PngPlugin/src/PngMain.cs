/*
 * Builds the enveloped signature content for one PNG image and a companion verification-data
 * object. SetData runs processData, which clears the four collections and then runs createObjects
 * to refill them. createObjects makes two ds:Object elements, the base64 PNG and an empty
 * PNGVerificationData that points at it, and for each a xades:DataObjectFormat and a ds:Reference.
 * The envelope namespace decides the layout: for the 2.0 value the references point straight at
 * the objects; for any other value, two ds:Manifest elements reference the objects, and the
 * references point at and digest those manifests.
 */
using System;
using System.Text;
using System.Collections.Specialized;
using System.Xml;
using System.IO;
using Lorbenia.Beldebex.DSignerSvrXades.Plugin;
using System.Reflection;
using System.Security.Cryptography;

namespace Lorbenia.Beldebex.DSignerSvrXades.Plugins
{
    [PluginDescription("DSignerSvrXades Png plugin.")]
    public class PngMain: IPlugin
    {
        /// <summary>
        /// createObjects compares the parsed envelope value only with EnvelopeNS20; every other
        /// value, including the other two here, takes the manifest layout.
        /// </summary>
        internal class EnvelopeNamespaces
        {
            internal const String EnvelopeNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0";
            internal const String EnvelopeNS11 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1";
            internal const String EnvelopeNS20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v2.0";
        }

        private Core.DigestAlgs digestAlg;
        private PngObject data;

        public String ErrorMessage
        {
            get { return errorMessage; }
        }

        /// <summary>
        /// envelopeNS must have the form prefix="uri" and is also pasted raw into the hand-built
        /// XML; as in PngBpMain, the cast is outside the try and a wrong type throws to the caller.
        /// </summary>
        public Boolean SetData(Object data, Core.DigestAlgs digestAlg, String envelopeNS)
        {
            errorMessage = "";
            if (processData((PngObject)data, digestAlg, envelopeNS) == true)
                return true;

            return false;
        }

        public String TypeName
        {
            get { return typeof(PngObject).FullName; }
        }

        public String PluginVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public String GetObjectId(Object data)
        {
            return ((PngObject)data).ObjectId;
        }

        public String GetObjectDescription(Object data)
        {
            return ((PngObject)data).ObjectDescription;
        }

        public StringCollection GetDSObjects()
        {
            return this.dsObjects;
        }

        public StringCollection GetDSManifests()
        {
            return this.dsManifests;
        }

        public StringCollection GetXadesDataObjectFormats()
        {
            return xadesDataObjectFormats;
        }

        public StringCollection GetDSReferences()
        {
            return dsReferences;
        }

        /// <summary>
        /// Clears every output collection before work begins, so after a failure the getters return
        /// empty collections rather than stale fragments.
        /// </summary>
        internal Boolean processData(PngObject data, Core.DigestAlgs digestAlg, String envelopeNS)
        {
            this.envelopeNS = envelopeNS;
            this.digestAlg = digestAlg;
            digestAlgUri = Core.GetDigestAlgUri(this.digestAlg);

            this.data = data;
            dsObjects.Clear();
            dsManifests.Clear();
            xadesDataObjectFormats.Clear();
            dsReferences.Clear();

            try
            {
                // A null SourcePngBase64 throws here and is reported as error 100.
                if (data.SourcePngBase64.Length == 0)
                {
                    errorMessage = "PngMain.processData 10 - empty input parameter: SourcePngBase64";
                    return false;
                }

                createObjects();
            }
            catch (Exception exc)
            {
                errorMessage = "PngMain.processData 100: " + exc.ToString();
                return false;
            }

            return true;
        }

        private void createObjects()
        {
            // One GUID per call is shared by both manifest ids and both 2.0 reference ids, so
            // fragments from one call share a suffix and differ from other calls.
            String RefGuid = System.Guid.NewGuid().ToString();

            // pre podpis
            String DSAObject = "";
            // The caller's id is used as the XML Id as it stands; PngPlugin only allows ids that
            // start with a letter or underscore.
            String ObjectId = String.Format("{0}", data.ObjectId);

            // pre verifikacne data
            String VerificationData = ""; // ds:Object
            // For ObjectId "img1" this gives "img1VerificationObject".
            String VerifObjectId = String.Format("{0}VerificationObject", data.ObjectId);

            String DSAManifest = "";
            // For ObjectId "img1" and GUID g this gives "Manifestimg1_g", and the verification id
            // gives "Manifestimg1VerificationObject_g".
            String ManifestId = String.Format("Manifest{0}_{1}", ObjectId, RefGuid);
            String VerificationDSAManifest = "";
            String VerifManifestId = String.Format("Manifest{0}_{1}", VerifObjectId, RefGuid);

            // pre xades:DataObjectFormat
            String DataObjectFormat = "";
            String VerifDataObjectFormat = "";

            String DSAReference = "";
            String ReferenceId = "";
            String VerifDSAReference = "";
            String VerifReferenceId = "";

            // EnvelopeNS handling
            // parsing ako napr. xades_beldebex="http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0"
            int Index = envelopeNS.IndexOf('=');
            // The prefix is everything before '='. The value skips '=' and the opening quote and
            // drops the closing quote: for p="ab" (length 6, Index 1) the value is Substring(3, 2)
            // = "ab". Without '=' Index is -1, Substring throws, and processData reports error
            // 100.
            String envelopeNSPrefix = envelopeNS.Substring(0, Index);
            String envelopeNSValue = envelopeNS.Substring(Index + 2, envelopeNS.Length - Index - 3);

            // The verification-data namespace stays at v1.0 whatever envelope version is given.
            String verificationDataNS = this.verificationDataNS10;

            // For "img1" and GUID g, 2.0 gives ReferenceId "Referenceimg1_g"; other versions give
            // "ReferenceManifestimg1_g", derived from the manifest id.
            if (envelopeNSValue == EnvelopeNamespaces.EnvelopeNS20)
            {
                ReferenceId = String.Format("Reference{0}_{1}", ObjectId, RefGuid);
                VerifReferenceId = String.Format("Reference{0}_{1}", VerifObjectId, RefGuid);
            }
            else
            {
                ReferenceId = String.Format("Reference{0}", ManifestId);
                VerifReferenceId = String.Format("Reference{0}", VerifManifestId);
            }

            StringWriter sw = new StringWriter();
            XmlTextWriter xtw = new XmlTextWriter(sw);
            // The fragment declares the ds namespace and the envelope namespace itself, so it
            // carries its own declarations when placed elsewhere.
            xtw.WriteStartElement("ds:Object");
            xtw.WriteAttributeString("Encoding", b64AlgUri);
            xtw.WriteAttributeString("Id", ObjectId);
            xtw.WriteAttributeString("xmlns:ds", dsNS);
            xtw.WriteAttributeString(envelopeNSPrefix, envelopeNSValue);
            xtw.WriteString(Core.FormatBase64(data.SourcePngBase64));
            xtw.WriteEndElement();
            xtw.Close();
            DSAObject = sw.ToString();

            // Built by string concatenation, with envelopeNS inserted as raw attribute text;
            // DataTarget links the empty PNGVerificationData to the image object's Id.
            VerificationData = "<ds:Object Id=\"" + VerifObjectId + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">";
            VerificationData = VerificationData + "<PNGVerificationData xmlns=\"" + verificationDataNS + "\" DataTarget=\"#" + ObjectId + "\">";
            VerificationData += "</PNGVerificationData></ds:Object>";

            // Digest of the decoded bytes, which is what a verifier gets after applying the base64
            // transform named in the references.
            String ObjectDigest = Core.FormatBase64(Core.ComputeDigest(Convert.FromBase64String(data.SourcePngBase64), digestAlg));
            // Digest of the canonicalized text, matching the c14n transform used by every
            // reference to this object.
            String VerificationDataDigest = Core.ComputeDigest(Core.Canonicalize(VerificationData), digestAlg);
            
            // Manifest layout: each manifest holds one reference to its ds:Object, with the same
            // transform and digest that the 2.0 branch puts directly into ds:Reference.
            if (envelopeNSValue != EnvelopeNamespaces.EnvelopeNS20)
            {
                DSAManifest = "<ds:Manifest Id=\"" + ManifestId + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">";
                DSAManifest = DSAManifest + "<ds:Reference Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + ObjectId + "\">";
                DSAManifest = DSAManifest + "<ds:Transforms><ds:Transform Algorithm=\"" + b64AlgUri + "\" /></ds:Transforms>";
                DSAManifest = DSAManifest + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + ObjectDigest + "</ds:DigestValue></ds:Reference></ds:Manifest>";

                VerificationDSAManifest = "<ds:Manifest Id=\"" + VerifManifestId + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">";
                VerificationDSAManifest = VerificationDSAManifest + "<ds:Reference Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + VerifObjectId + "\">";
                VerificationDSAManifest += "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
                VerificationDSAManifest = VerificationDSAManifest + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + VerificationDataDigest + "</ds:DigestValue></ds:Reference></ds:Manifest>";
            }

            sw = new StringWriter();
            xtw = new XmlTextWriter(sw);
            // Description and Identifier are always written here; PngPlugin requires both to be
            // present.
            xtw.WriteStartElement("xades:DataObjectFormat");
            xtw.WriteAttributeString("ObjectReference", "#" + ReferenceId);
            xtw.WriteElementString("xades:Description", data.ObjectDescription);
            xtw.WriteStartElement("xades:ObjectIdentifier");
            xtw.WriteElementString("xades:Identifier", data.ObjectFormatIdentifier);
            xtw.WriteEndElement(); // xades:ObjectIdentifier
            xtw.WriteElementString("xades:MimeType", "image/png");
            xtw.WriteElementString("xades:Encoding", b64AlgUri);
            xtw.WriteEndElement();
            xtw.Close();
            DataObjectFormat = sw.ToString();

            sw = new StringWriter();
            xtw = new XmlTextWriter(sw);
            // The verification object's format: its identifier is the verification-data namespace
            // and its MIME type is application/xml.
            xtw.WriteStartElement("xades:DataObjectFormat");
            xtw.WriteAttributeString("ObjectReference", "#" + VerifReferenceId);
            xtw.WriteElementString("xades:Description", "Verifikačné dáta pre " + data.ObjectDescription);
            xtw.WriteStartElement("xades:ObjectIdentifier");
            xtw.WriteElementString("xades:Identifier", verificationDataNS);
            xtw.WriteEndElement();
            xtw.WriteElementString("xades:MimeType", "application/xml");
            xtw.WriteEndElement();
            xtw.Close();
            VerifDataObjectFormat = sw.ToString();

            if (envelopeNSValue != EnvelopeNamespaces.EnvelopeNS20)
            {
                // The DigestValue is taken over the canonicalized manifest string, so the manifest
                // must be stored unchanged in dsManifests, as it is further down.
                DSAReference = "<ds:Reference Id=\"" + ReferenceId + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" URI=\"#" + ManifestId + "\">";
                DSAReference = DSAReference + "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
                DSAReference = DSAReference + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + Core.ComputeDigest(Core.Canonicalize(DSAManifest), digestAlg) + "</ds:DigestValue></ds:Reference>";

                VerifDSAReference = "<ds:Reference Id=\"" + VerifReferenceId + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" URI=\"#" + VerifManifestId + "\">";
                VerifDSAReference = VerifDSAReference + "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
                VerifDSAReference = VerifDSAReference + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + Core.ComputeDigest(Core.Canonicalize(VerificationDSAManifest), digestAlg) + "</ds:DigestValue></ds:Reference>";
            }
            else
            {
                // For 2.0 the references point straight at the ds:Object ids and reuse the digests
                // computed above.
                DSAReference  = "<ds:Reference Id=\"" + ReferenceId + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + ObjectId + "\">";
                DSAReference  = DSAReference + "<ds:Transforms><ds:Transform Algorithm=\"" + b64AlgUri + "\" /></ds:Transforms>";
                DSAReference  = DSAReference + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + ObjectDigest + "</ds:DigestValue></ds:Reference>";

                VerifDSAReference = "<ds:Reference Id=\"" + VerifReferenceId + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + VerifObjectId + "\">";
                VerifDSAReference = VerifDSAReference + "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
                VerifDSAReference = VerifDSAReference + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + VerificationDataDigest + "</ds:DigestValue></ds:Reference>";
            }
            
            // Each collection lists the image first and the verification data second, so the same
            // index refers to the same object in all of them.
            dsObjects.Add(DSAObject);
            dsObjects.Add(VerificationData);

            // For 2.0 no manifests are added, so GetDSManifests returns an empty collection.
            if (envelopeNSValue != EnvelopeNamespaces.EnvelopeNS20)
            {
                dsManifests.Add(DSAManifest);
                dsManifests.Add(VerificationDSAManifest);
            }

            xadesDataObjectFormats.Add(DataObjectFormat);
            xadesDataObjectFormats.Add(VerifDataObjectFormat);
            dsReferences.Add(DSAReference);
            dsReferences.Add(VerifDSAReference);
        }

        #region Namespace section
        private String dsNS = "http://www.w3.org/2000/09/xmldsig#";

        private String verificationDataNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_png/v1.0";
        private String b64AlgUri = "http://www.w3.org/2000/09/xmldsig#base64";
        #endregion

        private String digestAlgUri = "";
        /// <summary>
        /// Kept from the last SetData so createObjects can parse it.
        /// </summary>
        private String envelopeNS = "";
        private String errorMessage = "";
        private StringCollection dsObjects = new StringCollection();
        private StringCollection dsManifests = new StringCollection();
        private StringCollection xadesDataObjectFormats = new StringCollection();
        private StringCollection dsReferences = new StringCollection();
    }
}
