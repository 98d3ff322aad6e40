#pragma warning disable 1591

namespace ViewerControls {
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    
    
    /// <summary>
    /// TextContentView
    /// </summary>
    internal sealed partial class TextContentView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector, IDocumentView {
        

        private byte[] data;

        private string contentTag = string.Empty;
        
        
        public TextContentView(byte[] data, string tag) {
            InitializeComponent();
            ApplyLocalization();
            
            this.contentTag = tag;
            this.data = data;
            ContentTextBox.Text = new System.Text.UTF8Encoding().GetString(data);
        }
        
        public string GetContentTag() {
            return contentTag;
        }        
        
        private void OnCheckClicked(object sender, System.Windows.RoutedEventArgs args) {
            string error = string.Empty;
            if (!Lorbenia.Beldebex.DViewerCore.Tools.SaveBytesWithNameDialog(this.data, out error)) {
                if (error != string.Empty)
                    Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(System.Windows.Window.GetWindow(this), Localizer.upb("fur+aQ+o59507++dMrQFsA=="), error, Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Error);

                return;
            } else
                Lorbenia.Beldebex.DViewerCore.Tools.ShowMessage(System.Windows.Window.GetWindow(this), Localizer.upb("FJa8RVsOZlZNgd7vGiKM5g=="), Lorbenia.Beldebex.DViewerCore.Utils.MessageType.Info);
        }        
        
        private void ApplyLocalization() {
            this.CheckButton.Content = Localizer.upb("enZFMt+Mwu+X3Y47Kzx21w==");
        }
        
    }
}

#pragma warning restore 1591
