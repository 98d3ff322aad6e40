namespace Lorbenia.Beldebex.DSigXades.Plugins.FormsWPF
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using System.Xml;
    using Lorbenia.Beldebex.DSigner;

    /// <summary>
    /// Shows the PNG of the XAdES (non-BP) signer and builds its two ds:Objects (the base64 image
    /// and its PNGVerificationData), their data object formats, references and, for the envelopes
    /// before v2.0, manifests.
    /// </summary>
    public class PngVisualizer : UserControl
    {
        const string EnvelopeNS20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v2.0";
        const string DsNS = "http://www.w3.org/2000/09/xmldsig#";
        const string VerificationDataNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_png/v1.0";
        const string B64AlgUri = "http://www.w3.org/2000/09/xmldsig#base64";

        readonly List<string> m_DsObjects = new List<string>();
        readonly List<string> m_DsManifests = new List<string>();
        readonly List<string> m_DataObjectFormats = new List<string>();
        readonly List<string> m_DsReferences = new List<string>();
        string m_sErrorMessage = string.Empty;

        public List<string> DSObjects { get { return m_DsObjects; } }
        public List<string> DSManifests { get { return m_DsManifests; } }
        public List<string> XadesDataObjectFormats { get { return m_DataObjectFormats; } }
        public List<string> DSReferences { get { return m_DsReferences; } }
        public string ErrorMessage { get { return m_sErrorMessage; } }

        /// <summary>
        /// envelopeNS is the envelope's namespace attribute as the host writes it (name="value").
        /// </summary>
        public bool ProcessData(PngObject data, Core.DigestAlgs digestAlg, string envelopeNS)
        {
            m_DsObjects.Clear();
            m_DsManifests.Clear();
            m_DataObjectFormats.Clear();
            m_DsReferences.Clear();

            try
            {
                byte[] png = Convert.FromBase64String(data.SourcePngBase64);
                Content = new ScrollViewer { HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, Content = new Image { Source = BinaryBpVisualizer.LoadImage(png), Stretch = System.Windows.Media.Stretch.None } };
                CreateObjects(data, png, digestAlg, envelopeNS);
            }
            catch (Exception ex)
            {
                m_sErrorMessage = "PngVisualizer.ProcessData 100: " + ex.ToString();
                return false;
            }
            return true;
        }

        void CreateObjects(PngObject data, byte[] png, Core.DigestAlgs digestAlg, string envelopeNS)
        {
            string digestAlgUri = Core.GetDigestAlgUri(digestAlg);
            string guid = Guid.NewGuid().ToString();
            string pngObjectId = data.ObjectId;
            string verDataObjectId = pngObjectId + "VerificationObject";
            string manifestId = string.Format("Manifest{0}_{1}", pngObjectId, guid);
            string manifestIdVerData = string.Format("Manifest{0}_{1}", verDataObjectId, guid);

            int sPos = envelopeNS.IndexOf('=');
            string nsKey = envelopeNS.Substring(0, sPos);
            string nsValue = envelopeNS.Substring(sPos + 2, envelopeNS.Length - sPos - 3);
            // v2.0 references the objects directly, the older envelopes reference a manifest of each.
            bool direct = nsValue == EnvelopeNS20;
            string refId = direct ? string.Format("Reference{0}_{1}", pngObjectId, guid) : "Reference" + manifestId;
            string refIdVerData = direct ? string.Format("Reference{0}_{1}", verDataObjectId, guid) : "Reference" + manifestIdVerData;

            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);
            xw.WriteStartElement("ds:Object");
            xw.WriteAttributeString("Encoding", B64AlgUri);
            xw.WriteAttributeString("Id", pngObjectId);
            xw.WriteAttributeString("xmlns:ds", DsNS);
            xw.WriteAttributeString(nsKey, nsValue);
            xw.WriteString(Core.FormatBase64(data.SourcePngBase64));
            xw.WriteEndElement();
            xw.Close();
            string dsObject = sw.ToString();

            string dsObjectVerData = "<ds:Object Id=\"" + verDataObjectId + "\" xmlns:ds=\"" + DsNS + "\" " + envelopeNS + ">"
                + "<PNGVerificationData xmlns=\"" + VerificationDataNS10 + "\" DataTarget=\"#" + pngObjectId + "\">"
                + "</PNGVerificationData></ds:Object>";

            string pngDigest = Core.FormatBase64(Core.ComputeDigest(png, digestAlg));
            string verDataDigest = Core.ComputeDigest(Core.Canonicalize(dsObjectVerData), digestAlg);

            string dsManifest = Reference(null, "Object", pngObjectId, B64AlgUri, digestAlgUri, pngDigest);
            string dsManifestVerData = Reference(null, "Object", verDataObjectId, Core.C14NAlgUri, digestAlgUri, verDataDigest);
            if (!direct)
            {
                dsManifest = "<ds:Manifest Id=\"" + manifestId + "\" xmlns:ds=\"" + DsNS + "\" " + envelopeNS + ">" + dsManifest + "</ds:Manifest>";
                dsManifestVerData = "<ds:Manifest Id=\"" + manifestIdVerData + "\" xmlns:ds=\"" + DsNS + "\" " + envelopeNS + ">" + dsManifestVerData + "</ds:Manifest>";
            }

            m_DsObjects.Add(dsObject);
            m_DsObjects.Add(dsObjectVerData);
            m_DataObjectFormats.Add(DataObjectFormat(refId, data.ObjectDescription, data.ObjectFormatIdentifier, "image/png", B64AlgUri));
            m_DataObjectFormats.Add(DataObjectFormat(refIdVerData, "Verifikačné dáta pre " + data.ObjectDescription, VerificationDataNS10, "application/xml", null));
            if (direct)
            {
                m_DsReferences.Add(Reference(refId, "Object", pngObjectId, B64AlgUri, digestAlgUri, pngDigest));
                m_DsReferences.Add(Reference(refIdVerData, "Object", verDataObjectId, Core.C14NAlgUri, digestAlgUri, verDataDigest));
            }
            else
            {
                m_DsManifests.Add(dsManifest);
                m_DsManifests.Add(dsManifestVerData);
                m_DsReferences.Add(Reference(refId, "Manifest", manifestId, Core.C14NAlgUri, digestAlgUri, Core.ComputeDigest(Core.Canonicalize(dsManifest), digestAlg)));
                m_DsReferences.Add(Reference(refIdVerData, "Manifest", manifestIdVerData, Core.C14NAlgUri, digestAlgUri, Core.ComputeDigest(Core.Canonicalize(dsManifestVerData), digestAlg)));
            }
        }

        static string Reference(string id, string type, string target, string transform, string digestAlgUri, string digest)
        {
            return "<ds:Reference " + (id == null ? "" : "Id=\"" + id + "\" ") + "Type=\"http://www.w3.org/2000/09/xmldsig#" + type + "\" URI=\"#" + target + "\">"
                + "<ds:Transforms><ds:Transform Algorithm=\"" + transform + "\" /></ds:Transforms>"
                + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + digest + "</ds:DigestValue></ds:Reference>";
        }

        static string DataObjectFormat(string refId, string description, string identifier, string mimeType, string encoding)
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);
            xw.WriteStartElement("xades:DataObjectFormat");
            xw.WriteAttributeString("ObjectReference", "#" + refId);
            xw.WriteElementString("xades:Description", description);
            xw.WriteStartElement("xades:ObjectIdentifier");
            xw.WriteElementString("xades:Identifier", identifier);
            xw.WriteEndElement();
            xw.WriteElementString("xades:MimeType", mimeType);
            if (encoding != null)
                xw.WriteElementString("xades:Encoding", encoding);
            xw.WriteEndElement();
            xw.Close();
            return sw.ToString();
        }
    }
}
