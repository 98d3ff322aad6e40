using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Lorbenia.Beldebex.AuthorizationInfo;
using Lorbenia.Beldebex.BCCrypto.Cms;
using Lorbenia.Beldebex.DViewerCore.Utils;
using ViewerControls;
using IDataObject = Lorbenia.Beldebex.AuthorizationInfo.IDataObject;

namespace Lorbenia.Beldebex.DViewerCore.WPF
{
    /// <summary>
    /// The signature details of a signed document: a tree of the document, its data objects and
    /// its signatures (each with its certificate and time stamps), and the detail view of the
    /// selected node. A signature can be given a time stamp through the host's time-stamp
    /// requester; the document is then modified (GetIsModified, GetDocumentData).
    /// </summary>
    public partial class ucMain : UserControl
    {
        /// <summary>
        /// Hands on data a detail view offers (a time-stamp token, a signed object ...) under a
        /// suggested file name.
        /// </summary>
        public delegate void DataCallback(string name, byte[] data);

        private static readonly ILogger logger = LoggerFactory.GetLogger(typeof(ucMain).FullName);

        private readonly AuthorizationInfo.AuthorizationInfo authInfo;
        private readonly Parameters parameters;
        private bool isModified;
        private string documentData;

        /// <param name="handle">the thumbprint of the signature to select first; null selects the document</param>
        public ucMain(AuthorizationInfo.AuthorizationInfo authInfo, Parameters parameters, string handle)
        {
            InitializeComponent();
            this.authInfo = authInfo;
            this.parameters = parameters;
            // With null parameters, no translations are loaded, no file name is shown and time
            // stamping is never offered.
            if (parameters != null)
            {
                Localizer.SupportedLanguages language;
                if (Localizer.TryParseLanguage(parameters.LangCode, out language))
                {
                    Localizer.LoadTranslations(language);
                }
            }
            BuildTree(handle);
        }

        /// <summary>
        /// True once a time stamp was added to the document.
        /// </summary>
        public bool GetIsModified()
        {
            return isModified;
        }

        /// <summary>
        /// The modified document in the form it was given (XML text or Base64); null while it is
        /// unmodified.
        /// </summary>
        public string GetDocumentData()
        {
            return documentData;
        }

        private void BuildTree(string handle)
        {
            DocumentObject document = authInfo.GetDocumentStructureInfo();
            string fileName = parameters == null ? null : parameters.FileName;
            TreeViewItem root = AddNode(StructureTree.Items, DocumentName(document), new InfoPanel(document.GetDocType().ToString(), fileName, "document"));
            TreeViewItem selected = root;

            // The count covers authorized and unauthorized objects together.
            TreeViewItem objects = AddNode(root.Items, Localizer.upb("Data objects"), new CountView(authInfo.GetAuthorizedObjectInfo().Count + authInfo.GetUnauthorizedObjectInfo().Count, "objects"));
            foreach (AuthorizedObject o in authInfo.GetAuthorizedObjectInfo())
            {
                AddNode(objects.Items, ObjectName(o), ObjectView(o, "object"));
            }
            foreach (UnauthorizedObject o in authInfo.GetUnauthorizedObjectInfo())
            {
                AddNode(objects.Items, ObjectName(o), new DataObjectDetailsPanel(o, true, "unauthorized"));
            }

            List<Authorization> signatures = authInfo.GetAuthorizationInfo();
            TreeViewItem signaturesNode = AddNode(root.Items, Localizer.upb("Signatures"), new CountView(signatures.Count, "signatures"));
            for (int i = 0; i < signatures.Count; i++)
            {
                Authorization signature = signatures[i];
                // A signature without a certificate is listed as "<Unknown>". That name also feeds
                // its detail view and its signed-objects entry.
                string signer = signature.GetSignatureCertificate() == null ? Localizer.upb("<Unknown>") : Tools.GetSubjectCN(signature.GetSignatureCertificate().GetSubject());
                TreeViewItem signatureNode = AddNode(signaturesNode.Items, signer, SignatureView(signature, signer, i));
                // If several signatures share the thumbprint, the last one is selected. If none
                // matches, the root stays selected.
                if (handle != null && handle == signature.GetThumbprint())
                {
                    selected = signatureNode;
                }

                if (signature.GetSignatureCertificate() != null)
                {
                    AddNode(signatureNode.Items, Localizer.upb("Certificate"), new SignatureInfoView(signature.GetSignatureCertificate().GetCertificateData(), "certificate"));
                }
                foreach (TimeStampInfo timeStamp in signature.GetTimeStamps())
                {
                    var view = new ResultCountPanel(timeStamp.DigestAlgorithm, timeStamp.HashedMessage.Length, timeStamp.GenTimeFraction, timeStamp.NonceLength, timeStamp.ExtensionCount, timeStamp.Version, "timestamp");
                    view.SetInvocationTarget(SaveData, "timestamp.tst", timeStamp.GetTimeStampToken());
                    // The time stamp is stored in UTC and shown in local time.
                    AddNode(signatureNode.Items, Localizer.upb("Time stamp") + " " + timeStamp.GetTimeStampDateTimeUtc().ToLocalTime(), view);
                }
                var covered = new AuthorizationDetailsView(signature.GetAuthorizedObjects(), new List<TimedName> { new TimedName(signer, signature.GetAuthorizationTime()) }, "authorization");
                covered.SetExportTarget(SaveData, null, null);
                AddNode(signatureNode.Items, Localizer.upb("Signed objects"), covered);
            }

            // Without parameters, the tree is shown fully expanded.
            if (parameters == null || parameters.ExpandedTree)
            {
                ExpandAll(root);
            }
            // Selection is set after the whole tree is built, so a signature found by handle
            // replaces the root.
            selected.IsSelected = true;
        }

