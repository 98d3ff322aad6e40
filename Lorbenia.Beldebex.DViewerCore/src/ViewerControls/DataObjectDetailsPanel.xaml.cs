/*
 * Shows the details of one data object from the authorization library in a WPF panel and lets the
 * user open or save its bytes. The constructor fills the localized captions and stores four
 * things: the object, whether it is an AuthorizedObject, the caller's signed flag and a tag name.
 * The Loaded handler then fills the values. It shows or hides the digest and identifier rows based
 * on those two flags, and builds the byte buffer that the open and save handlers use. Paths held
 * in _fileNames are deleted when the panel is finalized.
 */
using Lorbenia.Beldebex.AuthorizationInfo;
using Lorbenia.Beldebex.DViewerCore;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;

namespace ViewerControls
{
    /// <summary>
    /// Interaction logic for DataObjectDetailsPanel.xaml
    /// </summary>
    internal sealed partial class DataObjectDetailsPanel : UserControl, ICaptioned
    {
        /// <summary>
        /// Content bytes, assigned only in DataDetails_Loaded; both the open and the save handler
        /// read this buffer.
        /// </summary>
        private byte[] _data;
        private Lorbenia.Beldebex.AuthorizationInfo.IDataObject _dat;
        /// <summary>
        /// True when the object is an AuthorizedObject; together with _signedContent it decides
        /// which rows are shown.
        /// </summary>
        private bool _bSignedContent;
        /// <summary>
        /// Caller's signed flag; when true, the object identifier rows and the digest rows are both
        /// hidden.
        /// </summary>
        private bool _signedContent;
        private string _name = string.Empty;

        internal DataObjectDetailsPanel(Lorbenia.Beldebex.AuthorizationInfo.IDataObject d, bool signed, string name)
        {
            InitializeComponent();

            // SetText only reads Localizer and the named controls, so it can run before the fields
            // below are assigned.
            SetText();

            _dat = d;
            _bSignedContent = d is AuthorizedObject;
            _signedContent = signed;
            _name = name;  
        }

        /// <summary>
        /// Runs when the garbage collector finalizes the panel and passes each path in _fileNames
        /// to Tools.DeleteFileIfExists.
        /// </summary>
        ~DataObjectDetailsPanel()
        {
            foreach (string filename in _fileNames)
            {
                Lorbenia.Beldebex.DViewerCore.Tools.DeleteFileIfExists(filename);
            }
        }


        public string GetTag()
        {
            return _name;
        }

        internal void OnOpenClick(object sender, RoutedEventArgs e)
        {
            // Passes the buffer built in DataDetails_Loaded, with an empty string as the third
            // argument.
            Tools.OpenBinaryFile(Window.GetWindow(this), _data, "");
        }

        private System.Collections.Generic.List<string> _fileNames = new System.Collections.Generic.List<string>();

        private void DataDetails_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ObjectIdValue.Text = _dat.GetObjectId();
                DescriptionValue.Text = _dat.GetDescription();
                string u_mimeType, e_mimeType, s_mimeType, mimeType;
                // Of the three MIME types resolved here, only s_mimeType is used; it is
                // normalized, and if the result is null the object's own GetMimeType value is
                // shown instead.
                Tools.ResolveDataObjectDetails(_dat, out u_mimeType, out e_mimeType, out s_mimeType);
                mimeType = s_mimeType;
                mimeType = TextNormalizer.Normalize(mimeType);
                MimeTypeValue.Text = (mimeType == null) ? _dat.GetMimeType() : mimeType;

                // Digest and identifier values are filled only for an AuthorizedObject whose
                // caller flag is false; in every other case the four digest controls are
                // collapsed.
                if ((_bSignedContent) && (!_signedContent))
                {
                    // The as cast cannot give null here, because _bSignedContent was set from the
                    // same type test in the constructor.
                    var _ao = _dat as AuthorizedObject;
                    ObjectIdentifierValue.Text = _ao.GetObjectIdentifier();
                    DigestMethodValue.Text = _dat.GetDigestMethod();
                    DigestValueText.Text = _dat.GetDigestValue();
                }
                else
                {
                    // This assigns the localized text for this key.
                    ObjectIdCaption.Text = Localizer.GetProperty("ucMain.DataDetails.cntInfoTitle.Name");
                    DigestMethodCaption.Visibility = Visibility.Collapsed;
                    DigestMethodValue.Visibility = Visibility.Collapsed;
                    DigestValueCaption.Visibility = Visibility.Collapsed;
                    DigestValueText.Visibility = Visibility.Collapsed;
                }

