/*
 * Shows a signed electronic document as a tree: a SplitContainer holds the TreeView tvXades on the
 * left, and selecting a node docks the control stored in that node's Tag, under a shared header,
 * in the right panel. Both constructors set the UI language, store the input string and call
 * processData, which detects the document type and dispatches to one process method per format;
 * those methods call each other for nested content and add nodes through createNode or
 * addTreeNode. The XmlNamespaceManager field nsMgr is shared state: methods replace it or rebind
 * prefixes such as xzep and xzepds on it, and every XPath query reads it, so the order of calls
 * decides what a prefix resolves to. A failure inside one envelope or CAdES signature gives its
 * node image index 16 and clears that node's children.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.Xml;
using Lorbenia.Beldebex.BCCrypto.Asn1;
using Lorbenia.Beldebex.BCCrypto.Asn1.X509;
using Lorbenia.Beldebex.BCCrypto.X509;
using Lorbenia.Beldebex.BCCrypto.Crypto;
using Lorbenia.Beldebex.BCCrypto.Crypto.Digests;
using Lorbenia.Beldebex.BCCrypto.Tsp;
using Lorbenia.Beldebex.BCCrypto.Cms;

using Lorbenia.Beldebex.DViewerCore.Utils;
using Lorbenia.Beldebex.DViewerCore.UIControls.Xades;
using Lorbenia.Beldebex.DViewerCore.UIControls.DataObjects;
using Lorbenia.Beldebex.DViewerCore.UIControls.Cades;
using Lorbenia.Beldebex.AuthorizationInfo.Utils.Cades;
using Lorbenia.Kep.DSigner.Xades.Plugins.Xml;

namespace Lorbenia.Beldebex.DViewerCore.UIControls
{
    /// <summary>
    /// Main user control for beldebex-deliveryviewer.
    /// </summary>
    public class ucMain : UserControl
    {
        #region Constants

        // XPath for Signature node
        private const string xpathSignature = "//ds:Signature";
        // XPath for UnsignedSignatureProperties node
        private const string xpathUnsignedSignatureProperties = "//ds:Signature/ds:Object/xades:QualifyingProperties/xades:UnsignedProperties/xades:UnsignedSignatureProperties";
        // verification data object versions of a data object:
        //      xzepxml10:XMLVerificationDataReferences/xzepxml10:VisualTransformReference
        //      xzepxml20:XMLVerificationDataReferences/xzepxml20:VisualTransformReference
        //      xzepfo10:FOVerificationDataReferences/xzepfo10:VisualTransformReference
        private const string xzepxml10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_xml/v1.0";
        /// <summary>
        /// Compared in getSignedDataObjectInfos with the identifier of a verification-data object;
        /// when it matches, the prefix xzepxml20 is bound to this value and the VisualTransformType
        /// element text is read, unlike the 1.0 variant, which leaves that type empty.
        /// </summary>
        private const string xzepxml20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_xml/v2.0";
        /// <summary>
        /// Third accepted verification-data identifier; when it matches, getSignedDataObjectInfos
        /// binds xzepfo10 to it, reads the reference under FOVerificationDataReferences and sets
        /// the transform type to the fixed text "FO".
        /// </summary>
        private const string xzepfo10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex_fo/v1.0";
        #endregion

        #region Fields

        /// <summary>
        /// Holds the input exactly as passed to the constructor, before DocUtility.PrepareData
        /// changes processData's local copy; it stays null if the constructor throws before the
        /// assignment.
        /// </summary>
        private string data;
        /// <summary>
        /// Created per XML document by processData, processSkTalkMessage and processAsic and then
        /// shared by every helper; prefixes such as xzep, xzepds, mc, sktalk, unauthorized and dr
        /// are added or rebound on it as nested content is processed, so a prefix means whatever
        /// the last binding set.
        /// </summary>
        private XmlNamespaceManager nsMgr = null;
        /// <summary>
        /// Only the constructor taking Parameters assigns this, so every read
        /// (ShowCertificateParms, ExpandedTree, FileName) first checks it for null; with the
        /// language-code constructor those options stay off and ASiC gets an empty file name.
        /// </summary>
        private Lorbenia.Beldebex.DViewerCore.Utils.Parameters parms = null;

        /// <summary>
        /// Owns the image list and the context menu, both created with it in InitializeComponent,
        /// and is disposed by Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer scMain;
        /// <summary>
        /// Each node's Tag, when set, is the Control that tvXades_AfterSelect docks into the right
        /// panel; nodes whose Tag is null show an empty panel.
        /// </summary>
        private System.Windows.Forms.TreeView tvXades;
        /// <summary>
        /// Icons are addressed by the int value of TreeImageType; index 16, the bad-folder key in
        /// InitializeComponent, is also set directly on envelope and signature nodes whose
        /// processing failed.
        /// </summary>
        private System.Windows.Forms.ImageList ilTreeView;
        /// <summary>
        /// Attached by addDataFileNode only to XML and XDC nodes whose object node holds a delivery
        /// report; its single item runs validateMsgContToolStripMenuItem_Click.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cmsTreeView;
        private System.Windows.Forms.ToolStripMenuItem validateMsgContToolStripMenuItem;
        /// <summary>
        /// Lets the user pick the message container file whose canonical digest is checked against
        /// the selected delivery report; its filter text is replaced from resources in setText.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog ofdOpenMessageContainer;
        #endregion

        #region Properties

        /// <summary>
        /// False after an unknown document type, a data-signature decomposition error, or an SKTalk
        /// body that adds no direct child node; exceptions caught by the constructor and
        /// per-envelope failures leave it true.
        /// </summary>
        public bool IsDocumentLoaded
        {
            get
            {
                return isDocumentLoaded;
            }
        }
        /// <summary>
        /// Returns the constructor's input unchanged, not the string DocUtility.PrepareData
        /// produced for parsing.
        /// </summary>
        public string Data
        {
            get
            {
                return data;
            }
        }

        #endregion

        #region Instances

        // true if document is successfully loaded
        private bool isDocumentLoaded = true;
        // user control common usage;
        private ucHeader header = new ucHeader();
        // xades content is processed there for processing and displaying,
        // these items are not controls and are common for all XadesContent
        private Lorbenia.Beldebex.DViewerCore.Utils.DataObjectInfoList doInfos = new Lorbenia.Beldebex.DViewerCore.Utils.DataObjectInfoList();
        /// <summary>
        /// Maps a data-target Id to the Id of the verification object that names it through
        /// DataTarget; getSignedDataObjectInfos clears it on every call and reads it back within
        /// that same call.
        /// </summary>
        private Hashtable voInfos = new Hashtable();
        /// <summary>
        /// Gets each data object's description appended under its Id in getSignedDataObjectInfos
        /// and is not cleared between calls, so a repeated Id collects several values.
        /// </summary>
        private NameValueCollection doDesc = new NameValueCollection();
        #endregion

        #region Constructors

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="data">Data v Base64.</param>
        /// <param name="langCode">kód jazyka (sk, cs, en)</param>
        public ucMain(string data, string langCode)
        {
            // Must run first: setText writes to the menu item and file dialog it creates, and
            // processData adds nodes to tvXades.
            InitializeComponent();

            // Any exception from language setup or document processing lands in the catch below,
            // so the control is still constructed and shows whatever nodes were added before the
            // failure.
            try
            {
                // ParseLanguage maps the code to the SupportedLanguages value and SetLanguage
                // makes it current for every later GetString call; setText and all node labels
                // depend on this, so it must precede processData.
                LanguageReader.SupportedLanguages createdCulture;
                LanguageReader.ParseLanguage(langCode, out createdCulture);
                LanguageReader.SetLanguage(createdCulture);
                setText();

                // Stored before processing so Data returns the input even when processData throws
                // later.
                this.data = data;

                // Builds the whole tree synchronously; no node exists until this returns or
                // throws.
                processData(data);
            }
            catch (Exception ex)
            {
                // Shows the localized processing-error title with the full exception text,
                // including the stack trace from ex.ToString().
                Tools.ShowMessage(null, LanguageReader.GetString("UIControls.ucMain.Code.FileProcessingError"), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="data">Data v Base64.</param>
        /// <param name="parms">Parametre zobrazenia.</param>
        public ucMain(string data, Lorbenia.Beldebex.DViewerCore.Utils.Parameters parms)
        {
            // The parameters are stored before the try so that processAsic, processDataEnvelope
            // and setTreeView can read them during processData.
            InitializeComponent();
            // If parms is null, reading LangCode below throws NullReferenceException, which the
            // catch reports as a processing error before any tree is built.
            this.parms = parms;
            try
            {
                LanguageReader.SupportedLanguages createdCulture;
                // Same language setup as the other constructor, with the code taken from the
                // parameters object.
                LanguageReader.ParseLanguage(this.parms.LangCode, out createdCulture);
                LanguageReader.SetLanguage(createdCulture);
                setText();

                this.data = data;

                // Runs the same pipeline as the other constructor; the difference lies only in the
                // non-null parms that later steps consult.
                processData(data);
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(null, LanguageReader.GetString("UIControls.ucMain.Code.FileProcessingError"), ex.ToString(), MessageType.Error);
            }
        }
        #endregion

        #region Methods

        //Spracovanie dát
        private void processData(string data)
        {
            // Detects the document type and builds the tree from it. XML types are parsed from the
            // prepared string, while ZipBeldebexF, Cades, Eml and Asic expect it to be Base64 and
            // decode it.
            data = DocUtility.PrepareData(data);
            // The prepared string is classified once; every XML case below parses it afresh and
            // replaces nsMgr with a manager built for that document.
            DocType docType = DocUtility.GetDocumentType(data);
            // Kept null on purpose: a null root tells each process method to create a top-level
            // node through createNode instead of nesting under a parent.
            TreeNode rootNode = null;
            XmlDocument xmlDoc;
            string version;

            switch (docType)
            {
                // No node is created for an unknown type; setTreeView still runs and finds an
                // empty tree.
                case DocType.Unknown:
                    isDocumentLoaded = false;
                    // Modal error box with the not-supported text; processing ends after the
                    // break.
                    System.Windows.Forms.MessageBox.Show(Lorbenia.Beldebex.DViewerCore.Properties.Resources.NotSupportedVersion, Lorbenia.Beldebex.DViewerCore.Properties.Resources.Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    break;
                case DocType.DataEnvelope:
                    // Parses the prepared string, builds a manager for it and reads the version
                    // from the root element.
                    xmlDoc = DocUtility.CreateXmlDocument(data);
                    nsMgr = DocUtility.CreateXmlNamespaceManager(xmlDoc);
                    version = DocUtility.GetDocumentVersion(xmlDoc.DocumentElement);
                    // Binds xzep to the document's own version so the XPath below matches the
                    // DataEnvelope element of that version.
                    DocUtility.AddNamespace(nsMgr, "xzep", version);
                    // Only the first match is passed on; envelopes[0] needs at least one
                    // DataEnvelope, otherwise the indexer throws and the constructor reports it.
                    XmlNodeList envelopes = xmlDoc.SelectNodes("//xzep:DataEnvelope", nsMgr);
                    // The outer XML is handed over as a string because processDataEnvelope
                    // reparses it into its own document.
                    processDataEnvelope(envelopes[0].OuterXml, null);
                    break;
                case DocType.DataSignature:
                    xmlDoc = DocUtility.CreateXmlDocument(data);
                    nsMgr = DocUtility.CreateXmlNamespaceManager(xmlDoc);
                    version = DocUtility.GetDocumentVersion(xmlDoc.DocumentElement);
                    // The root version selects the MES parser in processDataSignature; any version
                    // other than v1.0, v1.1 or v2.0 throws there.
                    processDataSignature(xmlDoc, version, rootNode);
                    break;
                case DocType.Registration:
                    xmlDoc = DocUtility.CreateXmlDocument(data);
                    nsMgr = DocUtility.CreateXmlNamespaceManager(xmlDoc);
                    // Registration content is found by XPath over the whole document, so no
                    // version is read here.
                    processRegistration(xmlDoc, rootNode);
                    break;
                case DocType.MessageContainer:
                    xmlDoc = DocUtility.CreateXmlDocument(data);
                    nsMgr = DocUtility.CreateXmlNamespaceManager(xmlDoc);
                    // The manager built here has no mc binding yet; processMessageContainer adds
                    // it first.
                    processMessageContainer(xmlDoc, rootNode);
                    break;
                case DocType.ZipBeldebexF:
                    // The Base64 string is decoded to the container bytes before parsing.
                    processZipBeldebexF(Convert.FromBase64String(data), rootNode);
                    break;
                case DocType.Cades:
                    // A standalone CAdES signature has no list of detached objects, so null is
                    // passed and only its encapsulated content, if any, is shown.
                    processSignedData(LanguageReader.GetString("UIControls.ucMain.Code.CadesSignature"), new CAdESParser(Convert.FromBase64String(data)), null, rootNode);
                    break;
                case DocType.Eml:
                    // The decoded bytes are treated as an S/MIME message and split into its parts.
                    processSMimeEnvelope(Convert.FromBase64String(data), rootNode);
                    break;
                case DocType.Asic:
                    // ASiC containers are decoded to bytes and opened by AsicFactory in
                    // processAsic.
                    processAsic(Convert.FromBase64String(data), rootNode);
                    break;
                case DocType.SkTalkMessage:
                    xmlDoc = DocUtility.CreateXmlDocument(data);
                    nsMgr = DocUtility.CreateXmlNamespaceManager(xmlDoc);
                    // The SKTalk body may contain any of the formats above, which
                    // processSkTalkMessage dispatches in the same way.
                    processSkTalkMessage(xmlDoc, rootNode);
                    break;
            }

            // Runs for every type, including Unknown, so expansion and first-node selection happen
            // once after the whole tree exists.
            setTreeView();
        }

        //Registrácia
        private void processRegistration(XmlDocument xDoc, TreeNode rootNode)
        {
            // The descriptor is filled from root-element attributes; getAttributeValue gives an
            // empty string for any attribute that is missing.
            ucRegistration ucReg = new ucRegistration(new RegistrationDesc()
            {
                ID = getAttributeValue(xDoc.DocumentElement, "Id"),
                Uri = getAttributeValue(xDoc.DocumentElement, "Uri"),
                ExternalIdentifier = getAttributeValue(xDoc.DocumentElement, "ExternalIdentifier"),
                BusinessIdentifier = getAttributeValue(xDoc.DocumentElement, "BusinessIdentifier"),
                Description = getAttributeValue(xDoc.DocumentElement, "Description")
            }, LanguageReader.GetString("UIControls.ucMain.Code.Registration"));

            // Always creates a new top-level node and discards the rootNode argument, so a
            // registration found inside an SKTalk body appears as a separate root, not under the
            // SKTalk node.
            rootNode = createNode(LanguageReader.GetString("UIControls.ucMain.Code.Registration"), TreeImageType.Folder, ucReg);

            // Each pass rebinds xzepds to one version, so the same XPath picks up only
            // DataSignatures elements of that version; a document mixing versions gets one pass
            // per version found.
            foreach (string sigVersion in new string[] { "v1.0", "v1.1", "v2.0" })
            {
                DocUtility.AddNamespace(nsMgr, "xzepds", sigVersion);
                // The leading // finds signature lists at any depth, including nested ones.
                foreach (XmlNode signatures in xDoc.SelectNodes("//xzepds:DataSignatures", nsMgr))
                {
                    // A fresh document sharing xDoc's name table receives a deep copy of the
                    // element, so processDataSignature sees the list as its DocumentElement and
                    // reads its attributes and InnerXml from there.
                    XmlDocument sigDoc = new XmlDocument(xDoc.NameTable);
                    sigDoc.AppendChild(sigDoc.ImportNode(signatures, true));
                    processDataSignature(sigDoc, sigVersion, rootNode);
                }
            }

            // The unauthorized prefix is bound once for version 1.0 only;
            // processDocumentUnauthorized later relies on this binding for its own XPath.
            DocUtility.AddNamespace(nsMgr, "unauthorized", "v1.0");
            foreach (XmlNode unauthorized in xDoc.SelectNodes("//unauthorized:DocumentUnauthorized", nsMgr))
            {
                // Same isolation as for signatures: the element becomes the root of its own
                // document.
                XmlDocument unauthorizedDoc = new XmlDocument(xDoc.NameTable);
                unauthorizedDoc.AppendChild(unauthorizedDoc.ImportNode(unauthorized, true));
                processDocumentUnauthorized(unauthorizedDoc, "v1.0", rootNode);
            }
        }

        //Kontajner správ
        private void processMessageContainer(XmlDocument xDoc, TreeNode rootNode)
        {
            // Binds mc before any query; only version 1.0 of the container namespace is looked up.
            DocUtility.AddNamespace(nsMgr, "mc", "v1.0");
            // MessageId, SenderId, RecipientId and MessageType are required: a missing element
            // makes SelectSingleNode return null, and reading InnerText then throws out of the
            // method.
            MessageContainerDesc msgContDesc = new MessageContainerDesc()
            {
                MessageId = xDoc.SelectSingleNode("mc:MessageContainer/mc:MessageId", nsMgr).InnerText,
                SenderId = xDoc.SelectSingleNode("mc:MessageContainer/mc:SenderId", nsMgr).InnerText,
                RecipientId = xDoc.SelectSingleNode("mc:MessageContainer/mc:RecipientId", nsMgr).InnerText,
                MessageType = xDoc.SelectSingleNode("mc:MessageContainer/mc:MessageType", nsMgr).InnerText
            };
            // The three optional elements become empty strings when absent.
            msgContDesc.MessageSubject = getInnerTextOptionalElement(xDoc.SelectSingleNode("mc:MessageContainer/mc:MessageSubject", nsMgr));
            msgContDesc.SenderBusinessReference = getInnerTextOptionalElement(xDoc.SelectSingleNode("mc:MessageContainer/mc:SenderBusinessReference", nsMgr));
            msgContDesc.RecipientBusinessReference = getInnerTextOptionalElement(xDoc.SelectSingleNode("mc:MessageContainer/mc:RecipientBusinessReference", nsMgr));

            // Only direct Object children of the root are taken, in document order.
            XmlNodeList objects = xDoc.SelectNodes("mc:MessageContainer/mc:Object", nsMgr);
            // The count is shown in the container's panel before the objects are processed.
            msgContDesc.ObjectNum = objects.Count;

            TreeNode msgContNode;
            ucMessageContainer ucMsgCont = new ucMessageContainer(msgContDesc, LanguageReader.GetString("UIControls.ucMain.Code.MessageContainer"));
            // A top-level container uses createNode; one nested in an SKTalk body is added under
            // that node.
            if (rootNode == null)
            {
                rootNode = createNode(LanguageReader.GetString("UIControls.ucMain.Code.MessageContainer"), TreeImageType.MsgCont, ucMsgCont);
                msgContNode = rootNode;
            }
            else
            {
                msgContNode = addTreeNode(rootNode, LanguageReader.GetString("UIControls.ucMain.Code.MessageContainer"), TreeImageType.MsgCont, ucMsgCont);
            }

            foreach (XmlNode obj in objects)
            {
                MessageContainerObjectDesc objDesc = new MessageContainerObjectDesc();
                // Every attribute is read case-insensitively and defaults to an empty string, so
                // the ToLower calls below never see null.
                objDesc.Id = getAttributeValue(obj, "Id");
                objDesc.Name = getAttributeValue(obj, "Name");
                objDesc.Description = getAttributeValue(obj, "Description");
                objDesc.Class = getAttributeValue(obj, "Class");
                // IsSigned stays null when the attribute is absent; Convert.ToBoolean accepts
                // "true" or "false" in any letter case and throws FormatException for other text
                // such as "1".
                objDesc.IsSigned = obj.Attributes["IsSigned"] == null ? (bool?)null : Convert.ToBoolean(obj.Attributes["IsSigned"].InnerText);
                objDesc.MimeType = getAttributeValue(obj, "MimeType");
                objDesc.Encoding = getAttributeValue(obj, "Encoding");

                // Only an Encoding value of "base64" in any letter case is decoded; every other
                // value, including empty, keeps the inner XML as UTF-8 text bytes.
                bool isBase64 = objDesc.Encoding.ToLower() == "base64";
                if (isBase64)
                {
                    // The inner XML is decoded directly; leading or trailing whitespace is ignored
                    // by Convert.FromBase64String, but any markup inside makes it throw.
                    objDesc.Data = Convert.FromBase64String(obj.InnerXml);
                }
                else
                {
                    objDesc.Data = System.Text.Encoding.UTF8.GetBytes(obj.InnerXml);
                }

                // Every object gets its own node first; the switch below then adds the object's
                // content beneath that node.
                ucMessageContainerObject ucMsgContObj = new ucMessageContainerObject(objDesc, LanguageReader.GetString("UIControls.ucMain.Code.MessageContainerObject"));
                TreeNode objNode = addTreeNode(msgContNode, LanguageReader.GetString("UIControls.ucMain.Code.MessageContainerObject"), TreeImageType.MsgContObj, ucMsgContObj);

                // The lowercased MIME type picks how the content is processed; an empty type goes
                // to the default case.
                switch (objDesc.MimeType.ToLower())
                {
                    // A nested data envelope is handed to processDataEnvelope as text, decoded
                    // from Base64 first when the object is encoded.
                    case "application/x-xades_beldebex":
                        string envelope;
                        if (isBase64)
                        {
                            envelope = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(obj.InnerXml));
                        }
                        else
                        {
                            envelope = obj.InnerXml;
                        }
                        processDataEnvelope(envelope, objNode);
                        break;

                    // A nested list of data signatures is loaded into its own document and
                    // searched once per version, like processRegistration does.
                    case "application/x-xades_beldebex_data_signatures":
                        XmlDocument sigsDoc = new XmlDocument();
                        // A null resolver stops XmlDocument from fetching any external DTD or
                        // entity while loading the object's content.
                        sigsDoc.XmlResolver = null;
                        // xzepds is rebound three times below, so after this case the shared
                        // manager maps it to version 2.0.
                        DocUtility.AddNamespace(nsMgr, "xzepds", "v1.0");
                        if (isBase64)
                        {
                            sigsDoc.LoadXml(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(obj.InnerXml)));
                        }
                        else
                        {
                            sigsDoc.LoadXml(obj.InnerXml);
                        }

                        foreach (XmlNode signatures in sigsDoc.SelectNodes("//xzepds:DataSignatures", nsMgr))
                        {
                            XmlDocument sigDoc = new XmlDocument(xDoc.NameTable);
                            sigDoc.AppendChild(sigDoc.ImportNode(signatures, true));
                            // Each found list becomes the root of its own document before
                            // decomposition.
                            processDataSignature(sigDoc, "v1.0", objNode);
                        }
                        DocUtility.AddNamespace(nsMgr, "xzepds", "v1.1");
                        foreach (XmlNode signatures in sigsDoc.SelectNodes("//xzepds:DataSignatures", nsMgr))
                        {
                            XmlDocument sigDoc = new XmlDocument(xDoc.NameTable);
                            sigDoc.AppendChild(sigDoc.ImportNode(signatures, true));
                            processDataSignature(sigDoc, "v1.1", objNode);
                        }
                        DocUtility.AddNamespace(nsMgr, "xzepds", "v2.0");
                        foreach (XmlNode signatures in sigsDoc.SelectNodes("//xzepds:DataSignatures", nsMgr))
                        {
                            XmlDocument sigDoc = new XmlDocument(xDoc.NameTable);
                            sigDoc.AppendChild(sigDoc.ImportNode(signatures, true));
                            processDataSignature(sigDoc, "v2.0", objNode);
                        }
                        break;

                    case "application/x-zipzepf":
                        // The ZIP container is always Base64-decoded from InnerText, whatever the
                        // Encoding attribute says.
                        processZipBeldebexF(Convert.FromBase64String(obj.InnerText), objNode);
                        break;

                    case "application/x-asic":
                    case "application/vnd.etsi.asic-s+zip":
                    case "application/vnd.etsi.asic-e+zip":
                        // All three ASiC MIME names share one handler; the content is
                        // Base64-decoded from InnerText regardless of Encoding.
                        processAsic(Convert.FromBase64String(obj.InnerText), objNode);
                        break;

                    default:
                        Lorbenia.Beldebex.DViewerCore.Utils.DataObjectInfo info;
                        if (isBase64)
                        {
                            // Encoded objects are passed as bytes with no XML node.
                            info = new DataObjectInfo(objDesc.Id, objDesc.MimeType, objDesc.Name, "", objDesc.Description, "", "", null, Convert.FromBase64String(obj.InnerText));
                        }
                        else
                        {
                            // Plain objects keep their XmlNode, which the data controls read and
                            // which addDataFileNode checks for a delivery report.
                            info = new DataObjectInfo(objDesc.Id, objDesc.MimeType, objDesc.Name, "", objDesc.Description, "", "", obj, null);
                        }
                        // A missing IsSigned counts as unsigned; isCades is false for message
                        // container objects.
                        addDataFileNode(objNode, info, objDesc.IsSigned.HasValue ? objDesc.IsSigned.Value : false, false);
                        break;
                }
            }
        }

        //Správa SKTalk
        private void processSkTalkMessage(XmlDocument xDoc, TreeNode rootNode)
        {
            // The empty version string is passed as is; DocUtility.AddNamespace decides which
            // namespace sktalk resolves to.
            DocUtility.AddNamespace(nsMgr, "sktalk", "");
            // Header fields are optional and default to empty strings, but EnvelopeVersion is
            // required and its absence throws.
            ucSKTalkMessage ucSkTalk = new ucSKTalkMessage(new SkTalkMessageDesc()
            {
                Class = getInnerTextOptionalElement(xDoc.SelectSingleNode("sktalk:SKTalkMessage/sktalk:Header/sktalk:MessageInfo/sktalk:Class", nsMgr)),
                PospID = getInnerTextOptionalElement(xDoc.SelectSingleNode("sktalk:SKTalkMessage/sktalk:Header/sktalk:MessageInfo/sktalk:PospID", nsMgr)),
                PospVersion = getInnerTextOptionalElement(xDoc.SelectSingleNode("sktalk:SKTalkMessage/sktalk:Header/sktalk:MessageInfo/sktalk:PospVersion", nsMgr)),
                MessageID = getInnerTextOptionalElement(xDoc.SelectSingleNode("sktalk:SKTalkMessage/sktalk:Header/sktalk:MessageInfo/sktalk:MessageID", nsMgr)),
                CorrelationID = getInnerTextOptionalElement(xDoc.SelectSingleNode("sktalk:SKTalkMessage/sktalk:Header/sktalk:MessageInfo/sktalk:CorrelationID", nsMgr)),
                ReferenceID = getInnerTextOptionalElement(xDoc.SelectSingleNode("sktalk:SKTalkMessage/sktalk:Header/sktalk:MessageInfo/sktalk:ReferenceID", nsMgr)),
                BusinessID = getInnerTextOptionalElement(xDoc.SelectSingleNode("sktalk:SKTalkMessage/sktalk:Header/sktalk:MessageInfo/sktalk:BusinessID", nsMgr)),
                EnvelopeVersion = xDoc.SelectSingleNode("sktalk:SKTalkMessage/sktalk:EnvelopeVersion", nsMgr).InnerText
            }, LanguageReader.GetString("UIControls.ucMain.Code.SkTalkMessage"));

            // The SKTalk node is always a new root; every body item below is attached to it.
            rootNode = createNode(LanguageReader.GetString("UIControls.ucMain.Code.SkTalkMessage"), TreeImageType.SkTalkMessage, ucSkTalk);

            // Without a Body element only the header node is shown and the method returns without
            // changing the loaded flag.
            XmlNode body = xDoc.SelectSingleNode("sktalk:SKTalkMessage/sktalk:Body", nsMgr);
            if (body != null)
            {
                // An empty body shows the not-supported message and returns, leaving the header
                // node in place and IsDocumentLoaded unchanged.
                if (body.ChildNodes.Count == 0)
                {
                    System.Windows.Forms.MessageBox.Show(Lorbenia.Beldebex.DViewerCore.Properties.Resources.NotSupportedVersion, Lorbenia.Beldebex.DViewerCore.Properties.Resources.Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    return;
                }

                foreach (XmlNode child in body.ChildNodes)
                {
                    // Text, whitespace and comment children are skipped; only elements are
                    // classified.
                    if (child.NodeType != XmlNodeType.Element)
                        continue;

                    // Each element is serialized and classified on its own, so a body can mix
                    // formats.
                    string content = DocUtility.PrepareData(child.OuterXml);
                    DocType docType = DocUtility.GetDocumentType(content);
                    string version;

                    switch (docType)
                    {
                        // For XML children, xDoc and nsMgr are replaced by the child's document
                        // and manager; after the loop nsMgr belongs to the last XML child
                        // processed.
                        case DocType.DataEnvelope:
                            xDoc = DocUtility.CreateXmlDocument(content);
                            nsMgr = DocUtility.CreateXmlNamespaceManager(xDoc);
                            version = DocUtility.GetDocumentVersion(xDoc.DocumentElement);
                            DocUtility.AddNamespace(nsMgr, "xzep", version);
                            XmlNodeList envelopes = xDoc.SelectNodes("//xzep:DataEnvelope", nsMgr);
                            // The envelope is nested under the SKTalk node, and again only the
                            // first DataEnvelope match is used.
                            processDataEnvelope(envelopes[0].OuterXml, rootNode);
                            break;
                        case DocType.DataSignature:
                            xDoc = DocUtility.CreateXmlDocument(content);
                            nsMgr = DocUtility.CreateXmlNamespaceManager(xDoc);
                            version = DocUtility.GetDocumentVersion(xDoc.DocumentElement);
                            processDataSignature(xDoc, version, rootNode);
                            break;
                        case DocType.Registration:
                            xDoc = DocUtility.CreateXmlDocument(content);
                            nsMgr = DocUtility.CreateXmlNamespaceManager(xDoc);
                            processRegistration(xDoc, rootNode);
                            break;
                        case DocType.MessageContainer:
                        // A nested SKTalk element is handled by processMessageContainer, not by
                        // this method.
                        case DocType.SkTalkMessage:
                            xDoc = DocUtility.CreateXmlDocument(content);
                            nsMgr = DocUtility.CreateXmlNamespaceManager(xDoc);
                            processMessageContainer(xDoc, rootNode);
                            break;
                        case DocType.ZipBeldebexF:
                            // Binary children are expected as Base64 text and decoded as in
                            // processData.
                            processZipBeldebexF(Convert.FromBase64String(content), rootNode);
                            break;
                        case DocType.Cades:
                            processSignedData(LanguageReader.GetString("UIControls.ucMain.Code.CadesSignature"), new CAdESParser(Convert.FromBase64String(content)), null, rootNode);
                            break;
                        case DocType.Eml:
                            processSMimeEnvelope(Convert.FromBase64String(content), rootNode);
                            break;
                        case DocType.Asic:
                            processAsic(Convert.FromBase64String(content), rootNode);
                            break;
                    }
                }

                // GetNodeCount(false) counts only direct children, so a body whose items add
                // nothing beneath this node, such as a lone registration that makes its own root,
                // counts as nothing processed.
                if (rootNode.GetNodeCount(false) == 0)
                {
                    isDocumentLoaded = false;
                    System.Windows.Forms.MessageBox.Show(Lorbenia.Beldebex.DViewerCore.Properties.Resources.NotSupportedVersion, Lorbenia.Beldebex.DViewerCore.Properties.Resources.Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }
        }

        //Dátové podpisy
        private void processDataSignature(XmlDocument xDoc, string version, TreeNode rootNode)
        {
            List<string> envelopes;
            List<string> dataObjects;
            string signaturesId, signaturesUri, signaturesDescription;
            MESError error;

            // The version string selects one of three MES classes; each DecomposeMES splits the
            // list into envelope strings, data object strings, and the list's own Id, Uri and
            // Description.
            if (version == "v1.0")
            {
                MES mes = new MES();
                error = mes.DecomposeMES(xDoc.InnerXml, out envelopes, out dataObjects, out signaturesId, out signaturesUri, out signaturesDescription);
            }
            else if (version == "v1.1")
            {
                MES_1_1 mes = new MES_1_1();
                error = mes.DecomposeMES(xDoc.InnerXml, out envelopes, out dataObjects, out signaturesId, out signaturesUri, out signaturesDescription);
            }
            else if (version == "v2.0")
            {
                MES_2_0 mes = new MES_2_0();
                error = mes.DecomposeMES(xDoc.InnerXml, out envelopes, out dataObjects, out signaturesId, out signaturesUri, out signaturesDescription);
            }
            else
            {
                // An unsupported version throws, and the exception leaves this method for the
                // caller's handler.
                throw new Exception(LanguageReader.GetString("UIControls.ucMain.Code.UnsupportedSignatureVersion"));
            }

            // A decomposition error marks the document as not loaded, shows the error code in a
            // message box and adds no node.
            if (error != MESError.Ok)
            {
                isDocumentLoaded = false;
                System.Windows.Forms.MessageBox.Show(string.Format(Lorbenia.Beldebex.DViewerCore.Properties.Resources.ErrorParsingDocument, error.ToString()), Lorbenia.Beldebex.DViewerCore.Properties.Resources.Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }

            // The descriptor comes from the root element attributes of the isolated document, not
            // from the values DecomposeMES returned.
            ucSignatures ucSigs = new ucSignatures(new Descriptor()
            {
                ID = getAttributeValue(xDoc.DocumentElement, "Id"),
                Uri = getAttributeValue(xDoc.DocumentElement, "Uri"),
                Description = getAttributeValue(xDoc.DocumentElement, "Description")
            }, LanguageReader.GetString("UIControls.ucMain.Code.DataSignatures"));

            TreeNode signaturesNode;
            // A top-level list becomes a root node; a nested one is added under the caller's node.
            if (rootNode == null)
            {
                rootNode = createNode(LanguageReader.GetString("UIControls.ucMain.Code.DataSignatures"), TreeImageType.Folder, ucSigs);
                signaturesNode = rootNode;
            }
            else
            {
                signaturesNode = addTreeNode(rootNode, LanguageReader.GetString("UIControls.ucMain.Code.DataSignatures"), TreeImageType.Folder, ucSigs);
            }

            // Each envelope string is processed in order as a child of the signatures node.
            foreach (string envelope in envelopes)
            {
                processDataEnvelope(envelope, signaturesNode);
            }

            // The data objects node goes under rootNode: for a top-level list that is the
            // signatures node itself, for a nested list it becomes a sibling of the signatures
            // node.
            if (dataObjects.Count > 0)
            {
                ucDataObjects ucDataObjs = new ucDataObjects(dataObjects.Count, LanguageReader.GetString("UIControls.ucMain.Code.DataObjects"));
                TreeNode dataObjectsNode = addTreeNode(rootNode, LanguageReader.GetString("UIControls.ucMain.Code.DataObjects"), TreeImageType.Folder, ucDataObjs);

                foreach (string dataObject in dataObjects)
                {
                    // Each data object string is parsed separately into its own node.
                    processOneDataObject(dataObject, dataObjectsNode);
                }
            }
        }

        //Dátová obálka
        private void processDataEnvelope(string sEnvelope, TreeNode rootNode)
        {
            // Collects certificate info and signing time of every processed signature for the
            // envelope summary.
            List<SignatureInfo> signInfos = new List<SignatureInfo>();
            // Stays null until the first signature's objects are copied; reset to null when a
            // later signature covers different objects.
            DataObjectInfoList envelopeObjects = null;

            // The envelope string is reparsed; version is read from its root element.
            XmlDocument dataEnvelopeDoc = DocUtility.CreateXmlDocument(sEnvelope);
            string version = DocUtility.GetDocumentVersion(dataEnvelopeDoc.DocumentElement);
            // Rebinds the shared xzep prefix to this envelope's version; getXadesBeldebexType,
            // getProductInfos and getSignatureVersion resolve xzep through it.
            DocUtility.AddNamespace(nsMgr, "xzep", version);

            TreeNode envelopeNode;
            // The envelope node gets no control yet; its Tag is set only after all signatures
            // succeed.
            if (rootNode == null)
            {
                envelopeNode = createNode(LanguageReader.GetString("UIControls.ucMain.Code.DataEnvelope"), TreeImageType.Folder, null);
            }
            else
            {
                envelopeNode = addTreeNode(rootNode, LanguageReader.GetString("UIControls.ucMain.Code.DataEnvelope"), TreeImageType.Folder, null);
            }

            foreach (XmlNode signatureNode in dataEnvelopeDoc.SelectNodes("/*/ds:Signature", nsMgr))
            {
                try
                {
                    // Each signature is copied into its own document, so the // and /ds:Signature
                    // paths in the helpers see only that signature.
                    XmlDocument xmlEnvelope = DocUtility.CreateXmlDocument(signatureNode.OuterXml);
                    // Classification needs xzep bound to this envelope's version, which the step
                    // above the node creation did.
                    XadesType xadesBeldebexType = getXadesBeldebexType(xmlEnvelope);

                    if (xadesBeldebexType == XadesType.Unknown)
                    {
                        // Thrown into the catch below, which marks and empties the envelope.
                        throw new Exception("Unknown XAdES type found.");
                    }

                    // The returned list is the shared doInfos field, which the next call clears,
                    // so the first signature's objects are copied into a new list right away.
                    DataObjectInfoList objects = getSignedDataObjectInfos(xmlEnvelope, dataEnvelopeDoc, version);
                    if (envelopeObjects == null)
                    {
                        envelopeObjects = new DataObjectInfoList();
                        for (int o = 0; o < objects.Count; o++)
                        {
                            envelopeObjects.Add(objects[o]);
                        }
                    }
                    else if (!compareObjects(envelopeObjects, objects))
                    {
                        // A mismatch marks the envelope bad, drops the object list and stops the
                        // loop; nodes of earlier signatures stay, and no objects node is added.
                        envelopeNode.ImageIndex = envelopeNode.SelectedImageIndex = 16;
                        envelopeObjects = null;
                        break;
                    }

                    // Read from KeyInfo of this signature; a missing certificate throws with the
                    // XPath in the message.
                    Lorbenia.Beldebex.BCCrypto.X509.X509Certificate signingCert = getSigningCert(xmlEnvelope);
                    // The subject's first CN, or the whole subject DN when there is no CN, labels
                    // the signature node.
                    string signingCertInfo = getSigningCertInfo(signingCert);

                    // The Id comes from the isolated signature; the version is read from the
                    // original node, since getSignatureVersion uses a path relative to
                    // ds:Signature.
                    ucSignature ucSig = new ucSignature(xadesBeldebexType, getAttributeValue(xmlEnvelope.SelectSingleNode("ds:Signature", nsMgr), "Id"), getUtcSigningTime(xmlEnvelope), getSignaturePolicy(xmlEnvelope), getSignatureVersion(signatureNode), getProductInfos(xmlEnvelope), LanguageReader.GetString("UIControls.ucMain.Code.Signature") + signingCertInfo);
                    TreeNode signEnvelopeNode = addTreeNode(envelopeNode, LanguageReader.GetString("UIControls.ucMain.Code.Signature") + signingCertInfo, TreeImageType.Xades, ucSig);

                    SignatureInfo signInfo = new SignatureInfo();
                    signInfo.SigningCertInfo = signingCertInfo;
                    // getUtcSigningTime returns DateTime.MinValue when SigningTime is absent.
                    signInfo.SigningTimeUtc = getUtcSigningTime(xmlEnvelope);
                    signInfos.Add(signInfo);

                    ucCertificate ucCert = null;

                    // Canonicalization and signature methods default to empty strings when absent,
                    // but a missing SignatureValue makes InnerText throw.
                    string can14nMethodAlgorithm = getAttributeValue(xmlEnvelope.SelectSingleNode("/ds:Signature/ds:SignedInfo/ds:CanonicalizationMethod", nsMgr), "Algorithm");
                    string signAlgoritm = getAttributeValue(xmlEnvelope.SelectSingleNode("/ds:Signature/ds:SignedInfo/ds:SignatureMethod", nsMgr), "Algorithm");
                    string signatureValue = xmlEnvelope.SelectSingleNode("/ds:Signature/ds:SignatureValue", nsMgr).InnerText;

                    // The reference count shown is that of the first signature's object list,
                    // shared by all signatures of this envelope.
                    Xades.ucSignatureParams ucSigParams = new Xades.ucSignatureParams(can14nMethodAlgorithm, signAlgoritm, envelopeObjects.Count, signatureValue, LanguageReader.GetString("UIControls.ucMain.Code.SignatureParameters"));
                    TreeNode sigParamsNode = addTreeNode(signEnvelopeNode, LanguageReader.GetString("UIControls.ucMain.Code.SignatureParameters"), TreeImageType.Signature, ucSigParams);

                    // The signing certificate node is added only when the Parameters option asks
                    // for it.
                    if (parms != null && parms.ShowCertificateParms)
                    {
                        ucCert = new ucCertificate(signingCert, LanguageReader.GetString("UIControls.ucMain.Code.DocumentSigningCertificate"));
                        addTreeNode(sigParamsNode, LanguageReader.GetString("UIControls.ucMain.Code.DocumentSigningCertificate") + getCertificateCN(signingCert), TreeImageType.Certificate, ucCert);
                    }

                    // The comparison uses the enum's declared order; every XadesType at or after
                    // XadesBeldebexT has a signature timestamp to show.
                    if ((int)xadesBeldebexType >= (int)XadesType.XadesBeldebexT)
                    {
                        // Only the first SignatureTimeStamp is read; if the element is missing,
                        // InnerText throws and the envelope is marked bad.
                        string encodedTimeStampToken = xmlEnvelope.SelectSingleNode(xpathUnsignedSignatureProperties + "/xades:SignatureTimeStamp/xades:EncapsulatedTimeStamp", nsMgr).InnerText;
                        // The token is Base64-decoded and parsed as CMS SignedData holding a
                        // timestamp token.
                        TimeStampToken timeStampToken = createTimeStampToken(Convert.FromBase64String(encodedTimeStampToken));
                        // The generation time is shown in local time as day. month. year
                        // hours:minutes:seconds.
                        string timeStampText = LanguageReader.GetString("UIControls.ucMain.Code.SignatureTimestamp") + " - " + timeStampToken.TimeStampInfo.GenTime.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss");

                        ucTimeStamp ucTs = new ucTimeStamp(getAttributeValue(xmlEnvelope.SelectSingleNode(xpathUnsignedSignatureProperties + "/xades:SignatureTimeStamp", nsMgr), "Id"), timeStampToken, timeStampText);
                        TreeNode unSigatureTimestampNode = addTreeNode(signEnvelopeNode, timeStampText, TreeImageType.TimeStamp, ucTs);

                        // getTimeStampCert finds the certificate inside the token whose issuer and
                        // serial match the token's signer ID.
                        ucCert = new ucCertificate(getTimeStampCert(timeStampToken), LanguageReader.GetString("UIControls.ucMain.Code.SignatureTimestampSigningCertificate"));
                        addTreeNode(unSigatureTimestampNode, LanguageReader.GetString("UIControls.ucMain.Code.SignatureTimestampSigningCertificate") + getCertificateCN(getTimeStampCert(timeStampToken)), TreeImageType.Certificate, ucCert);
                    }

                    // X1 and every later type get the SigAndRefsTimeStamp, certificate reference
                    // and revocation reference nodes.
                    if ((int)xadesBeldebexType >= (int)XadesType.XadesBeldebexX1)
                    {
                        addValidationReferences(xmlEnvelope, signEnvelopeNode);
                    }

                    // Only type A shows archive timestamps from both namespaces, followed by the
                    // embedded certificates and revocation values.
                    if (xadesBeldebexType == XadesType.XadesBeldebexA)
                    {
                        foreach (XmlNode arcTs in xmlEnvelope.SelectNodes(xpathUnsignedSignatureProperties + "/xades:ArchiveTimeStamp", nsMgr))
                        {
                            addArchiveTimeStamp(arcTs, signEnvelopeNode);
                        }
                        foreach (XmlNode arcTs in xmlEnvelope.SelectNodes(xpathUnsignedSignatureProperties + "/xadesv141:ArchiveTimeStamp", nsMgr))
                        {
                            addArchiveTimeStamp(arcTs, signEnvelopeNode);
                        }

                        addValidationValues(xmlEnvelope, signEnvelopeNode);
                    }
                }
                catch (Exception ex)
                {
                    // The full exception text is shown; the envelope is marked bad and emptied,
                    // and the method returns without adding the objects node or setting Tag.
                    Tools.ShowMessage(null, LanguageReader.GetString("UIControls.ucMain.Code.DataEnvelopeProcessingError"), ex.ToString(), MessageType.Error);
                    envelopeNode.ImageIndex = envelopeNode.SelectedImageIndex = 16;
                    envelopeNode.Nodes.Clear();
                    return;
                }
            }

            // The objects node is added only when every signature agreed on the objects and at
            // least one signature ran.
            if (envelopeObjects != null)
            {
                ucObjects ucEnvelopeObjects = new ucObjects(envelopeObjects.Count, LanguageReader.GetString("UIControls.ucMain.Code.EnvelopeObjects"));
                // Position 0 puts the objects node above the signature nodes.
                TreeNode env = addTreeNode(envelopeNode, LanguageReader.GetString("UIControls.ucMain.Code.EnvelopeObjects"), TreeImageType.Objects, ucEnvelopeObjects, 0);

                for (int o = 0; o < envelopeObjects.Count; o++)
                {
                    addDataFileNode(env, envelopeObjects[o], true, false);
                }
            }

            // Tag is set even when the object list is null, after a mismatch or when the envelope
            // had no signature.
            envelopeNode.Tag = new ucEnvelope(envelopeObjects, signInfos, LanguageReader.GetString("UIControls.ucMain.Code.Envelope"));
        }

        //Zoznam podpísaných odkazov
        private void processAsicXadesSignatures(string sXadesSignatures, Dictionary<string, byte[]> dataObjectFiles, TreeNode rootNode)
        {
            // Both lists are shared by all signatures in this file, so each later signature's Tag
            // sees the objects and signature infos of the earlier ones too.
            List<SignatureInfo> signInfos = new List<SignatureInfo>();
            DataObjectInfoList envelopeObjects = new DataObjectInfoList();

            DocUtility.CreateXmlDocument(sXadesSignatures);
            // Binds xzep for getXadesBeldebexType and getProductInfos.
            DocUtility.AddNamespace(nsMgr, "xzep", "BPv1.0");
            // The parser splits the file into signatures, each with its Id, signature XML and data
            // object references.
            XAdESSignaturesParser xsp = new XAdESSignaturesParser(sXadesSignatures);

            foreach (XAdESSignaturesParser.Signature sig in xsp.Signatures)
            {
                TreeNode envelopeNode = null;
                try
                {
                    // With no parent, every signature in the file becomes a separate root node.
                    if (rootNode == null)
                    {
                        envelopeNode = createNode(LanguageReader.GetString("UIControls.ucMain.Code.XadesSignature"), TreeImageType.Folder, null);
                    }
                    else
                    {
                        envelopeNode = addTreeNode(rootNode, LanguageReader.GetString("UIControls.ucMain.Code.XadesSignature"), TreeImageType.Folder, null);
                    }

                    XmlDocument xmlEnvelope = DocUtility.CreateXmlDocument(sig.SignatureNode);
                    XadesType xadesBeldebexType = getXadesBeldebexType(xmlEnvelope);

                    if (xadesBeldebexType == XadesType.Unknown)
                    {
                        throw new Exception("Unknown XAdES type found.");
                    }

                    // A signature without references gets no objects node.
                    if (sig.DataObjectRefs.Count != 0)
                    {
                        ucObjects ucEnvelopeObjects = new ucObjects(sig.DataObjectRefs.Count, LanguageReader.GetString("UIControls.ucMain.Code.EnvelopeObjects"));
                        TreeNode envelopeObjectsNode = addTreeNode(envelopeNode, LanguageReader.GetString("UIControls.ucMain.Code.EnvelopeObjects"), TreeImageType.Objects, ucEnvelopeObjects, 0);

                        foreach (var dataObjectRef in sig.DataObjectRefs)
                        {
                            Lorbenia.Beldebex.DViewerCore.Utils.DataObjectInfo doInfo = null;

                            // A reference without a URI is resolved only when the container holds
                            // exactly one data file; otherwise no object is added for it.
                            if (string.IsNullOrWhiteSpace(dataObjectRef.Uri))
                            {
                                if (dataObjectFiles.Count == 1)
                                {
                                    var dataObjectFile = dataObjectFiles.First();
                                    doInfo = new DataObjectInfo(dataObjectFile.Key, dataObjectRef.MimeType, dataObjectRef.ObjectIdentifier, "", dataObjectRef.Description, dataObjectRef.DigestMethod, dataObjectRef.DigestValue, null, dataObjectFiles.First().Value);
                                }
                            }
                            else
                            {
                                // First throws InvalidOperationException when no file path matches
                                // the URI under Tools.ComparePaths; the catch below then marks
                                // this signature bad.
                                var dataObjectFile = dataObjectFiles.First(x => Tools.ComparePaths(x.Key, dataObjectRef.Uri));
                                byte[] content = dataObjectFile.Value;
                                doInfo = new DataObjectInfo(dataObjectRef.Uri, dataObjectRef.MimeType, dataObjectRef.ObjectIdentifier, "", dataObjectRef.Description, dataObjectRef.DigestMethod, dataObjectRef.DigestValue, null, content);
                            }

                            // Objects resolved from either branch are added both to the shared
                            // list and as a signed, non-CAdES data node.
                            if (doInfo != null)
                            {
                                envelopeObjects.Add(doInfo);
                                addDataFileNode(envelopeObjectsNode, doInfo, true, false);
                            }
                        }
                    }

                    //META-INF/signatureX.xml
                    Lorbenia.Beldebex.BCCrypto.X509.X509Certificate signingCert = getSigningCert(xmlEnvelope);
                    string signingCertInfo = getSigningCertInfo(signingCert);	// certInfo string is parameter for others functions

                    // The version shown is fixed at v1.0 and the Id comes from the parser, not
                    // from the XML.
                    ucSignature ucSignature = new ucSignature(xadesBeldebexType, sig.SignatureId, getUtcSigningTime(xmlEnvelope), getSignaturePolicy(xmlEnvelope), "v1.0", getProductInfos(xmlEnvelope), Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Signature") + signingCertInfo);
                    TreeNode signEnvelopeNode = addTreeNode(envelopeNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Signature") + signingCertInfo, TreeImageType.Xades, ucSignature);

                    SignatureInfo signInfo = new SignatureInfo();
                    signInfo.SigningCertInfo = signingCertInfo;
                    signInfo.SigningTimeUtc = getUtcSigningTime(xmlEnvelope);
                    signInfos.Add(signInfo);

                    ucCertificate ucCert = null;

                    string can14nMethodAlgorithm = getAttributeValue(xmlEnvelope.SelectSingleNode("/ds:Signature/ds:SignedInfo/ds:CanonicalizationMethod", nsMgr), "Algorithm");
                    string signAlgoritm = getAttributeValue(xmlEnvelope.SelectSingleNode("/ds:Signature/ds:SignedInfo/ds:SignatureMethod", nsMgr), "Algorithm");

                    // Counts every reference, including any that were not resolved to a file.
                    int refCount = sig.DataObjectRefs.Count;
                    string signatureValue = xmlEnvelope.SelectSingleNode("/ds:Signature/ds:SignatureValue", nsMgr).InnerText;

                    Xades.ucSignatureParams ucSigParams = new Xades.ucSignatureParams(can14nMethodAlgorithm, signAlgoritm, refCount, signatureValue, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.SignatureParameters"));
                    TreeNode sigParamsNode = addTreeNode(signEnvelopeNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.SignatureParameters"), TreeImageType.Signature, ucSigParams);

                    if (parms != null && parms.ShowCertificateParms)
                    {
                        ucCert = new ucCertificate(signingCert, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.DocumentSigningCertificate"));
                        addTreeNode(sigParamsNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.DocumentSigningCertificate") + getCertificateCN(signingCert), TreeImageType.Certificate, ucCert);
                    }

                    // Unlike processDataEnvelope, every SignatureTimeStamp is listed, each with
                    // the Id of its parent timestamp element.
                    if ((int)xadesBeldebexType >= (int)XadesType.XadesBPLevelT)
                    {
                        foreach (XmlNode sigTs in xmlEnvelope.SelectNodes("//ds:Signature/ds:Object/xades:QualifyingProperties/xades:UnsignedProperties/xades:UnsignedSignatureProperties/xades:SignatureTimeStamp/xades:EncapsulatedTimeStamp", nsMgr))
                        {
                            var encodedTimeStampToken = sigTs.InnerText;
                            var timeStampToken = createTimeStampToken(Convert.FromBase64String(encodedTimeStampToken));
                            string timeStampText = LanguageReader.GetString("UIControls.ucMain.Code.SignatureTimestamp") + " - " + timeStampToken.TimeStampInfo.GenTime.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss");

                            ucTimeStamp ucTs = new ucTimeStamp(getAttributeValue(sigTs.ParentNode, "Id"), timeStampToken, timeStampText);
                            TreeNode unSigatureTimestampNode = addTreeNode(signEnvelopeNode, timeStampText, TreeImageType.TimeStamp, ucTs);

                            ucCert = new ucCertificate(getTimeStampCert(timeStampToken), Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.SignatureTimestampSigningCertificate"));
                            addTreeNode(unSigatureTimestampNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.SignatureTimestampSigningCertificate") + getCertificateCN(getTimeStampCert(timeStampToken)), TreeImageType.Certificate, ucCert);
                        }
                    }

                    // The same XadesBeldebexX1 threshold as in processDataEnvelope is applied to
                    // BP types, so which of them show references depends on the enum's declaration
                    // order.
                    if ((int)xadesBeldebexType >= (int)XadesType.XadesBeldebexX1)
                    {
                        addValidationReferences(xmlEnvelope, signEnvelopeNode);
                    }

                    // LTA shows only xadesv141 archive timestamps, then the embedded validation
                    // values.
                    if (xadesBeldebexType == XadesType.XadesBPLevelLTA)
                    {
                        foreach (XmlNode arcTs in xmlEnvelope.SelectNodes("//ds:Signature/ds:Object/xades:QualifyingProperties/xades:UnsignedProperties/xades:UnsignedSignatureProperties/xadesv141:ArchiveTimeStamp", nsMgr))
                        {
                            addArchiveTimeStamp(arcTs, signEnvelopeNode);
                        }

                        addValidationValues(xmlEnvelope, signEnvelopeNode);
                    }

                    // Tag is set only after this signature succeeds, with the shared lists at
                    // their current contents.
                    envelopeNode.Tag = new ucEnvelope(envelopeObjects, signInfos, LanguageReader.GetString("UIControls.ucMain.Code.XadesSignature"));
                }
                catch (Exception ex)
                {
                    // On failure the signature node is marked and cleared, and the return also
                    // skips the remaining signatures of this file.
                    Tools.ShowMessage(null, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.DataEnvelopeProcessingError"), ex.ToString(), MessageType.Error);
                    envelopeNode.ImageIndex = envelopeNode.SelectedImageIndex = 16;
                    envelopeNode.Nodes.Clear();
                    return;
                }
            }
        }

        // SigAndRefsTimeStamp, certifikáty a odkazy na informácie o zrušení
        private void addValidationReferences(XmlDocument xmlEnvelope, TreeNode signEnvelopeNode)
        {
            ucCertificate ucCert;

            // The SigAndRefsTimeStamp is optional; when present, only the first one is shown.
            if (xmlEnvelope.SelectSingleNode("//ds:Signature/ds:Object/xades:QualifyingProperties/xades:UnsignedProperties/xades:UnsignedSignatureProperties/xades:SigAndRefsTimeStamp/xades:EncapsulatedTimeStamp", nsMgr) != null)
            {
                string encodedTimeStampToken = xmlEnvelope.SelectSingleNode("//ds:Signature/ds:Object/xades:QualifyingProperties/xades:UnsignedProperties/xades:UnsignedSignatureProperties/xades:SigAndRefsTimeStamp/xades:EncapsulatedTimeStamp", nsMgr).InnerText;
                TimeStampToken timeStampToken = createTimeStampToken(Convert.FromBase64String(encodedTimeStampToken));
                string timeStampText = LanguageReader.GetString("UIControls.ucMain.Code.SigAndRefsTimeStamp") + " - " + timeStampToken.TimeStampInfo.GenTime.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss");

                // The Id comes from the SigAndRefsTimeStamp element itself, not from its
                // encapsulated child.
                ucTimeStamp ucTs = new ucTimeStamp(getAttributeValue(xmlEnvelope.SelectSingleNode("//ds:Signature/ds:Object/xades:QualifyingProperties/xades:UnsignedProperties/xades:UnsignedSignatureProperties/xades:SigAndRefsTimeStamp", nsMgr), "Id"), timeStampToken, timeStampText);
                TreeNode unSigatureTimestampNode = addTreeNode(signEnvelopeNode, timeStampText, TreeImageType.TimeStamp, ucTs);

                ucCert = new ucCertificate(getTimeStampCert(timeStampToken), Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.SigAndRefsTimeStampSigningCertificate"));
                addTreeNode(unSigatureTimestampNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.SigAndRefsTimeStampSigningCertificate") + getCertificateCN(getTimeStampCert(timeStampToken)), TreeImageType.Certificate, ucCert);
            }

            // Each Cert must have DigestValue, X509IssuerName and X509SerialNumber, otherwise
            // reading InnerText throws and the caller's catch marks the signature bad.
            XmlNodeList certRefsList = xmlEnvelope.SelectNodes("//ds:Signature/ds:Object/xades:QualifyingProperties/xades:UnsignedProperties/xades:UnsignedSignatureProperties/xades:CompleteCertificateRefs/xades:CertRefs/xades:Cert", nsMgr);
            if (certRefsList != null && certRefsList.Count != 0)
            {
                // The folder's panel shows the number of certificate references.
                TreeNode certRefsNode = addTreeNode(signEnvelopeNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CertRefs"), TreeImageType.Folder, new ucCertificates(certRefsList.Count, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CertRefsHeader")));

                foreach (XmlNode certRef in certRefsList)
                {
                    ucCertificateRef ucCertRef = new ucCertificateRef(
                        getAttributeValue(certRef.SelectSingleNode("xades:CertDigest/ds:DigestMethod", nsMgr), "Algorithm"),
                        certRef.SelectSingleNode("xades:CertDigest/ds:DigestValue", nsMgr).InnerText,
                        certRef.SelectSingleNode("xades:IssuerSerial/ds:X509IssuerName", nsMgr).InnerText,
                        certRef.SelectSingleNode("xades:IssuerSerial/ds:X509SerialNumber", nsMgr).InnerText,
                        Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CertRef")
                    );
                    addTreeNode(certRefsNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CertRef"), TreeImageType.Certificate, ucCertRef);
                }
            }

            XmlNodeList crlRefsList = xmlEnvelope.SelectNodes("//ds:Signature/ds:Object/xades:QualifyingProperties/xades:UnsignedProperties/xades:UnsignedSignatureProperties/xades:CompleteRevocationRefs/xades:CRLRefs/xades:CRLRef", nsMgr);
            XmlNodeList ocsprRefsList = xmlEnvelope.SelectNodes("//ds:Signature/ds:Object/xades:QualifyingProperties/xades:UnsignedProperties/xades:UnsignedSignatureProperties/xades:CompleteRevocationRefs/xades:OCSPRefs/xades:OCSPRef", nsMgr);
            // CRL and OCSP references share one folder, which is created when either kind is
            // present; its panel gets both counts.
            if ((crlRefsList != null && crlRefsList.Count != 0) || (ocsprRefsList != null && ocsprRefsList.Count != 0))
            {
                TreeNode revRefsNode = addTreeNode(signEnvelopeNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.RevRefs"), TreeImageType.Folder, new ucRevocations(crlRefsList == null ? 0 : crlRefsList.Count, ocsprRefsList == null ? 0 : ocsprRefsList.Count, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.RevRefsHeader")));

                if (crlRefsList != null)
                {
                    foreach (XmlNode crlRef in crlRefsList)
                    {
                        ucCrlRef ucCrlRef = new ucCrlRef(
                            getAttributeValue(crlRef.SelectSingleNode("xades:DigestAlgAndValue/ds:DigestMethod", nsMgr), "Algorithm"),
                            crlRef.SelectSingleNode("xades:DigestAlgAndValue/ds:DigestValue", nsMgr).InnerText,
                            crlRef.SelectSingleNode("xades:CRLIdentifier/xades:Issuer", nsMgr).InnerText,
                            XmlConvert.ToDateTime(crlRef.SelectSingleNode("xades:CRLIdentifier/xades:IssueTime", nsMgr).InnerText, XmlDateTimeSerializationMode.Unspecified),
                            getInnerTextOptionalElement(crlRef.SelectSingleNode("xades:CRLIdentifier/xades:Number", nsMgr)),
                            Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CrlRef")
                        );
                        addTreeNode(revRefsNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CrlRef"), TreeImageType.Crl, ucCrlRef);
                    }
                }

                if (ocsprRefsList != null)
                {
                    foreach (XmlNode ocsprRef in ocsprRefsList)
                    {
                        ucOcspRef ucOcspRef = new ucOcspRef(
                            getAttributeValue(ocsprRef.SelectSingleNode("xades:DigestAlgAndValue/ds:DigestMethod", nsMgr), "Algorithm"),
                            ocsprRef.SelectSingleNode("xades:DigestAlgAndValue/ds:DigestValue", nsMgr).InnerText,
                            ocsprRef.SelectSingleNode("xades:OCSPIdentifier/xades:ResponderID", nsMgr).InnerText,
                            XmlConvert.ToDateTime(ocsprRef.SelectSingleNode("xades:OCSPIdentifier/xades:ProducedAt", nsMgr).InnerText, XmlDateTimeSerializationMode.Unspecified),
                            Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.OcsprRef")
                        );
                        // OCSP references use the same icon as CRL references.
                        addTreeNode(revRefsNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.OcsprRef"), TreeImageType.Crl, ucOcspRef);
                    }
                }
            }
        }

        // Archívna časová pečiatka
        private void addArchiveTimeStamp(XmlNode arcTs, TreeNode signEnvelopeNode)
        {
            // The encapsulated token is looked up in the xades namespace even when the archive
            // element itself is in xadesv141.
            var encodedTimeStampToken = arcTs.SelectSingleNode("xades:EncapsulatedTimeStamp", nsMgr).InnerText;
            var timeStampToken = createTimeStampToken(Convert.FromBase64String(encodedTimeStampToken));
            string timeStampText = LanguageReader.GetString("UIControls.ucMain.Code.ArchiveTimestamp") + " - " + timeStampToken.TimeStampInfo.GenTime.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss");

            // The Id is read from the archive timestamp element.
            ucTimeStamp ucTs = new ucTimeStamp(getAttributeValue(arcTs, "Id"), timeStampToken, timeStampText);
            TreeNode unSigatureTimestampNode = addTreeNode(signEnvelopeNode, timeStampText, TreeImageType.TimeStamp, ucTs);

            ucCertificate ucCert = new ucCertificate(getTimeStampCert(timeStampToken), Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.ArchiveTimestampSigningCertificate"));
            addTreeNode(unSigatureTimestampNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.ArchiveTimestampSigningCertificate") + getCertificateCN(getTimeStampCert(timeStampToken)), TreeImageType.Certificate, ucCert);
        }

        // Certifikáty a informácie o zrušení
        private void addValidationValues(XmlDocument xmlEnvelope, TreeNode signEnvelopeNode)
        {
            XmlNodeList certificateValuesList = xmlEnvelope.SelectNodes("//ds:Signature/ds:Object/xades:QualifyingProperties/xades:UnsignedProperties/xades:UnsignedSignatureProperties/xades:CertificateValues/xades:EncapsulatedX509Certificate", nsMgr);
            // Collected so the OCSP responses below can be shown with these certificates; the
            // certificate loop must therefore run first.
            List<Lorbenia.Beldebex.BCCrypto.X509.X509Certificate> certificates = new List<Lorbenia.Beldebex.BCCrypto.X509.X509Certificate>();
            if (certificateValuesList != null && certificateValuesList.Count != 0)
            {
                TreeNode certificatesNode = addTreeNode(signEnvelopeNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Certificates"), TreeImageType.Folder, new ucCertificates(certificateValuesList.Count, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CertificatesHeader")));
                foreach (XmlNode certificateValue in certificateValuesList)
                {
                    // Each value is Base64-decoded and parsed as an X.509 certificate.
                    Lorbenia.Beldebex.BCCrypto.X509.X509Certificate cert = new X509CertificateParser().ReadCertificate(Convert.FromBase64String(certificateValue.InnerText));
                    certificates.Add(cert);

                    ucCertificate ucCert2 = new ucCertificate(cert, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Certificate"));
                    addTreeNode(certificatesNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Certificate") + getCertificateCN(cert), TreeImageType.Certificate, ucCert2);
                }
            }

            XmlNodeList crlValuesList = xmlEnvelope.SelectNodes("//ds:Signature/ds:Object/xades:QualifyingProperties/xades:UnsignedProperties/xades:UnsignedSignatureProperties/xades:RevocationValues/xades:CRLValues/xades:EncapsulatedCRLValue", nsMgr);
            XmlNodeList ocsProrValuesList = xmlEnvelope.SelectNodes("//ds:Signature/ds:Object/xades:QualifyingProperties/xades:UnsignedProperties/xades:UnsignedSignatureProperties/xades:RevocationValues/xades:OCSPValues/xades:EncapsulatedOCSPValue", nsMgr);
            if ((crlValuesList != null && crlValuesList.Count != 0) || (ocsProrValuesList != null && ocsProrValuesList.Count != 0))
            {
                // One revocation folder holds both CRLs and OCSP responses; its panel shows both
                // counts.
                TreeNode crlValuesNode = addTreeNode(signEnvelopeNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.RevocationInfo"), TreeImageType.Folder, new ucRevocations(crlValuesList == null ? 0 : crlValuesList.Count, ocsProrValuesList == null ? 0 : ocsProrValuesList.Count, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.RevocationInfoHeader")));
                if (crlValuesList != null)
                {
                    foreach (XmlNode crlValue in crlValuesList)
                    {
                        // The CRL is decoded from Base64 and parsed as an ASN.1 sequence; content
                        // that is not a sequence makes the cast throw.
                        CertificateList crl = CertificateList.GetInstance((Asn1Sequence)Asn1Object.FromByteArray(Convert.FromBase64String(crlValue.InnerText)));
                        ucCrl ucCrl = new ucCrl(crl, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CRL"));
                        addTreeNode(crlValuesNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CRL") + getCrlIssuerCN(crl), TreeImageType.Crl, ucCrl);
                    }
                }
                if (ocsProrValuesList != null)
                {
                    foreach (XmlNode ocspr in ocsProrValuesList)
                    {
                        // The responder CN used in the label is read by the control after it has
                        // parsed the response.
                        ucOcspr ucOcspResponse = new ucOcspr(Convert.FromBase64String(ocspr.InnerText), certificates, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.OCSPResponse"));
                        addTreeNode(crlValuesNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.OCSPResponse") + " - " + ucOcspResponse.GetOcspResponderCN(), TreeImageType.Crl, ucOcspResponse);
                    }
                }
            }
        }

        //Dokument v režime "nedôveryhodný"
        private void processDocumentUnauthorized(XmlDocument xDoc, string version, TreeNode rootNode)
        {
            // The descriptor is filled from the root element, which is the imported
            // DocumentUnauthorized element.
            ucDocUnauthorized ucDocUnauthorized = new ucDocUnauthorized(new Descriptor()
            {
                ID = getAttributeValue(xDoc.DocumentElement, "Id"),
                Uri = getAttributeValue(xDoc.DocumentElement, "Uri"),
                Description = getAttributeValue(xDoc.DocumentElement, "Description")
            }, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.DocumentUnauthorized"));

            TreeNode docUnathorizedRoot;
            // A top-level unauthorized document gets its own root; otherwise it nests under the
            // registration node.
            if (rootNode == null)
            {
                docUnathorizedRoot = createNode(Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.DocumentUnauthorized"), TreeImageType.DocUnauthorized, ucDocUnauthorized);
            }
            else
            {
                docUnathorizedRoot = addTreeNode(rootNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.DocumentUnauthorized"), TreeImageType.DocUnauthorized, ucDocUnauthorized);
            }

            // The absolute path relies on the unauthorized prefix bound in processRegistration.
            foreach (XmlNode obj in xDoc.SelectNodes("/unauthorized:DocumentUnauthorized/unauthorized:Object", nsMgr))
            {
                string id = getAttributeValue(obj, "Id");
                string mimeType = getAttributeValue(obj, "MimeType");
                string identifier = getAttributeValue(obj, "Identifier");

                // The Id serves both as object Id and as description, so the node label is the Id;
                // the Identifier attribute goes in the third slot.
                Lorbenia.Beldebex.DViewerCore.Utils.DataObjectInfo objInfo = new Lorbenia.Beldebex.DViewerCore.Utils.DataObjectInfo(id, mimeType, identifier, "", id, "", "", obj, null);

                // Objects of an unauthorized document are shown as unsigned, and not as CAdES.
                addDataFileNode(docUnathorizedRoot, objInfo, false, false);
            }
        }

        // ZIP BELDEBEX F
        private void processZipBeldebexF(byte[] zipBeldebexFData, TreeNode rootNode)
        {
            // A top-level container uses the BeldebexF icon, a nested one a plain folder. If the
            // container does not initialize, only its own node is shown.
            ZipBeldebexF zipBeldebexF = new ZipBeldebexF(zipBeldebexFData, "");

            // The node is created before initialization is checked, so even an unreadable
            // container appears with its control.
            TreeNode zipBeldebexFNode;
            ucZipBeldebexF ucZip = new ucZipBeldebexF(zipBeldebexF, LanguageReader.GetString("UIControls.ucMain.Code.BeldebexZipF"));
            if (rootNode == null)
            {
                rootNode = createNode(LanguageReader.GetString("UIControls.ucMain.Code.BeldebexZipF"), TreeImageType.BeldebexF, ucZip);
                zipBeldebexFNode = rootNode;
            }
            else
            {
                zipBeldebexFNode = addTreeNode(rootNode, LanguageReader.GetString("UIControls.ucMain.Code.BeldebexZipF"), TreeImageType.Folder, ucZip);
            }

            // Nothing below runs for a container that failed to initialize.
            if (zipBeldebexF.IsInitialized())
            {
                // An embedded MIME part is shown as an S/MIME envelope under the container.
                if (zipBeldebexF.GetMime() != null)
                {
                    processSMimeEnvelope(zipBeldebexF.GetMime(), zipBeldebexFNode);
                }

                // Signatures and integrity signatures go through the same CAdES handler and differ
                // only in their node label.
                foreach (CAdESParser signature in zipBeldebexF.Signatures)
                {
                    processSignedData(LanguageReader.GetString("UIControls.ucMain.Code.SimpleSignature"), signature, null, zipBeldebexFNode);
                }

                foreach (CAdESParser signature in zipBeldebexF.IntegritySignatures)
                {
                    processSignedData(LanguageReader.GetString("UIControls.ucMain.Code.IntegritySignature"), signature, null, zipBeldebexFNode);
                }

                // Policy files are shown only when the list is non-null and non-empty.
                List<byte[]> policies = zipBeldebexF.GetZipBeldebexSignaturePolicies();
                if (policies != null && policies.Count != 0)
                {
                    TreeNode policiesNode = addTreeNode(zipBeldebexFNode, LanguageReader.GetString("UIControls.ucMain.Code.SignaturePolicies"), TreeImageType.Folder, new ucSignaturePolicies(policies.Count, LanguageReader.GetString("UIControls.ucMain.Code.SignaturePolicies")));

                    foreach (byte[] policy in policies)
                    {
                        ucSignaturePolicy ucPolicy = new ucSignaturePolicy(policy, LanguageReader.GetString("UIControls.ucMain.Code.SignaturePolicy"));
                        addTreeNode(policiesNode, LanguageReader.GetString("UIControls.ucMain.Code.SignaturePolicy"), TreeImageType.Policy, ucPolicy);
                    }
                }

                // Raw certificate bytes are parsed one by one; this same list is reused below for
                // the OCSP responses.
                List<byte[]> certificates = zipBeldebexF.GetZipBeldebexCertificates();
                if (certificates != null && certificates.Count != 0)
                {
                    TreeNode certsNode = addTreeNode(zipBeldebexFNode, LanguageReader.GetString("UIControls.ucMain.Code.Certificates"), TreeImageType.Folder, new ucCertificates(certificates.Count, LanguageReader.GetString("UIControls.ucMain.Code.CertificatesHeaderBeldebexZipF")));

                    foreach (byte[] certificate in certificates)
                    {
                        Lorbenia.Beldebex.BCCrypto.X509.X509Certificate cert = new X509CertificateParser().ReadCertificate(certificate);
                        ucCertificate ucCert = new ucCertificate(cert, LanguageReader.GetString("UIControls.ucMain.Code.Certificate"));
                        addTreeNode(certsNode, LanguageReader.GetString("UIControls.ucMain.Code.Certificate") + getCertificateCN(cert), TreeImageType.Certificate, ucCert);
                    }
                }

                List<byte[]> crls = zipBeldebexF.GetZipBeldebexCrls();
                List<byte[]> ocsprs = zipBeldebexF.GetZipBeldebexOcsprs();
                // A revocation folder is created when either CRLs or OCSP responses exist, with
                // both counts.
                if ((crls != null && crls.Count != 0) || (ocsprs != null && ocsprs.Count != 0))
                {
                    TreeNode revocationInfoNode = addTreeNode(zipBeldebexFNode, LanguageReader.GetString("UIControls.ucMain.Code.RevocationInfo"), TreeImageType.Folder, new ucRevocations(crls == null ? 0 : crls.Count, ocsprs == null ? 0 : ocsprs.Count, LanguageReader.GetString("UIControls.ucMain.Code.RevocationInfoHeaderBeldebexZipF")));

                    if (crls != null)
                    {
                        foreach (byte[] crl in crls)
                        {
                            CertificateList crlObj = CertificateList.GetInstance((Asn1Sequence)Asn1Object.FromByteArray(crl));
                            ucCrl ucCrl = new ucCrl(crlObj, LanguageReader.GetString("UIControls.ucMain.Code.CRL"));
                            addTreeNode(revocationInfoNode, LanguageReader.GetString("UIControls.ucMain.Code.CRL") + getCrlIssuerCN(crlObj), TreeImageType.Crl, ucCrl);
                        }
                    }
                    if (ocsprs != null)
                    {
                        foreach (byte[] ocspr in ocsprs)
                        {
                            // The container's certificates are parsed again for every OCSP
                            // response and passed along, or null when there are none.
                            ucOcspr ucOcspResponse = new ucOcspr(ocspr, certificates == null ? null : certificates.ConvertAll(new Converter<byte[], Lorbenia.Beldebex.BCCrypto.X509.X509Certificate>(new X509CertificateParser().ReadCertificate)), LanguageReader.GetString("UIControls.ucMain.Code.OCSPResponse"));
                            addTreeNode(revocationInfoNode, LanguageReader.GetString("UIControls.ucMain.Code.OCSPResponse") + " - " + ucOcspResponse.GetOcspResponderCN(), TreeImageType.Crl, ucOcspResponse);
                        }
                    }
                }

                // Remaining files become attached file nodes.
                List<FileEntry> otherFiles = zipBeldebexF.GetZipBeldebexOtherFiles();
                if (otherFiles != null && otherFiles.Count != 0)
                {
                    TreeNode attachedFilesNode = addTreeNode(zipBeldebexFNode, LanguageReader.GetString("UIControls.ucMain.Code.AttachedFiles"), TreeImageType.Folder, null);

                    foreach (FileEntry file in otherFiles)
                    {
                        string fileName = Path.GetFileName(file.FileName);
                        // The MIME type is derived from the file extension; the file name serves
                        // as Id and description.
                        Lorbenia.Beldebex.DViewerCore.Utils.DataObjectInfo info = new DataObjectInfo(fileName, MimeTypes.GetMimeType(Path.GetExtension(fileName)), "", "", fileName, "", "", null, file.Data);
                        // Attached files are marked unsigned, with isCades true.
                        addDataFileNode(attachedFilesNode, info, false, true);
                    }
                }
            }
        }

        // CAdES podpis
        private void processSignedData(string signatureName, CAdESParser cades, List<SignedObjectInfo> signedObjectInfos, TreeNode rootNode)
        {
            // An uninitialized parser adds nothing at all, not even the signature node.
            if (cades.IsInitialized())
            {
                // Filled with one entry per signer info for the ucSignedData summary.
                List<SignatureInfo> signInfos = new List<SignatureInfo>();
                TreeNode signNode;

                // The signature node starts without a control; its Tag is set after all signer
                // infos succeed.
                if (rootNode == null)
                {
                    rootNode = createNode(signatureName, TreeImageType.CAdES, null);
                    signNode = rootNode;
                }
                else
                {
                    signNode = addTreeNode(rootNode, signatureName, TreeImageType.CAdES, null);
                }

                DataObjectInfoList envelopeObjects = null;

                // Encapsulated content takes precedence: when present, the signedObjectInfos list
                // is not shown.
                byte[] encapsulatedContent = cades.GetData();
                List<byte[]> certificates;
                List<Lorbenia.Beldebex.BCCrypto.X509.X509Certificate> certs = new List<Lorbenia.Beldebex.BCCrypto.X509.X509Certificate>();
                List<byte[]> crls;
                List<byte[]> ocsprs;
                long signerInfoCount;

                if (encapsulatedContent != null)
                {
                    ucEncapContent ucDataEnvelope = new ucEncapContent(encapsulatedContent, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.EncapsulatedData"));
                    TreeNode delEnvelNode2 = addTreeNode(signNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.EncapsulatedData"), TreeImageType.Objects, ucDataEnvelope);

                    // Encapsulated content that is itself an S/MIME message is split into its
                    // parts under the content node.
                    if (SMimeObjects.IsSMimeEnvelope(encapsulatedContent))
                    {
                        processSMimeEnvelope(encapsulatedContent, delEnvelNode2);
                    }
                }
                else if (signedObjectInfos != null && signedObjectInfos.Count != 0)
                {
                    envelopeObjects = new DataObjectInfoList();

                    ucDataObjects ucEnvelopeObjects = new ucDataObjects(signedObjectInfos.Count, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.EnvelopeObjects"));
                    TreeNode envelopeObjectsNode = addTreeNode(signNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.EnvelopeObjects"), TreeImageType.Objects, ucEnvelopeObjects);

                    foreach (SignedObjectInfo objInfo in signedObjectInfos)
                    {
                        string contentType;
                        // Without a MIME type, one is derived from the extension; XML whose
                        // Initialize2 returns 0 is switched to the data-container type.
                        if (objInfo.MimeType == null)
                        {
                            contentType = MimeTypes.GetMimeType(Path.GetExtension(objInfo.ObjectPathName));
                            if ((contentType == "application/xml") && new XmlDataContainer().Initialize2(objInfo.DataB64) == 0)
                            {
                                contentType = XmlDataContainer.MimeType;
                            }
                        }
                        else
                        {
                            contentType = objInfo.MimeType;
                        }
                        // The file name is used as Id and label, and the Base64 data is decoded
                        // into bytes.
                        Lorbenia.Beldebex.DViewerCore.Utils.DataObjectInfo info = new DataObjectInfo(Path.GetFileName(objInfo.ObjectPathName), contentType, "", "", Path.GetFileName(objInfo.ObjectPathName), "", "", null, System.Convert.FromBase64String(objInfo.DataB64));

                        // Detached objects are shown as signed, with isCades true, and are also
                        // kept for the summary.
                        addDataFileNode(envelopeObjectsNode, info, true, true);
                        envelopeObjects.Add(info);
                    }
                }

                // Certificates from the SignedData are collected into certs, which the OCSP
                // controls below receive.
                certificates = cades.GetCertificates();
                if (certificates != null && certificates.Count != 0)
                {
                    TreeNode certsNode = addTreeNode(signNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Certificates"), TreeImageType.Folder, new ucCertificates(certificates.Count, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CertificatesHeaderSignedData")));

                    foreach (byte[] certificate in certificates)
                    {
                        Lorbenia.Beldebex.BCCrypto.X509.X509Certificate cert = new X509CertificateParser().ReadCertificate(certificate);
                        certs.Add(cert);

                        ucCertificate ucCert = new ucCertificate(cert, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Certificate"));
                        addTreeNode(certsNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Certificate") + getCertificateCN(cert), TreeImageType.Certificate, ucCert);
                    }
                }

                crls = cades.GetCrls();
                ocsprs = cades.GetOcsprs();
                // The revocation folder appears when either kind exists.
                if ((crls != null && crls.Count != 0) || (ocsprs != null && ocsprs.Count != 0))
                {
                    TreeNode revocationInfoNode = addTreeNode(signNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.RevocationInfo"), TreeImageType.Folder, new ucRevocations(crls.Count, 0, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.RevocationInfoHeaderSignedData")));

                    foreach (byte[] crl in crls)
                    {
                        CertificateList crlObj = CertificateList.GetInstance((Asn1Sequence)Asn1Object.FromByteArray(crl));
                        ucCrl ucCrl = new ucCrl(crlObj, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CRL"));
                        addTreeNode(revocationInfoNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CRL") + getCrlIssuerCN(crlObj), TreeImageType.Crl, ucCrl);
                    }
                    foreach (byte[] ocspr in ocsprs)
                    {
                        ucOcspr ucOcspResponse = new ucOcspr(ocspr, certs, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.OCSPResponse"));
                        addTreeNode(revocationInfoNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.OCSPResponse") + " - " + ucOcspResponse.GetOcspResponderCN(), TreeImageType.Crl, ucOcspResponse);
                    }
                }

                // The Signer Info is the structure data of the signature
                signerInfoCount = cades.GetSignerInfoCount();
                // Signer infos are processed by index; a failure in any one aborts the rest.
                for (Int32 i2 = 0; i2 < signerInfoCount; i2++)
                {
                    try
                    {
                        // Type and baseline conformance level are read per signer and shown in its
                        // panel.
                        CAdESParser.CadesBeldebexType cadesBeldebexType = cades.GetSignatureType(i2);
                        CAdESParser.CadesBaselineProfileConfLevel cadesBLevel = cades.GetSignatureConformanceLevel(i2);
                        // The signing certificate bytes for this signer are parsed to build the
                        // node label.
                        Lorbenia.Beldebex.BCCrypto.X509.X509Certificate signingCert = new X509CertificateParser().ReadCertificate(cades.GetSigningCertificate(i2));

                        String signingCertInfo = getSigningCertInfo(signingCert);

                        int version;
                        string signerInfoSid_Issuer, signerInfoSid_SerialNumber;
                        DateTime? signingTime;
                        string signerInfoDigestAlgorithm;
                        string signerInfoSignedAttributes;
                        string signerInfoSignatureAlgorithm;
                        string signerInfoSignature_Algorithm;
                        string signerInfoSignature_Parameters;
                        string signerInfoSignature_SigValue;

                        // All signer-info fields come out as strings, plus an optional signing
                        // time.
                        cades.GetSignerInfoParameters(
                                i2, out version,
                                out signerInfoSid_Issuer, out signerInfoSid_SerialNumber, out signingTime,
                                out signerInfoDigestAlgorithm, out signerInfoSignedAttributes, out signerInfoSignatureAlgorithm,
                                out signerInfoSignature_Algorithm, out signerInfoSignature_Parameters, out signerInfoSignature_SigValue
                        );

                        // The signer is identified as "SigInf #" followed by its index, for
                        // example "SigInf #0" for the first.
                        ucSignerInfo signerInfoObj = new ucSignerInfo(cadesBeldebexType, cadesBLevel, "SigInf #" + i2, version,
                                signerInfoSid_Issuer, signerInfoSid_SerialNumber, signingTime,
                                signerInfoDigestAlgorithm, signerInfoSignedAttributes, signerInfoSignatureAlgorithm,
                                signerInfoSignature_Algorithm, signerInfoSignature_Parameters, signerInfoSignature_SigValue,
                                Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Signature") + signingCertInfo);
                        TreeNode signerInfoNode = addTreeNode(signNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Signature") + signingCertInfo, TreeImageType.Xades, signerInfoObj);

                        SignatureInfo signInfo = new SignatureInfo();
                        signInfo.SigningCertInfo = signingCertInfo;
                        // A missing signing time is stored as DateTime.MinValue.
                        signInfo.SigningTimeUtc = signingTime.HasValue ? (DateTime)signingTime : DateTime.MinValue;

                        signInfos.Add(signInfo);

                        ucCertificate ucCert = null;

                        // The parameters panel gets the serial number and the signature value.
                        Cades.ucSignatureParams ucSigParams = new Cades.ucSignatureParams(signerInfoSid_SerialNumber, signerInfoSignature_SigValue, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.SignatureParameters"));
                        addTreeNode(signerInfoNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.SignatureParameters"), TreeImageType.Signature, ucSigParams);

                        // The signing certificate is added directly under the signer, only when
                        // the option asks for it.
                        if (parms != null && parms.ShowCertificateParms)
                        {
                            ucCert = new ucCertificate(signingCert, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.DocumentSigningCertificate"));
                            addTreeNode(signerInfoNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.DocumentSigningCertificate") + getCertificateCN(signingCert), TreeImageType.Certificate, ucCert);
                        }

                        // Level tests depend on the declaration order of CadesBeldebexType. X1/XL1 show
                        // ESC timestamps, X2/XL2 the validation-data-reference timestamps, and
                        // every level from CAdES_A up shows archive timestamps.
                        if (cadesBeldebexType >= CAdESParser.CadesBeldebexType.CAdES_T)
                        {
                            // Each signature timestamp is labelled "TS #" and its index within
                            // this signer.
                            long signatureTimeStampCount = cades.GetSignatureTimeStampCount(i2);
                            for (long ui = 0; ui < signatureTimeStampCount; ui++)
                            {
                                // The token bytes are parsed as CMS SignedData; a non-timestamp
                                // value throws into the catch.
                                TimeStampToken timeStampToken = createTimeStampToken(cades.GetSignatureTimeStampToken(ui, i2));
                                string timeStampText = LanguageReader.GetString("UIControls.ucMain.Code.SignatureTimestamp") + " - " + timeStampToken.TimeStampInfo.GenTime.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss");

                                ucTimeStamp ucTs = new ucTimeStamp("TS #" + ui, timeStampToken, timeStampText);
                                TreeNode unSigatureTimestampNode = addTreeNode(signerInfoNode, timeStampText, TreeImageType.TimeStamp, ucTs);

                                ucCert = new ucCertificate(getTimeStampCert(timeStampToken), Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.SignatureTimestampSigningCertificate"));
                                addTreeNode(unSigatureTimestampNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.SignatureTimestampSigningCertificate") + getCertificateCN(getTimeStampCert(timeStampToken)), TreeImageType.Certificate, ucCert);
                            }
                        }

                        if ((cadesBeldebexType == CAdESParser.CadesBeldebexType.CAdES_X1) || (cadesBeldebexType == CAdESParser.CadesBeldebexType.CAdES_XL1))
                        {
                            long escTimeStampCount = cades.GetEscTimeStampCount(i2);
                            for (long ui = 0; ui < escTimeStampCount; ui++)
                            {
                                TimeStampToken timeStampToken = createTimeStampToken(cades.GetEscTimeStampToken(ui, i2));
                                string timeStampText = LanguageReader.GetString("UIControls.ucMain.Code.EscTimestamp") + " - " + timeStampToken.TimeStampInfo.GenTime.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss");

                                // ESC timestamps are labelled "TSX #" and their index.
                                ucTimeStamp ucTs = new ucTimeStamp("TSX #" + ui, timeStampToken, timeStampText);
                                TreeNode unSigatureTimestampNode = addTreeNode(signerInfoNode, timeStampText, TreeImageType.TimeStamp, ucTs);

                                ucCert = new ucCertificate(getTimeStampCert(timeStampToken), Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.EscTimestampSigningCertificate"));
                                addTreeNode(unSigatureTimestampNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.EscTimestampSigningCertificate") + getCertificateCN(getTimeStampCert(timeStampToken)), TreeImageType.Certificate, ucCert);
                            }
                        }

                        if ((cadesBeldebexType == CAdESParser.CadesBeldebexType.CAdES_X2) || (cadesBeldebexType == CAdESParser.CadesBeldebexType.CAdES_XL2))
                        {
                            long validationDataRefsTimeStampCount = cades.GetValidationDataRefsTimestampCount(i2);
                            for (long ui = 0; ui < validationDataRefsTimeStampCount; ui++)
                            {
                                TimeStampToken timeStampToken = createTimeStampToken(cades.GetValidationDataRefsTimestampToken(ui, i2));
                                string timeStampText = LanguageReader.GetString("UIControls.ucMain.Code.SigAndRefsTimeStamp") + " - " + timeStampToken.TimeStampInfo.GenTime.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss");

                                // Validation-data reference timestamps reuse the "TSX #" label and
                                // the SigAndRefsTimeStamp texts.
                                ucTimeStamp ucTs = new ucTimeStamp("TSX #" + ui, timeStampToken, timeStampText);
                                TreeNode unSigatureTimestampNode = addTreeNode(signerInfoNode, timeStampText, TreeImageType.TimeStamp, ucTs);

                                ucCert = new ucCertificate(getTimeStampCert(timeStampToken), Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.SigAndRefsTimeStampSigningCertificate"));
                                addTreeNode(unSigatureTimestampNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.SigAndRefsTimeStampSigningCertificate") + getCertificateCN(getTimeStampCert(timeStampToken)), TreeImageType.Certificate, ucCert);
                            }
                        }

                        if (cadesBeldebexType >= CAdESParser.CadesBeldebexType.CAdES_A)
                        {
                            long archiveTimeStampCount = cades.GetArchiveTimeStampCount(i2);
                            for (long ui = 0; ui < archiveTimeStampCount; ui++)
                            {
                                string attrOid;
                                // The attribute OID returned with each archive token is not used.
                                TimeStampToken timeStampToken = createTimeStampToken(cades.GetArchiveTimeStampToken(ui, i2, out attrOid));
                                string timeStampText = LanguageReader.GetString("UIControls.ucMain.Code.ArchiveTimestamp") + " - " + timeStampToken.TimeStampInfo.GenTime.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss");

                                // Archive timestamps are labelled "ATS #" and their index.
                                ucTimeStamp ucTs = new ucTimeStamp("ATS #" + ui, timeStampToken, timeStampText);
                                TreeNode unSigatureTimestampNode = addTreeNode(signerInfoNode, timeStampText, TreeImageType.TimeStamp, ucTs);

                                ucCert = new ucCertificate(getTimeStampCert(timeStampToken), Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.ArchiveTimestampSigningCertificate"));
                                addTreeNode(unSigatureTimestampNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.ArchiveTimestampSigningCertificate") + getCertificateCN(getTimeStampCert(timeStampToken)), TreeImageType.Certificate, ucCert);
                            }
                        }

                        List<byte[]> certificateList;
                        List<byte[]> crlList;
                        List<byte[]> ocsprList;
                        List<string> attrOidList;

                        // Certificates, CRLs and OCSP responses from this signer's unsigned
                        // attributes.
                        cades.GetCertificateAndRevocationValues(
                                i2,
                                out certificateList, out crlList, out ocsprList, out attrOidList
                        );

                        // A non-empty error message from the parser is turned into an exception,
                        // which the catch below reports.
                        if (!string.IsNullOrEmpty(cades.ErrorMessage)) throw new Exception(cades.ErrorMessage);

                        if (certificateList != null && certificateList.Count != 0)
                        {
                            // Unsigned-attribute certificates get their own folder under the
                            // signer node.
                            TreeNode certificatesNode = addTreeNode(signerInfoNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Certificates"), TreeImageType.Folder, new ucCertificates(certificateList.Count, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CertificatesHeaderUnsignedAttrs")));
                            foreach (byte[] certificate in certificateList)
                            {
                                Lorbenia.Beldebex.BCCrypto.X509.X509Certificate cert = new X509CertificateParser().ReadCertificate(certificate);
                                ucCertificate ucCert2 = new ucCertificate(cert, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Certificate"));
                                addTreeNode(certificatesNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Certificate") + getCertificateCN(cert), TreeImageType.Certificate, ucCert2);
                            }
                        }

                        if ((crlList != null && crlList.Count != 0) || (ocsprList != null && ocsprList.Count != 0))
                        {
                            // Revocation values of this signer share one folder, with both counts.
                            TreeNode crlsNode = addTreeNode(signerInfoNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.RevocationInfo"), TreeImageType.Folder, new ucRevocations(crlList == null ? 0 : crlList.Count, ocsprList == null ? 0 : ocsprList.Count, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CertificatesHeaderUnsignedAttrs")));
                            if (crlList != null)
                            {
                                foreach (byte[] crl in crlList)
                                {
                                    CertificateList crlObj = CertificateList.GetInstance((Asn1Sequence)Asn1Object.FromByteArray(crl));
                                    ucCrl ucCrl = new ucCrl(crlObj, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CRL"));
                                    addTreeNode(crlsNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CRL") + getCrlIssuerCN(crlObj), TreeImageType.Crl, ucCrl);
                                }
                            }
                            if (ocsprList != null)
                            {
                                foreach (byte[] ocspr in ocsprList)
                                {
                                    // The signer's certificate values are parsed again for each
                                    // OCSP response and passed along, or null when there are none.
                                    ucOcspr ucOcspr = new ucOcspr(ocspr, (certificateList == null ? null : certificateList.ConvertAll(new Converter<byte[], Lorbenia.Beldebex.BCCrypto.X509.X509Certificate>(new X509CertificateParser().ReadCertificate))), Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.OCSPResponse"));
                                    addTreeNode(crlsNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.OCSPResponse") + " - " + ucOcspr.GetOcspResponderCN(), TreeImageType.Crl, ucOcspr);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // On any signer failure the whole signature node is marked and emptied,
                        // and the return leaves its Tag unset.
                        Tools.ShowMessage(null, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.DataEnvelopeProcessingError"), ex.ToString(), MessageType.Error);
                        signNode.ImageIndex = signNode.SelectedImageIndex = 16;
                        signNode.Nodes.Clear();
                        return;
                    }
                }

                ucSignedData ucSigned;
                // With detached objects the summary lists them; otherwise it records only whether
                // encapsulated content exists.
                if (envelopeObjects != null)
                {
                    ucSigned = new ucSignedData(envelopeObjects, signInfos, signatureName);
                }
                else
                {
                    ucSigned = new ucSignedData(signInfos, cades.GetData() != null, signatureName);
                }
                signNode.Tag = ucSigned;
            }
        }

        private void processTimestamp(string timestampId, byte[] timestampData, List<SignedObjectInfo> signedObjectInfos, TreeNode rootNode)
        {
            // A timestamp file is parsed as CMS SignedData first; an uninitialized parser adds
            // nothing.
            CAdESParser cades2 = new CAdESParser(timestampData);
            if (cades2.IsInitialized())
            {
                List<SignatureInfo> signInfos = new List<SignatureInfo>();
                TreeNode signNode;
                // The timestamp node starts without a control; Tag is set at the end.
                if (rootNode == null)
                {
                    rootNode = createNode(Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Timestamp"), TreeImageType.CAdES, null);
                    signNode = rootNode;
                }
                else
                {
                    signNode = addTreeNode(rootNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Timestamp"), TreeImageType.CAdES, null);
                }

                // Covered objects are shown, but unlike processSignedData they are not collected
                // into a list for the summary.
                if (signedObjectInfos != null && signedObjectInfos.Count != 0)
                {
                    ucDataObjects ucEnvelopeObjects = new ucDataObjects(signedObjectInfos.Count, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.EnvelopeObjects"));
                    TreeNode envelopeObjectsNode = addTreeNode(signNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.EnvelopeObjects"), TreeImageType.Objects, ucEnvelopeObjects);

                    foreach (SignedObjectInfo objInfo in signedObjectInfos)
                    {
                        string contentType;
                        if (objInfo.MimeType == null)
                        {
                            // The MIME type falls back to the file extension, with no
                            // data-container check.
                            contentType = MimeTypes.GetMimeType(Path.GetExtension(objInfo.ObjectPathName));
                        }
                        else
                        {
                            contentType = objInfo.MimeType;
                        }

                        Lorbenia.Beldebex.DViewerCore.Utils.DataObjectInfo info = new DataObjectInfo(Path.GetFileName(objInfo.ObjectPathName), contentType, "", "", Path.GetFileName(objInfo.ObjectPathName), "", "", null, System.Convert.FromBase64String(objInfo.DataB64));

                        addDataFileNode(envelopeObjectsNode, info, true, true);
                    }
                }

                // Certificates of the timestamp's SignedData are collected for the OCSP controls
                // below.
                var certificates = cades2.GetCertificates();
                List<Lorbenia.Beldebex.BCCrypto.X509.X509Certificate> certs = new List<Lorbenia.Beldebex.BCCrypto.X509.X509Certificate>();
                if (certificates != null && certificates.Count != 0)
                {
                    TreeNode certsNode = addTreeNode(signNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Certificates"), TreeImageType.Folder, new ucCertificates(certificates.Count, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CertificatesHeaderSignedData")));

                    foreach (byte[] certificate in certificates)
                    {
                        Lorbenia.Beldebex.BCCrypto.X509.X509Certificate cert = new X509CertificateParser().ReadCertificate(certificate);
                        certs.Add(cert);

                        ucCertificate ucCert = new ucCertificate(cert, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Certificate"));
                        addTreeNode(certsNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Certificate") + getCertificateCN(cert), TreeImageType.Certificate, ucCert);
                    }
                }

                var crls = cades2.GetCrls();
                var ocsprs = cades2.GetOcsprs();
                if ((crls != null && crls.Count != 0) || (ocsprs != null && ocsprs.Count != 0))
                {
                    TreeNode revocationInfoNode = addTreeNode(signNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.RevocationInfo"), TreeImageType.Folder, new ucRevocations(crls.Count, 0, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.RevocationInfoHeaderSignedData")));

                    foreach (byte[] crl in crls)
                    {
                        CertificateList crlObj = CertificateList.GetInstance((Asn1Sequence)Asn1Object.FromByteArray(crl));
                        ucCrl ucCrl = new ucCrl(crlObj, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CRL"));
                        addTreeNode(revocationInfoNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CRL") + getCrlIssuerCN(crlObj), TreeImageType.Crl, ucCrl);
                    }
                    foreach (byte[] ocspr in ocsprs)
                    {
                        ucOcspr ucOcspResponse = new ucOcspr(ocspr, certs, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.OCSPResponse"));
                        addTreeNode(revocationInfoNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.OCSPResponse") + " - " + ucOcspResponse.GetOcspResponderCN(), TreeImageType.Crl, ucOcspResponse);
                    }
                }

                // The same bytes are also parsed as a timestamp token for the time and signer
                // certificate.
                TimeStampToken timeStampToken = createTimeStampToken(timestampData);
                // The file name without directory becomes the timestamp Id.
                string tstId = Path.GetFileName(timestampId);
                ucTimeStamp ucTimeStamp = new ucTimeStamp(tstId, timeStampToken, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Timestamp") + " - " + timeStampToken.TimeStampInfo.GenTime.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss"));
                TreeNode unSigatureTimestampNode = addTreeNode(signNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Timestamp") + " - " + timeStampToken.TimeStampInfo.GenTime.ToLocalTime().ToString("dd. MM. yyyy HH:mm:ss"), TreeImageType.TimeStamp, ucTimeStamp);

                ucCertificate ucTimestampCert = new ucCertificate(getTimeStampCert(timeStampToken), Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.TimestampSigningCertificate"));
                addTreeNode(unSigatureTimestampNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.TimestampSigningCertificate") + getCertificateCN(getTimeStampCert(timeStampToken)), TreeImageType.Certificate, ucTimestampCert);

                // The summary gets an empty signature list, since a timestamp has no signer infos
                // of its own.
                signNode.Tag = new ucSignedData(signInfos, cades2.GetData() != null, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Timestamp"));
            }
        }

        private void processSMimeEnvelope(byte[] smimeEnvelope, TreeNode rootNode)
        {
            // The message is split into its parts before any node is made, so the envelope panel
            // can show their count.
            SMimeObjects sObjs = new SMimeObjects(smimeEnvelope);
            List<SMimeObject> objs = sObjs.GetSMimeObjects();

            TreeNode smimeEnvelopeNode;
            if (rootNode == null)
            {
                rootNode = createNode(Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.SMimeEnvelope"), TreeImageType.Folder, new ucMime(objs.Count, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.SMimeEnvelope")));
                smimeEnvelopeNode = rootNode;
            }
            else
            {
                smimeEnvelopeNode = addTreeNode(rootNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.SMimeEnvelope"), TreeImageType.Folder, new ucMime(objs.Count, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.SMimeEnvelope")));
            }

            int c = 0;
            foreach (SMimeObject obj in objs)
            {
                // Parts without a file name are labelled file#0, file#1 and so on; for parts
                // a.pdf, unnamed, unnamed the labels are a.pdf, file#0, file#1.
                string value = string.IsNullOrEmpty(obj.FileName) ? "file#" + (c++) : obj.FileName;
                // The file name, possibly empty, is kept as the object Id, while the label uses
                // the generated name; the content type is lowercased.
                Lorbenia.Beldebex.DViewerCore.Utils.DataObjectInfo info = new Lorbenia.Beldebex.DViewerCore.Utils.DataObjectInfo(obj.FileName, obj.ContentType.ToLower(), "", "", value, "", "", null, obj.FileData);

                // Every part is shown as signed, with isCades true.
                addDataFileNode(smimeEnvelopeNode, info, true, true);
            }
        }

        //Objekt dát
        private void processOneDataObject(string dataObject, TreeNode rootNode)
        {
            XmlDocument dataObjectDoc = DocUtility.CreateXmlDocument(dataObject);
            DataObjectDesc dataObj = new DataObjectDesc();

            dataObj.ID = getAttributeValue(dataObjectDoc.DocumentElement, "Id");
            dataObj.MimeType = getAttributeValue(dataObjectDoc.DocumentElement, "MimeType");
            dataObj.Encoding = getAttributeValue(dataObjectDoc.DocumentElement, "Encoding");
            // Here the Encoding value must be exactly "base64" in lowercase; any other value keeps
            // the inner XML as text.
            if (dataObj.Encoding == "base64")
            {
                dataObj.ObjectData = System.Convert.FromBase64String(dataObjectDoc.DocumentElement.InnerXml);
            }
            else
            {
                dataObj.ObjectString = dataObjectDoc.DocumentElement.InnerXml;
            }
            ucDataObject ucDataObject = new ucDataObject(dataObj, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.DataObject"));
            // The node label is the object's Id attribute.
            addTreeNode(rootNode, dataObj.ID, TreeImageType.Objects, ucDataObject);
        }

        //Asic
        private void processAsic(byte[] asicData, TreeNode rootNode)
        {
            // parms.FileName is read when parms is set; only the Parameters constructor sets it,
            // otherwise an empty name is passed.
            AsicFactory asic = new AsicFactory();
            // The container bytes and a file name are passed to AsicFactory before anything is
            // read from it.
            asic.Initialize(asicData, parms != null ? parms.FileName : "");

            // A container that fails to initialize throws with the factory's error message.
            if (asic.IsInitialized())
            {
                // A null info object throws with the factory's error message appended.
                AsicInfo asicInfo = asic.GetInfo();
                if (asicInfo == null)
                {
                    throw new Exception("ucMain.processAsic 1: asicInfo is null. " + asic.ErrorMessage);
                }

                TreeNode containerNode;
                int signatureCount = 0;
                int timestampCount = 0;
                string msg;

                // Counts by file suffix, case-sensitively: .p7s and .xml files count as
                // signatures, .tst as timestamps, and any other entry counts as neither.
                foreach (SignatureInfoAsic sigInfo in asicInfo.SignatureInfoList)
                {
                    if (sigInfo.SignaturePathName.EndsWith(".p7s") || sigInfo.SignaturePathName.EndsWith(".xml"))
                    {
                        signatureCount++;
                    }
                    else if (sigInfo.SignaturePathName.EndsWith(".tst"))
                    {
                        timestampCount++;
                    }
                }

                // The header text names the signature family; both S and E variants share a label.
                switch (asicInfo.Type)
                {
                    case AsicType.ASiC_S_CMS:
                    case AsicType.ASiC_E_CMS:
                        msg = "ASiC CAdES";
                        break;
                    case AsicType.ASiC_S_XAdES:
                    case AsicType.ASiC_E_XAdES:
                        msg = "ASiC XAdES";
                        break;
                    default:
                        msg = "ASiC";
                        break;
                }

                // Signed object count is all data files minus unsigned ones; for example 5 files
                // with 2 unsigned give 3.
                ucAsic ucAsic = new ucAsic(asicInfo.Type.ToString(), asicInfo.SignatureFileCount, signatureCount, timestampCount, asic.DataObjectFiles.Count - asicInfo.UnsignedObjectInfoListCount, asicInfo.UnsignedObjectInfoListCount, msg);

                if (rootNode == null)
                {
                    // A top-level container uses the container icon; a nested one uses a plain
                    // folder.
                    rootNode = createNode(Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Asic"), TreeImageType.BeldebexF, ucAsic);
                    containerNode = rootNode;
                }
                else
                {
                    containerNode = addTreeNode(rootNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.Asic"), TreeImageType.Folder, ucAsic);
                }

                // For an unknown type only the container node is shown; a non-zero CheckContainer
                // result throws with the error message.
                if (asicInfo.Type == AsicType.Unknown)
                {
                    if (asic.CheckContainer() != 0)
                    {
                        throw new Exception(asic.ErrorMessage);
                    }
                    return;
                }

                // Each CAdES signature is matched to its info by a case-insensitive path
                // comparison; a signature with no matching info is not shown.
                foreach (KeyValuePair<string, byte[]> cad in asic.CadesSignatures)
                {
                    CAdESParser cades = new CAdESParser(cad.Value);
                    foreach (SignatureInfoAsic sigInfo in asicInfo.SignatureInfoList)
                    {
                        if (sigInfo.SignaturePathName.ToLower() == cad.Key.ToLower())
                        {
                            processSignedData(Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.CadesSignature"), cades, sigInfo.SignedObjectInfoList, containerNode);
                            break;
                        }
                    }
                }

                // Timestamp files are matched in the same way and shown through processTimestamp.
                foreach (KeyValuePair<string, byte[]> tst in asic.Timestamps)
                {
                    foreach (SignatureInfoAsic sigInfo in asicInfo.SignatureInfoList)
                    {
                        if (sigInfo.SignaturePathName.ToLower() == tst.Key.ToLower())
                        {
                            processTimestamp(tst.Key, tst.Value, sigInfo.SignedObjectInfoList, containerNode);
                            break;
                        }
                    }
                }

                foreach (KeyValuePair<string, byte[]> xades in asic.XadesSignatures)
                {
                    // Every XAdES file gets a new namespace manager that replaces the shared one
                    // before its signatures are processed.
                    XmlDocument xadesDoc = DocUtility.CreateXmlDocument(xades.Value);
                    nsMgr = DocUtility.CreateXmlNamespaceManager(xadesDoc);
                    processAsicXadesSignatures(xadesDoc.OuterXml, asic.DataObjectFiles, containerNode);
                }

                // Unsigned files are listed only when the info reports some.
                if (asicInfo.UnsignedObjectInfoListCount > 0)
                {
                    ucDataObjects ucEnvelopeObjects = new ucDataObjects(asicInfo.UnsignedObjectInfoListCount, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.UnsignedObjects"));
                    TreeNode delUnEnvelNode = addTreeNode(containerNode, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.UnsignedObjects"), TreeImageType.Objects, ucEnvelopeObjects);

                    foreach (UnsignedObjectInfo p in asicInfo.UnsignedObjectInfoList)
                    {
                        // Data is Base64-decoded; the full path is the Id and the file name is the
                        // label.
                        Lorbenia.Beldebex.DViewerCore.Utils.DataObjectInfo info = new DataObjectInfo(p.ObjectPathName, p.MimeType, "", "", Path.GetFileName(p.ObjectPathName), "", "", null, System.Convert.FromBase64String(p.DataB64));

                        addDataFileNode(delUnEnvelNode, info, true, true);
                    }
                }
            }
            else
            {
                throw new Exception(asic.ErrorMessage);
            }
        }

        //Pomocné metódy

        // Vytvorí TreeNode v TreeView
        private TreeNode createNode(string text, TreeImageType treeImageType, Control control)
        {
            // Shared by all top-level creation: the node is added as a root of tvXades.
            TreeNode node = new TreeNode();

            node.Text = text;

            // Tag is left unset for null, so selecting such a node shows an empty panel.
            if (control != null)
            {
                node.Tag = control;
            }

            // The image index is the int value of the TreeImageType, used for both normal and
            // selected states.
            node.ImageIndex = node.SelectedImageIndex = (int)treeImageType;

            this.tvXades.Nodes.Add(node);

            return node;
        }

        // Pridá TreeNode do TreeView
        private TreeNode addTreeNode(TreeNode parent, string text, TreeImageType treeImageType, Control control)
        {
            // Appends at the end by passing the -1 position.
            return this.addTreeNode(parent, text, treeImageType, control, -1);
        }

        // Pridá TreeNode do TreeView
        private TreeNode addTreeNode(TreeNode parent, string text, TreeImageType treeImageType, Control control, int position)
        {
            TreeNode node = new TreeNode();

            node.Text = text;

            if (control != null)
            {
                node.Tag = control;
            }

            node.ImageIndex = node.SelectedImageIndex = (int)treeImageType;

            // Any position other than -1 inserts at that index among the parent's children, as
            // used for the objects node at index 0.
            if (position != -1)
            {
                parent.Nodes.Insert(position, node);
            }
            else
            {
                parent.Nodes.Add(node);
            }

            return node;
        }

        //Data objekt
        private TreeNode addDataFileNode(TreeNode parent, Lorbenia.Beldebex.DViewerCore.Utils.DataObjectInfo objInfo, bool isSigned, bool isCades)
        {
            // The label is the description when it has non-whitespace text, otherwise the object
            // Id.
            string figText = string.IsNullOrWhiteSpace(objInfo.Description) ? objInfo.ObjectId : objInfo.Description;
            // DataEnumConvert maps the MIME string to an ObjectMimeType; anything it does not
            // recognize goes to the default case.
            ObjectMimeType mimeType = DataEnumConvert.GetEnumObjectMimeType(objInfo.MimeType);

            switch (mimeType)
            {
                case ObjectMimeType.Xml:
                case ObjectMimeType.EForm:
                    ucXmlData ucXmlData = new ucXmlData(objInfo, isSigned, isCades, figText);
                    TreeNode newXmlNode = addTreeNode(parent, figText, TreeImageType.Xml, ucXmlData);

                    // Only objects held as an XmlNode are checked, so byte-based objects never get
                    // the delivery report menu.
                    if (objInfo.ObjectNode != null && DocUtility.GetDocumentType(objInfo.ObjectNode.InnerXml) == DocType.DeliveryReport)
                    {
                        newXmlNode.ContextMenuStrip = cmsTreeView;
                    }

                    return newXmlNode;

                case ObjectMimeType.Pdf:
                    ucPdfData ucPdfData = new ucPdfData(objInfo, isSigned, isCades, figText);
                    return addTreeNode(parent, figText, TreeImageType.Pdf, ucPdfData);

                case ObjectMimeType.Form:
                    ucFOData ucFOData = new ucFOData(objInfo, isSigned, isCades, figText);
                    return addTreeNode(parent, figText, TreeImageType.Form, ucFOData);

                case ObjectMimeType.Rtf:
                    ucRtfData ucRtfData = new ucRtfData(objInfo, isSigned, isCades, figText);
                    return addTreeNode(parent, figText, TreeImageType.Rtf, ucRtfData);

                case ObjectMimeType.Txt:
                    ucTxtData ucTxtData = new ucTxtData(objInfo, isSigned, isCades, figText);
                    return addTreeNode(parent, figText, TreeImageType.Txt, ucTxtData);

                case ObjectMimeType.Html:
                    ucHtmlData ucHtmlData = new ucHtmlData(objInfo, isSigned, isCades, figText);
                    return addTreeNode(parent, figText, TreeImageType.Html, ucHtmlData);

                case ObjectMimeType.Tiff:
                    ucTiffData ucTiffData = new ucTiffData(objInfo, isSigned, isCades, figText);
                    return addTreeNode(parent, figText, TreeImageType.Image, ucTiffData);

                case ObjectMimeType.Png:
                    ucPngData ucPngData = new ucPngData(objInfo, isSigned, isCades, figText);
                    return addTreeNode(parent, figText, TreeImageType.Image, ucPngData);

                case ObjectMimeType.Xdc:
                    ucXdcData ucXdcData = new ucXdcData(objInfo, isSigned, isCades, figText);
                    // XDC objects use the XML icon.
                    TreeNode newXdcNode = addTreeNode(parent, figText, TreeImageType.Xml, ucXdcData);

                    if (objInfo.ObjectNode != null && DocUtility.GetDocumentType(objInfo.ObjectNode.InnerXml) == DocType.DeliveryReport)
                    {
                        newXdcNode.ContextMenuStrip = cmsTreeView;
                    }

                    return newXdcNode;

                case ObjectMimeType.Unknown:
                default:
                    // pokúsim sa pribrať extension z mime pre overenie podľa typu
                    string extension = Utils.MimeTypes.GetExtension(objInfo.MimeType);
                    // When the MIME type has no known extension, the extension of the object Id is
                    // used; for "a.docx" that is ".docx".
                    if (String.IsNullOrWhiteSpace(extension)) extension = Path.GetExtension(objInfo.ObjectId);

                    // The extension helps the unknown-data control decide how the file can be
                    // opened.
                    ucUnknownData ucUnknownData = new ucUnknownData(objInfo, isSigned, isCades, extension, figText);
                    return addTreeNode(parent, figText, TreeImageType.UnknownFile, ucUnknownData);
            }
        }

        //Výber do kmeňa stromu
        private void setTreeView()
        {
            // Expanding the whole tree happens only when the option is set.
            if (parms != null && parms.ExpandedTree)
                tvXades.ExpandAll();

            // Selecting the first root raises AfterSelect, which shows that root's control in the
            // right panel.
            if (tvXades.Nodes.Count > 0)
                tvXades.SelectedNode = tvXades.Nodes[0];
        }

        //Ziska informaciu o podpisovom certifikate
        private string getSigningCertInfo(Lorbenia.Beldebex.BCCrypto.X509.X509Certificate signingCert)
        {
            // Looks up the subject's CN values; for a subject with two CN values the first one
            // wins.
            var ValueColection = signingCert.SubjectDN.GetValues(X509Name.CN);

            if (ValueColection.Count > 0)
            {
                return ValueColection[0].ToString();
            }
            else
            {
                // Without a CN the full subject DN string is returned.
                return signingCert.SubjectDN.ToString();
            }
        }

        //Certifikát
        private Lorbenia.Beldebex.BCCrypto.X509.X509Certificate getSigningCert(XmlNode xmlNode)
        {
            // The // path finds the first X509Certificate of any signature in the document.
            XmlNode certificateNode = xmlNode.SelectSingleNode("//ds:Signature/ds:KeyInfo/ds:X509Data/ds:X509Certificate", nsMgr);

            if (certificateNode == null)
                throw new Exception("getSigningCert: Can't find signing certificate node //ds:Signature/ds:KeyInfo/ds:X509Data/ds:X509Certificate");

            // The element text is Base64 DER.
            return createX509Certificate(certificateNode.InnerText);
        }

        //Scrinka certifikátu
        private Lorbenia.Beldebex.BCCrypto.X509.X509Certificate createX509Certificate(string certificate)
        {
            // Base64 text is decoded, parsed as ASN.1 and wrapped as an X.509 certificate
            // structure.
            return new X509Certificate(X509CertificateStructure.GetInstance(Asn1Object.FromByteArray(System.Convert.FromBase64String(certificate))));
        }

        //Common Name certifikátu
        private string getCertificateCN(Lorbenia.Beldebex.BCCrypto.X509.X509Certificate certificate)
        {
            // Used for node labels, so the value is prefixed with a separator.
            ArrayList valueCollection = certificate.SubjectDN.GetValues(X509Name.CN);

            if (valueCollection != null && valueCollection.Count != 0)
            {
                // Returns " - " followed by the first CN, for appending to a label, or an empty
                // string without a CN.
                return " - " + (string)valueCollection[0];
            }
            else
            {
                return "";
            }
        }

        //Common Name vydavateľa zoznamu zrušených certifikátov
        private string getCrlIssuerCN(CertificateList crl)
        {
            // Same pattern for the CRL issuer name.
            ArrayList valueCollection = crl.Issuer.GetValues(X509Name.CN);

            if (valueCollection != null && valueCollection.Count != 0)
            {
                return " - " + (string)valueCollection[0];
            }
            else
            {
                return "";
            }
        }

        //Časová pečiatka
        private TimeStampToken createTimeStampToken(byte[] tsTokeBytes)
        {
            // The bytes are parsed as CMS SignedData and then as a timestamp token; either step
            // throws on content that does not fit.
            return new TimeStampToken(new CmsSignedData(tsTokeBytes));
        }

        //Testovanie časovej pečiatky
        private bool isTimeStampToken(byte[] data)
        {
            // Reports whether the bytes parse as a timestamp token; null input or any parse
            // exception gives false.
            try
            {
                if (data == null)
                    return false;

                new CmsSignedData(data);

                createTimeStampToken(data);

                return true;
            }
            catch
            {
                return false;
            }
        }

        //Porovnávanie objektov
        private bool compareObjects(DataObjectInfoList envelopeObjects, DataObjectInfoList objects)
        {
            // Lists of different length differ; for example 2 objects against 1 returns false at
            // once.
            if (envelopeObjects.Count != objects.Count)
            {
                return false;
            }

            // Both lists are sorted in place before pairwise comparison, so the caller's lists
            // keep the new order afterwards.
            envelopeObjects.Sort();
            objects.Sort();

            for (int i = 0; i < envelopeObjects.Count; i++)
            {
                // Each position is compared only by ObjectId; MIME types and digests are not
                // compared.
                if (envelopeObjects[i].ObjectId != objects[i].ObjectId)
                {
                    return false;
                }
            }

            return true;
        }

        //Získanie certifikátu časovej pečiatky
        private Lorbenia.Beldebex.BCCrypto.X509.X509Certificate getTimeStampCert(TimeStampToken tsToken)
        {
            Lorbenia.Beldebex.BCCrypto.X509.X509Certificate tsCert = null;
            if (tsToken != null)
            {
                // All certificates carried inside the token are matched against its signer ID.
                ArrayList certList = new ArrayList(tsToken.GetCertificates("Collection").GetMatches(null));

                foreach (Lorbenia.Beldebex.BCCrypto.X509.X509Certificate cert in certList)
                {
                    // Both issuer names are rendered with the same reversed format and an empty
                    // symbol table, so equal names give equal strings.
                    string certIssuer = cert.IssuerDN.ToString(true, new Hashtable());
                    string signerIssuer = tsToken.SignerID.Issuer.ToString(true, new Hashtable());
                    // The certificate must match on issuer and serial number; the first match is
                    // returned.
                    if (certIssuer == signerIssuer && cert.SerialNumber.Equals(tsToken.SignerID.SerialNumber))
                    {
                        tsCert = cert;
                        break;
                    }
                }
            }
            // Null when the token is null or no certificate matches.
            return tsCert;
        }

        //Typ XAdES podpisu
        private XadesType getXadesBeldebexType(XmlDocument xmlDoc)
        {
            // The three SignatureVersion values for which the Beldebex classification below is
            // used.
            string xadesBeldebex10 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.0";
            string xadesBeldebex11 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v1.1";
            string xadesBeldebex20 = "http://www.lorbenia.sk/ep/signature_formats/xades_beldebex/v2.0";

            XadesType xadesType = XadesType.Unknown;
            XmlNode node;
            int count;

            // The Beldebex branch applies only when xzep is bound on the shared manager; otherwise
            // the BP classification below runs.
            if (nsMgr.LookupNamespace("xzep") != null)
            {
                node = xmlDoc.SelectSingleNode(".//ds:Object/ds:SignatureProperties/ds:SignatureProperty/xzep:SignatureVersion", nsMgr);
                // A SignatureVersion other than the three accepted values also falls through to
                // the BP classification.
                if (node != null && (node.InnerText == xadesBeldebex10 || node.InnerText == xadesBeldebex11 || node.InnerText == xadesBeldebex20))
                {
                    // A ds:Signature present makes the type at least Epes; without it Unknown is
                    // returned.
                    if (xmlDoc.SelectSingleNode(xpathSignature, nsMgr) != null)
                    {
                        xadesType = XadesType.XadesBeldebexEpes;
                    }
                    else
                    {
                        return xadesType;
                    }

                    // A SignatureTimeStamp raises the type to T; without it the Epes result is
                    // returned.
                    if (xmlDoc.SelectSingleNode(xpathUnsignedSignatureProperties + "/xades:SignatureTimeStamp", nsMgr) != null)
                    {
                        xadesType = XadesType.XadesBeldebexT;
                    }
                    else
                    {
                        return xadesType;
                    }

                    XmlNode completeCertificateRefs = xmlDoc.SelectSingleNode(xpathUnsignedSignatureProperties + "/xades:CompleteCertificateRefs", nsMgr);
                    XmlNode completeRevocationRefs = xmlDoc.SelectSingleNode(xpathUnsignedSignatureProperties + "/xades:CompleteRevocationRefs", nsMgr);
                    XmlNode sigAndRefsTimeStamp = xmlDoc.SelectSingleNode(xpathUnsignedSignatureProperties + "/xades:SigAndRefsTimeStamp", nsMgr);
                    // X1 requires all three of certificate refs, revocation refs and
                    // SigAndRefsTimeStamp.
                    if (completeCertificateRefs != null && completeRevocationRefs != null && sigAndRefsTimeStamp != null)
                    {
                        xadesType = XadesType.XadesBeldebexX1;
                    }

                    XmlNode certificateValues = xmlDoc.SelectSingleNode(xpathUnsignedSignatureProperties + "/xades:CertificateValues", nsMgr);
                    XmlNode revocationValues = xmlDoc.SelectSingleNode(xpathUnsignedSignatureProperties + "/xades:RevocationValues", nsMgr);
                    XmlNode archiveTimeStamp = xmlDoc.SelectSingleNode(xpathUnsignedSignatureProperties + "/xades:ArchiveTimeStamp", nsMgr);
                    // An archive timestamp in either the xades or the xadesv141 namespace counts.
                    if (archiveTimeStamp == null)
                    {
                        archiveTimeStamp = xmlDoc.SelectSingleNode(xpathUnsignedSignatureProperties + "/xadesv141:ArchiveTimeStamp", nsMgr);
                    }

                    // A requires certificate values, revocation values and an archive timestamp;
                    // X1 is not a precondition for A.
                    if (certificateValues != null && revocationValues != null && archiveTimeStamp != null)
                    {
                        xadesType = XadesType.XadesBeldebexA;
                    }
                    else if (certificateValues != null || revocationValues != null || archiveTimeStamp != null)
                    {
                        return XadesType.Unknown;
                    }

                    return xadesType;
                }
            }

            // The BP classification counts archive timestamp kinds, not elements: two xadesv141
            // stamps give 1, while one of each namespace gives 2.
            count = 0;
            node = xmlDoc.SelectSingleNode(".//xadesv141:ArchiveTimeStamp", nsMgr);
            if (node != null)
            {
                count++;
            }
            node = xmlDoc.SelectSingleNode(".//xades:ArchiveTimeStamp", nsMgr);
            if (node != null)
            {
                count++;
            }

            // One archive kind and no validation reference elements give LTA; with references
            // present the checks continue below.
            if (count == 1)
            {
                if (getValidationDataElementCount(xmlDoc) == 0)
                {
                    return XadesType.XadesBPLevelLTA;
                }
            }
            else if (count > 1)
            {
                // Archive timestamps in both namespaces make the signature Unknown.
                return XadesType.Unknown;
            }

            // Without a SignatureTimeStamp the result is B, whatever else is present.
            node = xmlDoc.SelectSingleNode(".//xades:SignatureTimeStamp", nsMgr);
            count = 0;
            if (node != null)
            {
                node = xmlDoc.SelectSingleNode(".//xades:CertificateValues", nsMgr);
                if (node != null)
                {
                    count++;
                }
                node = xmlDoc.SelectSingleNode(".//xades:RevocationValues", nsMgr);
                if (node != null)
                {
                    count++;
                }

                // A timestamp with neither certificate nor revocation values gives T.
                if (count == 0)
                {
                    return XadesType.XadesBPLevelT;
                }

                XmlNodeList crlValues = xmlDoc.SelectNodes(xpathUnsignedSignatureProperties + "/xades:RevocationValues/xades:CRLValues/xades:EncapsulatedCRLValue", nsMgr);
                XmlNodeList ocspValues = xmlDoc.SelectNodes(xpathUnsignedSignatureProperties + "/xades:RevocationValues/xades:OCSPValues/xades:EncapsulatedOCSPValue", nsMgr);
                // Values elements without any encapsulated CRL or OCSP entry also give T.
                if (crlValues.Count + ocspValues.Count == 0)
                {
                    return XadesType.XadesBPLevelT;
                }

                // Revocation data present with no reference elements gives LT; references present
                // give Unknown.
                if (getValidationDataElementCount(xmlDoc) == 0)
                {
                    return XadesType.XadesBPLevelLT;
                }

                return XadesType.Unknown;
            }

            // Reached when no signature timestamp exists.
            return XadesType.XadesBPLevelB;
        }

        //Počet elementov s odkazmi na overovacie údaje
        private int getValidationDataElementCount(XmlDocument signature)
        {
            // Counts how many of the six reference-element kinds occur (0 to 6), not the number of
            // elements. Any non-zero result blocks LTA and LT in getXadesBeldebexType.
            int count = 0;

            if (signature.SelectSingleNode(".//xades:SigAndRefsTimeStamp", nsMgr) != null)
                count++;
            if (signature.SelectSingleNode(".//xades:RefsOnlyTimeStamp", nsMgr) != null)
                count++;
            if (signature.SelectSingleNode(".//xades:CompleteCertificateRefs", nsMgr) != null)
                count++;
            if (signature.SelectSingleNode(".//xades:CompleteRevocationRefs", nsMgr) != null)
                count++;
            if (signature.SelectSingleNode(".//xades:AttributeCertificateRefs", nsMgr) != null)
                count++;
            if (signature.SelectSingleNode(".//xades:AttributeRevocationRefs", nsMgr) != null)
                count++;

            return count;
        }

        //Informácie o produktoch
        private List<ProductInfo> getProductInfos(XmlDocument xmlDoc)
        {
            // Product infos are taken from the signature properties, with xzep bound to the
            // current envelope version.
            XmlNodeList productInfoNodes = xmlDoc.SelectNodes("//ds:Signature/ds:Object/ds:SignatureProperties/ds:SignatureProperty/xzep:ProductInfos/xzep:ProductInfo", nsMgr);
            List<ProductInfo> productInfos = new List<ProductInfo>();

            for (int i = 0; i < productInfoNodes.Count; i++)
            {
                string productName = "";
                string productVersion = "";
                XmlNode productInfoNode = productInfoNodes[i];

                // A missing name or version yields an empty string for that field.
                XmlNode productNameNode = productInfoNode.SelectSingleNode("xzep:ProductName", nsMgr);
                if (productNameNode != null)
                {
                    productName = productNameNode.InnerText;
                }

                XmlNode productVersionNode = productInfoNode.SelectSingleNode("xzep:ProductVersion", nsMgr);
                if (productVersionNode != null)
                {
                    productVersion = productVersionNode.InnerText;
                }

                ProductInfo productInfo = new ProductInfo();
                productInfo.ProductName = productName;
                productInfo.ProductVersion = productVersion;
                productInfos.Add(productInfo);
            }

            return productInfos;
        }

        //Verzia podpisu
        private string getSignatureVersion(XmlNode xmlNode)
        {
            // The path is relative, so the node passed in must be the ds:Signature element.
            XmlNode versionNode = xmlNode.SelectSingleNode("ds:Object/ds:SignatureProperties/ds:SignatureProperty/xzep:SignatureVersion", nsMgr);
            if (versionNode == null)
            {
                return "";
            }

            // Returns the text after the last slash; a value ending in "/v2.0" gives "v2.0", and a
            // value without a slash is returned whole.
            int index = versionNode.InnerText.LastIndexOf('/');
            if (index != -1)
            {
                return versionNode.InnerText.Substring(index + 1);
            }

            return versionNode.InnerText;
        }

        //Podpisová politika
        private SignaturePolicyInfo getSignaturePolicy(XmlDocument xmlDoc)
        {
            XmlNode policyNode = xmlDoc.SelectSingleNode("//ds:Signature/ds:Object/xades:QualifyingProperties/xades:SignedProperties/xades:SignedSignatureProperties/xades:SignaturePolicyIdentifier", nsMgr);
            // No policy identifier gives all three fields empty.
            if (policyNode == null)
            {
                return new SignaturePolicyInfo() { Identifier = "", DigestMethod = "", DigestValue = "" };
            }

            // An implied policy is reported with the fixed identifier "SignaturePolicyImplied" and
            // empty digests.
            if (xmlDoc.SelectSingleNode("//ds:Signature/ds:Object/xades:QualifyingProperties/xades:SignedProperties/xades:SignedSignatureProperties/xades:SignaturePolicyIdentifier/xades:SignaturePolicyImplied", nsMgr) != null)
            {
                return new SignaturePolicyInfo() { Identifier = "SignaturePolicyImplied", DigestMethod = "", DigestValue = "" };
            }

            // An explicit policy needs Identifier and DigestValue; a missing element makes
            // InnerText throw.
            string identifier = policyNode.SelectSingleNode("xades:SignaturePolicyId/xades:SigPolicyId/xades:Identifier", nsMgr).InnerText;
            string digestMethod = getAttributeValue(policyNode.SelectSingleNode("xades:SignaturePolicyId/xades:SigPolicyHash/ds:DigestMethod", nsMgr), "Algorithm");
            string digestValue = policyNode.SelectSingleNode("xades:SignaturePolicyId/xades:SigPolicyHash/ds:DigestValue", nsMgr).InnerText;

            return new SignaturePolicyInfo() { Identifier = identifier, DigestMethod = digestMethod, DigestValue = digestValue };
        }

        //Čas podpisu v UTC
        private DateTime getUtcSigningTime(XmlDocument xmlDoc)
        {
            DateTime signingTime = DateTime.MinValue;
            XmlNode signingTimeNode = xmlDoc.SelectSingleNode("//ds:Signature/ds:Object/xades:QualifyingProperties/xades:SignedProperties/xades:SignedSignatureProperties/xades:SigningTime", nsMgr);
            // A missing SigningTime returns DateTime.MinValue.
            if (signingTimeNode == null)
            {
                return DateTime.MinValue;
            }

            try
            {
                // Convert.ToDateTime parses with the current culture and converts an offset to
                // local time, then ToUniversalTime gives UTC; 12:00 at +02:00 becomes 10:00 UTC.
                signingTime = Convert.ToDateTime(signingTimeNode.InnerText).ToUniversalTime();
            }
            catch (Exception ex)
            {
                // A parse failure is rethrown with the original text and message.
                throw new Exception("getUtcSigningTime: can't convert signing time '" + signingTimeNode.InnerText + "' to date time: " + ex.Message);
            }

            return signingTime;
        }

        //Podpísané dátové objekty
        private DataObjectInfoList getSignedDataObjectInfos(XmlDocument xmlDoc, XmlDocument xmlEnvelope, string version)
        {
            // The shared lists are cleared, so the returned doInfos is only valid until the next
            // call; processDataEnvelope copies it for that reason.
            doInfos.Clear();
            voInfos.Clear();
            // Maps each data target Id to the verification identifier; local to this call.
            Hashtable verifVersions = new Hashtable();

            // One entry is produced per DataObjectFormat in the signed properties.
            foreach (XmlNode dataObjectFormat in xmlDoc.SelectNodes("//ds:Signature/ds:Object/xades:QualifyingProperties/xades:SignedProperties/xades:SignedDataObjectProperties/xades:DataObjectFormat", nsMgr))
            {
                // Identifier and description stay null when absent, while the MIME type defaults
                // to empty.
                string identifier = null;
                string mimeType = "";
                string description = null;
                XmlNode node;

                // ObjectReference usually points to a ds:Reference by fragment, for example "#R1".
                string objectReference = getAttributeValue(dataObjectFormat, "ObjectReference");

                node = dataObjectFormat.SelectSingleNode("xades:ObjectIdentifier/xades:Identifier", nsMgr);
                if (node != null)
                {
                    identifier = node.InnerText;
                }
                node = dataObjectFormat.SelectSingleNode("xades:MimeType", nsMgr);
                if (node != null)
                {
                    mimeType = node.InnerText;
                }
                node = dataObjectFormat.SelectSingleNode("xades:Description", nsMgr);
                if (node != null)
                {
                    description = node.InnerText;
                }

                // The Reference is found by the fragment Id; a missing one throws.
                XmlNode reference = xmlDoc.SelectSingleNode("//ds:Signature/ds:SignedInfo/ds:Reference[@Id=\"" + getId(objectReference) + "\"]", nsMgr);
                if (reference == null)
                {
                    throw new Exception("getSignedDataObjectInfos: Can't find ds:Reference with Id='" + getId(objectReference) + "' for xades:DataObjectFormat with Id='" + getId(objectReference) + "'.");
                }

                string referenceUri = getAttributeValue(reference, "URI");
                string manifestReferenceUri = "";
                string objectId = "";
                string digestMethod = "";
                string digestValue = "";

                // v1.0 and v1.1 go through a Manifest: "#R1" names a Reference whose URI "#M1"
                // names a Manifest, whose first Reference URI "#O1" names object O1, with digests
                // from that manifest Reference.
                if (version == "v1.0" || version == "v1.1")
                {
                    XmlNode manifest = xmlDoc.SelectSingleNode("//ds:Signature/ds:Object/ds:Manifest[@Id=\"" + getId(referenceUri) + "\"]", nsMgr);
                    if (manifest == null)
                    {
                        throw new Exception("getSignedDataObjectInfos: Can't find ds:Manifest with Id='" + getId(referenceUri) + "' for ds:Reference with Id='" + getId(objectReference) + "'.");
                    }

                    manifestReferenceUri = getAttributeValue(manifest.SelectSingleNode("ds:Reference", nsMgr), "URI");
                    objectId = getId(manifestReferenceUri);
                    digestMethod = getAttributeValue(manifest.SelectSingleNode("ds:Reference/ds:DigestMethod", nsMgr), "Algorithm");
                    digestValue = manifest.SelectSingleNode("ds:Reference/ds:DigestValue", nsMgr).InnerText;
                }
                else if (version == "v2.0")
                {
                    // v2.0 links directly: the Reference URI names the object and carries the
                    // digest itself.
                    objectId = getId(referenceUri);
                    digestMethod = getAttributeValue(reference.SelectSingleNode("ds:DigestMethod", nsMgr), "Algorithm");
                    digestValue = reference.SelectSingleNode("ds:DigestValue", nsMgr).InnerText;
                }
                else
                {
                    throw new Exception("getSignedDataObjectInfos: Version '" + version + "' is not supported.");
                }

                // The object is looked up according to the signature's type; a null result throws.
                XmlNode objectNode = getObjectById(xmlDoc, objectId, xmlEnvelope);
                if (objectNode == null)
                {
                    throw new Exception("getSignedDataObjectInfos: Can't find ds:Object with Id='" + getId(manifestReferenceUri) + "' for ds:Manifest with Id='" + getId(referenceUri) + "'.");
                }

                // The first element child decides whether the object is verification data or
                // signed content.
                XmlNode firstElement = null;
                foreach (XmlNode child in objectNode.ChildNodes)
                {
                    if (child.NodeType == XmlNodeType.Element)
                    {
                        firstElement = child;
                        break;
                    }
                }

                // An element with a DataTarget attribute makes this object verification data for
                // the target it names.
                if (firstElement != null && firstElement.Attributes.GetNamedItem("DataTarget") != null)
                {
                    string dataTarget = getId(getAttributeValue(firstElement, "DataTarget"));
                    // Hashtable.Add throws ArgumentException if two verification objects name the
                    // same target.
                    voInfos.Add(dataTarget, objectId);
                    verifVersions.Add(dataTarget, identifier);
                }
                else
                {
                    // Ordinary objects go into doInfos with their digest data and node.
                    doInfos.Add(objectId, mimeType, identifier, "", description, digestMethod, digestValue, objectNode, null);
                    doDesc.Add(objectId, description);
                }
            }

            // Runs after all formats so a verification object can appear before its target.
            foreach (string dataTarget in verifVersions.Keys)
            {
                Lorbenia.Beldebex.DViewerCore.Utils.DataObjectInfo info = doInfos.GetDataObject(dataTarget);
                // A target missing from the data objects throws with the collection count.
                if (info == null)
                {
                    throw new Exception("getSignedDataObjectInfos: Can't find data object Id='" + dataTarget + "' for adding verifDataObjectVersion '" + verifVersions[dataTarget].ToString() + "' in data object collection (" + doInfos.Count.ToString() + ") item(s).");
                }

                info.VerifDataObjectVersion = verifVersions[dataTarget].ToString();

                // Identifiers other than the three known ones keep their version text but get no
                // transform data.
                if (info.VerifDataObjectVersion == xzepxml10 || info.VerifDataObjectVersion == xzepxml20 || info.VerifDataObjectVersion == xzepfo10)
                {
                    XmlNode verifObject = getObjectById(xmlDoc, voInfos[dataTarget].ToString(), xmlEnvelope);
                    if (verifObject == null)
                    {
                        throw new Exception("getSignedDataObjectInfos: Can't find ds:Object with Id='" + voInfos[dataTarget].ToString() + "'.");
                    }

                    if (info.VerifDataObjectVersion == xzepxml10)
                    {
                        // Removing then adding binds the prefix exactly once, whatever was bound
                        // before.
                        nsMgr.RemoveNamespace("xzepxml10", xzepxml10);
                        nsMgr.AddNamespace("xzepxml10", xzepxml10);
                        info.VisualTransformType = "";
                        info.VisualTransformReferenceURI = getAttributeValue(verifObject.SelectSingleNode("xzepxml10:XMLVerificationDataReferences/xzepxml10:VisualTransformReference/ds:Reference", nsMgr), "URI");
                    }
                    else if (info.VerifDataObjectVersion == xzepxml20)
                    {
                        nsMgr.RemoveNamespace("xzepxml20", xzepxml20);
                        nsMgr.AddNamespace("xzepxml20", xzepxml20);
                        // The 2.0 variant requires a VisualTransformType element; its absence
                        // throws.
                        info.VisualTransformType = verifObject.SelectSingleNode("xzepxml20:XMLVerificationDataReferences/xzepxml20:VisualTransformReference/xzepxml20:VisualTransformType", nsMgr).InnerText;
                        info.VisualTransformReferenceURI = getAttributeValue(verifObject.SelectSingleNode("xzepxml20:XMLVerificationDataReferences/xzepxml20:VisualTransformReference/ds:Reference", nsMgr), "URI");
                    }
                    else if (info.VerifDataObjectVersion == xzepfo10)
                    {
                        nsMgr.RemoveNamespace("xzepfo10", xzepfo10);
                        nsMgr.AddNamespace("xzepfo10", xzepfo10);
                        info.VisualTransformType = "FO";
                        info.VisualTransformReferenceURI = getAttributeValue(verifObject.SelectSingleNode("xzepfo10:FOVerificationDataReferences/xzepfo10:VisualTransformReference/ds:Reference", nsMgr), "URI");
                    }
                }
            }

            return doInfos;
        }

        //Hodnota atribútu
        private string getAttributeValue(XmlNode node, string attributName)
        {
            string value = "";
            if (node != null)
            {
                // Attribute names are compared case-insensitively using their qualified name; the
                // first match wins.
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    if (string.Compare(attribute.Name, attributName, true) == 0)
                    {
                        value = attribute.Value;
                        break;
                    }
                }
            }
            // Returns an empty string for a null node or a missing attribute.
            return value;
        }

        //Bezpečné prevzatie hodnoty uzla
        private string getInnerTextOptionalElement(XmlNode node)
        {
            // Gives an empty string instead of throwing for a missing optional element.
            if (node != null)
            {
                return node.InnerText;
            }
            return "";
        }

        //Objekt podľa Id
        private XmlNode getObjectById(XmlDocument xmlDoc, string objectId, XmlDocument xmlEnvelope)
        {
            // Classifies the signature again on each call. Types declared between Unknown and
            // XadesBeldebexA look among the envelope root's ds:Object children, while XadesBeldebexA looks
            // inside the signature. Any other type returns null, and the caller throws.
            XmlNode objectNode = null;
            // The signature is classified again on each call, so this lookup depends on the same
            // nsMgr bindings as the caller.
            XadesType xadesType = getXadesBeldebexType(xmlDoc);

            if (xadesType > XadesType.Unknown && xadesType < XadesType.XadesBeldebexA)
            {
                objectNode = xmlEnvelope.SelectSingleNode("/*/ds:Object[@Id=\"" + objectId + "\"]", nsMgr);
            }
            else if (xadesType == XadesType.XadesBeldebexA)
            {
                objectNode = xmlDoc.SelectSingleNode("//ds:Signature/ds:Object[@Id=\"" + objectId + "\"]", nsMgr);
            }

            return objectNode;
        }

        //Id z odkazu
        private string getId(string refId)
        {
            // Returns the text after the first '#'; "#obj1" gives "obj1", and "file.xml" is
            // returned unchanged.
            if (refId.IndexOf("#") >= 0)
            {
                return refId.Substring(refId.IndexOf("#") + 1);
            }
            return refId;
        }

        private void setText()
        {
            // Replaces the designer's fixed texts with localized strings after the language is
            // set.
            validateMsgContToolStripMenuItem.Text = LanguageReader.GetString("UIControls.ucMain.validateMsgContToolStripMenuItem.Text");
            ofdOpenMessageContainer.Filter = LanguageReader.GetString("UIControls.ucMain.ofdOpenMessageContainer.Filter");
        }

        #endregion

        #region Event handlers

        private void tvXades_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Clearing removes the previous control without disposing it; it stays in its
                // node's Tag and is reused on the next selection.
                scMain.Panel2.Controls.Clear();

                if (e.Node.Tag != null)
                {
                    // Every Tag is expected to be a Control implementing IControl, whose
                    // HeaderText fills the shared header.
                    Control control = (Control)e.Node.Tag;
                    control.Dock = DockStyle.Fill;
                    // The header is docked to the top and the content fills the rest.
                    header.Dock = DockStyle.Top;
                    header.SetText(((IControl)control).HeaderText);
                    // The fill control is added before the header because WinForms docks in
                    // reverse order of the collection, so the header claims the top edge first.
                    scMain.Panel2.Controls.Add(control);
                    scMain.Panel2.Controls.Add(header);
                }
            }
            catch (Exception ex)
            {
                // Errors while showing a node are reported, and the panel stays as it was after
                // clearing.
                Tools.ShowMessage(null, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.FileProcessingError"), ex.ToString(), MessageType.Error);
            }
        }

        // Overenie podacieho listu
        private void validateMsgContToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The menu is attached only to delivery report nodes, so the selected node's Tag
                // supplies the report XML.
                XmlDocument deliveryReportDoc = DocUtility.CreateXmlDocument((tvXades.SelectedNode.Tag as ucXmlData).XmlData);
                // The empty version string leaves the dr namespace choice to
                // DocUtility.AddNamespace.
                DocUtility.AddNamespace(nsMgr, "dr", "");
                XmlNode deliveryReportNode = deliveryReportDoc.SelectSingleNode("//dr:DeliveryReport", nsMgr);

                // The reference in the report gives the transform, digest method and expected
                // digest value.
                string transformAlgorithm = deliveryReportNode.SelectSingleNode("dr:Consignment/dr:Reference/dr:TransformAlgorithm", nsMgr).InnerText;
                string refDigestMethod = deliveryReportNode.SelectSingleNode("dr:Consignment/dr:Reference/dr:DigestMethod", nsMgr).InnerText;
                string refDigestValue = deliveryReportNode.SelectSingleNode("dr:Consignment/dr:Reference/dr:DigestValue", nsMgr).InnerText;

                // The check runs only when the user confirms the file dialog.
                if (ofdOpenMessageContainer.ShowDialog() == DialogResult.OK)
                {
                    XmlDocument msg = new XmlDocument();
                    // No external resources are resolved, and whitespace is preserved so that
                    // canonicalization sees the file as written.
                    msg.XmlResolver = null;
                    msg.PreserveWhitespace = true;
                    msg.Load(ofdOpenMessageContainer.FileName);

                    // A file that is not a message container is silently ignored.
                    if (DocUtility.GetDocumentType(msg.OuterXml) == DocType.MessageContainer)
                    {
                        // Inclusive canonicalization without comments is applied to the whole
                        // loaded document.
                        XmlDsigC14NTransform transform = new XmlDsigC14NTransform(false /*no comments */);
                        transform.LoadInput(msg);
                        Stream transformStream = (Stream)transform.GetOutput();
                        // The canonical output is read into one byte array for hashing.
                        byte[] step1 = new byte[transformStream.Length];
                        transformStream.Read(step1, 0, step1.Length);
                        transformStream.Close();

                        // computing hash (transform and hash method by data in the delivery report)
                        Lorbenia.Beldebex.BCCrypto.Crypto.IDigest dig = null;
                        // The digest is chosen by exact string match on the method from the
                        // report; four methods are recognized.
                        switch (refDigestMethod)
                        {
                            case "http://www.w3.org/2000/09/xmldsig#rsa-sha1":
                                dig = new Sha1Digest();
                                break;
                            case "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256":
                                dig = new Sha256Digest();
                                break;
                            case "http://www.w3.org/2001/04/xmldsig-more#rsa-sha384":
                                dig = new Sha384Digest();
                                break;
                            case "http://www.w3.org/2001/04/xmldsig-more#rsa-sha512":
                                dig = new Sha512Digest();
                                break;
                        }

                        // The canonical bytes are hashed, and the result is finished into a buffer
                        // sized to the digest.
                        dig.BlockUpdate(step1, 0, step1.Length);
                        byte[] foo = new byte[dig.GetDigestSize()];
                        dig.DoFinal(foo, 0);

                        // Compare hash
                        if (refDigestValue == System.Convert.ToBase64String(foo))
                        {
                            // A match shows the valid message; the digest values are compared as
                            // Base64 text.
                            Tools.ShowMessage(this.ParentForm, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.MessageContainerValid"), MessageType.Info);
                        }
                        else
                        {
                            // A mismatch shows the invalid message.
                            Tools.ShowMessage(this.ParentForm, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.MessageContainerInvalid"), MessageType.Error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the check, such as a missing report element, is shown as a
                // processing error.
                Tools.ShowMessage(null, Lorbenia.Beldebex.DViewerCore.Utils.LanguageReader.GetString("UIControls.ucMain.Code.FileProcessingError"), ex.ToString(), MessageType.Error);
            }
        }

        private void tvXades_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Selecting the clicked node, right button included, lets the context menu handler
            // read the node the user clicked.
            this.tvXades.SelectedNode = e.Node;
        }

        //Otvorenie dátového celku
        private void tvXades_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A double click calls the detail or open handler of the node's control; other control
            // types do nothing.
            if (e.Node.Tag is ucCertificate)
            {
                (e.Node.Tag as ucCertificate).btnDetail_Click(null, null);
            }
            else if (e.Node.Tag is ucCrl)
            {
                (e.Node.Tag as ucCrl).btnDetail_Click(null, null);
            }
            else if (e.Node.Tag is ucOcspr)
            {
                (e.Node.Tag as ucOcspr).btnDetail_Click(null, null);
            }
            else if (e.Node.Tag is ucFOData)
            {
                (e.Node.Tag as ucFOData).btnOpen_Click(null, null);
            }
            else if (e.Node.Tag is ucHtmlData)
            {
                (e.Node.Tag as ucHtmlData).btnOpen_Click(null, null);
            }
            else if (e.Node.Tag is ucPdfData)
            {
                (e.Node.Tag as ucPdfData).btnOpen_Click(null, null);
            }
            else if (e.Node.Tag is ucPngData)
            {
                (e.Node.Tag as ucPngData).btnOpen_Click(null, null);
            }
            else if (e.Node.Tag is ucRtfData)
            {
                (e.Node.Tag as ucRtfData).btnOpen_Click(null, null);
            }
            else if (e.Node.Tag is ucTiffData)
            {
                (e.Node.Tag as ucTiffData).btnOpen_Click(null, null);
            }
            else if (e.Node.Tag is ucTxtData)
            {
                (e.Node.Tag as ucTxtData).btnOpen_Click(null, null);
            }
            else if (e.Node.Tag is ucUnknownData)
            {
                (e.Node.Tag as ucUnknownData).btnOpen_Click(null, null);
            }
            else if (e.Node.Tag is ucXdcData)
            {
                (e.Node.Tag as ucXdcData).btnOpen_Click(null, null);
            }
            else if (e.Node.Tag is ucXmlData)
            {
                (e.Node.Tag as ucXmlData).btnOpen_Click(null, null);
            }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the component container that owns the image list and context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The image keys are added in index order; TreeImageType values and the direct index 16
        /// refer to these positions.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucMain));
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.tvXades = new System.Windows.Forms.TreeView();
            this.ilTreeView = new System.Windows.Forms.ImageList(this.components);
            this.cmsTreeView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.validateMsgContToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ofdOpenMessageContainer = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.SuspendLayout();
            this.cmsTreeView.SuspendLayout();
            this.SuspendLayout();
            // 
            // scMain
            // 
            this.scMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.Location = new System.Drawing.Point(0, 0);
            this.scMain.Name = "scMain";
            // 
            // scMain.Panel1
            // 
            this.scMain.Panel1.Controls.Add(this.tvXades);
            this.scMain.Panel1MinSize = 80;
            this.scMain.Panel2MinSize = 80;
            this.scMain.Size = new System.Drawing.Size(827, 415);
            this.scMain.SplitterDistance = 331;
            this.scMain.SplitterWidth = 5;
            this.scMain.TabIndex = 6;
            // 
            // tvXades
            // 
            this.tvXades.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvXades.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvXades.ImageIndex = 0;
            this.tvXades.ImageList = this.ilTreeView;
            this.tvXades.Location = new System.Drawing.Point(0, 0);
            this.tvXades.Name = "tvXades";
            this.tvXades.SelectedImageIndex = 0;
            this.tvXades.Size = new System.Drawing.Size(327, 411);
            this.tvXades.TabIndex = 4;
            this.tvXades.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvXades_AfterSelect);
            this.tvXades.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvXades_NodeMouseClick);
            this.tvXades.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvXades_NodeMouseDoubleClick);
            // 
            // ilTreeView
            // 
            this.ilTreeView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTreeView.ImageStream")));
            this.ilTreeView.TransparentColor = System.Drawing.Color.Transparent;
            this.ilTreeView.Images.SetKeyName(0, "DSIcon.ico");
            this.ilTreeView.Images.SetKeyName(1, "sigParams.png");
            this.ilTreeView.Images.SetKeyName(2, "Certifikat.ICO");
            this.ilTreeView.Images.SetKeyName(3, "pdf_ico_jpg_112.jpg");
            this.ilTreeView.Images.SetKeyName(4, "xmldoc.gif");
            this.ilTreeView.Images.SetKeyName(5, "FOfile.ico");
            this.ilTreeView.Images.SetKeyName(6, "casova_peciatka1.ICO");
            this.ilTreeView.Images.SetKeyName(7, "podpisanexml1.ICO");
            this.ilTreeView.Images.SetKeyName(8, "empty.ico");
            this.ilTreeView.Images.SetKeyName(9, "folder_open.ICO");
            this.ilTreeView.Images.SetKeyName(10, "crl16x16.ico");
            this.ilTreeView.Images.SetKeyName(11, "policy.ico");
            this.ilTreeView.Images.SetKeyName(12, "txt_file.ico");
            this.ilTreeView.Images.SetKeyName(13, "rtf_file.ico");
            this.ilTreeView.Images.SetKeyName(14, "htm_file.ico");
            this.ilTreeView.Images.SetKeyName(15, "image_file.ico");
            this.ilTreeView.Images.SetKeyName(16, "folder_open_bad.ICO");
            this.ilTreeView.Images.SetKeyName(17, "folder_open_error.ICO");
            this.ilTreeView.Images.SetKeyName(18, "zepf.ico");
            this.ilTreeView.Images.SetKeyName(19, "p7s.ico");
            this.ilTreeView.Images.SetKeyName(20, "docUnauthorized.ico");
            this.ilTreeView.Images.SetKeyName(21, "MsgCont.png");
            this.ilTreeView.Images.SetKeyName(22, "MsgContObj.png");
            this.ilTreeView.Images.SetKeyName(23, "UnknownFile.ico");
            this.ilTreeView.Images.SetKeyName(24, "SkTalk.png");
            // 
            // cmsTreeView
            // 
            this.cmsTreeView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.validateMsgContToolStripMenuItem});
            this.cmsTreeView.Name = "cmsTreeView";
            this.cmsTreeView.Size = new System.Drawing.Size(163, 26);
            // 
            // validateMsgContToolStripMenuItem
            // 
            this.validateMsgContToolStripMenuItem.Name = "validateMsgContToolStripMenuItem";
            this.validateMsgContToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.validateMsgContToolStripMenuItem.Text = "Overiť podanie...";
            this.validateMsgContToolStripMenuItem.Click += new System.EventHandler(this.validateMsgContToolStripMenuItem_Click);
            // 
            // ofdOpenMessageContainer
            // 
            this.ofdOpenMessageContainer.Filter = "Kontajner elektronickej správy (*.xml)|*.xml|Všetky súbory|*.*";
            // 
            // ucMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.scMain);
            this.Name = "ucMain";
            this.Size = new System.Drawing.Size(827, 415);
            this.scMain.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
            this.scMain.ResumeLayout(false);
            this.cmsTreeView.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
