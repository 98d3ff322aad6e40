/*
 * Shows the metadata of one data object and lets the user save or open its content. The metadata
 * is its ID, description, MIME type and size, plus its identifier and digest for authorized
 * objects outside simple mode. The constructor only localizes captions and stores the object, mode
 * and tag. The fields are filled when the control loads, and that step also caches the object's
 * bytes in Data for the save and open handlers. Any failure while loading reports the exception
 * text and disables Save.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Lorbenia.Beldebex.AuthorizationInfo;
using Lorbenia.Beldebex.DViewerCore;
using Lorbenia.Beldebex.DViewerCore.Utils;
using Tools = Lorbenia.Beldebex.DViewerCore.Tools;
using IDataObject = Lorbenia.Beldebex.AuthorizationInfo.IDataObject;

namespace ViewerControls
{
    /// <summary>
    /// Interaction logic for XadesSettingsCtrl.xaml
    /// </summary>
    internal sealed partial class DataObjectExportView : UserControl, IDocumentView
    {
        /// <summary>
        /// Tag returned by GetFileName; the saved file's name does not come from it.
        /// </summary>
        private string _objTag = string.Empty;
        List<string> tmpfiles = new List<string>();

        /// <summary>
        /// Object content as bytes, set during Loaded; null until then.
        /// </summary>
        byte[] Data;
        IDataObject _object { get; set; }

        /// <summary>
        /// True when the object is an AuthorizedObject, which allows the identifier and digest
        /// fields to be shown.
        /// </summary>
        bool _isNode;
        bool _isSimpleMode;

        internal DataObjectExportView(IDataObject obj, bool isSimpleMode, string objTag)
        {
            InitializeComponent();
            LocalizeUI();

            _object = obj;
            _isNode = obj is AuthorizedObject;
            _isSimpleMode = isSimpleMode;
            _objTag = objTag;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                IdValue.Text = _object.GetObjectId();
                DescriptionValue.Text = _object.GetDescription();
                string vardata;
                string aadata;
                string mainData;
                // Only the content-type output is used; after unescaping, a null result falls back
                // to the object's own MIME type.
                Tools.ResolveDataObjectDetails(_object, out aadata, out mainData, out vardata);
                vardata = ContentTypeNormalizer.Unescape(vardata);
                MimeTypeValue.Text = vardata == null ? _object.GetMimeType() : vardata;

                // Identifier and digest rows need both an AuthorizedObject and full mode.
                // Otherwise the digest rows are collapsed and NoticeText replaces the caption set
                // by LocalizeUI.
                if (_isNode && !_isSimpleMode)
                {
                    AuthorizedObject ao = _object as AuthorizedObject;
                    IdentifierValue.Text = ao.GetObjectIdentifier();
                    DigestMethodValue.Text = _object.GetDigestMethod();
                    DigestValue.Text = _object.GetDigestValue();
                }
                else
                {
                    NoticeText.Text = "checkCaption";
                    DigestMethodLabel.Visibility = Visibility.Collapsed;
                    DigestMethodValue.Visibility = Visibility.Collapsed;
                    DigestValueLabel.Visibility = Visibility.Collapsed;
                    DigestValue.Visibility = Visibility.Collapsed;
                }

                if (_isSimpleMode)
                {
                    IdLabel.Visibility = Visibility.Collapsed;
                    IdentifierValue.Visibility = Visibility.Collapsed;
                }
                // String-only objects are encoded as UTF-8, so Save, Open and the size field
                // always work on bytes; e.g. the text "é" counts as 2 bytes.
                Data = _object.GetByteData();
                if (Data == null)
                    Data = System.Text.UTF8Encoding.UTF8.GetBytes(_object.GetStringData());
                SizeValue.Text = SizeFormatter.FileSize2String(Data.Length);
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(Window.GetWindow(this),
                    Localizer.GetString("errorCaption"), ex.ToString(), MessageType.Error);
                this.SaveButton.IsEnabled = false;
            }

        }

        /// <summary>
        /// Deletes every path collected in tmpfiles when the control is garbage-collected.
        /// </summary>
        ~DataObjectExportView()
        {
            foreach (string tmpfile in tmpfiles)
            {
                Tools.DeleteFileIfExists(tmpfile);
            }
        }

        public string GetFileName()
        {
            return _objTag;
        }

        #region Localize
        private void LocalizeUI()
        {
            this.NoticeText.Text = Localizer.GetString("nameCaption");
            this.MimeTypeLabel.Text = Localizer.GetString("typeCaption");
            this.IdLabel.Text = Localizer.GetString("objectIDCaption");
            this.DigestMethodLabel.Text = Localizer.GetString("digestMethodCaption");
            this.DigestValueLabel.Text = Localizer.GetString("digestCaption");
            this.SizeLabel.Text = Localizer.GetString("sizeCaption");
            this.DescriptionLabel.Text = Localizer.GetString("descriptionCaption");
            this.OpenButton.Content = Localizer.GetString("xmlViewDataTitle");
            this.SaveButton.Content = Localizer.GetString("otherfileSaveTitle");
            this.OpenButton.ToolTip = Localizer.GetString("viewCaption");
            this.SaveButton.ToolTip = Localizer.GetString("saveCaption");
            this.FooterText.Text = Localizer.GetString("previewCaption");

        }
        #endregion

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            string error = string.Empty;
            // The suggested name is the ID if it has an extension, else the description. For
            // example, ID "scan.pdf" is used as is, while ID "obj-1" yields the description.
            if (!Tools.SaveBinaryWithFallback(Window.GetWindow(this), Data, null, string.IsNullOrWhiteSpace(Path.GetExtension(IdValue.Text)) ? this.DescriptionValue.Text : this.IdValue.Text, out error))
            {
                // A failed save with an empty error message shows nothing, so only real errors are
                // reported.
                if (error != string.Empty)
                {
                    Tools.ShowMessage(Window.GetWindow(this),
                        Localizer.GetString("errorCaption"), error, MessageType.Error);
                }
            }
            else
            {
                Tools.ShowMessage(Window.GetWindow(this),
                        Localizer.GetString("encodedSaveCaption"), MessageType.Info);
            }
        }

        internal void OnOpenClick(object sender, RoutedEventArgs e)
        {
            // Opens the cached bytes, passing "xadesCaption" as the caption argument.
            Tools.OpenBinaryFile(Window.GetWindow(this), Data, "xadesCaption");
        }
    }
}
