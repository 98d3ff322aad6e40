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
    internal sealed class TextContentView : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector, IDocumentView {
        
        #pragma warning disable 1591
        
        internal System.Windows.Controls.TextBox ContentTextBox;
        
        internal System.Windows.Controls.Button CheckButton;
        
        #pragma warning restore 1591

        private byte[] data;

        private string contentTag = string.Empty;
        
        private bool contentLoaded;
        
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
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (contentLoaded) {
                return;
            }
            contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Lorbenia.Beldebex.DViewerCore;component/l1l1i1iIlIi.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId) {
            case 1:
                this.ContentTextBox = ((System.Windows.Controls.TextBox)(target));
                break;
            case 2:
                this.CheckButton = ((System.Windows.Controls.Button)(target));
                this.CheckButton.Click += new System.Windows.RoutedEventHandler(this.OnCheckClicked);
                break;
            default:
                contentLoaded = true;
                break;
            }
        }
    }
}

#pragma warning restore 1591