        private UserControl ObjectView(AuthorizedObject o, string tag)
        {
            switch (MimeClassifier.Parse(Tools.ResolveMimeType(o)))
            {
                case MimeCategory.BELDEBEX_XML_TEXT:
                case MimeCategory.BELDEBEX_XML_TEXT_AUG:
                case MimeCategory.BELDEBEX_XML_BINARY:
                    return new SignedObjectView(o, false, tag);
                default:
                    return new DataObjectDetailsPanel(o, false, tag);
            }
        }

        private UserControl SignatureView(Authorization signature, string signer, int index)
        {
            DocumentObject document = authInfo.GetDocumentStructureInfo();
            Pades pades = document as Pades;
            if (pades != null)
            {
                // This assumes every signature of a PAdES document carries
                // PadesSignatureParameters. Any other type makes the cast throw.
                return new SignatureDetailsPanel((PadesSignatureParameters)signature.GetSignatureParameters(), pades, index, null, "signature");
            }
            Cades cades = document as Cades;
            if (cades != null)
            {
                // a time stamp can be added to the signers of a CMS document itself (not of a container)
                CadesSignatureView.SignatureHandler handler = null;
                // Time stamping is offered only when the requester and TSA server are both given.
                // It is also withheld from container documents.
                if (CanTimestamp() && !IsContainer())
                {
                    handler = AddCadesTimestamp;
                }
                return new CadesSignatureView(signer, cades, index, handler, "signature");
            }

            SignatureParameters policy = signature.GetSignatureParameters();
            DocumentAuthorizationView.TimestampHandler xmlHandler = null;
            // XML signatures get a handler only when the document is stored as XML text, because
            // AddXmlTimestamp edits it as text.
            if (CanTimestamp() && authInfo.GetDocumentObjectData(document).GetEncoding() == DocumentObjectData.DataEncoding.Xml)
            {
                // Only the captured index and the signature value are used. The document and
                // subject the view passes are ignored.
                xmlHandler = (doc, subject, data) => AddXmlTimestamp(index, data);
            }
            return new DocumentAuthorizationView(signer, signature.GetSignatureCertificate() == null ? string.Empty : signature.GetSignatureCertificate().GetSubject(), signature.GetAuthorizationTime(),
                new SignaturePolicyInfo { Identifier = policy.GetSignaturePolicyIdentifier(), DigestMethod = policy.GetSignaturePolicyDigestAlg(), DigestValue = policy.GetSignaturePolicyDigestValue() },
                signature.GetSignatureType() + " " + signature.GetSignatureVersion(), new List<ProductInfo>(), authInfo, document, xmlHandler, "signature");
        }

        private bool CanTimestamp()
        {
            // Time stamping needs all three: parameters, a requester and a TSA server.
            return parameters != null && parameters.TimestampRequester != null && parameters.TsaServer != null;
        }

        private bool IsContainer()
        {
            DocumentObjectData data = authInfo.GetDocumentObjectData(authInfo.GetDocumentStructureInfo());
            byte[] bytes = data.GetEncoding() == DocumentObjectData.DataEncoding.Base64 ? Convert.FromBase64String(data.GetDocument()) : null;
            // Anything not Base64-encoded counts as a container, as does Base64 data starting with
            // the bytes 'P' and 'K'. An empty or one-byte document does not count as one.
            return bytes == null || (bytes.Length > 1 && bytes[0] == 'P' && bytes[1] == 'K');
        }

