/*
 * Runs one interactive signing session from the input objects to a signature container. The
 * constructor matches each object to a plugin by type name; processData then adds a tab per object
 * and gathers the file bytes, the ds:Reference fragments, the xades:DataObjectFormat fragments and
 * the manifest entries. btnSign_Click asks for a certificate and builds KeyInfo, SignedProperties
 * and SignatureProperties as XML strings. It digests them into SignedInfo, then signs and verifies
 * the canonical SignedInfo, and zips the ds:Signature into an ASiC-E container with createASiC. A
 * caller may then hash GetSignatureTimeStampOctetStream and pass the resulting token to
 * AddSignatureTimestamp, which adds xades:UnsignedProperties and builds a second container. All
 * XML Ids come from the htIDs table, and the timestamp methods only work after a signature has
 * filled xadesSignatures.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml.Linq;
using System.Collections;
using System.Xml.Schema;
using System.Text;
using System.Drawing;
using Lorbenia.Beldebex.DSigXades.Utils;
using Lorbenia.Beldebex.DSigXades.Forms;
using Lorbenia.Beldebex.DSigXades.Properties;
using Lorbenia.Beldebex.DSigXades.Plugin;
using System.Collections.Generic;
using Lorbenia.Commons.Configuration;
using Lorbenia.Commons;
using System.Security.Cryptography;
using System.Reflection;

namespace Lorbenia.Beldebex.DSigXades.FormsBp
{
	internal partial class frmMain : Form
    {
        /// <summary>
        /// Show command passed to NativeMethods.ShowWindow in frmMain_Shown.
        /// </summary>
        private const uint SW_SHOW = 5;
        /// <summary>
        /// XML-DSig namespace; every fragment that uses the ds prefix declares it itself.
        /// </summary>
        private string dsNS = "http://www.w3.org/2000/09/xmldsig#";
        /// <summary>
        /// XAdES namespace; bound to the xades prefix in SignedProperties and QualifyingProperties.
        /// </summary>
        private string xadesNS = "http://uri.etsi.org/01903/v1.3.2#";
        /// <summary>
        /// Namespace of the asic:XAdESSignatures root that createASiC writes around the signature.
        /// </summary>
        private string asicNS = "http://uri.etsi.org/02918/v1.2.1#";
        /// <summary>
        /// Used as the xzep prefix namespace, as the SignatureVersion value in SignatureProperties
        /// and in the parameter text.
        /// </summary>
        private string xzepNS = "http://www.lorbenia.sk/ep/signature_formats/xades_zepbp/v1.0";
        /// <summary>
        /// ZIP bytes of the container made by btnSign_Click; null before signing and again after
        /// tsBtnDeleteSign_Click.
        /// </summary>
        private byte[] signedXmlWithASiC = null;
        /// <summary>
        /// Container rebuilt by AddSignatureTimestamp with the timestamp included; it stays null if
        /// that method fails.
        /// </summary>
        private byte[] signatureAndTimeStampWithASiCEnvelope = null;
        /// <summary>
        /// Passed unchanged to the certificate selection dialog opened in btnSign_Click.
        /// </summary>
        private string defaultFilterId = null;
        private bool ocspCheck;
        private bool crlCheck = false;
        /// <summary>
        /// Searched front to back by getPluginByObjectType, and all entries are listed in
        /// SignatureProperties and the About dialog.
        /// </summary>
        private List<PluginHostBp> plugins = null;
        /// <summary>
        /// Replaced by the constructor argument; each element needs a plugin whose TypeName equals
        /// the element's runtime type name.
        /// </summary>
        private List<object> objects = new List<object>();
        private Core.DigestAlgs digestAlg;
        /// <summary>
        /// Set once in the constructor from digestAlg; the builders below ask Core.GetDigestAlgUri
        /// again each time.
        /// </summary>
        private string digestAlgUri = "";
        /// <summary>
        /// Filled by createSignedInfo from the certificate and digest algorithm; an empty string
        /// marks a failure there, and the value is also used for the policy check and the parameter
        /// text.
        /// </summary>
        private string signatureAlgUri = "";
        /// <summary>
        /// Text shown by tsBtnSignatureParams_Click, always produced by
        /// createSignatureParametersStr.
        /// </summary>
        private string signatureParameters = "";
        /// <summary>
        /// Messages are appended with new lines; processData overwrites it, and only
        /// tsBtnDeleteSign_Click clears it.
        /// </summary>
        private string errorMessage = "";
        /// <summary>
        /// UTF-8 text of META-INF/signatures.xml from the latest createASiC call;
        /// GetSignatureTimeStampOctetStream and extendEPES2T parse it, and AddSignatureTimestamp
        /// refuses to run while it is blank.
        /// </summary>
        private string xadesSignatures = "";
        private Core.DigestAlgs ocspCertIDhashAlgorithm;
        /// <summary>
        /// DateTime.MinValue means that no signing time has been chosen yet;
        /// createSignatureParametersStr prints a placeholder in that case.
        /// </summary>
        private DateTime dtSigningTime = DateTime.MinValue;
        private string signerIdentification = "";
        private string signingCertificateB64 = "";
        /// <summary>
        /// Pairs of plugin object id and object bytes, in processData order; each pair becomes one
        /// ZIP entry.
        /// </summary>
        private List<KeyValuePair<string, byte[]>> signedFiles = new List<KeyValuePair<string, byte[]>>();
        /// <summary>
        /// Holds the KeyInfo and SignatureProperties formats first, then every plugin format;
        /// createSignedProperties copies them in this order.
        /// </summary>
        private List<string> xadesDof = new List<string>();
        /// <summary>
        /// Plugin ds:Reference strings that createSignedInfo puts between the SignedProperties and
        /// SignatureProperties references.
        /// </summary>
        private List<string> dsReferences = new List<string>();
        /// <summary>
        /// One manifest entry per accepted object, with the plugin MIME type, for
        /// META-INF/manifest.xml.
        /// </summary>
        private List<OdfManifest.FileEntry> odfFileEntries = new List<OdfManifest.FileEntry>();
        /// <summary>
        /// Passed negated to frmSettings, so the revocation settings can be edited only when the
        /// API did not supply them.
        /// </summary>
        private bool revocationCheckingFromApi = false;
        /// <summary>
        /// Passed negated to frmSettings in the same way for the language setting.
        /// </summary>
        private bool languageFromApi = false;
        /// <summary>
        /// Set only while AddSignatureTimestamp runs, and reset to null when any of its checks
        /// fail.
        /// </summary>
        private TimeStampTokenInfo tsTokenInfo = null;
        /// <summary>
        /// Created here but placed on the toolbar only when setTimerGUI gets displayGui true.
        /// </summary>
        private CheckBox cbSystemTime = new CheckBox();
        /// <summary>
        /// Like cbSystemTime, hosted on the toolbar only in timer GUI mode; it then supplies the
        /// signing time.
        /// </summary>
        private DateTimePicker dtpSystemTime = new DateTimePicker();
        /// <summary>
        /// Must contain signatureId, signatureIdKeyInfo, signatureIdSignedProperties,
        /// signatureIdSignatureProperties and the same three names prefixed with "Reference",
        /// because every fragment builder reads them.
        /// </summary>
        private System.Collections.Hashtable htIDs = null;
        /// <summary>
        /// Null until btnSign_Click finishes a signature.
        /// </summary>
        public byte[] SignedXmlWithASiC
        {
            get  { return signedXmlWithASiC; }
        }

        /// <summary>
        /// Non-null only after AddSignatureTimestamp succeeds.
        /// </summary>
        public byte[] SignatureAndTimeStampWithASiCEnvelope
        {
            get { return signatureAndTimeStampWithASiCEnvelope; }
        }

        /// <summary>
        /// Collects the messages of every failed step since the last reset.
        /// </summary>
        public string ErrorMessage
        {
            get  { return errorMessage; }
        }

        /// <summary>
        /// dtSigningTime holds local time taken from DateTime.Now or the picker, so it is converted
        /// to UTC here.
        /// </summary>
        public DateTime SigningTimeUtc
        {
            get { return dtSigningTime.ToUniversalTime(); }
        }

        /// <summary>
        /// The certificate Subject string stored by createKeyInfo.
        /// </summary>
        public string SignerIdentification
        {
            get { return signerIdentification; }
        }

        /// <summary>
        /// Plain Convert.ToBase64String of the certificate, unlike the Core.FormatBase64 text put
        /// inside the XML.
        /// </summary>
        public string SigningCertificateB64
        {
            get { return signingCertificateB64; }
        }
        /// <summary>
        /// Token details parsed by AddSignatureTimestamp; null unless the last call succeeded.
        /// </summary>
        public TimeStampTokenInfo TsTokenInfo
        {
            get { return tsTokenInfo; }
        }
       
        /// <summary>
        /// The order matters: setText runs before setSignerState so the state label ends with the
        /// state-specific text; htIDs and digestAlg are assigned before processData, which builds
        /// DataObjectFormats from htIDs and hands digestAlg to each plugin. setSignerState(false)
        /// runs while dtSigningTime is still MinValue, so the initial parameter text holds only
        /// placeholders.
        /// </summary>
        public frmMain(List<object> objs, List<PluginHostBp> plugins, Core.DigestAlgs digestAlg, bool displayGui, System.Collections.Hashtable htIDs,
            string defaultFilterId, bool ocspCheck, bool crlCheck, Core.DigestAlgs ocspCertIDhashAlgorithm, bool revocationCheckingFromApi, bool languageFromApi)
        {
            this.InitializeComponent();
            this.setText();
            this.htIDs = htIDs;
            this.setTimerGUI(displayGui);
            this.digestAlg = digestAlg;
            this.digestAlgUri = Core.GetDigestAlgUri(this.digestAlg);
            this.setSignerState(false);
            this.plugins = plugins;
            this.objects = objs;
            this.defaultFilterId = defaultFilterId;
            this.ocspCheck = ocspCheck;
            this.crlCheck = crlCheck;
            this.ocspCertIDhashAlgorithm = ocspCertIDhashAlgorithm;
            this.revocationCheckingFromApi = revocationCheckingFromApi;
            this.languageFromApi = languageFromApi;
            this.processData();
            Tools.CloseSplash();
        }

        /// <summary>
        /// Stops at the first object that has no plugin or that its plugin rejects; tabs already
        /// added stay, and the form switches to its error state. dsReferences and xadesDof are
        /// cleared first, and signedFiles and odfFileEntries are only appended to.
        /// </summary>
        private void processData()
        {
            this.dsReferences.Clear();
            this.xadesDof.Clear();
            // These two fixed formats stay first in xadesDof, ahead of any plugin formats.
            this.xadesDof.Add(createKeyInfoDof());
            this.xadesDof.Add(createSignaturePropertiesDof());
            foreach (object o in this.objects)
            {
                PluginHostBp plugin = null;
                // Type.ToString returns the full type name, which must equal the plugin's TypeName
                // exactly.
                if (this.getPluginByObjectType(o.GetType().ToString(), out plugin))
                {
                    // SetData gets the digest algorithm and current language before any other
                    // plugin getter is used for this object.
                    if (plugin.SetData(o, this.digestAlg, LanguageReader.CurrentLanguage.ToString()))
                    {
                        string objDescription = plugin.GetObjectDescription(o);
                        // Falls back to the object id when the plugin gives no description.
                        if (String.IsNullOrWhiteSpace(objDescription)) objDescription = plugin.GetObjectId(o);
                        // Keeps tab titles at 20 characters at most: a 25-character description
                        // becomes its first 17 characters plus "...".
                        if (objDescription.Length > 20) objDescription = objDescription.Substring(0, 17) + "...";
                        TabPage tp = new TabPage(objDescription);
                        Control c = plugin.Visualizer;
                        c.Dock = DockStyle.Fill;
                        tp.Controls.Add(c);
                        this.tpDocuments.TabPages.Add(tp);
                        // The object id is both the ZIP entry name and the manifest path;
                        // createASiC trims leading slashes only from the ZIP name.
                        this.signedFiles.Add(new KeyValuePair<string, byte[]>(plugin.GetObjectId(o), plugin.GetObjectData()));
                        foreach (string dsReference in plugin.GetDSRefernces()) this.dsReferences.Add(dsReference);
                        foreach (string xadesDataObjectFormat in plugin.GetXadesDataObjectFormats()) this.xadesDof.Add(xadesDataObjectFormat);
                        this.odfFileEntries.Add(new OdfManifest.FileEntry(plugin.GetObjectId(o), null, plugin.GetMimeType(), null));
                    }
                    else
                    {
                        // The splash is closed first so it cannot cover the error message box.
                        Tools.CloseSplash();
                        this.errorMessage = "processData 5: SetData error for object: " + o.GetType().ToString() + ", objectName: " + plugin.GetObjectId(o) + ". Description: " + plugin.ErrorMessage;
                        Tools.ShowMessage(null, LanguageReader.GetString("frmMain.Code.InvalidInput"), "frmMain.processData 5: SetData error for object: " + o.GetType().ToString() + ", objectId: " + plugin.GetObjectId(o) + ". Description: " + plugin.ErrorMessage, Tools.MessageType.Error);
                        this.setFormIfProcessDataError();
                        return;
                    }
                }
                else
                {
                    Tools.CloseSplash();
                    this.errorMessage = "processData 10: Unknown object: " + o.GetType().ToString();
                    Tools.ShowMessage(null, LanguageReader.GetString("frmMain.Code.InvalidInput"), "frmMain.processData 10: Unknown object: " + o.GetType().ToString(), Tools.MessageType.Error);
                    this.setFormIfProcessDataError();
                    return;
                }
            }
        }

        /// <summary>
        /// ObjectReference points at the Id of the SignedInfo reference for KeyInfo ("Reference" +
        /// key), not at KeyInfo itself. The xades prefix is left undeclared here because the
        /// SignedProperties element that wraps these fragments declares it.
        /// </summary>
        private string createKeyInfoDof()
        {
            StringWriter strWriter = new System.IO.StringWriter();
            XmlTextWriter xTxtWriter = new XmlTextWriter(strWriter);
            xTxtWriter.WriteStartElement("xades:DataObjectFormat");
            xTxtWriter.WriteAttributeString("ObjectReference", "#" + (string)this.htIDs["ReferencesignatureIdKeyInfo"]);
            xTxtWriter.WriteElementString("xades:MimeType", "application/xml");
            xTxtWriter.WriteEndElement();
            xTxtWriter.Close();
            return strWriter.ToString();
        }

        /// <summary>
        /// Same shape as createKeyInfoDof, but it targets the SignedInfo reference to
        /// SignatureProperties.
        /// </summary>
        private string createSignaturePropertiesDof()
        {
            StringWriter strWriter = new System.IO.StringWriter();
            XmlTextWriter xTxtWriter = new XmlTextWriter(strWriter);
            xTxtWriter.WriteStartElement("xades:DataObjectFormat");
            xTxtWriter.WriteAttributeString("ObjectReference", "#" + (string)this.htIDs["ReferencesignatureIdSignatureProperties"]);
            xTxtWriter.WriteElementString("xades:MimeType", "application/xml");
            xTxtWriter.WriteEndElement();
            xTxtWriter.Close();
            return strWriter.ToString();
        }

        /// <summary>
        /// Used when input or SignedInfo fails: it hides the tabs and disables signing, OK and the
        /// signature buttons, so Cancel is the only way to close.
        /// </summary>
        private void setFormIfProcessDataError()
        {
            this.tpDocuments.Visible = false;
            this.btnOK.Enabled = false;
            this.btnSign.Enabled = false;
            this.tsBtnDeleteSign.Enabled = false;
            this.tsBtnSignedXml.Enabled = false;
            this.tsBtnSignatureParams.Enabled = false;
        }

        /// <summary>
        /// Switches the label, its colours, the buttons and the accessibility text between the two
        /// states. Signing enables OK and delete and moves focus to OK; resetting does the reverse
        /// and rebuilds the parameter text with placeholders. The parameters button keeps its state
        /// in both cases.
        /// </summary>
        private void setSignerState(bool signed)
        {
            if (signed)
            {
                this.tsLblState.Text = LanguageReader.GetString("frmMain.Code.tsLblState.Text.Signed");
                this.tsMain.Items["tsLblState"].ToolTipText = LanguageReader.GetString("frmMain.Code.tsLblState.ToolTipText.Signed");
                this.tsLblState.ForeColor = Color.FromArgb(0, 128, 0);
                this.tsLblState.BackColor = Color.FromArgb(220, 255, 220);
                this.btnOK.Enabled = true;
                this.btnSign.Enabled = false;
                this.tsBtnDeleteSign.Enabled = true;
                this.tsBtnSignedXml.Enabled = true;
                this.AccessibleDescription = LanguageReader.GetString("frmMain.Code.tsLblState.Text.Signed");
                this.btnOK.Focus();
            }
            else
            {
                // A null certificate makes createSignatureParametersStr fill the certificate
                // fields and signature value with the unavailable text.
                this.createSignatureParametersStr(null, null);
                this.tsLblState.Text = LanguageReader.GetString("frmMain.Code.tsLblState.Text.Unsigned");
                this.tsMain.Items["tsLblState"].ToolTipText = LanguageReader.GetString("frmMain.Code.tsLblState.ToolTipText.Unsigned");
                this.tsLblState.ForeColor = Color.FromArgb(128, 0, 0);
                this.tsLblState.BackColor = Color.FromArgb(255, 220, 220);
                this.btnOK.Enabled = false;
                this.btnSign.Enabled = true;
                this.tsBtnDeleteSign.Enabled = false;
                this.tsBtnSignedXml.Enabled = false;
                this.AccessibleDescription = LanguageReader.GetString("frmMain.Code.tsLblState.Text.Unsigned");
            }
        }

        /// <summary>
        /// Linear search in which the first plugin with an equal TypeName wins; ph is null when it
        /// returns false.
        /// </summary>
        private bool getPluginByObjectType(string objTypeName, out PluginHostBp ph)
        {
            foreach (PluginHostBp p in this.plugins)
            {
                if (p.TypeName == objTypeName)
                {
                    ph = p;
                    return true;
                }
            }
            ph = null;
            return false;
        }

        /// <summary>
        /// Clamps to the minimum size and then to the primary screen working area, and replaces
        /// both sides when either one is out of range. With MinimumSize 450x350, a request of
        /// 400x600 becomes 450x350; with a 1366x728 working area, a request of 2000x500 becomes
        /// 1366x728.
        /// </summary>
        internal void SetWindowSize(int width, int height)
        {
            if ((this.MinimumSize.Width > width) || (this.MinimumSize.Height > height))
            {
                width = this.MinimumSize.Width;
                height = this.MinimumSize.Height;
            }
            if ((Screen.PrimaryScreen.WorkingArea.Width < width) || (Screen.PrimaryScreen.WorkingArea.Height < height))
            {
                width = Screen.PrimaryScreen.WorkingArea.Width;
                height = Screen.PrimaryScreen.WorkingArea.Height;
            }
            this.Size = new Size(width, height);
        }

        /// <summary>
        /// In GUI mode it hosts the check box and the picker on the toolbar; both inserts go at the
        /// current index of tsBtnShowTimeSetup, giving the order check box, picker, button. The
        /// check box starts checked, so the picker starts disabled and follows the clock through
        /// guiTimer.
        /// </summary>
        private void setTimerGUI(bool displayGui)
        {
            if (displayGui)
            {
                ToolStripControlHost host = new ToolStripControlHost(this.cbSystemTime);
                this.ttMain.SetToolTip(this.cbSystemTime, LanguageReader.GetString("frmMain.Code.cbSystemTime.ToolTip"));
                this.cbSystemTime.Checked = true;
                this.cbSystemTime.AccessibleName = LanguageReader.GetString("frmMain.Code.cbSystemTime.ToolTip");
                this.cbSystemTime.CheckedChanged += new System.EventHandler(this.cbSystemTime_CheckedChanged);
                this.tsMain.Items.Insert(this.tsMain.Items.IndexOf(this.tsBtnShowTimeSetup), host);
                host = new ToolStripControlHost(this.dtpSystemTime);
                this.ttMain.SetToolTip(this.dtpSystemTime, LanguageReader.GetString("frmMain.Code.dtpSystemTime.ToolTip"));
                this.dtpSystemTime.Format = DateTimePickerFormat.Custom;
                // The picker shows the date and time down to seconds with fixed separators.
                this.dtpSystemTime.CustomFormat = "dd'.' MM'.' yyyy HH':'mm':'ss";
                this.dtpSystemTime.Width = 130;
                this.dtpSystemTime.Enabled = false;
                this.dtpSystemTime.ShowUpDown = true;
                this.tsMain.Items.Insert(this.tsMain.Items.IndexOf(this.tsBtnShowTimeSetup), host);
                this.dtpSystemTime.Value = DateTime.Now;
            }
            // One chained assignment sets the timer and the visibility of all four time controls
            // from displayGui; when it is false the picker stays hidden, so signing uses
            // DateTime.Now.
            this.tsSeparator3.Visible = this.guiTimer.Enabled = this.tsBtnShowTimeSetup.Visible = this.dtpSystemTime.Visible = this.cbSystemTime.Visible = displayGui;
        }

        /// <summary>
        /// Reloads every user-visible string from LanguageReader; the settings dialog calls it
        /// again so a language change takes effect. It sets the state label to the generic text,
        /// and the constructor then replaces that in setSignerState.
        /// </summary>
        private void setText()
        {
            this.btnSign.Text = LanguageReader.GetString("frmMain.btnSign.Text");
            this.ttMain.SetToolTip(this.btnSign, LanguageReader.GetString("frmMain.btnSign.ToolTip"));
            this.btnCancel.Text = LanguageReader.GetString("frmMain.btnCancel.Text");
            this.ttMain.SetToolTip(this.btnCancel, LanguageReader.GetString("frmMain.btnCancel.ToolTip"));
            this.btnOK.Text = LanguageReader.GetString("frmMain.btnOK.Text");
            this.ttMain.SetToolTip(this.btnOK, LanguageReader.GetString("frmMain.btnOK.ToolTip"));
            this.tsLblState.Text = LanguageReader.GetString("frmMain.tsLblState.Text");
            this.tsBtnSignatureParams.Text = LanguageReader.GetString("frmMain.tsBtnSignatureParams.Text");
            this.tsBtnSignatureParams.ToolTipText = LanguageReader.GetString("frmMain.tsBtnSignatureParams.ToolTipText");
            this.tsBtnSignedXml.Text = LanguageReader.GetString("FormsBP.frmMain.tsBtnSignedXml.Text");
            this.tsBtnSignedXml.ToolTipText = LanguageReader.GetString("FormsBP.frmMain.tsBtnSignedXml.ToolTipText");
            this.tsBtnDeleteSign.Text = LanguageReader.GetString("frmMain.tsBtnDeleteSign.Text");
            this.tsBtnDeleteSign.ToolTipText = LanguageReader.GetString("frmMain.tsBtnDeleteSign.ToolTipText");
            this.tsBtnAbout.Text = LanguageReader.GetString("frmMain.tsBtnAbout.Text");
            this.tsBtnShowTimeSetup.Text = LanguageReader.GetString("frmMain.tsBtnShowTimeSetup.Text");
            this.tsBtnSettings.Text = LanguageReader.GetString("frmMain.tsBtnSettings.Text");
            this.tsBtnSettings.ToolTipText = LanguageReader.GetString("frmMain.tsBtnSettings.ToolTipText");
            this.tbBeldebexWarning.Text = LanguageReader.GetString("frmMain.tbBeldebexWarning.Text");
            this.Text = LanguageReader.GetString("frmMain.Text");
        }

        /// <summary>
        /// Writes a standalone ds:KeyInfo that declares ds and asic itself; these are the
        /// namespaces in scope at its final place in the container, so its canonical form, digested
        /// in createSignedInfo, is the same alone and in place. It also stores the signer's Subject
        /// and the Base64 certificate for the public properties.
        /// </summary>
        private string createKeyInfo(byte[] certificateData)
        {
            StringWriter stringWriter = new StringWriter();            
            X509Certificate2 signingCertificate = new X509Certificate2(certificateData);
            XmlTextWriter writer = new XmlTextWriter(stringWriter);
            writer.WriteStartElement("ds:KeyInfo");
            writer.WriteAttributeString("Id", (string)htIDs["signatureIdKeyInfo"]);
            writer.WriteAttributeString("xmlns:ds", this.dsNS);
            writer.WriteAttributeString("xmlns:asic", this.asicNS);
            writer.WriteStartElement("ds:X509Data");
            // Certificate, issuer with decimal serial number, and subject all go in one
            // ds:X509Data.
            writer.WriteElementString("ds:X509Certificate", Core.FormatBase64(certificateData));
            writer.WriteStartElement("ds:X509IssuerSerial");
            writer.WriteElementString("ds:X509IssuerName", signingCertificate.Issuer);
            writer.WriteElementString("ds:X509SerialNumber", Core.GetSerialNumberDec(signingCertificate));
            writer.WriteEndElement();
            writer.WriteElementString("ds:X509SubjectName", signingCertificate.Subject);
            writer.WriteEndElement();            
            writer.WriteEndElement();
            writer.Close();
            this.signerIdentification = signingCertificate.Subject;
            this.signingCertificateB64 = Convert.ToBase64String(certificateData);
            return stringWriter.ToString();
        }

        /// <summary>
        /// Builds SignedInfo as a string with references in this order: SignedProperties, plugin
        /// references, SignatureProperties, KeyInfo. Each reference digests the canonical form of
        /// the given fragment with digestAlg. It returns an empty string when no signature
        /// algorithm fits the certificate and digest, and btnSign_Click checks for that.
        /// </summary>
        private string createSignedInfo(byte[] certificateData, string signedProperties, string keyInfo, string signatureProperies)
        {
            // Declares ds and asic, matching what is in scope under ds:Signature inside the asic
            // root, so the bytes canonicalized here for signing match SignedInfo in its final
            // place.
            string signedInfo = "<ds:SignedInfo xmlns:ds=\"" + this.dsNS + "\" xmlns:asic=\"" + this.asicNS + "\">";
            signedInfo += "<ds:CanonicalizationMethod Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" />";
            string message = "";
            this.signatureAlgUri = Core.GetSignatureAlgUri(certificateData, this.digestAlg, out message);
            // An empty URI from Core.GetSignatureAlgUri means failure; its message is appended to
            // errorMessage.
            if (this.signatureAlgUri == "")
            {
                this.errorMessage = this.errorMessage + Environment.NewLine + message;
                return "";
            }
            signedInfo = signedInfo + "<ds:SignatureMethod Algorithm=\"" + this.signatureAlgUri + "\" />";
            // The Type URI marks this reference as pointing at XAdES SignedProperties, as the
            // XAdES format requires.
            signedInfo = signedInfo + "<ds:Reference Id=\"" + htIDs["ReferencesignatureIdSignedProperties"] + "\" Type=\"http://uri.etsi.org/01903#SignedProperties\" URI=\"#" + htIDs["signatureIdSignedProperties"] + "\">";
            signedInfo += "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
            signedInfo = signedInfo + "<ds:DigestMethod Algorithm=\"" + Core.GetDigestAlgUri(this.digestAlg) + "\" /><ds:DigestValue>" + Core.ComputeDigest(Core.Canonicalize(signedProperties), this.digestAlg) + "</ds:DigestValue>";
            signedInfo += "</ds:Reference>";
            // Plugin references are copied as given, in processData order.
            foreach (string dsReference in this.dsReferences) signedInfo += dsReference;
            signedInfo = signedInfo + "<ds:Reference Id=\"" + htIDs["ReferencesignatureIdSignatureProperties"] + "\" Type=\"http://www.w3.org/2000/09/xmldsig#SignatureProperties\" URI=\"#" + htIDs["signatureIdSignatureProperties"] + "\">";
            signedInfo += "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
            signedInfo = signedInfo + "<ds:DigestMethod Algorithm=\"" + Core.GetDigestAlgUri(this.digestAlg) + "\" /><ds:DigestValue>" + Core.ComputeDigest(Core.Canonicalize(signatureProperies), this.digestAlg) + "</ds:DigestValue>";
            signedInfo += "</ds:Reference>";
            signedInfo = signedInfo + "<ds:Reference Id=\"" + htIDs["ReferencesignatureIdKeyInfo"] + "\" Type=\"http://www.w3.org/2000/09/xmldsig#Object\" URI=\"#" + htIDs["signatureIdKeyInfo"] + "\">";
            signedInfo += "<ds:Transforms><ds:Transform Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" /></ds:Transforms>";
            signedInfo = signedInfo + "<ds:DigestMethod Algorithm=\"" + Core.GetDigestAlgUri(this.digestAlg) + "\" /><ds:DigestValue>" + Core.ComputeDigest(Core.Canonicalize(keyInfo), this.digestAlg) + "</ds:DigestValue>";
            signedInfo += "</ds:Reference></ds:SignedInfo>";
            return signedInfo;
        }

        /// <summary>
        /// Target ties the qualifying properties to the ds:Signature Id. Only signed properties go
        /// in here; extendEPES2T adds the unsigned ones later.
        /// </summary>
        private string createQualifyingPropertiesObject(string signedProperties)
        {
            string xadesObject = "<ds:Object>";
            xadesObject = xadesObject + "<xades:QualifyingProperties xmlns:xades=\"" + this.xadesNS + "\" Target=\"#" + htIDs["signatureId"] + "\">";
            xadesObject += signedProperties;
            xadesObject += "</xades:QualifyingProperties>";
            xadesObject += "</ds:Object>";
            return xadesObject;
        }

        /// <summary>
        /// Builds xades:SignedProperties, declaring ds, asic and xades, the namespaces in scope at
        /// its final place, so its digest in createSignedInfo holds. It also fixes dtSigningTime,
        /// which the parameter text and SigningTimeUtc read.
        /// </summary>
        private string createSignedProperties(byte[] certificateData)
        {
            string signedProperties = "<xades:SignedProperties Id=\"" + htIDs["signatureIdSignedProperties"] + "\" xmlns:ds=\"" + this.dsNS + "\" xmlns:asic=\"" + this.asicNS + "\" xmlns:xades=\"" + this.xadesNS + "\">";
            signedProperties += "<xades:SignedSignatureProperties>";
            X509Certificate2 signingCertificate = new X509Certificate2(certificateData);
            StringWriter strWriter = new StringWriter();
            XmlTextWriter txtWriter = new XmlTextWriter(strWriter);
            txtWriter.WriteStartElement("xades:IssuerSerial");
            txtWriter.WriteElementString("ds:X509IssuerName", signingCertificate.Issuer);
            txtWriter.WriteElementString("ds:X509SerialNumber", Core.GetSerialNumberDec(signingCertificate));
            txtWriter.WriteEndElement();
            txtWriter.Close();
            // A visible picker always supplies the time, even while it is disabled and
            // timer-driven; otherwise the current time is taken.
            if (!this.dtpSystemTime.Visible)
            {
                this.dtSigningTime = DateTime.Now;
            }
            else
            {                
                this.dtSigningTime = this.dtpSystemTime.Value;
            }
            // Written in UTC, and K then adds "Z": local 14:30:05 at UTC+02:00 is written as
            // 12:30:05Z.
            signedProperties = signedProperties + "<xades:SigningTime>" + this.dtSigningTime.ToUniversalTime().ToString("yyyy'-'MM'-'ddTHH':'mm':'ssK") + "</xades:SigningTime>";
            signedProperties += "<xades:SigningCertificate><xades:Cert>";
            // CertDigest hashes the raw certificate bytes with the same algorithm as the
            // references.
            signedProperties = signedProperties + "<xades:CertDigest><ds:DigestMethod Algorithm=\"" + Core.GetDigestAlgUri(this.digestAlg) + "\"/><ds:DigestValue>" + Core.FormatBase64(Core.ComputeDigest(certificateData, this.digestAlg)) + "</ds:DigestValue></xades:CertDigest>";
            signedProperties += strWriter.ToString();
            signedProperties += "</xades:Cert></xades:SigningCertificate>";
            // The policy block appears only when a signature policy is configured.
            if (ConfigReader.SigPolicy != null)
            {
                signedProperties += "<xades:SignaturePolicyIdentifier><xades:SignaturePolicyId>";
                signedProperties = signedProperties + "<xades:SigPolicyId><xades:Identifier>" + ConfigReader.SigPolicy.SignaturePolicyIdentifier + "</xades:Identifier></xades:SigPolicyId>";
                // The policy digest is looked up by the current digest URI, so the policy must
                // provide a value for that algorithm.
                signedProperties = signedProperties + "<xades:SigPolicyHash><ds:DigestMethod Algorithm=\"" + Core.GetDigestAlgUri(this.digestAlg) + "\" /><ds:DigestValue>" + Core.FormatBase64(ConfigReader.SigPolicy.SignaturePolicyDigestValues[Core.GetDigestAlgUri(this.digestAlg)]) + "</ds:DigestValue></xades:SigPolicyHash>";
                signedProperties += "</xades:SignaturePolicyId></xades:SignaturePolicyIdentifier>";
            }
            signedProperties += "</xades:SignedSignatureProperties><xades:SignedDataObjectProperties>";
            // KeyInfo and SignatureProperties formats come first, then plugin formats, as xadesDof
            // was filled.
            foreach (string xadesDof in this.xadesDof) signedProperties += xadesDof;
            signedProperties += "</xades:SignedDataObjectProperties></xades:SignedProperties>";
            return signedProperties;
        }

        /// <summary>
        /// Builds ds:SignatureProperties with two properties targeting the signature: the format
        /// version, which is the xzep namespace URI, and product information. It declares ds, xzep
        /// and asic so its canonical digest matches its final place.
        /// </summary>
        private string createSignatureProperies()
        {
            string signatureProperies = "<ds:SignatureProperties Id=\"" + htIDs["signatureIdSignatureProperties"] + "\" xmlns:ds=\"" + this.dsNS + "\" xmlns:xzep=\"" + this.xzepNS + "\" xmlns:asic=\"" + this.asicNS + "\">";           
            signatureProperies = signatureProperies + "<ds:SignatureProperty Target=\"#" + htIDs["signatureId"] + "\">";
            signatureProperies = signatureProperies + "<xzep:SignatureVersion>" + this.xzepNS + "</xzep:SignatureVersion>";
            signatureProperies += "</ds:SignatureProperty>";
            signatureProperies = signatureProperies + "<ds:SignatureProperty Target=\"#" + htIDs["signatureId"] + "\">";
            signatureProperies += "<xzep:ProductInfos>";
            signatureProperies += "<xzep:ProductInfo>";
            signatureProperies = signatureProperies + "<xzep:ProductName>" + typeof(XadesBpSig).FullName + "</xzep:ProductName>";
            // The product version is the executing assembly's version.
            signatureProperies = signatureProperies + "<xzep:ProductVersion>" + Assembly.GetExecutingAssembly().GetName().Version.ToString() + "</xzep:ProductVersion>";
            signatureProperies += "</xzep:ProductInfo>";
            // Lists every loaded plugin, whether or not one of its objects was signed.
            foreach (PluginHostBp plugin in this.plugins)
            {
                signatureProperies += "<xzep:ProductInfo>";
                signatureProperies = signatureProperies + "<xzep:ProductName>" + plugin.TypeName + "</xzep:ProductName>";
                signatureProperies = signatureProperies + "<xzep:ProductVersion>" + plugin.PluginVersion + "</xzep:ProductVersion>";
                signatureProperies += "</xzep:ProductInfo>";
            }
            signatureProperies += "</xzep:ProductInfos>";
            signatureProperies += "</ds:SignatureProperty>";
            signatureProperies += "</ds:SignatureProperties>";
            return signatureProperies;
        }

        /// <summary>
        /// Puts the parts together in ds:Signature order: SignedInfo, SignatureValue, KeyInfo, then
        /// one ds:Object with the qualifying properties and one with SignatureProperties. The inner
        /// fragments keep their own namespace declarations; removing redundant ones later does not
        /// change their inclusive canonical form.
        /// </summary>
        private string createSignature(string keyInfo, string signedProps, string signedInfo, string signatureValue, string signatureProperies)
        {
            string signature = "<ds:Signature Id=\"" + htIDs["signatureId"] + "\" xmlns:ds=\"" + this.dsNS + "\">";
            signature += signedInfo;
            // The SignatureValue Id is the signature Id with "SignatureValue" appended.
            signature = signature + "<ds:SignatureValue Id=\"" + htIDs["signatureId"] + "SignatureValue\">" + signatureValue + "</ds:SignatureValue>";
            signature += keyInfo;
            signature += createQualifyingPropertiesObject(signedProps);
            signature += "<ds:Object>" + signatureProperies + "</ds:Object>";            
            signature += "</ds:Signature>";
            return signature;
        }

        /// <summary>
        /// Writes asic:XAdESSignatures around the signature text, reparses it and saves it without
        /// formatting or duplicate namespace declarations; the result is stored in xadesSignatures.
        /// It then builds a new ZIP from the current signedFiles each time it is called, so the
        /// signed and the timestamped containers are built separately.
        /// </summary>
        private byte[] createASiC(string signature)
        {
            MemoryStream stream = new MemoryStream();
            XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
            writer.WriteStartDocument();
            writer.WriteStartElement("asic:XAdESSignatures");
            writer.WriteAttributeString("xmlns:asic", this.asicNS);
            // WriteRaw puts the signature text in unescaped, so it must already be well-formed
            // XML.
            writer.WriteRaw(signature);
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();            
            // Tools.RemoveBOM is applied to the written UTF-8 text before XDocument.Parse reads
            // it.
            XDocument xDoc = XDocument.Parse(Tools.RemoveBOM(Encoding.UTF8.GetString(stream.ToArray())));
            stream.Close();
            stream = new MemoryStream();
            // Unformatted output keeps whitespace from being added, and OmitDuplicateNamespaces
            // drops declarations already made by an ancestor.
            xDoc.Save(stream, SaveOptions.DisableFormatting | SaveOptions.OmitDuplicateNamespaces);
            byte[] signatures = Tools.RemoveBOM(stream.ToArray());
            stream.Close();
            this.xadesSignatures = Encoding.UTF8.GetString(signatures);

            MemoryStream streamOut = new MemoryStream();
            ZipStorer zipWriter = ZipStorer.Create(streamOut, "");
            MemoryStream streamIn = null;
            // ASiC requires the mimetype entry first and stored uncompressed, so it is added
            // before anything else with Store.
            streamIn = new MemoryStream(Encoding.UTF8.GetBytes("application/vnd.etsi.asic-e+zip"));
            zipWriter.AddStream(ZipStorer.Compression.Store, "mimetype", streamIn, DateTime.Now, "mimetype");
            string filename;
            foreach (KeyValuePair<string, byte[]> pair in this.signedFiles)
            {
                // Leading slashes are trimmed so an id such as "/doc.xml" becomes the entry
                // "doc.xml".
                filename = pair.Key.TrimStart(new char[] { '/' });
                streamIn = new MemoryStream(pair.Value);
                zipWriter.AddStream(ZipStorer.Compression.Deflate, filename, streamIn, DateTime.Now, "");
            }
            streamIn = new MemoryStream(signatures);
            // The signatures go under META-INF/signatures.xml, followed by the manifest listing
            // each signed object.
            zipWriter.AddStream(ZipStorer.Compression.Deflate, "META-INF/signatures.xml", streamIn, DateTime.Now, "");
            OdfManifest mf = new OdfManifest(this.odfFileEntries);
            streamIn = new MemoryStream(Tools.RemoveBOM(mf.GetOdfManifest()));
            zipWriter.AddStream(ZipStorer.Compression.Deflate, "META-INF/manifest.xml", streamIn, DateTime.Now, "");
            zipWriter.Close();
            return streamOut.ToArray();
        }

        /// <summary>
        /// Builds the localized, indented text for the parameters dialog. A null certificate gives
        /// the unavailable text for the algorithm, issuer, serial, subject and signature value. The
        /// signing time depends only on dtSigningTime and is shown in local time.
        /// </summary>
        private void createSignatureParametersStr(byte[] certificateData, string signatureValue)
        {
            string sigParams = "";
            string sigAlg = "";
            string issuerName = "";
            string serialNumber = "";
            string subjectName = "";
            string signingTime = "";
            if (certificateData == null)
            {
                sigAlg = LanguageReader.GetString("frmMain.Code.SigParams.UnavailableValue");
                issuerName = LanguageReader.GetString("frmMain.Code.SigParams.UnavailableValue");
                serialNumber = LanguageReader.GetString("frmMain.Code.SigParams.UnavailableValue");
                subjectName = LanguageReader.GetString("frmMain.Code.SigParams.UnavailableValue");
                signingTime = LanguageReader.GetString("frmMain.Code.SigParams.UnavailableValue");
                signatureValue = LanguageReader.GetString("frmMain.Code.SigParams.UnavailableValue");
            }
            else
            {
                sigAlg = this.signatureAlgUri;
                X509Certificate2 signingCertificate = new X509Certificate2(certificateData);
                issuerName = signingCertificate.Issuer;
                serialNumber = Core.GetSerialNumberDec(signingCertificate);
                subjectName = signingCertificate.Subject;
            }
            // MinValue marks an unset time; any other value is converted to local time for
            // display.
            if (this.dtSigningTime != DateTime.MinValue)
            {
                DateTime tmpDt = dtSigningTime.ToLocalTime();
                signingTime = tmpDt.ToString("dd. MM. yyyy HH:mm:ss");
            }
            else
            {
                signingTime = LanguageReader.GetString("frmMain.Code.SigParams.UnavailableValue");
            }
            sigParams = sigParams + LanguageReader.GetString("frmMain.Code.SigParams.SignatureFormatSpec") + " " + this.xzepNS + Environment.NewLine;
            sigParams = sigParams + "     " + LanguageReader.GetString("frmMain.Code.SigParams.TransformAlgId") + " http://www.w3.org/TR/2001/REC-xml-c14n-20010315" + Environment.NewLine;
            sigParams = sigParams + "     " + LanguageReader.GetString("frmMain.Code.SigParams.SignatureAlgId") + " " + sigAlg + Environment.NewLine + Environment.NewLine;
            // Policy lines appear only when a signature policy is configured, listing its id,
            // digest, validity window, signing-time rule and info location.
            if (ConfigReader.SigPolicy != null)
            {
                sigParams = sigParams + LanguageReader.GetString("frmMain.Code.SigParams.SignaturePolicy") + " " + Environment.NewLine;
                sigParams = sigParams + "     " + LanguageReader.GetString("frmMain.Code.SigParams.SignaturePolicyId") + " " + ConfigReader.SigPolicy.SignaturePolicyIdentifier + Environment.NewLine;
                sigParams = sigParams + "     " + LanguageReader.GetString("frmMain.Code.SigParams.SignaturePolicyDigestAlgId") + " " + Core.GetDigestAlgUri(this.digestAlg) + Environment.NewLine;
                sigParams = sigParams + "     " + LanguageReader.GetString("frmMain.Code.SigParams.SignaturePolicyDigestValue") + " " + ConfigReader.SigPolicy.SignaturePolicyDigestValues[Core.GetDigestAlgUri(this.digestAlg)] + Environment.NewLine;
                sigParams = sigParams + "     " + LanguageReader.GetString("frmMain.Code.SigParams.SignaturePolicyNotBefore") + " " + ConfigReader.SigPolicy.SignaturePolicyNotBefore.ToString("dd. MM. yyyy HH:mm:ss") + Environment.NewLine;
                sigParams = sigParams + "     " + LanguageReader.GetString("frmMain.Code.SigParams.SignaturePolicyNotAfter") + " " + ConfigReader.SigPolicy.SignaturePolicyNotAfter.ToString("dd. MM. yyyy HH:mm:ss") + Environment.NewLine;
                sigParams = sigParams + "     " + LanguageReader.GetString("frmMain.Code.SigParams.SigningTimeMandatory") + " " + (ConfigReader.SigPolicy.SignaturePolicySigningTime ? LanguageReader.GetString("frmMain.Code.SigParams.SigningTimeMandatoryYes") : LanguageReader.GetString("frmMain.Code.SigParams.SigningTimeMandatoryNo")) + Environment.NewLine;
                sigParams = sigParams + "     " + LanguageReader.GetString("frmMain.Code.SigParams.SignaturePolicyInfo") + " " + ConfigReader.SigPolicy.SignaturePolicyUrl + Environment.NewLine + Environment.NewLine;
            }
            sigParams = sigParams + LanguageReader.GetString("frmMain.Code.SigParams.SignatureValue") + " " + signatureValue + Environment.NewLine + Environment.NewLine;
            sigParams = sigParams + LanguageReader.GetString("frmMain.Code.SigParams.SignerCertificateId") + Environment.NewLine;
            sigParams = sigParams + "     " + LanguageReader.GetString("frmMain.Code.SigParams.Issuer") + " " + issuerName + Environment.NewLine;
            sigParams = sigParams + "     " + LanguageReader.GetString("frmMain.Code.SigParams.SerialNumber") + " " + serialNumber + Environment.NewLine;
            sigParams = sigParams + "     " + LanguageReader.GetString("frmMain.Code.SigParams.Subject") + " " + subjectName + Environment.NewLine;
            sigParams = sigParams + Environment.NewLine + LanguageReader.GetString("frmMain.Code.SigParams.SigningTime") + " " + signingTime;
            this.signatureParameters = sigParams;
        }

        /// <summary>
        /// Returns the bytes that a signature timestamp's message imprint must cover: the
        /// ds:SignatureValue element from xadesSignatures, canonicalized with the namespaces in
        /// scope from its ancestors. It returns null when there is no SignatureValue or when
        /// canonicalization throws, and AddSignatureTimestamp hashes the result.
        /// </summary>
        public byte[] GetSignatureTimeStampOctetStream()
        {
            XmlTextReader xtr = new XmlTextReader(this.xadesSignatures, XmlNodeType.Element, null);
            xtr.Normalization = true;
            XmlDocument doc = new XmlDocument();
            doc.Load(xtr);
            xtr.Close();
            XmlNamespaceManager nsManager = new XmlNamespaceManager(doc.NameTable);
            nsManager.AddNamespace("xades", this.xadesNS);
            nsManager.AddNamespace("ds", this.dsNS);
            nsManager.AddNamespace("xzep", this.xzepNS);
            nsManager.AddNamespace("asic", this.asicNS);
            // The absolute path requires the asic root directly around a single ds:Signature, as
            // createASiC writes it.
            XmlNode node = doc.SelectSingleNode("/asic:XAdESSignatures/ds:Signature/ds:SignatureValue", nsManager);
            if (node == null) return null;
                        
            try
            {
                return ((MemoryStream)canonicalize(beforeCanonicalize(node))).ToArray();
            }
            catch { return null; }
        }

        /// <summary>
        /// Copies inputNode into a standalone document and adds the xmlns attributes that inclusive
        /// C14N would render for it inside its source document. Phase one binds prefixes used
        /// inside the copy to ancestor namespaces; phase two copies every other xmlns attribute
        /// from the ancestors, and the nearest one wins. For SignatureValue, whose copy already
        /// declares ds, phase two adds xmlns:asic from the root.
        /// </summary>
        private XmlDocument beforeCanonicalize(XmlNode inputNode)
        {
            Hashtable nodeNamespaces = new System.Collections.Hashtable();
		    Hashtable documentNamespaces = new System.Collections.Hashtable();
    		
            XmlNode node = inputNode;
            string key;
            XmlTextReader xtr = new XmlTextReader(node.OuterXml, System.Xml.XmlNodeType.Element, null);
            xtr.Normalization = true;
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.Load(xtr);
            // Records, for each element ancestor, its own prefix binding; the nearest ancestor's
            // binding is kept for each prefix.
            while (node.ParentNode != null && node.ParentNode.NodeType != XmlNodeType.Document)
            {
                node = node.ParentNode;
                if (node.Prefix.Length == 0) key = "xmlns";
                else key = "xmlns:" + node.Prefix;
                if (!nodeNamespaces.Contains(key)) nodeNamespaces.Add(key, node.NamespaceURI);
            }
            XmlParserContext ctx = new XmlParserContext(null, null, null, XmlSpace.Preserve);
            xtr = new XmlTextReader(doc.DocumentElement.OuterXml, XmlNodeType.Element, ctx);
            while (xtr.Read())
            {
                if (xtr.NodeType == XmlNodeType.Element)
                {
                    bool bDo=true;
                    // An element whose namespace URI already equals some root attribute value is
                    // skipped.
                    for (int i = 0; i < doc.DocumentElement.Attributes.Count && bDo != false; i++)
                    {
                        if (doc.DocumentElement.Attributes[i].Value == xtr.NamespaceURI) bDo=false;
                    }
                    if (bDo && xtr.NamespaceURI.Length != 0)
                    {
                        if (xtr.Prefix.Length == 0) key = "xmlns";                            
                        else key = "xmlns:" + xtr.Prefix;
                        // A declaration is added only when the ancestor binding for the element's
                        // prefix has the same URI.
                        if (nodeNamespaces.Contains(key) && (((string)nodeNamespaces[key]) == xtr.NamespaceURI))
                        {
                            XmlAttribute a = doc.CreateAttribute(key);
                            a.Value = xtr.NamespaceURI;
                            doc.DocumentElement.Attributes.Append(a);
                        }
                    }
                }
            }
            xtr.Close();
            node = doc.DocumentElement;
            if (node.Attributes != null)
            {
                foreach (XmlAttribute a in node.Attributes)
                {
                    // These are the declarations the copy now has, so the ancestor pass below does
                    // not repeat them.
                    if (a.Name.StartsWith("xmlns") && !documentNamespaces.Contains(a.Name)) documentNamespaces.Add(a.Name, a.Value);
                }
            }
            nodeNamespaces.Clear();
            node = inputNode;
            // This walk reaches the document node, whose Attributes is null, which is why the null
            // check is needed.
            while (node.ParentNode != null)
            {
                node = node.ParentNode;
                if (node.Attributes != null)
                {
                    foreach (XmlAttribute a in node.Attributes)
                    {
                        if (a.Name.StartsWith("xmlns") && !documentNamespaces.Contains(a.Name) && !nodeNamespaces.Contains(a.Name)) 
                            nodeNamespaces.Add(a.Name, a.Value);
                    }
                }
            }
            foreach (string a in nodeNamespaces.Keys)
            {
                XmlAttribute atr = doc.CreateAttribute(a);
                atr.Value = (string)nodeNamespaces[a];
                doc.DocumentElement.Attributes.Append(atr);
            }
            return doc;
        }

        /// <summary>
        /// Inclusive C14N without comments; the caller casts the output stream to MemoryStream.
        /// </summary>
        private System.IO.Stream canonicalize(XmlDocument xml)
        {
            XmlDsigC14NTransform canMethod = new XmlDsigC14NTransform(false);
            canMethod.LoadInput(xml);
            return (System.IO.Stream)canMethod.GetOutput();
        }

        /// <summary>
        /// Checks the token step by step and throws on the first failed check: a signature exists,
        /// the token parses, the token validates, and its TSA policy is known. Next the imprint
        /// algorithm must be allowed and the imprint must equal the hash of
        /// GetSignatureTimeStampOctetStream. On failure it appends the message, clears tsTokenInfo
        /// and returns false with both containers unchanged.
        /// </summary>
        internal bool AddSignatureTimestamp(byte[] tsToken, byte[] tsCert)
        {
            string signatureUnsignedProperties = null;
            try
            {
                string message = "";
                if (String.IsNullOrWhiteSpace(this.xadesSignatures)) throw new Exception("signature is null or empty");
                this.tsTokenInfo = Tsp.GetTimeStampTokenInfo(tsToken, tsCert, out message);
                if (this.tsTokenInfo == null) throw new Exception(message);
                if (!Tsp.ValidateTimeStampToken(this.tsTokenInfo.TsToken, out message)) throw new Exception(message);
                // SetTsaPolicy must succeed before the next checks, because they read
                // ConfigReader.TsaPolicy.
                if (!ConfigReader.SetTsaPolicy(this.tsTokenInfo.TsaPolicy)) throw new Exception("unknown token tsa policy '" + this.tsTokenInfo.TsaPolicy + "'.");
                // The hash uses the token's own imprint algorithm, and the result is compared with
                // MessageImprint in Base64.
                string newHash = Convert.ToBase64String(Core.ComputeDigest(this.GetSignatureTimeStampOctetStream(), this.tsTokenInfo.MessageImprintDigestAlg));
                if (!ConfigReader.TsaPolicy.MessageImprintAlgorithmConstraints.Contains(Core.GetDigestAlgUri(this.tsTokenInfo.MessageImprintDigestAlg))) 
                    throw new Exception("unsupported hash algorithm '" + Core.GetDigestAlgUri(this.tsTokenInfo.MessageImprintDigestAlg) + "' by time stamp signature policy '" + this.tsTokenInfo.TsaPolicy + "'.");
                string tokenHash = Convert.ToBase64String(this.tsTokenInfo.MessageImprint);
                if (newHash != tokenHash) 
                    throw new Exception("different hash value='" + newHash + "' != '" + tokenHash + "'.");
                // On success createASiC also replaces xadesSignatures with the timestamped
                // signature text, while signedXmlWithASiC keeps the plain one.
                signatureUnsignedProperties = this.extendEPES2T(this.tsTokenInfo.TsToken);
                this.signatureAndTimeStampWithASiCEnvelope = this.createASiC(signatureUnsignedProperties);
                return true;
            }
            catch(Exception ex)
            {
                this.errorMessage = this.errorMessage + Environment.NewLine + "frmMain.AddSignatureTimestamp: " + ex.Message;
                this.tsTokenInfo = null;
                return false;
            }
        }

        /// <summary>
        /// Parses xadesSignatures, appends UnsignedProperties as the last child of
        /// QualifyingProperties, after SignedProperties, and returns the root's inner XML, the
        /// ds:Signature text, so createASiC can wrap it again.
        /// </summary>
        private string extendEPES2T(byte[] tsToken)
        {
            XmlTextReader xtr = new XmlTextReader(this.xadesSignatures, XmlNodeType.Element, null);
            xtr.Normalization = true;
            XmlDocument doc = new XmlDocument();
            doc.Load(xtr);
            xtr.Close();
            XmlNamespaceManager nsManager = new XmlNamespaceManager(doc.NameTable);
            nsManager.AddNamespace("xades", this.xadesNS);
            nsManager.AddNamespace("ds", this.dsNS);
            XmlNode node = doc.SelectSingleNode("/.//xades:QualifyingProperties", nsManager);
            // Reuses the prefix already bound to the XAdES namespace, so the new elements are
            // written with the same prefix and no new declaration.
            string prefix = doc.SelectSingleNode(".//xades:QualifyingProperties", nsManager).GetPrefixOfNamespace(this.xadesNS);
            XmlNode unsignedProperties = this.createUnsignedProperties(doc, prefix, tsToken);
            node.AppendChild(unsignedProperties);
            return doc.DocumentElement.InnerXml;
        }

        /// <summary>
        /// Builds
        /// UnsignedProperties/UnsignedSignatureProperties/SignatureTimeStamp/EncapsulatedTimeStamp
        /// in the given document. The timestamp Id is the signature Id with "SignatureTimeStamp"
        /// appended, and the token is Base64 text.
        /// </summary>
        private XmlNode createUnsignedProperties(XmlDocument xmlDoc, string prefix, byte[] tsToken)
        {
            string signatureId = (string)htIDs["signatureId"];
            XmlElement unsignedProperties = xmlDoc.CreateElement(prefix, "UnsignedProperties", this.xadesNS);
            XmlElement unsignedSignatureProperties = xmlDoc.CreateElement(prefix, "UnsignedSignatureProperties", this.xadesNS);
            XmlElement timeStamp = xmlDoc.CreateElement(prefix, "SignatureTimeStamp", this.xadesNS);
            timeStamp.SetAttribute("Id", signatureId + "SignatureTimeStamp");
            XmlElement encTS = xmlDoc.CreateElement(prefix, "EncapsulatedTimeStamp", this.xadesNS);
            XmlText value = xmlDoc.CreateTextNode(Core.FormatBase64(tsToken));
            encTS.AppendChild(value);
            timeStamp.AppendChild(encTS);
            unsignedSignatureProperties.AppendChild(timeStamp);
            unsignedProperties.AppendChild(unsignedSignatureProperties);
            return unsignedProperties;
        }

        /// <summary>
        /// Runs a full signing after the user picks a certificate. The three fragments are built
        /// before SignedInfo because it digests them; the policy check follows SignedInfo because
        /// that sets signatureAlgUri. The canonical SignedInfo is then signed, verified and packed.
        /// Early returns skip the final frmMain_Shown call, which runs after success, a cancelled
        /// dialog or an exception.
        /// </summary>
        private void btnSign_Click(object sender, EventArgs e)
        {
            try
            {
                DateTime? signTime = null;
                // The picker time goes to the certificate dialog only when the user chose a manual
                // time, that is, with the check box cleared; otherwise the current time is used.
                if (this.dtpSystemTime.Visible && this.dtpSystemTime.Enabled) signTime = this.dtpSystemTime.Value;
                frmEnumCerts frm = new frmEnumCerts(this.defaultFilterId, signTime != null ? (DateTime)signTime : System.DateTime.Now, this.ocspCheck, this.crlCheck, this.ocspCertIDhashAlgorithm);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    this.btnSign.Enabled = false;
                    string keyInfo = this.createKeyInfo(frm.SelectedCertificate);
                    string signedProperties = this.createSignedProperties(frm.SelectedCertificate);
                    string signatureProperies = this.createSignatureProperies();
                    string signedInfo = this.createSignedInfo(frm.SelectedCertificate, signedProperties, keyInfo, signatureProperies);
                    // An empty SignedInfo has no supported signature algorithm, so the form goes
                    // to its error state instead of letting the user retry.
                    if (signedInfo == "")
                    {
                        Tools.ShowMessage(this, LanguageReader.GetString("frmMain.Code.SignError"), this.errorMessage, Tools.MessageType.Error);
                        this.setFormIfProcessDataError();
                        return;
                    }
                    int keyLength = Core.GetSignatureAlgKeyLength(frm.SelectedCertificate);
                    // With a configured policy, the algorithm URI and key length must meet its
                    // constraints; the user may retry with another certificate.
                    if (ConfigReader.SigPolicy != null && !ConfigReader.SigPolicy.CheckAlgorithmConstraints(this.signatureAlgUri, keyLength))
                    {
                        this.errorMessage = "frmMain.btnSign_Click 1: Invalid signature algorithm (" + this.signatureAlgUri + ") or key length (" + keyLength + ") for specified signature policy.";
                        Tools.ShowMessage(this, LanguageReader.GetString("frmMain.Code.InvalidSignatureAlg"), this.errorMessage, Tools.MessageType.Error);
                        this.btnSign.Enabled = true;
                        return;
                    }                   
                    // The signature covers the canonical bytes of SignedInfo, read here into one
                    // array.
                    Stream canonicalizedSignedInfo = Core.Canonicalize(signedInfo);
                    byte[] canonicalizedSignedInfoBytes = new byte[canonicalizedSignedInfo.Length];
                    canonicalizedSignedInfo.Read(canonicalizedSignedInfoBytes, 0, canonicalizedSignedInfoBytes.Length);
                    canonicalizedSignedInfo.Close();
                    // TopMost is off while Core.Sign runs and is restored on every path after it.
                    TopMost = false;                    
                    string message = "";
                    byte[] sign = Core.Sign(frm.SelectedCertificate, canonicalizedSignedInfoBytes, this.digestAlg, out message);
                    if (sign == null)
                    {
                        this.errorMessage = this.errorMessage + Environment.NewLine + "frmMain.btnSign_Click 1: " + message;                        
                        Tools.ShowMessage(this, LanguageReader.GetString("frmMain.Code.SignError"), message, Tools.MessageType.Error);
                        TopMost = true;
                        this.btnSign.Enabled = true;
                        return;
                    }
                    TopMost = true;                    
                    // The new signature is checked against the same canonical bytes before
                    // anything is stored.
                    if (!Core.VerifySign(frm.SelectedCertificate, sign, canonicalizedSignedInfoBytes, this.digestAlg, out message))
                    {
                        this.errorMessage = this.errorMessage + Environment.NewLine + "frmMain.btnSign_Click 5: " + message;    
                        Tools.ShowMessage(this, LanguageReader.GetString("frmMain.Code.VerifySignError"), message, Tools.MessageType.Error);
                        this.btnSign.Enabled = true;
                        return;
                    }                    
                    // The signature value is embedded as FormatBase64 text, and the parameters
                    // show plain Base64.
                    string signature = this.createSignature(keyInfo, signedProperties, signedInfo, Core.FormatBase64(sign), signatureProperies);
                    this.signedXmlWithASiC = this.createASiC(signature);
                    this.createSignatureParametersStr(frm.SelectedCertificate, Convert.ToBase64String(sign));
                    this.setSignerState(true);
                }
            }
            catch (Exception ex)
            {
                this.errorMessage = this.errorMessage + Environment.NewLine + "frmMain.btnSign_Click 100: exception: " + ex.ToString();    
                Tools.ShowMessage(this, LanguageReader.GetString("frmMain.Code.VerifySignError"), ex.ToString(), Tools.MessageType.Error);
                TopMost = true;
                this.btnSign.Enabled = true;
            }
            frmMain_Shown(sender, e);
        }

        /// <summary>
        /// Setting DialogResult closes the modal form; OK is enabled only in the signed state.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;            
        }

        /// <summary>
        /// Closes with Cancel; CancelButton also routes Esc here.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Fires every 1000 ms while enabled, keeping the picker on the current time.
        /// </summary>
        private void guiTimer_Tick(object sender, EventArgs e)
        {
            this.dtpSystemTime.Value = System.DateTime.Now;            
        }

        /// <summary>
        /// Calls CleanUp once per object that has a plugin, so a plugin shared by several objects
        /// is cleaned once for each of them.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (object o in this.objects)
            {
                PluginHostBp plugin = null;
                if (this.getPluginByObjectType(o.GetType().ToString(), out plugin))
                {
                    plugin.CleanUp();
                }
            }
        }

        /// <summary>
        /// When another thread owns the foreground window, its input is attached to this thread so
        /// BringWindowToTop and ShowWindow take effect, and it is detached afterwards.
        /// btnSign_Click calls this again to bring the form back after its dialogs.
        /// </summary>
        private void frmMain_Shown(object sender, EventArgs e)
        {
            IntPtr hwnd = this.Handle;
            uint foreWinthreadID = NativeMethods.GetWindowThreadProcessId(NativeMethods.GetForegroundWindow(), IntPtr.Zero);
            uint myThreadThreadID = NativeMethods.GetCurrentThreadId();
            if (foreWinthreadID != myThreadThreadID)
            {
                NativeMethods.AttachThreadInput(foreWinthreadID, myThreadThreadID, true);
                NativeMethods.BringWindowToTop(hwnd);
                NativeMethods.ShowWindow(hwnd, SW_SHOW);
                NativeMethods.AttachThreadInput(foreWinthreadID, myThreadThreadID, false);
            }
            else
            {
                NativeMethods.BringWindowToTop(hwnd);
                NativeMethods.ShowWindow(hwnd, SW_SHOW);
            }
        }

        /// <summary>
        /// Shows the text last built by createSignatureParametersStr.
        /// </summary>
        private void tsBtnSignatureParams_Click(object sender, EventArgs e)
        {
            frmSigParams frm = new frmSigParams(this.signatureParameters);
            frm.ShowDialog();
        }

        /// <summary>
        /// Enabled only in the signed state, so the container exists here and is shown as Base64.
        /// </summary>
        private void tsBtnSignedXml_Click(object sender, EventArgs e)
        {            
            frmSignature frm = new frmSignature(Convert.ToBase64String(this.signedXmlWithASiC), true);
            frm.ShowDialog();
        }

        /// <summary>
        /// Clears the error text, the signature text and both containers, then resets the UI to
        /// unsigned so a new signature can be made.
        /// </summary>
        private void tsBtnDeleteSign_Click(object sender, EventArgs e)
        {
            this.errorMessage = "";
            this.xadesSignatures = "";
            this.signedXmlWithASiC = null;
            this.signatureAndTimeStampWithASiCEnvelope = null;
            this.setSignerState(false);
        }

        /// <summary>
        /// Lists the plugins as numbered lines of the form "1. TypeName, version" for the About
        /// dialog.
        /// </summary>
        private void tsBtnAbout_Click(object sender, EventArgs e)
        {
            string plugins = "";
            int i = 1;
            foreach (PluginHostBp p in this.plugins)
            {
                plugins += i.ToString() + ". " + p.TypeName + ", " + p.PluginVersion + Environment.NewLine;
                i++;
            }
            frmAbout frmAbout = new frmAbout(plugins);
            frmAbout.ShowDialog();
        }

        private void tsBtnShowTimeSetup_Click(object sender, EventArgs e)
        {
            Tools.ShowDatetime();
        }

        /// <summary>
        /// Checked: the timer runs, the picker is locked to the clock and the time setup button
        /// shows. Cleared: the timer stops and the picker becomes editable, so its value is used as
        /// the signing time.
        /// </summary>
        private void cbSystemTime_CheckedChanged(object sender, EventArgs e)
        {
            this.guiTimer.Enabled = this.tsBtnShowTimeSetup.Visible = this.cbSystemTime.Checked;
            this.dtpSystemTime.Enabled = !this.cbSystemTime.Checked;
        }

        /// <summary>
        /// Revocation and language settings are editable only when the API did not fix them; after
        /// OK the texts are reloaded, and this handler reads no other value back.
        /// </summary>
        private void tsBtnSettings_Click(object sender, EventArgs e)
        {            
            frmSettings frm = new frmSettings("https://www.slovensko.sk", NetworkSettings.Proxy, !this.languageFromApi, !this.revocationCheckingFromApi, ocspCheck, crlCheck, this.ocspCertIDhashAlgorithm);
            frm.Owner = this;
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.setText();                              
            }
        }
    }
}
