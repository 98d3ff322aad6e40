/*
 * Shows a text object read-only in a multiline box and, from the same text, builds one
 * xades:DataObjectFormat fragment and one ds:Reference fragment whose digest covers the UTF-8
 * bytes of the text. The caller runs ProcessData first and then reads ObjectData,
 * XadesDataObjectFormats, DSReferences and MimeType, and each call clears the results of the
 * previous one. The two fragments are tied together by a fresh random Reference_ id: the reference
 * carries it as its Id and the format points at it through ObjectReference. A failure during the
 * build is caught and reported as false, with its text kept in ErrorMessage.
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
    internal class TxtBpVisualizer : UserControl
    {
        /// <summary>
        /// Set by createObjects to the UTF-8 bytes of the source text, and reset to null at the
        /// start of each ProcessData call.
        /// </summary>
        public byte[] ObjectData { get { return objectData; } }
        public List<string> XadesDataObjectFormats { get { return xadesDataObjectFormats; } }
        public List<string> DSReferences { get { return dsReferences; } }

        public string MimeType { get { return mimeType; } }

        public string ErrorMessage { get { return errorMessage; } }

        string dsNS = "http://www.w3.org/2000/09/xmldsig#";
        string b64AlgUri = "http://www.w3.org/2000/09/xmldsig#base64";
        string mimeType = "text/plain; charset=UTF-8";
        string errorMessage = "";
        string digestAlgUri = "";
        List<string> xadesDataObjectFormats = new List<string>();
        List<string> dsReferences = new List<string>();

        TxtBpObject data;
        Core.DigestAlgs digestAlg;
        byte[] objectData;

        private IContainer components;
        private ToolTip ttTxtVisualizer;
        private Label lblDataDescription;
        private CheckBox cbWrapData;
        private TextBox tbData;

        public TxtBpVisualizer()
        {
            InitializeComponent();
            setText();

            // Called once by hand so that WordWrap matches the checkbox's designer default,
            // because CheckedChanged fires only when the value changes.
            cbWrapData_CheckedChanged(null, null);
        }

        private void cbWrapData_CheckedChanged(object sender, EventArgs e)
        {
            tbData.WordWrap = cbWrapData.Checked;
        }

        public bool ProcessData(TxtBpObject data, Core.DigestAlgs digestAlg)
        {
            this.digestAlg = digestAlg;
            digestAlgUri = Core.GetDigestAlgUri(this.digestAlg);

            this.data = data;
            // A blank or whitespace-only description falls back to the object id for the label.
            if (!string.IsNullOrWhiteSpace(this.data.ObjectDescription))
            {
                lblDataDescription.Text = this.data.ObjectDescription;
            }
            else
            {
                lblDataDescription.Text = this.data.ObjectId;
            }

            // Reset before the try, so a failed build leaves no output from an earlier call;
            // createObjects adds to the lists only after both fragments are finished.
            objectData = null;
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
            string xadesDataObjectFormat = "";
            string dsReference = "";

            string refId = string.Format("Reference_{0}", Guid.NewGuid().ToString());
            // The digest is taken over the raw source text, not the newline-adjusted copy shown in
            // tbData, so changes to the display never affect the digested bytes.
            string dgstValue = Core.FormatBase64(Core.ComputeDigest(Encoding.UTF8.GetBytes(data.SourceTxt), digestAlg));

            var sw1 = new StringWriter();
            var xw1 = new XmlTextWriter(sw1);

            // WriteStartDocument is never called, so the string holds only the element with no XML
            // declaration. Description and ObjectIdentifier are written only when they are
            // non-blank, while MimeType is always written.
            xw1.WriteStartElement("xades:DataObjectFormat");
            xw1.WriteAttributeString("ObjectReference", "#" + refId);
            if (!string.IsNullOrWhiteSpace(data.ObjectDescription))
            {
                xw1.WriteElementString("xades:Description", data.ObjectDescription);
            }
            if (!string.IsNullOrWhiteSpace(data.ObjectFormatIdentifier))
            {
                xw1.WriteStartElement("xades:ObjectIdentifier");
                xw1.WriteElementString("xades:Identifier", data.ObjectFormatIdentifier);
                xw1.WriteEndElement();
            }
            xw1.WriteElementString("xades:MimeType", mimeType);
            xw1.WriteEndElement();

            xw1.Close();
            xadesDataObjectFormat = sw1.ToString();

            var sw2 = new StringWriter();
            var xw2 = new XmlTextWriter(sw2);

            xw2.WriteStartElement("ds:Reference");
            xw2.WriteAttributeString("Id", refId);
            xw2.WriteAttributeString("URI", Core.UriEncode(data.ObjectId));
            xw2.WriteStartElement("ds:DigestMethod");
            xw2.WriteAttributeString("Algorithm", digestAlgUri);
            xw2.WriteEndElement();
            xw2.WriteElementString("ds:DigestValue", dgstValue);
            xw2.WriteEndElement();

            xw2.Close();
            dsReference = sw2.ToString();

            // These are the same bytes that were digested above, so hashing ObjectData with
            // digestAlg gives back the DigestValue.
            objectData = Encoding.UTF8.GetBytes(data.SourceTxt);

            xadesDataObjectFormats.Add(xadesDataObjectFormat);
            dsReferences.Add(dsReference);
        }

        private string processNewlines(string txt)
        {
            // Each \r and each \n is first replaced by a marker, and the marker is then expanded.
            // For example, "a\nb" becomes "a", Environment.NewLine, "b", and "a\r\nb" gets two
            // line breaks.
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
            this.cbWrapData.Text = "Zalomiť\u009D text";
            this.ttTxtVisualizer.SetToolTip(this.cbWrapData, "Zalomiť\u009D text");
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
            // TxtBpVisualizer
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
    }
}
