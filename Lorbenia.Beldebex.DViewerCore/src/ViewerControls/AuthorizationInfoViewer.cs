/*
 * Shows the details of an authorization data object: its id, description, MIME type, size, an
 * optional identifier and digest, and fields read from a parsed signature document when the XML
 * root is in either signature namespace. The constructor parses the data and stores any failure in
 * loadError instead of throwing. OnLoaded fills the UI once and rethrows that failure, so it is
 * reported in a message box and saving is disabled. Visualizations built from the data object fill
 * the drop-down button's menu and its preselected item. OpenSelectedItem or a menu click opens one
 * in a modal preview window. xmlText is the text that is both saved and passed to previews.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Lorbenia.Commons;
using Lorbenia.Beldebex.AuthorizationInfo;
using Lorbenia.Beldebex.DViewerCore;
using Lorbenia.Beldebex.DViewerCore.Utils;
using IDataObject = Lorbenia.Beldebex.AuthorizationInfo.IDataObject;
using VisualizerTools = Lorbenia.Beldebex.DViewerCore.WPF.Visualizers.Tools;
using VisualizationResult = Lorbenia.Beldebex.DViewerCore.WPF.Visualizers.Tools.VisualizationResult;

namespace ViewerControls
{
    internal sealed partial class AuthorizationInfoViewer : UserControl, IDocumentView
    {
        /// <summary>
        /// Parsed XML of the data object. It is set only in the constructor and stays null if
        /// loading throws before it is assigned.
        /// </summary>
        private readonly XmlDocument document;

        /// <summary>
        /// Non-null only when the root is in a signature namespace and ParseString succeeded.
        /// OnLoaded uses it to choose between the signature fields and plain XML.
        /// </summary>
        private SignatureDocument signatureDocument;

        /// <summary>
        /// Text measured for the size row, saved by OnSaveClick and passed to previews. For
        /// signature documents it is the extracted content; otherwise it is the whole document's
        /// outer XML. It stays empty if loading failed before it was set.
        /// </summary>
        private string xmlText = string.Empty;

        /// <summary>
        /// Failure captured during construction. OnLoaded rethrows it so the error is reported once
        /// the control has a window.
        /// </summary>
        private readonly Exception loadError;

        private IDataObject dataObject;

        /// <summary>
        /// True when the data object is an AuthorizedObject. OnLoaded relies on this before casting
        /// to read the identifier.
        /// </summary>
        private bool isAuthorized;

        private bool hideIdentifiers;

        private string sourceKey = string.Empty;

        /// <summary>
        /// Paths passed to DeleteFileIfExists by the finalizer.
        /// </summary>
        private List<string> tempFiles = new List<string>();

        /// <summary>
        /// Set at the end of a successful OnLoaded. WPF can raise Loaded again when the control
        /// re-enters the visual tree, and this flag stops the fields and menu from being filled
        /// twice. A failed load leaves it false, so the next Loaded event tries again.
        /// </summary>
        private bool isLoaded;

        internal AuthorizationInfoViewer(IDataObject dataObject, bool hideIdentifiers, string sourceKey)
        {
            // Labels are translated first and outside the try block, so OnLoaded's later title
            // change for unauthorized or hidden objects overrides the default title.
            InitializeComponent();
            ApplyTexts();
            try
            {
                this.dataObject = dataObject;
                isAuthorized = dataObject is AuthorizedObject;
                this.hideIdentifiers = hideIdentifiers;
                this.sourceKey = sourceKey;
                // Byte data takes precedence; string data is read only when GetByteData returns
                // null.
                if (dataObject.GetByteData() != null)
                {
                    document = SizeFormatter.LoadXmlFromBytes(dataObject.GetByteData());
                }
                else
                {
                    document = SizeFormatter.LoadXmlFromString(dataObject.GetStringData());
                }
                SizeFormatter.PrepareDocument(document);
                // The root namespace decides the path. Either signature namespace sends the whole
                // document through SignatureDocument; any other namespace keeps it as plain XML.
                if (Equals(document.DocumentElement.NamespaceURI, SignatureDocument.NamespaceV1) ||
                    Equals(document.DocumentElement.NamespaceURI, SignatureDocument.NamespaceV2))
                {
                    signatureDocument = new SignatureDocument();
                    int num = signatureDocument.ParseString(document.OuterXml);
                    // ParseString returns 0 on success. Any other value turns the parser's error
                    // text into an exception, and signatureDocument is cleared first so OnLoaded
                    // never sees an instance that failed to parse.
                    if (num == 0)
                    {
                        xmlText = signatureDocument.GetContent();
                    }
                    else
                    {
                        string error = signatureDocument.GetError();
                        signatureDocument = null;
                        throw new Exception(error);
                    }
                }
                else
                {
                    xmlText = document.OuterXml;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the try block ends up here instead of escaping the
                // constructor, so the control is still created and can report the problem later.
                loadError = ex;
            }
        }

        public string GetSourceKey()
        {
            return sourceKey;
        }

        public string GetXmlText()
        {
            return xmlText;
        }

        /// <summary>
        /// Fills the fields from the data object and the parsed document, then builds the
        /// visualization menu. Load errors from the constructor surface here and are shown in a
        /// message box.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (isLoaded)
                {
                    return;
                }
                objectIdValue.Text = dataObject.GetObjectId();
                descriptionValue.Text = dataObject.GetDescription();

                string fileName;
                string extension;
                string mimeType;
                global::Lorbenia.Beldebex.DViewerCore.Tools.ResolveDataObjectDetails(dataObject, out fileName, out extension, out mimeType);
                mimeType = ContentTypeNormalizer.Normalize(mimeType);
                // When normalization returns null, the data object's own MIME type is shown
                // instead.
                mimeTypeValue.Text = mimeType == null ? dataObject.GetMimeType() : mimeType;

                // Identifier and digest values are filled only for authorized objects whose
                // identifiers are not hidden. In every other case the title is replaced and both
                // digest rows are collapsed.
                if (isAuthorized && !hideIdentifiers)
                {
                    AuthorizedObject authorizedObject = dataObject as AuthorizedObject;
                    identifierValue.Text = authorizedObject.GetObjectIdentifier();
                    digestMethodValue.Text = dataObject.GetDigestMethod();
                    digestValueText.Text = dataObject.GetDigestValue();
                }
                else
                {
                    titleLabel.Text = StringResources.GetString(1964097224);
                    digestMethodLabel.Visibility = Visibility.Collapsed;
                    digestMethodValue.Visibility = Visibility.Collapsed;
                    digestValueLabel.Visibility = Visibility.Collapsed;
                    digestValueText.Visibility = Visibility.Collapsed;
                }
                // Checked separately from the branch above. Hiding identifiers also collapses the
                // identifier row, while an unauthorized object with identifiers allowed keeps that
                // row visible with no value set.
                if (hideIdentifiers)
                {
                    identifierLabel.Visibility = Visibility.Collapsed;
                    identifierValue.Visibility = Visibility.Collapsed;
                }

                // Size is measured on xmlText, which the constructor fills for both signature
                // and plain XML documents.
                sizeValue.Text = SizeFormatter.FormatSize(new UTF8Encoding().GetBytes(xmlText).Length);
                // The size is already displayed at this point. A stored load error is rethrown
                // here so the outer catch reports it and disables saving.
                if (loadError != null)
                {
                    throw loadError;
                }
                else if (document != null && signatureDocument != null)
                {
                    validationValue.Text = signatureDocument.GetContentId();
                    authorizationValue.Text = signatureDocument.GetContentType();
                    signerValue.Text = StringResources.GetString(1964084132);
                    licenseValue.Text = signatureDocument.GetNamespaceUri();
                    // Both branches fill the same three signature fields; only the translated
                    // status text depends on IsEnveloped.
                    if (signatureDocument.IsEnveloped())
                    {
                        statusValue.Text = Localizer.Translate(StringResources.GetString(1964091493));
                        validityValue.Text = signatureDocument.GetSignatureType();
                        issuedValue.Text = signatureDocument.GetSignatureName();
                        expiresValue.Text = signatureDocument.GetSignatureFormat();
                    }
                    else
                    {
                        statusValue.Text = Localizer.Translate(StringResources.GetString(1964091451));
                        validityValue.Text = signatureDocument.GetSignatureType();
                        issuedValue.Text = signatureDocument.GetSignatureName();
                        expiresValue.Text = signatureDocument.GetSignatureFormat();
                    }
                }
                else
                {
                    xmlText = document.OuterXml;
                }
                ContextMenu contextMenu = new ContextMenu();
                // The splash is closed on both the success and the failure path. A visualization
                // failure only shows a message, so isLoaded is still set and saving stays enabled.
                global::Lorbenia.Beldebex.DViewerCore.Tools.ShowSplash(null, null);
                try
                {
                    List<VisualizationResult> list = VisualizerTools.BuildVisualizations(dataObject);
                    if (list.Count > 0)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            // Destinations are appended to headers only when more than one result
                            // has one. If results A and B have destinations x and y, each header
                            // gets its destination between two resource strings. If only A had
                            // one, A's header would be just its format name.
                            bool flag = list.Count((VisualizationResult x) => x.Destination != null) > 1;
                            string text = list[i].Format.ToString() + ((string.IsNullOrWhiteSpace(list[i].Destination) || !flag)
                                           ? string.Empty
                                           : StringResources.GetString(1964005484) + list[i].Destination + StringResources.GetString(1964150422));
                            MenuItem menuItem = new MenuItem { Header = text, Tag = list[i] };
                            menuItem.Click += OnMenuItemClick;
                            contextMenu.Items.Add(menuItem);
                        }
                        // The best result is preselected so OpenSelectedItem can read it back
                        // through GetSelectedItem.
                        VisualizationResult bestResult = VisualizerTools.SelectBestVisualization(list);
                        if (bestResult != null)
                        {
                            dropDownButton.SetSelectedItem(bestResult);
                        }
                        // The menu is attached only when it has two or more entries; a single
                        // entry gets no menu.
                        if (contextMenu.Items.Count >= 2)
                        {
                            dropDownButton.SetMenu(contextMenu);
                        }
                    }
                    Lorbenia.Beldebex.DViewerCore.Tools.CloseSplash();
                }
                catch (Exception ex)
                {
                    Lorbenia.Beldebex.DViewerCore.Tools.CloseSplash();
                    global::Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(Window.GetWindow(this), Localizer.Translate(StringResources.GetString(1964091643)), ex.ToString(), MessageType.Error);
                }
                isLoaded = true;
            }
            catch (Exception ex)
            {
                // A FileNotFoundException gets its own message and every other failure shares one.
                // In both cases saving is disabled because loading did not complete.
                if (ex is FileNotFoundException)
                {
                    global::Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(Window.GetWindow(this), Localizer.Translate(StringResources.GetString(1964097222)), ex.ToString(), MessageType.Error);
                }
                else
                {
                    global::Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(Window.GetWindow(this), Localizer.Translate(StringResources.GetString(1964103115)), ex.ToString(), MessageType.Error);
                }

                saveButton.IsEnabled = false;
            }

        }

        /// <summary>
        /// Runs at finalization, so when the files in tempFiles are removed depends on the garbage
        /// collector.
        /// </summary>
        ~AuthorizationInfoViewer()
        {
            foreach (string current in tempFiles)
            {
                Lorbenia.Beldebex.DViewerCore.Tools.DeleteFileIfExists(current);
            }
        }

        /// <summary>
        /// Saves xmlText through a dialog, suggesting the object id shown by OnLoaded as the file
        /// name, and reports success or the returned error.
        /// </summary>
        private void OnSaveClick(object sender, RoutedEventArgs e)
        {
            string Error = string.Empty;
            string fileName = objectIdValue.Text;
            if (!global::Lorbenia.Beldebex.DViewerCore.Tools.SaveTextWithDialog(Window.GetWindow(this), this.xmlText, fileName, out Error))
            {
                // A false result with an empty error text ends without any message; a non-empty
                // error is shown.
                if (Error != string.Empty)
                {
                    global::Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(Window.GetWindow(this), Localizer.Translate(StringResources.GetString(1964082047)), Error, MessageType.Error);
                    return;
                }
            }
            else
            {
                Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(Window.GetWindow(this), Localizer.Translate(StringResources.GetString(1964081943)), MessageType.Info);
            }
        }

        /// <summary>
        /// Opens the visualization preselected in the drop-down button. Any failure is caught and
        /// shown as an error message.
        /// </summary>
        internal void OpenSelectedItem(object sender, RoutedEventArgs e)
        {
            try
            {
                VisualizationResult result = dropDownButton.GetSelectedItem() as VisualizationResult;
                if (result != null)
                {
                    this.ShowVisualization(result.Content, result.Format);
                    return;
                }
                // With no visualization selected, the user is asked a yes/no question, and only a
                // yes opens xmlText through OpenUtf8File.
                if (Lorbenia.Beldebex.DViewerCore.Tools.ShowMessageYesNo(Window.GetWindow(this), Localizer.Translate(StringResources.GetString(1964091566)), Localizer.Translate(StringResources.GetString(1964091747)), null, MessageType.Info))
                {
                    Lorbenia.Beldebex.DViewerCore.Tools.OpenUtf8File(Window.GetWindow(this), this.xmlText, StringResources.GetString(1964109510));
                }
            }
            catch (Exception ex)
            {
                global::Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(Window.GetWindow(this), Localizer.Translate(StringResources.GetString(1964103115)), ex.ToString(), MessageType.Error);
            }
        }

        /// <summary>
        /// Each item's Tag holds the VisualizationResult attached when the menu was built in
        /// OnLoaded.
        /// </summary>
        private void OnMenuItemClick(object sender, RoutedEventArgs e)
        {
            VisualizationResult result = ((MenuItem)sender).Tag as VisualizationResult;
            this.ShowVisualization(result.Content, result.Format);
        }

        /// <summary>
        /// Shows content in a modal preview window together with xmlText. Empty or whitespace
        /// content does nothing.
        /// </summary>
        private void ShowVisualization(string content, VisualizationResult.OutputFormat format)
        {
            if (!string.IsNullOrWhiteSpace(content))
            {
                DocumentPreviewWindow previewWindow = null;
                try
                {
                    Lorbenia.Beldebex.DViewerCore.Tools.ShowSplash(null, null);
                    previewWindow = new DocumentPreviewWindow(content, this.xmlText, format);
                    previewWindow.Owner = Window.GetWindow(this);
                }
                finally
                {
                    Lorbenia.Beldebex.DViewerCore.Tools.CloseSplash();
                    if (previewWindow != null)
                    {
                        previewWindow.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Called from the constructor before any data is read; OnLoaded may later replace the
        /// title text.
        /// </summary>
        private void ApplyTexts()
        {
            titleLabel.Text = Localizer.Translate(StringResources.GetString(1964091704));
            sizeLabel.Text = Localizer.Translate(StringResources.GetString(1964091872));
            identifierLabel.Text = Localizer.Translate(StringResources.GetString(1964091817));
            descriptionLabel.Text = Localizer.Translate(StringResources.GetString(1964091991));
            digestValueLabel.Text = Localizer.Translate(StringResources.GetString(1964091932));
            digestMethodLabel.Text = Localizer.Translate(StringResources.GetString(1964092121));
            mimeTypeLabel.Text = Localizer.Translate(StringResources.GetString(1964092037));
            dropDownButton.Content = Localizer.Translate(StringResources.GetString(1964092237));
            saveButton.Content = Localizer.Translate(StringResources.GetString(1964092273));
            validationLabel.Text = Localizer.Translate(StringResources.GetString(1964092197));
            authorizationLabel.Text = Localizer.Translate(StringResources.GetString(1964092384));
            signerLabel.Text = Localizer.Translate(StringResources.GetString(1964092334));
            statusLabel.Text = Localizer.Translate(StringResources.GetString(1964092520));
            validityLabel.Text = Localizer.Translate(StringResources.GetString(1964092437));
            issuedLabel.Text = Localizer.Translate(StringResources.GetString(1964092646));
            expiresLabel.Text = Localizer.Translate(StringResources.GetString(1964092590));
            licenseLabel.Text = Localizer.Translate(StringResources.GetString(1964092781));
            dropDownButton.ToolTip = Localizer.Translate(StringResources.GetString(1964094118));
            saveButton.ToolTip = Localizer.Translate(StringResources.GetString(1964093493));
            noteText.Text = Localizer.Translate(StringResources.GetString(1964082343));
        }
    }
}
