using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.IO;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    internal class PngVisualizer : UserControl
    {
        #region Declarations

        internal class EnvelopeNamespaces
        {
            internal const string EnvelopeNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0";
            internal const string EnvelopeNS11 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1";
            internal const string EnvelopeNS20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v2.0";
        }

        private string dsNS = "http://www.w3.org/2000/09/xmldsig#";
        private string verificationDataNS10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_png/v1.0";
        private string b64AlgUri = "http://www.w3.org/2000/09/xmldsig#base64";

        private string errorMessage = "";
        string digestAlgUri = "";
        string envelopeNS = "";
        private PngObject data;
        private Core.DigestAlgs digestAlg;

        List<string> dsObjects = new List<string>();
        List<string> dsManifests = new List<string>();
        List<string> xadesDataObjectFormats = new List<string>();
        List<string> dsReferences = new List<string>();

        private System.ComponentModel.IContainer components = null;
        private ToolTip ttPngVisualizaer;
        private Label lblDataDescription;
        private ImageBox pbPng;
        private ToolStrip tsMain;
        private ToolStripButton tsBtnZoomIn;
        private ToolStripButton tsBtnZoomOut;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsBtnFitPage;

        #endregion

        #region Get/Set Methods
        public List<string> DSObjects { get { return dsObjects; } }
        public List<string> DSManifests { get { return dsManifests; } }
        public List<string> XadesDataObjectFormats { get { return xadesDataObjectFormats; } }
        public List<string> DSReferences { get { return dsReferences; } }
        public string ErrorMessage { get { return errorMessage; } }
        #endregion

        #region Public methods

        public PngVisualizer()
        {
            InitializeComponent();
            setText();
        }

        public bool ProcessData(PngObject data, Core.DigestAlgs digestAlg, string envelopeNS)
        {
            this.envelopeNS = envelopeNS;
            this.digestAlg = digestAlg;
            digestAlgUri = Core.GetDigestAlgUri(this.digestAlg);
            this.data = data;
            lblDataDescription.Text = this.data.ObjectDescription;

            dsObjects.Clear();
            dsManifests.Clear();
            xadesDataObjectFormats.Clear();
            dsReferences.Clear();


            try
            {
                MemoryStream ms = new MemoryStream(Convert.FromBase64String(this.data.SourcePngBase64));
                Bitmap bmp = new Bitmap(ms);
                pbPng.Image = bmp;
                createObjects();
            }
            catch (Exception e)
            {
                errorMessage = "PngVisualizer.ProcessData 100: " + e.ToString();
                return false;
            }
            return true;
        }
        #endregion
        #region Private helpers

        private void createObjects()
        {
            string guid = Guid.NewGuid().ToString();
            string dsObject = "";
            string dsObjectVerData = "";

            string verDataPngObjectId = string.Format("{0}", data.ObjectId);
            string verDataObjectId = string.Format("{0}VerificationObject", data.ObjectId);

            string manifestId = string.Format("Manifest{0}_{1}", verDataPngObjectId, guid);
            string manifestIdVerData = string.Format("Manifest{0}_{1}", verDataObjectId, guid);

            string dsManifest = "";
            string dsManifestVerData = "";

            string refId = "";
            string refIdVerData = "";

            string xadesRef = "";
            string xadesRefVerData = "";

            string xadesDataObjectFormat = "";
            string xadesDataObjectFormatVerData = "";

            int sPos = envelopeNS.IndexOf('=');
            string nsKey = envelopeNS.Substring(0, sPos);
            string nsValue = envelopeNS.Substring(sPos + 2, envelopeNS.Length - sPos - 3);

            string verDataNSValue = verificationDataNS10;

            if (nsValue == EnvelopeNamespaces.EnvelopeNS20)
            {
                refId = string.Format("Reference{0}_{1}", verDataPngObjectId, guid);
                refIdVerData = string.Format("Reference{0}_{1}", verDataObjectId, guid);
            }
            else
            {
                refId = string.Format("Reference{0}", manifestId);
                refIdVerData = string.Format("Reference{0}", manifestIdVerData);
            }

            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);
            xw.WriteStartElement("ds:Object");
            xw.WriteAttributeString("Encoding", b64AlgUri);
            xw.WriteAttributeString("Id", verDataPngObjectId);
            xw.WriteAttributeString("xmlns:ds", dsNS);
            xw.WriteAttributeString(nsKey, nsValue);
            xw.WriteString(Core.FormatBase64(data.SourcePngBase64));
            xw.WriteEndElement();
            xw.Close();
            dsObject = sw.ToString();

            dsObjectVerData = "<ds:Object Id=\"" + verDataObjectId + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">";
            dsObjectVerData += "<PNGVerificationData xmlns=\"" + verDataNSValue + "\" DataTarget=\"#" + verDataPngObjectId + "\">";
            dsObjectVerData += "</PNGVerificationData></ds:Object>";

            string srcPngDigest = Core.FormatBase64(Core.ComputeDigest(Convert.FromBase64String(data.SourcePngBase64), digestAlg));
            string verDataDigest = Core.ComputeDigest(Core.Canonicalize(dsObjectVerData), digestAlg);

            if (nsValue != EnvelopeNamespaces.EnvelopeNS20)
            {
                dsManifest = "<ds:Manifest Id=\"" + manifestId + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">";
                dsManifest += "<ds:Reference Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + verDataPngObjectId + "\">";
                dsManifest += "<ds:Transforms><ds:Transform Algorithm=\"" + b64AlgUri + "\" /></ds:Transforms>";
                dsManifest += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + srcPngDigest + "</ds:DigestValue></ds:Reference></ds:Manifest>";


                dsManifestVerData = "<ds:Manifest Id=\"" + manifestIdVerData + "\" xmlns:ds=\"" + dsNS + "\" " + envelopeNS + ">";
                dsManifestVerData += "<ds:Reference Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + verDataObjectId + "\">";
                dsManifestVerData += "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
                dsManifestVerData += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + verDataDigest + "</ds:DigestValue></ds:Reference></ds:Manifest>";
            }

            sw = new StringWriter();
            xw = new XmlTextWriter(sw);
            xw.WriteStartElement("xades:DataObjectFormat");
            xw.WriteAttributeString("ObjectReference", "#" + refId);
            xw.WriteElementString("xades:Description", data.ObjectDescription);
            xw.WriteStartElement("xades:ObjectIdentifier");
            xw.WriteElementString("xades:Identifier", data.ObjectFormatIdentifier);
            xw.WriteEndElement();
            xw.WriteElementString("xades:MimeType", "image/png");
            xw.WriteElementString("xades:Encoding", b64AlgUri);
            xw.WriteEndElement();
            xw.Close();
            xadesDataObjectFormat = sw.ToString();

            sw = new StringWriter();
            xw = new XmlTextWriter(sw);
            xw.WriteStartElement("xades:DataObjectFormat");
            xw.WriteAttributeString("ObjectReference", "#" + refIdVerData);
            xw.WriteElementString("xades:Description", "Verifikačné dáta pre " + data.ObjectDescription);
            xw.WriteStartElement("xades:ObjectIdentifier");
            xw.WriteElementString("xades:Identifier", verDataNSValue);
            xw.WriteEndElement();
            xw.WriteElementString("xades:MimeType", "application/xml");
            xw.WriteEndElement();
            xw.Close();
            xadesDataObjectFormatVerData = sw.ToString();

            if (nsValue != EnvelopeNamespaces.EnvelopeNS20)
            {
                xadesRef = "<ds:Reference Id=\"" + refId + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" URI=\"#" + manifestId + "\">";
                xadesRef += "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
                xadesRef += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + Core.ComputeDigest(Core.Canonicalize(dsManifest), digestAlg) + "</ds:DigestValue></ds:Reference>";

                xadesRefVerData = "<ds:Reference Id=\"" + refIdVerData + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Manifest\" URI=\"#" + manifestIdVerData + "\">";
                xadesRefVerData += "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
                xadesRefVerData += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + Core.ComputeDigest(Core.Canonicalize(dsManifestVerData), digestAlg) + "</ds:DigestValue></ds:Reference>";
            }
            else
            {
                xadesRef = "<ds:Reference Id=\"" + refId + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + verDataPngObjectId + "\">";
                xadesRef += "<ds:Transforms><ds:Transform Algorithm=\"" + b64AlgUri + "\" /></ds:Transforms>";
                xadesRef += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + srcPngDigest + "</ds:DigestValue></ds:Reference>";

                xadesRefVerData = "<ds:Reference Id=\"" + refIdVerData + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + verDataObjectId + "\">";
                xadesRefVerData += "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
                xadesRefVerData += "<ds:DigestMethod Algorithm=\"" + digestAlgUri + "\" /><ds:DigestValue>" + verDataDigest + "</ds:DigestValue></ds:Reference>";
            }
            
            dsObjects.Add(dsObject);
            dsObjects.Add(dsObjectVerData);
            if (nsValue != EnvelopeNamespaces.EnvelopeNS20)
            {
                dsManifests.Add(dsManifest);
                dsManifests.Add(dsManifestVerData);
            }
            xadesDataObjectFormats.Add(xadesDataObjectFormat);
            xadesDataObjectFormats.Add(xadesDataObjectFormatVerData);
            dsReferences.Add(xadesRef);
            dsReferences.Add(xadesRefVerData);
        }

        private void setText()
        {
            tsBtnZoomIn.ToolTipText = LanguageReader.GetString("PngVisualizer.tsBtnZoomIn.ToolTipText");
            tsBtnZoomOut.ToolTipText = LanguageReader.GetString("PngVisualizer.tsBtnZoomOut.ToolTipText");
            tsBtnFitPage.ToolTipText = LanguageReader.GetString("PngVisualizer.tsBtnFitPage.ToolTipText");
        }

        #endregion
        #region Controls events

        private void PngVisualizer_Load(object sender, EventArgs e)
        {
            this.DoubleBuffered = true;
        }

        private void tsBtnZoomIn_Click(object sender, EventArgs e)
        {
            pbPng.Zoom += pbPng.ZoomIncrement * 5;
        }

        private void tsBtnZoomOut_Click(object sender, EventArgs e)
        {
            pbPng.Zoom -= pbPng.ZoomIncrement * 5;
        }

        private void tsBtnFitPage_Click(object sender, EventArgs e)
        {
            pbPng.ZoomToFit();
        }
        #endregion

        #region Component Designer generated code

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PngVisualizer));
            this.ttPngVisualizaer = new ToolTip(this.components);
            this.lblDataDescription = new Label();
            this.tsMain = new ToolStrip();
            this.tsBtnZoomIn = new ToolStripButton();
            this.tsBtnZoomOut = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.tsBtnFitPage = new ToolStripButton();
            this.pbPng = new ImageBox();
            this.tsMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDataDescription
            // 
            this.lblDataDescription.AutoSize = true;
            this.lblDataDescription.Location = new Point(3, 3);
            this.lblDataDescription.Name = "lblDataDescription";
            this.lblDataDescription.Size = new Size(81, 13);
            this.lblDataDescription.TabIndex = 9;
            this.lblDataDescription.Text = "dataDescription";
            // 
            // tsMain
            // 
            this.tsMain.Dock = DockStyle.None;
            this.tsMain.Items.AddRange(new ToolStripItem[] {
                this.tsBtnZoomIn,
                this.tsBtnZoomOut,
                this.toolStripSeparator1,
                this.tsBtnFitPage});
            this.tsMain.Location = new Point(3, 18);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new Size(134, 27);
            this.tsMain.TabIndex = 12;
            this.tsMain.Text = "toolStrip1";
            // 
            // tsBtnZoomIn
            // 
            this.tsBtnZoomIn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsBtnZoomIn.Image = ((Image)(resources.GetObject("tsBtnZoomIn.Image")));
            this.tsBtnZoomIn.ImageScaling = ToolStripItemImageScaling.None;
            this.tsBtnZoomIn.ImageTransparentColor = Color.Magenta;
            this.tsBtnZoomIn.Name = "tsBtnZoomIn";
            this.tsBtnZoomIn.Size = new Size(29, 24);
            this.tsBtnZoomIn.Text = "toolStripButton1";
            this.tsBtnZoomIn.ToolTipText = "Zväčšiť";
            this.tsBtnZoomIn.Click += new EventHandler(this.tsBtnZoomIn_Click);
            // 
            // tsBtnZoomOut
            // 
            this.tsBtnZoomOut.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsBtnZoomOut.Image = ((Image)(resources.GetObject("tsBtnZoomOut.Image")));
            this.tsBtnZoomOut.ImageScaling = ToolStripItemImageScaling.None;
            this.tsBtnZoomOut.ImageTransparentColor = Color.Magenta;
            this.tsBtnZoomOut.Name = "tsBtnZoomOut";
            this.tsBtnZoomOut.Size = new Size(29, 24);
            this.tsBtnZoomOut.Text = "toolStripButton2";
            this.tsBtnZoomOut.ToolTipText = "Zmenšiť";
            this.tsBtnZoomOut.Click += new EventHandler(this.tsBtnZoomOut_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 27);
            // 
            // tsBtnFitPage
            // 
            this.tsBtnFitPage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsBtnFitPage.Image = ((Image)(resources.GetObject("tsBtnFitPage.Image")));
            this.tsBtnFitPage.ImageScaling = ToolStripItemImageScaling.None;
            this.tsBtnFitPage.ImageTransparentColor = Color.Magenta;
            this.tsBtnFitPage.Name = "tsBtnFitPage";
            this.tsBtnFitPage.Size = new Size(29, 24);
            this.tsBtnFitPage.Text = "toolStripButton3";
            this.tsBtnFitPage.ToolTipText = "Zobraziť celú stranu";
            this.tsBtnFitPage.Click += new EventHandler(this.tsBtnFitPage_Click);
            // 
            // pbPng
            // 
            this.pbPng.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                | AnchorStyles.Left)
                | AnchorStyles.Right)));
            this.pbPng.AutoScroll = true;
            this.pbPng.AutoSize = false;
            this.pbPng.Location = new Point(3, 48);
            this.pbPng.Name = "pbPng";
            this.pbPng.Size = new Size(450, 186);
            this.pbPng.TabIndex = 11;
            // 
            // PngVisualizer
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tsMain);
            this.Controls.Add(this.pbPng);
            this.Controls.Add(this.lblDataDescription);
            this.Name = "PngVisualizer";
            this.Size = new Size(456, 237);
            this.Load += new EventHandler(this.PngVisualizer_Load);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
