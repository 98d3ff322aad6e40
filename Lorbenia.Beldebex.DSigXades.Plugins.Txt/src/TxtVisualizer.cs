/*
 * Builds, as strings, the XML fragments that carry a text object into an XAdES signature, and
 * shows the text in a read-only box. It makes two ds:Object elements: one holds the text as base64
 * of its UTF-8 bytes, and the other holds an empty TXTVerificationData element that points at the
 * first through DataTarget. The namespace inside the envelopeNS attribute decides the shape. Under
 * the v2.0 envelope, each ds:Reference digests its object directly. For any other value, each
 * reference digests a ds:Manifest, which in turn references the object. ProcessData must run
 * before the four lists are read; it clears them first, and on failure it returns false and sets
 * ErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    internal class TxtVisualizer : UserControl
    {
        public List<string> DSObjects { get { return dsObjects; } }
        public List<string> DSManifests { get { return dsManifests; } }
        public List<string> XadesDataObjectFormats { get { return xadesDataObjectFormats; } }
        public List<string> DSReferences { get { return dsReferences; } }

        public string ErrorMessage { get { return errorMessage; } }

        string dsNS = "http://www.w3.org/2000/09/xmldsig#";
        string verificationDataNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_txt/v1.0";
        string b64AlgUri = "http://www.w3.org/2000/09/xmldsig#base64";
        string errorMessage = "";
        string digestAlgUri = "";
        /// <summary>
        /// Raw attribute text that is inserted into each generated root element; createObjects
        /// extracts the namespace value from it.
        /// </summary>
        string envelopeNS = "";
        List<string> dsObjects = new List<string>();
        List<string> dsManifests = new List<string>();
        List<string> xadesDataObjectFormats = new List<string>();
        List<string> dsReferences = new List<string>();

        TxtObject data;
        Core.DigestAlgs digestAlg;

        private IContainer components;
        private ToolTip ttTxtVisualizer;
        private Label lblDataDescription;
        private CheckBox cbWrapData;
        private TextBox tbData;

        public TxtVisualizer()
        {
            InitializeComponent();
            setText();

            // Syncs WordWrap with the checkbox's initial state, because CheckedChanged fires only
            // when the value changes.
            cbWrapData_CheckedChanged(null, null);
        }

        private void cbWrapData_CheckedChanged(object sender, EventArgs e)
        {
            tbData.WordWrap = cbWrapData.Checked;
        }

        public bool ProcessData(TxtObject data, Core.DigestAlgs digestAlg, string envelopeNS)
        {
            this.envelopeNS = envelopeNS;
            this.digestAlg = digestAlg;
            digestAlgUri = Core.GetDigestAlgUri(this.digestAlg);

            this.data = data;
            lblDataDescription.Text = this.data.ObjectDescription;

            // Cleared before the try; createObjects adds to the lists only in its final steps, so
            // a failure part-way through leaves them empty.
            dsObjects.Clear();
            dsManifests.Clear();
            xadesDataObjectFormats.Clear();
            dsReferences.Clear();

            try
            {
                tbData.Text = processNewlines(this.data.SourceTxt);
                createObjects();
            }
            catch (Exception ex)
            {
                errorMessage = "TxtVisualizer.ProcessData 100: " + ex.ToString();
                return false;
            }

            return true;
        }

        private void createObjects()
        {
            Guid toGuid = Guid.NewGuid();
            string guid = toGuid.ToString();
            string dsObject1 = "";
            // The text object's Id is the object id itself, and the verification object appends
            // VerificationObject to it. Both manifest ids add the same guid, for example
            // ManifestDoc_<guid> and ManifestDocVerificationObject_<guid>.
            string dsObjectId1 = string.Format("{0}", data.ObjectId);
            string dsObject2 = "";
            string dsObjectId2 = string.Format("{0}VerificationObject", data.ObjectId);

            string dsManifest1 = "";
            string dsManifestId1 = string.Format("Manifest{0}_{1}", dsObjectId1, guid);
            string dsManifest2 = "";
            string dsManifestId2 = string.Format("Manifest{0}_{1}", dsObjectId2, guid);

            string xadesDataObjectFormat1 = "";
            string xadesDataObjectFormat2 = "";

            string dsReference1 = "";
            string dsReference2 = "";

            string dsReferenceId1 = "";
            string dsReferenceURI1 = "";

            //extract namespace
            int startPos = envelopeNS.IndexOf('=');
            // Expects envelopeNS to be a full attribute such as xmlns="abc". The '=' is at 5, so
            // the value starts at 7, past the quote, and has length 11-5-3 = 3, which gives abc. A
            // string with no '=' gives a negative length, Substring throws, and ProcessData
            // returns false.
            string ns = envelopeNS.Substring(startPos + 2, envelopeNS.Length - startPos - 3);

            // The v1.0 verification data namespace is used for every envelope version.
            string verificationDataNS = verificationDataNS10;
            if (ns == EnvelopeNamespaces.EnvelopeNS20)
            {
                // Under v2.0, the reference ids come from the object ids plus the guid.
                // dsReferenceURI1 holds the Id of the second reference, not a URI.
                dsReferenceId1 = string.Format("Reference{0}_{1}", dsObjectId1, guid);
                dsReferenceURI1 = string.Format("Reference{0}_{1}", dsObjectId2, guid);
            }
            else
            {
                // Otherwise the ids come from the manifest ids, which already contain the guid,
                // for example ReferenceManifestDoc_<guid>.
                dsReferenceId1 = string.Format("Reference{0}", dsManifestId1, guid);
                dsReferenceURI1 = string.Format("Reference{0}", dsManifestId2, guid);
            }
            
            //ds:Object
            dsObject1 = "<ds:Object Encoding=\"" + b64AlgUri + "\" Id=\"" + dsObjectId1 + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">"
                      + Core.FormatBase64(Encoding.UTF8.GetBytes(data.SourceTxt)) + "</ds:Object>";

            // Each object string declares the ds prefix and inserts envelopeNS verbatim, so it can
            // be parsed and canonicalized on its own. The first object declares base64 Encoding,
            // and the second holds an empty TXTVerificationData whose DataTarget is #dsObjectId1.
            dsObject2 = string.Format(@"<ds:Object Id=""{0}"" xmlns:ds=""{1}"" {2}>", dsObjectId2, dsNS, envelopeNS);
            dsObject2 += string.Format(@"<TXTVerificationData xmlns=""{0}"" DataTarget=""#{1}"">", verificationDataNS, dsObjectId1);
            dsObject2 += string.Format("</TXTVerificationData>");
            dsObject2 += "</ds:Object>";

            //manifests
            string dsDigestValue1 = Core.FormatBase64(Core.ComputeDigest(Encoding.UTF8.GetBytes(data.SourceTxt), digestAlg));
            // The text digest above is taken over the raw UTF-8 bytes, which fits a base64
            // transform that decodes the object's content back to those bytes. This digest is
            // taken over the canonical form of the second object string, which fits the c14n
            // transform declared for that object.
            string dsDigestValue2 = Core.ComputeDigest(Core.Canonicalize(dsObject2), digestAlg);

            // Manifests are built only outside v2.0. Each one wraps a single Object-typed
            // reference that uses the same transform and digest that the v2.0 references use
            // directly.
            if (ns != EnvelopeNamespaces.EnvelopeNS20)
            {

                dsManifest1 = "<ds:Manifest Id=\"" + dsManifestId1 + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">"
                            + "<ds:Reference Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + dsObjectId1
                            + "\">"
                            + "<ds:Transforms><ds:Transform Algorithm=\"" + b64AlgUri + "\" /></ds:Transforms>"
                            + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + dsDigestValue1
                            + "</ds:DigestValue></ds:Reference></ds:Manifest>";

                dsManifest2 = "<ds:Manifest Id=\"" + dsManifestId2 + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">"
                            + "<ds:Reference Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + dsObjectId2
                            + "\">"
                            + "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>"
                            + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + dsDigestValue2
                            + "</ds:DigestValue></ds:Reference></ds:Manifest>";
            }

            //xades:DataObjectFormats
            var sw1 = new StringWriter();
            // The first format points at the first reference's Id and declares text/plain with
            // base64 Encoding. Description and ObjectIdentifier are written even when they are
            // blank.
            var xw1 = new XmlTextWriter(sw1);
            xw1.WriteStartElement("xades:DataObjectFormat");
            xw1.WriteAttributeString("ObjectReference", "#" + dsReferenceId1);
            xw1.WriteElementString("xades:Description", data.ObjectDescription);
            xw1.WriteStartElement("xades:ObjectIdentifier");
            xw1.WriteElementString("xades:Identifier", data.ObjectFormatIdentifier);
            xw1.WriteEndElement();
            xw1.WriteElementString("xades:MimeType", "text/plain");
            xw1.WriteElementString("xades:Encoding", b64AlgUri);
            xw1.WriteEndElement();
            xw1.Close();
            xadesDataObjectFormat1 = sw1.ToString();

            var sw2 = new StringWriter();
            var xw2 = new XmlTextWriter(sw2);
            xw2.WriteStartElement("xades:DataObjectFormat");
            // The second format points at the second reference's Id, held in dsReferenceURI1, and
            // names the verification namespace as its identifier.
            xw2.WriteAttributeString("ObjectReference", "#" + dsReferenceURI1);
            xw2.WriteElementString("xades:Description", "Verifikačné dáta pre " + data.ObjectDescription);
            xw2.WriteStartElement("xades:ObjectIdentifier");
            xw2.WriteElementString("xades:Identifier", verificationDataNS);
            xw2.WriteEndElement();
            xw2.WriteElementString("xades:MimeType", "application/xml");
            xw2.WriteEndElement();
            xw2.Close();
            xadesDataObjectFormat2 = sw2.ToString();

            //ds:References:
            if (ns != EnvelopeNamespaces.EnvelopeNS20)
            {

                // Outside v2.0, each reference has the Manifest type, targets its manifest's Id
                // and digests the canonical form of that manifest string, so the manifest text
                // must stay exactly as built here.
                dsReference1 = "<ds:Reference Id=\"" + dsReferenceId1 + "\" "
                             + "Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" "
                             + "URI=\"#" + dsManifestId1 + "\">"
                             + "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>"
                             + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + Core.ComputeDigest(Core.Canonicalize(dsManifest1), digestAlg)
                             + "</ds:DigestValue></ds:Reference>";

                dsReference2 = "<ds:Reference Id=\"" + dsReferenceURI1 + "\" "
                             + "Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" "
                             + "URI=\"#" + dsManifestId2 + "\">"
                             + "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>"
                             + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + Core.ComputeDigest(Core.Canonicalize(dsManifest2), digestAlg)
                             + "</ds:DigestValue></ds:Reference>";
            }
            else
            {
                // Under v2.0, the references point straight at the objects and reuse the object
                // digests computed above.
                dsReference1 = "<ds:Reference Id=\"" + dsReferenceId1 + "\" "
                             + "Type=\"http://www.w3.org/2000/09/xmldsig#Object\" "
                             + "URI=\"#" + dsObjectId1 + "\">"
                             + "<ds:Transforms><ds:Transform Algorithm=\"" + b64AlgUri + "\" /></ds:Transforms>"
                             + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + dsDigestValue1
                             + "</ds:DigestValue></ds:Reference>";

                dsReference2 = "<ds:Reference Id=\"" + dsReferenceURI1 + "\" "
                             + "Type=\"http://www.w3.org/2000/09/xmldsig#Object\" "
                             + "URI=\"#" + dsObjectId2 + "\">"
                             + "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>"
                             + "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + dsDigestValue2
                             + "</ds:DigestValue></ds:Reference>";
            }

            //store:
            dsObjects.Add(dsObject1);
            // The lists stay index-aligned: in DSObjects, XadesDataObjectFormats and DSReferences,
            // entry 0 belongs to the text object and entry 1 to the verification object.
            dsObjects.Add(dsObject2);

            // DSManifests stays empty under v2.0.
            if (ns != EnvelopeNamespaces.EnvelopeNS20)
            {
                dsManifests.Add(dsManifest1);
                dsManifests.Add(dsManifest2);
            }

            xadesDataObjectFormats.Add(xadesDataObjectFormat1);
            xadesDataObjectFormats.Add(xadesDataObjectFormat2);

            dsReferences.Add(dsReference1);
            dsReferences.Add(dsReference2);

        }

        private string processNewlines(string txt)
        {
            // Each \r and each \n is marked separately before the marker is expanded, so "a\r\nb"
            // gets two line breaks. Only the displayed copy is changed.
            txt = (new StringBuilder(txt)).Replace("\r", "#^#^#").ToString();
            txt = (new StringBuilder(txt)).Replace("\n", "#^#^#").ToString();
            txt = (new StringBuilder(txt)).Replace("#^#^#", Environment.NewLine).ToString();
            return txt;
        }

        private void setText()
        {
            cbWrapData.Text = LanguageReader.GetString("TxtVisualizer.cbWrapData.Text");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.ttTxtVisualizer = new ToolTip(this.components);
            this.lblDataDescription = new Label();
            this.cbWrapData = new CheckBox();
            this.tbData = new TextBox();
            this.SuspendLayout();
            // 
            // lblDataDescription
            // 
            this.lblDataDescription.AutoSize = true;
            this.lblDataDescription.Location = new Point(3, 3);
            this.lblDataDescription.Name = "lblDataDescription";
            this.lblDataDescription.Size = new Size(81, 13);
            this.lblDataDescription.TabIndex = 8;
            this.lblDataDescription.Text = "dataDescription";
            // 
            // cbWrapData
            // 
            this.cbWrapData.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cbWrapData.AutoSize = true;
            this.cbWrapData.Location = new Point(3, 215);
            this.cbWrapData.Name = "cbWrapData";
            this.cbWrapData.Size = new Size(81, 17);
            this.cbWrapData.TabIndex = 6;
            this.cbWrapData.Text = "Zalomiť text";
            this.cbWrapData.UseVisualStyleBackColor = true;
            this.cbWrapData.CheckedChanged += new EventHandler(this.cbWrapData_CheckedChanged);
            // 
            // tbData
            // 
            this.tbData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tbData.Location = new Point(3, 22);
            this.tbData.MaxLength = 999932767;
            this.tbData.Multiline = true;
            this.tbData.Name = "tbData";
            this.tbData.ReadOnly = true;
            this.tbData.ScrollBars = ScrollBars.Both;
            this.tbData.Size = new Size(450, 183);
            this.tbData.TabIndex = 7;
            // 
            // TxtVisualizer
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblDataDescription);
            this.Controls.Add(this.cbWrapData);
            this.Controls.Add(this.tbData);
            this.Name = "TxtVisualizer";
            this.Size = new Size(456, 237);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// createObjects compares only against EnvelopeNS20, so v1.0, v1.1 and any other value all
        /// take the manifest path.
        /// </summary>
        internal class EnvelopeNamespaces
        {
            internal const string EnvelopeNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0";
            internal const string EnvelopeNS11 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1";
            internal const string EnvelopeNS20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v2.0";
        }

    }
}
