/*
 * Produces the XML signature fragments for one base64 PNG image as strings. These are two
 * ds:Object elements (the image and a PNGVerificationData element pointing at it), a ds:Reference
 * and a xades:DataObjectFormat for each, and two ds:Manifest elements unless the envelope
 * namespace is the v2.0 one. SetData calls processData, which stores the inputs, clears the four
 * collections and calls createObjects; the getters then return those collections. With v2.0 the
 * references digest the objects directly; otherwise each reference digests a manifest, which in
 * turn digests an object.
 */
using System;
using System.Collections.Specialized;
using Lorbenia.Kep.DSigner.Utils;
using Lorbenia.Kep.DSigner.Digest;
using System.IO;
using System.Xml;
using System.Reflection;

namespace Lorbenia.Kep.DSigner.Xades.Plugins.Png
{
    internal class PngMain : IPlugin
    {
        private string dsNS = "http://www.w3.org/2000/09/xmldsig#";
        private string verificationDataNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_png/v1.0";
        /// <summary>
        /// Serves both as the Encoding of the image object and as the transform a verifier applies
        /// before digesting it.
        /// </summary>
        private string b64AlgUri = "http://www.w3.org/2000/09/xmldsig#base64";
        private string digestAlgUri = "";

        private DigestAlgs digestAlg;
        /// <summary>
        /// Expected in the form name="value", e.g. xmlns="..."; createObjects splits it at the
        /// first '='.
        /// </summary>
        private string envelopeNS = "";
        private string errorMessage = "";
        /// <summary>
        /// After a successful call there are 2 objects, 2 formats, 2 references and either 0 or 2
        /// manifests. The getters return these same instances, which the next call clears.
        /// </summary>
        private StringCollection dsObjects = new StringCollection();
        private StringCollection dsManifests = new StringCollection();
        private StringCollection xadesDataObjectFormats = new StringCollection();
        private StringCollection dsReferences = new StringCollection();
        private PngObject data;

