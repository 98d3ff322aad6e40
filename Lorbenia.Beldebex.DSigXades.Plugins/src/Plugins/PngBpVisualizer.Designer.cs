using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.IO;

namespace Lorbenia.Beldebex.DSigXades.Plugins
{
    internal class PngBpVisualizer : UserControl
    {
        #region Declarations

        private PngBpObject data;
        private Core.DigestAlgs digestAlg;

        private byte[] objectData = null;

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

        public byte[] ObjectData { get { return objectData; } }
        public List<string> XadesDataObjectFormats { get { return xadesDataObjectFormats; } }
        public List<string> DSReferences { get { return dsReferences; } }
        public string MimeType { get { return mimeType; } }
        public string ErrorMessage { get { return errorMessage; } }

        private string mimeType = "image/png";
        private string errorMessage = "";

        string digestAlgUri = "";

        List<string> xadesDataObjectFormats = new List<string>();
        List<string> dsReferences = new List<string>();

        #region Public methods

        public PngBpVisualizer()
        {
            InitializeComponent();
            setText();
        }

        public bool ProcessData(PngBpObject data, Core.DigestAlgs digestAlg)
        {
            this.digestAlg = digestAlg;
            digestAlgUri = Core.GetDigestAlgUri(this.digestAlg);
            this.data = data;


            if (!string.IsNullOrWhiteSpace(this.data.ObjectDescription))
            {
                lblDataDescription.Text = this.data.ObjectDescription;
            }
            else
            {
                lblDataDescription.Text = this.data.ObjectId;
            }

            objectData = null;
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
            string xadesDataObjectFormat = "";
            string xadesRef = "";

            string refId = string.Format("Reference_{0}", Guid.NewGuid().ToString());

            string srcPngDigest = Core.FormatBase64(Core.ComputeDigest(Convert.FromBase64String(data.SourcePngBase64), digestAlg));

            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);
            xw.WriteStartElement("xades:DataObjectFormat");
            xw.WriteAttributeString("ObjectReference", "#" + refId);

            if (!string.IsNullOrWhiteSpace(data.ObjectDescription))
            {
                xw.WriteElementString("xades:Description", data.ObjectDescription);
            }

            if (!string.IsNullOrWhiteSpace(data.ObjectFormatIdentifier))
            {
                xw.WriteStartElement("xades:ObjectIdentifier");
                xw.WriteElementString("xades:Identifier", data.ObjectFormatIdentifier);
                xw.WriteEndElement();
            }

            xw.WriteElementString("xades:MimeType", mimeType);
            xw.WriteEndElement();
            xw.Close();
            xadesDataObjectFormat = sw.ToString();

            sw = new StringWriter();
            xw = new XmlTextWriter(sw);
            xw.WriteStartElement("ds:Reference");
            xw.WriteAttributeString("Id", refId);
            xw.WriteAttributeString("URI", Core.UriEncode(data.ObjectId));
            xw.WriteStartElement("ds:DigestMethod");
            xw.WriteAttributeString("Algorithm", digestAlgUri);
            xw.WriteEndElement();
            xw.WriteElementString("ds:DigestValue", srcPngDigest);
            xw.WriteEndElement();
            xw.Close();
            xadesRef = sw.ToString();

            objectData = Convert.FromBase64String(data.SourcePngBase64);
            xadesDataObjectFormats.Add(xadesDataObjectFormat);
            dsReferences.Add(xadesRef);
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
            // PngBpVisualizer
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