        /// <summary>
        /// Time-stamps the signature value of an XML signature and puts the token into the
        /// signature's unsigned properties.
        /// </summary>
        private void AddXmlTimestamp(int index, byte[] signatureValue)
        {
            try
            {
                // The steps run as request, validate, insert and then assign. Any exception leaves
                // documentData and isModified as they were.
                byte[] token = TimestampService.RequestTimestamp(parameters.TimestampRequester, signatureValue, parameters.TsaServer);
                TimestampService.ValidateTimeStampToken(token, signatureValue, parameters.TsaServer);
                // Starting from documentData when it is set lets each new time stamp build on the
                // earlier ones. Starting from the original document would drop them.
                string xml = documentData ?? authInfo.GetDocumentObjectData(authInfo.GetDocumentStructureInfo()).GetDocument();
                // The signature is named by its 1-based position: the list entry at index 2
                // becomes "3".
                documentData = TimestampService.InsertTimestampIntoXml(xml, (index + 1).ToString(), token);
                // This is set only after documentData holds the new document, so GetIsModified
                // never reports a change that GetDocumentData cannot return.
                isModified = true;
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb("The time stamp was added."), MessageType.Info);
            }
            catch (Exception ex)
            {
                logger.Error(ex.ToString());
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb("The time stamp could not be added."), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Time-stamps the signature value of a CMS signer and puts the token into its unsigned
        /// attributes.
        /// </summary>
        private void AddCadesTimestamp(Cades cades, int index)
        {
            try
            {
                // This builds on the already modified CMS, as in AddXmlTimestamp, so the signature
                // value and earlier tokens come from the current state.
                byte[] cms = Convert.FromBase64String(documentData ?? authInfo.GetDocumentObjectData(cades).GetDocument());
                // The index is the signature's position in GetAuthorizationInfo, and it is taken
                // to be the signer's position in the CMS. ElementAt throws when there are fewer
                // signers, and that lands in the catch below.
                SignerInformation signer = new CmsSignedData(cms).GetSignerInfos().GetSigners().Cast<SignerInformation>().ElementAt(index);
                byte[] signatureValue = signer.GetSignature();
                byte[] token = TimestampService.RequestTimestamp(parameters.TimestampRequester, signatureValue, parameters.TsaServer);
                TimestampService.ValidateTimeStampToken(token, signatureValue, parameters.TsaServer);
                documentData = Convert.ToBase64String(TimestampService.ReplaceTimestampToken(cms, index, token));
                isModified = true;
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb("The time stamp was added."), MessageType.Info);
            }
            catch (Exception ex)
            {
                logger.Error(ex.ToString());
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb("The time stamp could not be added."), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Saves data a detail view hands on.
        /// </summary>
        private void SaveData(string name, byte[] data)
        {
            string error;
            if (Tools.SaveBinaryWithFallback(Window.GetWindow(this), data, null, name, out error))
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb("The data was saved."), MessageType.Info);
            }
            else if (!string.IsNullOrEmpty(error))
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb("The data could not be saved."), error, MessageType.Error);
            }
        }

        private static TreeViewItem AddNode(ItemCollection items, string header, UserControl view)
        {
            var node = new TreeViewItem { Header = header, Tag = view };
            items.Add(node);
            return node;
        }

        private static void ExpandAll(TreeViewItem node)
        {
            node.IsExpanded = true;
            foreach (TreeViewItem child in node.Items)
            {
                ExpandAll(child);
            }
        }

        private void StructureTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeViewItem node = e.NewValue as TreeViewItem;
            // Each node's Tag holds its detail view. Deselecting clears the detail area.
            DetailContent.Content = node == null ? null : node.Tag;
        }

        private static string ObjectName(IDataObject o)
        {
            // A blank object ID falls back to the description, then to a generic label.
            return string.IsNullOrWhiteSpace(o.GetObjectId()) ? (o.GetDescription() ?? Localizer.upb("Data object")) : o.GetObjectId();
        }

        private static string DocumentName(DocumentObject document)
        {
            VersionedDocument versioned = document as VersionedDocument;
            // A versioned document shows its version in parentheses: version 2 gives "<type> (2)".
            return versioned == null ? document.GetDocType().ToString() : document.GetDocType() + " (" + versioned.GetVersion() + ")";
        }
    }
}