                // With the flag set, only id, description, MIME type and size remain visible. For
                // a plain object with the flag false, the identifier rows stay visible but their
                // value is never set.
                if (_signedContent)
                {
                    ObjectIdentifierCaption.Visibility = Visibility.Collapsed;
                    ObjectIdentifierValue.Visibility = Visibility.Collapsed;

                }

                // Byte data wins; if it is null, the string data is encoded as UTF-8, so the
                // string "abc" gives a 3-byte buffer and a size of 3 bytes.
                _data = _dat.GetByteData() != null ? _dat.GetByteData() : System.Text.Encoding.UTF8.GetBytes(_dat.GetStringData());
                SizeValue.Text = XmlLoader.FormatSize(_data.Length);              
            }
            catch (Exception ex)
            {
                // Any failure in the steps above shows the full exception text and disables Save,
                // while Open stays enabled.
                Tools.ShowMessage(Window.GetWindow(this),
                     Localizer.GetProperty("ucMain.DataDetails.lblError"),
                     ex.ToString(),
                     Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Error);
                SaveButton.IsEnabled = false;
            }
        }


        private void CdForDataIn_Click(object sender, RoutedEventArgs e)
        {
            string fileName = string.Empty;

            // The suggested file name is the object id when it has an extension and the
            // description otherwise: "report.pdf" keeps the id, while "item7" falls back to the
            // description text.
            if (!Tools.SaveBinaryWithFallback(Window.GetWindow(this), _data, null, string.IsNullOrWhiteSpace(System.IO.Path.GetExtension(ObjectIdValue.Text))
                ? DescriptionValue.Text : ObjectIdValue.Text, out fileName))
            {
                // A failed save that returns an empty file name shows no message; otherwise the
                // returned name is shown in the error.
                if (fileName != string.Empty)
                {
                    Tools.ShowMessage(Window.GetWindow(this),
                   Localizer.GetProperty("ucMain.DataDetails.lblOpenFailure"),
                   fileName,
                   Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Error);
                }                             
            }
            else
            {
                Tools.ShowMessage(Window.GetWindow(this),
                     Localizer.GetProperty("ucMain.DataDetails.lblMessageSave"),
                     Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Info);
            }
        }

        private void SetText()
        {
            ObjectIdCaption.Text = Localizer.GetProperty("ucMain.DataDetails.cntInfoTitle.Name");
            SizeCaption.Text = Localizer.GetProperty("ucMain.DataDetails.cntInfoTitle.Length");

            DigestMethodCaption.Text = Localizer.GetProperty("ucMain.DataDetails.cntInfoTitle.DigestAlgorithm");
            DigestValueCaption.Text = Localizer.GetProperty("ucMain.DataDetails.cntInfoTitle.DigestValue");
            DescriptionCaption.Text = Localizer.GetProperty("ucMain.DataDetails.cntInfoTitle.Description");

            ObjectIdentifierCaption.Text = Localizer.GetProperty("ucMain.DataDetails.cntInfoTitle.ObjectIdentifier");
            MimeTypeCaption.Text = Localizer.GetProperty("ucMain.DataDetails.cntInfoTitle.MimeType");

            OpenButton.Content = Localizer.GetProperty("ucMain.DataDetails.cdToData");
            SaveButton.Content = Localizer.GetProperty("ucMain.DataDetails.cdForDataIn");
            SaveButton.ToolTip = Localizer.GetProperty("ucMain.DataDetails.cdForDataIn.tt");
            OpenButton.ToolTip = Localizer.GetProperty("ucMain.DataDetails.cdToData.tt");

            FootnoteText.Text = Localizer.GetProperty("ucMain.DataDetails.lblDetailsTitle");
        }
    }
}
