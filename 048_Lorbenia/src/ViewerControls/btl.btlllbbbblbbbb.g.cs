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
    /// InfoPanel
    /// </summary>
    internal sealed class InfoPanel : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector, IDocumentView {
        
        #pragma warning disable 1591
        
        internal System.Windows.Controls.ColumnDefinition LabelColumn;
        
        internal System.Windows.Controls.ColumnDefinition ValueColumn;
        
        internal System.Windows.Controls.TextBlock FirstLabel;
        
        internal System.Windows.Controls.TextBlock FirstValueText;
        
        internal System.Windows.Controls.TextBlock SecondLabel;
        
        internal System.Windows.Controls.TextBlock SecondValueText;
        
        internal System.Windows.Controls.Grid ContentGrid;
        
        internal System.Windows.Controls.Image IconImage;
        
        internal System.Windows.Controls.TextBlock NoteText;
        
        #pragma warning restore 1591

        private string infoTag = string.Empty;
        
        private bool contentLoaded;
        
        public InfoPanel(string firstValue, string secondValue, string tag) {
            InitializeComponent();
            ApplyLocalization();
            
            this.infoTag = tag;
            FirstValueText.Text = firstValue;
            SecondValueText.Text = secondValue;  
        }
        
        public string GetInfoTag() {
            return infoTag;
        }        
        
        private void ApplyLocalization() {
            this.FirstLabel.Text = Localizer.upb("2CJK+2NooOog9YmEICUTkw==");
            this.SecondLabel.Text = Localizer.upb("o4bag9H/JsJHUOutWcirWg==");
            this.NoteText.Text = Localizer.upb("MQEjfzVa4pd8PpsJO9BVVw==");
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
            System.Uri resourceLocater = new System.Uri("/Lorbenia.Beldebex.DViewerCore;component/yx2a2.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId) {
            case 1:
                this.LabelColumn = ((System.Windows.Controls.ColumnDefinition)(target));
                break;
            case 2:
                this.ValueColumn = ((System.Windows.Controls.ColumnDefinition)(target));
                break;
            case 3:
                this.FirstLabel = ((System.Windows.Controls.TextBlock)(target));
                break;
            case 4:
                this.FirstValueText = ((System.Windows.Controls.TextBlock)(target));
                break;
            case 5:
                this.SecondLabel = ((System.Windows.Controls.TextBlock)(target));
                break;
            case 6:
                this.SecondValueText = ((System.Windows.Controls.TextBlock)(target));
                break;
            case 7:
                this.ContentGrid = ((System.Windows.Controls.Grid)(target));
                break;
            case 8:
                this.IconImage = ((System.Windows.Controls.Image)(target));
                break;
            case 9:
                this.NoteText = ((System.Windows.Controls.TextBlock)(target));
                break;
            default:
                contentLoaded = true;
                break;
            }
        }
    }
}

#pragma warning restore 1591
