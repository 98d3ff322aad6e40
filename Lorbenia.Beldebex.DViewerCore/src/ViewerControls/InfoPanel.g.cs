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
    internal sealed partial class InfoPanel : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector, IDocumentView {
        

        private string infoTag = string.Empty;
        
        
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
        
    }
}

#pragma warning restore 1591
