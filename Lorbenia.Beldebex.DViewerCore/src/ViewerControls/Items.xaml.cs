/*
 * Shows one signed data object as a panel: the constructor parses its XML right away and keeps any
 * failure, and OnLoaded later fills the fields, reports that failure and builds the visualizations
 * behind the action button. The XML text captured in the constructor is used for saving, for the
 * size field, for the raw-file fallback and for every preview window. A preview comes either from
 * the button's selected item or from a context menu entry whose Tag holds the VisualizationResult.
 * A finalizer deletes any paths held in tempFiles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Lorbenia.Beldebex.AuthorizationInfo;
using Lorbenia.Beldebex.DViewerCore;
using Lorbenia.Beldebex.DViewerCore.Utils;
using Tools = Lorbenia.Beldebex.DViewerCore.Tools;
using IDataObject = Lorbenia.Beldebex.AuthorizationInfo.IDataObject;
using VisualizerTools = Lorbenia.Beldebex.DViewerCore.WPF.Visualizers.Tools;
using VisualizationResult = Lorbenia.Beldebex.DViewerCore.WPF.Visualizers.Tools.VisualizationResult;

namespace ViewerControls
{
    internal sealed partial class SignedObjectView : UserControl, ICaptioned
    {
        /// <summary>
        /// Stays empty when parsing fails, so size, save and preview then work on an empty string.
        /// </summary>
        private readonly string documentXml = string.Empty;
        private readonly string fileName = string.Empty;
        private readonly List<string> tempFiles = new List<string>();
        private readonly int selectedIndex = -1;

        private XmlDocument document;
        private Exception loadError;
        private IDataObject dataObject;
        private bool isAuthorized;
        private bool isEmbedded;
        private ValidationState validationState;
        private List<VisualizationResult> visualizations;
        private string xslTransformType;
        /// <summary>
        /// Guards OnLoaded so the fields and menu are built once even if Loaded fires again.
        /// </summary>
        private bool isLoaded = false;

        internal SignedObjectView(IDataObject data, bool embedded, string name)
        {
            InitializeComponent();
            LocalizeTexts();
            try
            {
                dataObject = data;
                isAuthorized = data is AuthorizedObject;
                isEmbedded = embedded;
                fileName = name;
                // Byte data wins over string data; the string form is read only when GetByteData
                // returns null.
                if (data.GetByteData() != null)
                {
                    document = XmlLoader.LoadXmlFromBytes(data.GetByteData());
                }
                else
                {
                    document = XmlLoader.LoadXmlFromString(data.GetStringData());
                }

                // Captured once; later saving, sizing and previews use this text rather than the
                // XmlDocument.
                documentXml = document.InnerXml;
            }
            catch (Exception ex)
            {
                // The error is held, not shown, and rethrown from OnLoaded, where the control sits
                // in a window that can own the message box.
                loadError = ex;
            }
        }

        public string GetFileName()
        {
            return fileName;
        }

        public string GetDocumentXml()
        {
            return documentXml;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!isLoaded)
                {
                    if (dataObject is AuthorizedObject authorizedObject)
                    {
                        // The transform type is read only for authorized objects and stays null
                        // when there is no validation data.
                        xslTransformType = authorizedObject.GetValidationData()?.GetXslTransformType();
                        identifierText.Text = authorizedObject.GetObjectIdentifier();
                    }

                    objectIdText.Text = dataObject.GetObjectId();
                    descriptionText.Text = dataObject.GetDescription();

                    // Only the MIME type derived from the extension is used below.
                    Tools.ResolveDataObjectDetails(dataObject, out _, out var dataItemExtractedExtension, out var mimeTypeByExtension);
                    mimeTypeByExtension = TextNormalizer.Normalize(mimeTypeByExtension);

                    // Falls back to the object's own MIME type when the extension gives none.
                    mimeTypeText.Text = mimeTypeByExtension == null ? dataObject.GetMimeType() : mimeTypeByExtension;
                    // Digest rows appear only for authorized objects that are not embedded;
                    // otherwise the title set in LocalizeTexts is replaced and all four digest
                    // controls collapse.
                    if (isAuthorized && !isEmbedded)
                    {
                        digestMethodText.Text = dataObject.GetDigestMethod();
                        digestValueText.Text = dataObject.GetDigestValue();
                    }
                    else
                    {
                        titleLabel.Text = StringTable.frz(1964097224);
                        digestMethodLabel.Visibility = Visibility.Collapsed;
                        digestMethodText.Visibility = Visibility.Collapsed;
                        digestValueLabel.Visibility = Visibility.Collapsed;
                        digestValueText.Visibility = Visibility.Collapsed;
                    }

                    if (isEmbedded)
                    {
                        identifierLabel.Visibility = Visibility.Collapsed;
                        identifierText.Visibility = Visibility.Collapsed;
                    }

                    // Computed before the stored load error is rethrown, so a failed load shows
                    // the size of an empty string, zero bytes.
                    sizeText.Text = XmlLoader.FormatSize(new UTF8Encoding().GetBytes(documentXml).Length);
                    if (loadError != null)
                    {
                        // Rethrowing here skips the visualization step and lands in the outer
                        // catch, which reports the error and disables saving.
                        throw loadError;
                    }

                    var contextMenu = new ContextMenu();

                    // The splash is closed on both the success and the failure path below.
                    Tools.ShowSplash(null, null);

                    // Visualization failures are reported here and leave saving enabled, unlike
                    // failures in the outer block.
                    try
                    {
                        var list = VisualizerTools.BuildVisualizations(dataObject);
                        if (list.Count > 0)
                        {
                            for (int i = 0; i < list.Count; i++)
                            {
                                // The destination is added to a header only when another entry has
                                // the same format: for formats Html, Html and Pdf, both Html
                                // headers carry their destinations and Pdf stays bare, and a blank
                                // destination is never added.
                                var showDestination = list.Count(item => item.Format == list[i].Format) > 1;
                                var headerText = list[i].Format + (string.IsNullOrWhiteSpace(list[i].Destination) || !showDestination ? string.Empty : StringTable.frz(1964005484) + list[i].Destination + StringTable.frz(1964150422));
                                var menuItem = new MenuItem
                                {
                                    Header = headerText,
                                    Tag = list[i]
                                };
                                menuItem.Click += OnMenuItemClick;
                                contextMenu.Items.Add(menuItem);
                            }

                            // The preferred entry becomes the button's target for OnOpenClick.
                            var best = VisualizerTools.SelectBestVisualization(list);
                            if (best != null)
                            {
                                actionButton.SetSelectedItem(best);
                            }

                            // The menu is attached only with two or more entries; with one, the
                            // button relies on the selected item alone.
                            if (contextMenu.Items.Count >= 2)
                            {
                                actionButton.SetMenu(contextMenu);
                            }
                        }

                        Tools.CloseSplash();
                    }
                    catch (Exception ex)
                    {
                        Tools.CloseSplash();
                        Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringTable.frz(1964091643)), ex.ToString(), MessageType.Error);
                    }
                }

                // Set only when nothing above threw; after a failure the flag stays false, so a
                // later Loaded event repeats the setup and the message.
                isLoaded = true;
            }
            catch (Exception exception)
            {
                // File-not-found gets its own message title; every other failure shares one
                // generic title.
                if (exception is FileNotFoundException)
                {
                    Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringTable.frz(1964097222)), exception.ToString(), MessageType.Error);
                }
                else
                {
                    Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringTable.frz(1964103115)), exception.ToString(), MessageType.Error);
                }

                saveButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Runs on the finalizer thread at an unpredictable time after the control is no longer
        /// referenced, so the files can outlive the view for a while.
        /// </summary>
        ~SignedObjectView()
        {
            foreach (var item in tempFiles)
            {
                string path = item;
                Tools.DeleteFileIfExists(path);
            }
        }

        private void OnSaveClick(object sender, RoutedEventArgs e)
        {
            // The suggested name is the object ID when it has a file extension, otherwise the
            // description: an ID of "invoice.xml" is used as is, while an ID without an extension
            // gives way to the description.
            if (!Tools.SaveTextWithDialog(Window.GetWindow(this), documentXml, string.IsNullOrWhiteSpace(Path.GetExtension(objectIdText.Text)) ? descriptionText.Text : objectIdText.Text, out var errMessage))
            {
                // A false result with an empty message shows no dialog at all.
                if (errMessage != string.Empty)
                {
                    Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringTable.frz(1964082047)), errMessage, MessageType.Error);
                }
            }
            else
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringTable.frz(1964081943)), MessageType.Info);
            }
        }

        internal void OnOpenClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // With a visualization selected it is previewed; otherwise the user is asked
                // whether to open the raw XML as a UTF-8 file instead.
                if (actionButton.GetSelectedItem() is VisualizationResult result)
                {
                    ShowPreview(result.Content, result.Format);
                }
                else if (Tools.ShowMessageYesNo(Window.GetWindow(this), Localizer.upb(StringTable.frz(1964091566)), Localizer.upb(StringTable.frz(1964091747)), null, MessageType.Info))
                {
                    Tools.OpenUtf8File(Window.GetWindow(this), documentXml, StringTable.frz(1964109510));
                }
            }
            catch (Exception ex)
            {
                Tools.ShowMessage(Window.GetWindow(this), Localizer.upb(StringTable.frz(1964103115)), ex.ToString(), MessageType.Error);
            }
        }

        private void OnMenuItemClick(object sender, RoutedEventArgs e)
        {
            // Each menu item carries its VisualizationResult in Tag, set when the menu was built
            // in OnLoaded.
            MenuItem menuItem = (MenuItem)sender;
            VisualizationResult result = menuItem.Tag as VisualizationResult;
            ShowPreview(result.Content, result.Format);
        }

        private void ShowPreview(string content, VisualizationResult.OutputFormat format)
        {
            // Blank content opens nothing and shows no message.
            if (string.IsNullOrWhiteSpace(content))
            {
                return;
            }

            DocumentPreviewWindow previewWindow = null;
            try
            {
                // The splash covers only window construction, and the finally block closes it
                // before the modal dialog opens; if construction throws, the window stays null, no
                // dialog opens and the exception passes to the caller.
                Tools.ShowSplash(null, null);
                previewWindow = new DocumentPreviewWindow(content, documentXml, format)
                {
                    Owner = Window.GetWindow(this)
                };
            }
            finally
            {
                Tools.CloseSplash();
                previewWindow?.ShowDialog();
            }
        }

        /// <summary>
        /// Called from the constructor before any data is read; OnLoaded may later replace the
        /// title label set here.
        /// </summary>
        private void LocalizeTexts()
        {
            titleLabel.Text = Localizer.upb(StringTable.frz(1964092899));
            sizeLabel.Text = Localizer.upb(StringTable.frz(1964092843));
            identifierLabel.Text = Localizer.upb(StringTable.frz(1964093020));
            descriptionLabel.Text = Localizer.upb(StringTable.frz(1964092954));
            digestValueLabel.Text = Localizer.upb(StringTable.frz(1964093127));
            digestMethodLabel.Text = Localizer.upb(StringTable.frz(1964093068));
            mimeTypeLabel.Text = Localizer.upb(StringTable.frz(1964093256));
            actionButton.Content = Localizer.upb(StringTable.frz(1964093296));
            saveButton.Content = Localizer.upb(StringTable.frz(1964093220));
            actionButton.ToolTip = Localizer.upb(StringTable.frz(1964094118));
            saveButton.ToolTip = Localizer.upb(StringTable.frz(1964093493));
            statusText.Text = Localizer.upb(StringTable.frz(1964082343));
        }
    }
}
