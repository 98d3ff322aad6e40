/*
 * Shows the details of one data object: identifiers, description, MIME type, content size and, for
 * authorized objects outside PAdES, the digest method and value. The constructor only stores its
 * inputs and localizes the labels, and UserControl_Loaded fills the fields. Loading also decodes
 * the object's content into _data, which the save button writes to a file. Any exception during
 * loading is shown to the user and disables saving. The finalizer deletes every path listed in
 * _tempFiles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Lorbenia.Beldebex.AuthorizationInfo;
using Lorbenia.Beldebex.DViewerCore;
using Lorbenia.Beldebex.DViewerCore.Utils;
using Tools = Lorbenia.Beldebex.DViewerCore.Tools;

namespace ViewerControls
{
    /// <summary>
    /// Interaction logic for ReadXMLControl.xaml
    /// </summary>
    internal sealed partial class ObjectDetailsControl : UserControl, IDocumentView
    {
        private Lorbenia.Beldebex.AuthorizationInfo.IDataObject _dataObject;
        private bool _isAuthenticatedObject;
        private bool _isPAdES;
        /// <summary>
        /// Content as text: byte data decoded as UTF-8 when present, otherwise the string data.
        /// </summary>
        private string _data = string.Empty;
        private string _title = string.Empty;
        /// <summary>
        /// Result of ValidateOdv: a cache path, a positive code as text, or empty.
        /// </summary>
        private string _digestMethodsValidityDate = string.Empty;
        private List<string> _tempFiles = new List<string>();

        /// <summary>
        /// LoadLanguage touches only labels, so it can run before the data fields are assigned.
        /// </summary>
        internal ObjectDetailsControl(Lorbenia.Beldebex.AuthorizationInfo.IDataObject doc, bool isPAdES, string title)
        {
            this.InitializeComponent();
            LoadLanguage();
            _dataObject = doc;
            _isAuthenticatedObject = doc is AuthorizedObject;
            _isPAdES = isPAdES;
            _title = title;
        }

        public string ObjectKey()
        {
            return _title;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_dataObject is AuthorizedObject)
                {

                    AuthorizedObject obj = _dataObject as AuthorizedObject;
                    identifierText.Text = obj.GetObjectIdentifier();
                    // The null-conditional passes a null XSL reference when the object has no
                    // validation data.
                    _digestMethodsValidityDate = ValidateOdv(obj.GetObjectIdentifier(), StringResources.frz(1964097073), obj.GetValidationData()?.GetXslReferenceURI());
                }
                objectIdText.Text = _dataObject.GetObjectId();
                descriptionText.Text = _dataObject.GetDescription();
                string message, filename;
                string mime;
                Tools.ResolveDataObjectDetails(_dataObject, out message, out filename, out mime);
                mime = ContentTypeNormalizer.Normalize(mime);
                // Falls back to the object's own MIME type when the normalized value is null.
                mimeTypeText.Text = mime == null ? _dataObject.GetMimeType() : mime;
                // Digest rows are shown only for authorized objects that are not PAdES. In every
                // other case infoLabel gets different text and the four digest elements are
                // collapsed.
                if (_isAuthenticatedObject && _isPAdES == false)
                {
                    digestMethodText.Text = _dataObject.GetDigestMethod();
                    digestValueText.Text = _dataObject.GetDigestValue();
                }
                else
                {
                    infoLabel.Text = StringResources.frz(1964097224);
                    digestMethodLabel.Visibility = Visibility.Collapsed;
                    digestMethodText.Visibility = Visibility.Collapsed;
                    digestValueLabel.Visibility = Visibility.Collapsed;
                    digestValueText.Visibility = Visibility.Collapsed;
                }

                if (_isPAdES == true)
                {
                    identifierLabel.Visibility = Visibility.Collapsed;
                    identifierText.Visibility = Visibility.Collapsed;
                }

                _data = _dataObject.GetByteData() == null ? _dataObject.GetStringData() : Encoding.UTF8.GetString(_dataObject.GetByteData());
                // Size is the UTF-8 byte count of _data, which for plain ASCII content equals its
                // length, for example 10 characters give 10 bytes.
                sizeText.Text = (SizeFormatter.FormatSize((new UTF8Encoding()).GetBytes(_data).Length));

            }
            catch (Exception ex)
            {
                // A missing file gets its own message title; every other exception uses a general
                // one.
                if (ex is FileNotFoundException)
                {
                    Tools.ShowMessage(Window.GetWindow(this),
                   Localizer.upb(StringResources.frz(1964097222)),
                        ex.ToString(), MessageType.Error);
                }
                else
                {
                    Tools.ShowMessage(Window.GetWindow(this),
                      Localizer.upb(StringResources.frz(1964103115)),
                       ex.ToString(), MessageType.Error);
                }
                // Saving is disabled because _data may not have been filled when loading failed.
                saveButton.IsEnabled = false;
            }
        }

        ~ObjectDetailsControl()
        {
            foreach (string fl in _tempFiles)
            {
                Tools.DeleteFileIfExists(fl);
            }
        }
        private void btnSaveFile_Click(object sender, RoutedEventArgs e)
        {
            string message = string.Empty;
            // The file name is the object id when it has an extension, otherwise the description;
            // for example "a.xml" is used as is, while "obj1" falls back to the description. A
            // false result with an empty message shows nothing.
            if (Tools.SaveTextAsFile(_data,
                 string.IsNullOrWhiteSpace(Path.GetExtension(objectIdText.Text)) ? descriptionText.Text : objectIdText.Text, out message))
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringResources.frz(1964081943)),
                    MessageType.Info);
            }
            else if (message != string.Empty)
                Tools.ShowMessage(Window.GetWindow(this),
                    Localizer.upb(StringResources.frz(1964082047)), message, MessageType.Error);

        }

        /// <summary>
        /// An empty identifier returns empty. A code of 1 returns the verifier's parameterless
        /// GetCachePath result, any other positive code is returned as text, and zero or a negative
        /// code returns empty.
        /// </summary>
        private string ValidateOdv(string identifier, string version, string xslt)
        {
            SignatureVerifier data = new SignatureVerifier();
            if (identifier != string.Empty)
            {
                int mess = data.GetCachePath(identifier, version, xslt);
                if (mess == 1)
                {
                    return data.GetCachePath();
                }
                if (mess > 0)
                {
                    return mess.ToString();
                }
            }
            return string.Empty;
        }

        private void LoadLanguage()
        {
            infoLabel.Text = Localizer.upb(StringResources.frz(1964097163));
            mimeTypeLabel.Text = Localizer.upb(StringResources.frz(1964097212));
            identifierLabel.Text = Localizer.upb(StringResources.frz(1964097383));
            descriptionLabel.Text = Localizer.upb(StringResources.frz(1964097326));
            digestValueLabel.Text = Localizer.upb(StringResources.frz(1964097492));
            digestMethodLabel.Text = Localizer.upb(StringResources.frz(1964097426));
            sizeLabel.Text = Localizer.upb(StringResources.frz(1964093535));
            saveButton.Content = Localizer.upb(StringResources.frz(1964093440));
            saveButton.ToolTip = Localizer.upb(StringResources.frz(1964093493));
            hintText.Text = Localizer.upb(StringResources.frz(1964082343));
        }

    }
}
