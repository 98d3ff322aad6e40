/*
 * Hosts a user control in a window. InitializeComponent loads the markup and Connect hooks up
 * OnLoaded and the frame field; the constructor then sets the window's language and title from
 * Localization.
 */
namespace App.Certificates {
    using System.Windows;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// HostWindow
    /// </summary>
    public sealed class HostWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        internal System.Windows.Controls.Frame ContentFrame;
        
        private bool contentLoaded;

        public HostWindow(System.Windows.Controls.UserControl content) {
            this.InitializeComponent();
            this.ApplyLocalization();
        }
        
        private void ApplyLocalization() {
            // XmlLanguage.GetLanguage takes an IETF language tag, and the result drives
            // culture-sensitive formatting inside the window.
            Language = System.Windows.Markup.XmlLanguage.GetLanguage(global::Localization.GetLanguageName());
            Title = global::Localization.GetString(StringResources.iq(1824209622));
        }
        
        public void SetContent(System.Windows.Controls.UserControl content) {
            // Makes the control the window's whole content, replacing the tree loaded from the
            // markup.
            Content = content;
        }
        
        private void OnLoaded(object sender, RoutedEventArgs e) {
            // Only a window with an owner loses resizing; a window without an owner keeps its
            // ResizeMode.
            if ((Owner != null)) {
                ResizeMode = ResizeMode.NoResize;
            }
        }
        
        /// <summary>
        /// Runs once: the flag turns later calls into no-ops, so the markup is never loaded twice.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (contentLoaded) {
                return;
            }
            contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(StringResources.iq(1824209652), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((App.Certificates.HostWindow)(target)).Loaded += new System.Windows.RoutedEventHandler(this.OnLoaded);
            return;
            case 2:
            this.ContentFrame = ((System.Windows.Controls.Frame)(target));
            return;
            }
            this.contentLoaded = true;
        }
    }
}
