#pragma warning disable 1591

namespace ViewerControls {
    using Lorbenia.Beldebex.AuthorizationInfo;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    
    
    /// <summary>
    /// DataObjectView
    /// </summary>
    internal sealed partial class DataObjectView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector, IDocumentView {
        

        private byte[] data;

        private string contentType;

        private string sourceTag = string.Empty;

        private System.Collections.Generic.List<string> tempFiles = new System.Collections.Generic.List<string>();

        private Lorbenia.Beldebex.AuthorizationInfo.IDataObject dataObject;

        private bool isAuthorized, isSecondary, allowOpen;
        
        
        internal DataObjectView(Lorbenia.Beldebex.AuthorizationInfo.IDataObject dataObject, bool isSecondary, bool allowOpen, string contentType, string sourceTag) {
            InitializeComponent();
            ApplyLocalization();
            
            this.dataObject = dataObject;
            isAuthorized = this.dataObject is Lorbenia.Beldebex.AuthorizationInfo.AuthorizedObject;
            this.isSecondary = isSecondary;
            this.allowOpen = allowOpen;
            this.contentType = contentType;
            this.sourceTag = sourceTag;
        }
        
        private void OnLoaded(object sender, System.Windows.RoutedEventArgs args) {
            try {
                ObjectIdText.Text = dataObject.GetObjectId();
                DescriptionText.Text = dataObject.GetDescription();
                string mimeType; AuthorizedObject authorizedObject; string name, extension; Lorbenia.Beldebex.DViewerCore.Tools.ResolveDataObjectDetails(dataObject, out name, out extension, out mimeType); mimeType = ContentTypeNormalizer.Normalize(mimeType); MimeTypeText.Text = mimeType == null ? dataObject.GetMimeType() : mimeType;
                if (isAuthorized && !isSecondary) {
                    authorizedObject = dataObject as AuthorizedObject;
                    IdentifierText.Text = authorizedObject.GetObjectIdentifier();
                    DigestMethodText.Text = dataObject.GetDigestMethod();
                    DigestValueText.Text = dataObject.GetDigestValue();
                } else {
                    TitleText.Text = "Ek Nesne";
                    DigestMethodLabel.Visibility = System.Windows.Visibility.Collapsed;
                    DigestMethodText.Visibility = System.Windows.Visibility.Collapsed;
                    DigestValueLabel.Visibility = System.Windows.Visibility.Collapsed;
                    DigestValueText.Visibility = System.Windows.Visibility.Collapsed;
                }
                if (isSecondary) {
                    IdentifierLabel.Visibility = System.Windows.Visibility.Collapsed;
                    IdentifierText.Visibility = System.Windows.Visibility.Collapsed;
                }
                if (!allowOpen) {
                    OpenButton.Visibility = System.Windows.Visibility.Collapsed;
                }
                data = dataObject.GetByteData() == null ? System.Text.Encoding.UTF8.GetBytes(dataObject.GetStringData()) : dataObject.GetByteData();
                SizeText.Text = SizeFormatter.FormatSize((long) data.Length);
            } catch (Exception ex) {
                Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(System.Windows.Window.GetWindow(this), Localizer.upb("nEekbgyUG7o1yplREAMT7Q=="), ex.ToString(), Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Error);
                SaveButton.IsEnabled = false;
            }
        }
        
        ~DataObjectView() {
            foreach (string path in tempFiles) {
                Lorbenia.Beldebex.DViewerCore.Tools.DeleteFileIfExists(path);
            }
        }
        
        private void OnSaveClicked(object sender, System.Windows.RoutedEventArgs args) {
            string error = string.Empty;
            if (!Lorbenia.Beldebex.DViewerCore.Tools.SaveBinaryWithFallback(System.Windows.Window.GetWindow(this),data, null, string.IsNullOrWhiteSpace(System.IO.Path.GetExtension(ObjectIdText.Text)) ? DescriptionText.Text : ObjectIdText.Text, out error)) {
                if (error != string.Empty)
                    Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(System.Windows.Window.GetWindow(this), Localizer.upb("fur+aQ+o59507++dMrQFsA=="), error, Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Error);

                return;
            } else
                Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(System.Windows.Window.GetWindow(this), Localizer.upb("FJa8RVsOZlZNgd7vGiKM5g=="), Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Info);
        }
        
        internal void OnOpenClicked(object sender, System.Windows.RoutedEventArgs args) {
            if (ContentTypeNormalizer.RegExtension2MimeType(contentType) == null)
                return;

            Lorbenia.Beldebex.DViewerCore.Tools.OpenUnknownBinaryFile(System.Windows.Window.GetWindow(this), data, contentType);
        }        
        
        public string GetSourceTag() {
            return sourceTag;
        }

        private void ApplyLocalization() {
            this.TitleText.Text = Localizer.upb("zzdk9pZmNwfZiqMzdslcZA==");
            this.MimeLabel.Text = Localizer.upb("6mywdwMKvPCVb7rYCFGYTQ==");
            this.IdentifierLabel.Text = Localizer.upb("VT4cErX9pRUbzQtsH+w16w==");
            this.DescriptionLabel.Text = Localizer.upb("HIjT5cdr890IJrxghDQcYg==");
            this.DigestValueLabel.Text = Localizer.upb("zDww2oEcjWEstWw3FR7o+A==");
            this.DigestMethodLabel.Text = Localizer.upb("L/j836pdPWmzoHe3aTmUqA==");
            this.DetailLabel.Text = Localizer.upb("5DgIkFEW10VMD1GsGiF+Yw==");
            this.OpenButton.Content = Localizer.upb(StringResources.frz(1964095357));
            this.SaveButton.Content = Localizer.upb(StringResources.frz(1964095265));
            this.OpenButton.ToolTip = Localizer.upb("E+3UT8CaGDwBwp6RdiwCJA==");
            this.SaveButton.ToolTip = Localizer.upb("V9EpOV/0AWR4jA+QdPTBwg==");
            this.NoteText.Text = Localizer.upb("MQEjfzVa4pd8PpsJO9BVVw==");
        }
        
    }
}

#pragma warning restore 1591