        /// <summary>
        /// Last operation error message.
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
        }
        public bool SetData(object data, DigestAlgs digestAlg, string envelopeNS)
        {
            errorMessage = "";
            // The cast is outside any try, so input that is not a PngObject throws
            // InvalidCastException to the caller instead of setting ErrorMessage.
            if (processData((PngObject)data, digestAlg, envelopeNS))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Get plugin data type name.
        /// </summary>
        public string TypeName
        {
            get { return typeof(PngObject).FullName; }
        }

        /// <summary>
        /// Get plugin dll version.
        /// </summary>
        public string PluginVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public string GetObjectId(object data)
        {
            return ((PngObject)data).ObjectId;
        }

        public string GetObjectDescription(object data)
        {
            return ((PngObject)data).ObjectDescription;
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

        internal bool processData(PngObject data, DigestAlgs digestAlg, string envelopeNS)
        {
            this.envelopeNS = envelopeNS;
            this.digestAlg = digestAlg;
            digestAlgUri = DigestHelper.GetDigestAlgUri(this.digestAlg);
            this.data = data;
            dsObjects.Clear();
            dsManifests.Clear();
            xadesDataObjectFormats.Clear();
            dsReferences.Clear();

            try
            {
                // An empty string fails with "processData 10". A null value throws here and, like
                // a malformed envelopeNS in createObjects, ends as a "processData 100" message.
                if (data.SourcePngBase64.Length == 0)
                {
                    errorMessage = "PngMain.processData 10 - empty input parameter: SourcePngBase64";
                    return false;
                }
                createObjects();
            }
            catch (Exception e)
            {
                errorMessage = "PngMain.processData 100: " + e.ToString();
                return false;
            }

            return true;
        }
        private void createObjects()
        {

            // One GUID per call suffixes both manifest ids and, under v2.0, both reference ids, so
            // two calls with the same ObjectId still get distinct ids.
            string guid = Guid.NewGuid().ToString();
            string dsObject1 = "";
            // The image object's Id is the object id itself; e.g. "img1" gives objects "img1" and
            // "img1VerificationObject".
            string dsObject1Id = string.Format("{0}", data.ObjectId);
            string dsObject2 = "";
            string dsObject2Id = string.Format("{0}VerificationObject", data.ObjectId);
            string dsManifest1 = "";
            string dsManifest1Id = string.Format("Manifest{0}_{1}", dsObject1Id, guid);
            string dsManifest2 = "";
            string dsManifest2Id = string.Format("Manifest{0}_{1}", dsObject2Id, guid);
            string xadesDataObjectFormat1 = "";
            string xadesDataObjectFormat2 = "";
            string dsReference1 = "";
            string dsReference2 = "";

            string dsReference1Id = "";
            string dsReference2Id = "";

            int separatorIndex = envelopeNS.IndexOf('=');
            string envelopeNSAttrName = envelopeNS.Substring(0, separatorIndex);
            // Skips the '=' and the opening quote and drops the closing quote. For xmlns="abc"
            // (length 11, '=' at 5) the name is "xmlns", and the value starts at 7 with length
            // 11-5-3=3, giving "abc". Without an '=' Substring throws.
            string envelopeNSAttrValue = envelopeNS.Substring(separatorIndex + 2, (envelopeNS.Length - separatorIndex - 3));
            string ns = verificationDataNS10;
            // For "img1" this yields "Referenceimg1_<guid>" under v2.0, or
            // "ReferenceManifestimg1_<guid>" otherwise.
            if (envelopeNSAttrValue == EnvelopeNamespaces.EnvelopeNS20)
            {
                dsReference1Id = string.Format("Reference{0}_{1}", dsObject1Id, guid);
                dsReference2Id = string.Format("Reference{0}_{1}", dsObject2Id, guid);

            }
            else
            {
                dsReference1Id = string.Format("Reference{0}", dsManifest1Id);
                dsReference2Id = string.Format("Reference{0}", dsManifest2Id);
            }

            // The image object is written through XmlTextWriter, which escapes its attribute
            // values; its text is the base64 image.
            StringWriter swText = new StringWriter();
            XmlTextWriter xtwText = new XmlTextWriter(swText);

            xtwText.WriteStartElement("ds:Object");
            xtwText.WriteAttributeString("Encoding", b64AlgUri);
            xtwText.WriteAttributeString("Id", dsObject1Id);
            xtwText.WriteAttributeString("xmlns:ds", dsNS);
            // The envelope namespace is re-emitted from the parsed name and value.
            xtwText.WriteAttributeString(envelopeNSAttrName, envelopeNSAttrValue);
            xtwText.WriteString(XmlHelper.FormatBase64(data.SourcePngBase64));
            xtwText.WriteEndElement();
            xtwText.Close();
            dsObject1 = swText.ToString();

            // This object is built by concatenation with envelopeNS inserted verbatim; DataTarget
            // points at the image object's Id.
            dsObject2 = "<ds:Object Id=\"" + dsObject2Id + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">";
            dsObject2 = dsObject2 + "<PNGVerificationData xmlns=\"" + ns + "\" DataTarget=\"#" + dsObject1Id + "\">";
            dsObject2 = dsObject2 + "</PNGVerificationData></ds:Object>";

            // The image digest is taken over the decoded PNG bytes, which is what the base64
            // transform yields from the image object. The verification digest is taken over the
            // canonical form of the dsObject2 string exactly as built, so editing any character of
            // that string changes it.
            string imageDigest = XmlHelper.FormatBase64(DigestHelper.ComputeDigest(Convert.FromBase64String(data.SourcePngBase64), digestAlg));
            string verificationDataDigest = XmlHelper.FormatBase64(DigestHelper.ComputeDigest(XmlHelper.Canonicalize(dsObject2), digestAlg));

            // Each manifest holds one reference to one object, with the same transform and digest
            // that the v2.0 path puts directly into the ds:Reference.
            if (envelopeNSAttrValue != EnvelopeNamespaces.EnvelopeNS20)
            {

                dsManifest1 = "<ds:Manifest Id=\"" + dsManifest1Id + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">";
                dsManifest1 = dsManifest1 + "<ds:Reference Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + dsObject1Id + "\">";
                dsManifest1 = dsManifest1 + "<ds:Transforms><ds:Transform Algorithm=\"" + b64AlgUri + "\" /></ds:Transforms>";
                dsManifest1 = dsManifest1 + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + imageDigest + "</ds:DigestValue></ds:Reference></ds:Manifest>";
                dsManifest2 = "<ds:Manifest Id=\"" + dsManifest2Id + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">";
                dsManifest2 = dsManifest2 + "<ds:Reference Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + dsObject2Id + "\">";
                dsManifest2 = dsManifest2 + "<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri + "\" /></ds:Transforms>";
                dsManifest2 = dsManifest2 + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + verificationDataDigest + "</ds:DigestValue></ds:Reference></ds:Manifest>";
            }


            StringWriter swXades = new StringWriter();
            XmlTextWriter xtwXades = new XmlTextWriter(swXades);

            // Description and Identifier are written even when empty, and this format alone adds
            // an Encoding element.
            xtwXades.WriteStartElement("xades:DataObjectFormat");
            xtwXades.WriteAttributeString("ObjectReference", "#" + dsReference1Id);
            xtwXades.WriteElementString("xades:Description", data.ObjectDescription);
            xtwXades.WriteStartElement("xades:ObjectIdentifier");
            xtwXades.WriteElementString("xades:Identifier", data.ObjectFormatIdentifier);
            xtwXades.WriteEndElement();
            xtwXades.WriteElementString("xades:MimeType", "image/png");
            xtwXades.WriteElementString("xades:Encoding", b64AlgUri);
            xtwXades.WriteEndElement();
            xtwXades.Close();
            xadesDataObjectFormat1 = swXades.ToString();

            StringWriter swXades2 = new StringWriter();
            XmlTextWriter xtwXades2 = new XmlTextWriter(swXades2);

            // The second format describes the verification data: a fixed prefix plus the image
            // description, verificationDataNS10 as its identifier, and application/xml as its
            // type.
            xtwXades2.WriteStartElement("xades:DataObjectFormat");
            xtwXades2.WriteAttributeString("ObjectReference", "#" + dsReference2Id);
            xtwXades2.WriteElementString("xades:Description", "Verifikačné dáta pre " + data.ObjectDescription);
            xtwXades2.WriteStartElement("xades:ObjectIdentifier");
            xtwXades2.WriteElementString("xades:Identifier", verificationDataNS10);
            xtwXades2.WriteEndElement();
            xtwXades2.WriteElementString("xades:MimeType", "application/xml");
            xtwXades2.WriteEndElement();
            xtwXades2.Close();
            xadesDataObjectFormat2 = swXades2.ToString();

            if (envelopeNSAttrValue != EnvelopeNamespaces.EnvelopeNS20)
            {

                // Under manifest mode each reference points at a manifest with the C14N transform
                // and digests the canonical form of that manifest string, so the manifest text
                // emitted must stay exactly as digested here.
                dsReference1 = "<ds:Reference Id=\"" + dsReference1Id + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" URI=\"#" + dsManifest1Id + "\">";
                dsReference1 = dsReference1 + "<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri + "\" /></ds:Transforms>";
                dsReference1 = dsReference1 + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + XmlHelper.FormatBase64(DigestHelper.ComputeDigest(XmlHelper.Canonicalize(dsManifest1), digestAlg)) + "</ds:DigestValue></ds:Reference>";
                dsReference2 = "<ds:Reference Id=\"" + dsReference2Id + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" URI=\"#" + dsManifest2Id + "\">";
                dsReference2 = dsReference2 + "<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri + "\" /></ds:Transforms>";
                dsReference2 = dsReference2 + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + XmlHelper.FormatBase64(DigestHelper.ComputeDigest(XmlHelper.Canonicalize(dsManifest2), digestAlg)) + "</ds:DigestValue></ds:Reference>";
            }
            else
            {
                // Under v2.0 the references carry the object digests directly, with the same
                // transforms the manifests would use.
                dsReference1 = "<ds:Reference Id=\"" + dsReference1Id + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + dsObject1Id + "\">";
                dsReference1 = dsReference1 + "<ds:Transforms><ds:Transform Algorithm=\"" + b64AlgUri + "\" /></ds:Transforms>";
                dsReference1 = dsReference1 + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + imageDigest + "</ds:DigestValue></ds:Reference>";

                dsReference2 = "<ds:Reference Id=\"" + dsReference2Id + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + dsObject2Id + "\">";
                dsReference2 = dsReference2 + "<ds:Transforms><ds:Transform Algorithm=\"" + XmlHelper.C14NAlgUri + "\" /></ds:Transforms>";
                dsReference2 = dsReference2 + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + verificationDataDigest + "</ds:DigestValue></ds:Reference>";

            }

            // Order is fixed in every collection: index 0 belongs to the image and index 1 to the
            // verification data.
            dsObjects.Add(dsObject1);
            dsObjects.Add(dsObject2);

            if (envelopeNSAttrValue != EnvelopeNamespaces.EnvelopeNS20)
            {
                dsManifests.Add(dsManifest1);
                dsManifests.Add(dsManifest2);
            }
            xadesDataObjectFormats.Add(xadesDataObjectFormat1);
            xadesDataObjectFormats.Add(xadesDataObjectFormat2);
            dsReferences.Add(dsReference1);
            dsReferences.Add(dsReference2);
        }

        /// <summary>
        /// Allowed namespaces of external EP document envelope.
        /// </summary>
        internal class EnvelopeNamespaces
        {
            internal const string EnvelopeNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0";
            internal const string EnvelopeNS11 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1";
            /// <summary>
            /// Only this constant is compared in createObjects; NS10, NS11 or any other value takes
            /// the manifest path.
            /// </summary>
            internal const string EnvelopeNS20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v2.0";
        }
    }
}
