/*
 * Shows an about panel. InitializeComponent loads the markup, which calls Connect to fill the
 * named element fields and hook up the handlers; the constructor then fills labels, links and
 * headers with localized strings. On Loaded the panel writes the assembly version and the process
 * bitness, and shows the first embedded document. Three document buttons share one click handler:
 * it picks an embedded resource from the clicked button's name and shows that resource's text with
 * a year token filled in. Hyperlink clicks go to Process.Start, and one more button asks the
 * licensing tools to show the license status.
 */
namespace App.Certificates {
    using System.Windows.Controls;
    
    
    /// <summary>
    /// AboutPanel
    /// </summary>
    public sealed class AboutPanel : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        /// <summary>
        /// Named elements from the markup. Each is null until Connect assigns it during
        /// InitializeComponent, so no code may use them before that call.
        /// </summary>
        internal System.Windows.Controls.TextBlock HeaderBlock;
        
        internal System.Windows.Controls.Label CopyrightLabel;
        
        internal System.Windows.Controls.Image LogoImage;
        
        internal System.Windows.Controls.TextBlock PlatformBlock;
        
        internal System.Windows.Controls.TextBlock VersionBlock;
        
        internal System.Windows.Controls.TextBlock DescriptionBlock;
        
        internal System.Windows.Documents.Hyperlink WebsiteLink;
        
        internal System.Windows.Controls.TextBlock WebsiteTextBlock;
        
        internal System.Windows.Documents.Hyperlink SupportLink;
        
        internal System.Windows.Controls.TextBlock ContactBlock;
        
        internal System.Windows.Controls.TabControl InfoTabs;
        
        internal System.Windows.Controls.TabItem LicenseTab;
        
        internal System.Windows.Controls.TextBlock LicenseBlock;
        
        internal System.Windows.Controls.Button ShowLicenseButton;
        
        internal System.Windows.Controls.Button ShowTermsButton;
        
        internal System.Windows.Controls.Button ShowNoticesButton;
        
        internal System.Windows.Controls.TextBox DocumentTextBox;
        
        internal System.Windows.Controls.Button ShowLicenseStatusButton;
        
        /// <summary>
        /// Set by InitializeComponent so the markup is loaded at most once per instance. Connect
        /// also sets it when it gets an id it has no case for.
        /// </summary>
        private bool contentLoaded;

        public AboutPanel() {
            // The order matters: ApplyLocalization writes to fields that only exist after
            // InitializeComponent has run Connect.
            this.InitializeComponent();
            this.ApplyLocalization();
        }
        
        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e) {
            // A localized label, a separator string and the executing assembly's four-part
            // version, written as major.minor.build.revision by AssemblyName.Version.ToString().
            this.VersionBlock.Text = Localization.GetString(StringResources.iq(1824199555)) + StringResources.iq(1824199593) + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // Replaces the placeholder that ApplyLocalization put here. The format string receives
            // the bitness name, which is empty when the pointer size is neither 4 nor 8.
            this.PlatformBlock.Text = string.Format(StringResources.iq(1824199505), GetPlatformName());
            // Reuses the click handler with the license button as sender, so a document shows as
            // soon as the panel loads. The null event args are never read there.
            this.ShowDocumentClick(this.ShowLicenseButton, null);
        }
        
        /// <summary>
        /// Reports the bitness of the running process, not of the OS. IntPtr.Size is 4 in a 32-bit
        /// process and 8 in a 64-bit one; any other size gives an empty string.
        /// </summary>
        private static string GetPlatformName() {
            if ((System.IntPtr.Size == 4)) {
                return StringResources.iq(1824199499);
            }
            else {
                if ((System.IntPtr.Size == 8)) {
                    return StringResources.iq(1824199541);
                }
            }
            return string.Empty;
        }
        
        private void ApplyLocalization() {
            // Called only from the constructor, so these texts are fixed when the panel is
            // created.
            this.ShowLicenseStatusButton.Content = Localization.GetString(StringResources.iq(1824199551));
            // Placeholder only; OnLoaded overwrites this text with the formatted bitness.
            this.PlatformBlock.Text = Localization.GetString(StringResources.iq(1824199432));
            this.WebsiteTextBlock.Text = Localization.GetString(StringResources.iq(1824199460));
            // new Uri throws UriFormatException if the localized string is not an absolute URI,
            // and that exception would come out of the constructor.
            this.WebsiteLink.NavigateUri = new System.Uri(Localization.GetString(StringResources.iq(1824199409)));
            this.ContactBlock.Text = Localization.GetString(StringResources.iq(1824199297));
            this.SupportLink.NavigateUri = new System.Uri(Localization.GetString(StringResources.iq(1824199334)));
            this.LicenseTab.Header = Localization.GetString(StringResources.iq(1824199246));
            this.LicenseBlock.Text = Localization.GetString(StringResources.iq(1824199193));
            this.CopyrightLabel.Content = Localization.GetString(StringResources.iq(1824199228));
            this.HeaderBlock.Text = Localization.GetString(StringResources.iq(1824202178));
        }

        private void ShowLicenseStatusClick(object sender, System.Windows.RoutedEventArgs e) {
            // Hands the status display to the licensing tools, owned by the shared
            // WindowHelper.window rather than by this panel's own window.
            Lorbenia.Beldebex.DViewerCore.Licensing.Tools.ShowLicenseStatus(WindowHelper.window);
        }
        
        private void ShowDocumentClick(object sender, System.Windows.RoutedEventArgs e) {
            // Shared by the three document buttons. A sender that is not a Button ends the call
            // with nothing changed.
            System.Windows.Controls.Button selectedButton = sender as System.Windows.Controls.Button;
            if ((selectedButton == null)) {
                return;
            }
            string licenseFile = StringResources.iq(1824202230);
            // The resource name is a fixed prefix, then the button's Name with its first three
            // characters cut off, then a fixed suffix. Renaming a button in the markup therefore
            // changes which resource it loads.
            licenseFile = (licenseFile + (selectedButton.Name.Substring(3) + StringResources.iq(1824202138)));
            // If no embedded resource has exactly this name, the stream is null and the
            // StreamReader constructor throws ArgumentNullException.
            System.IO.Stream licenseReader = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(licenseFile);
            using (System.IO.StreamReader readText = new System.IO.StreamReader(licenseReader)) {
                string tempStr = readText.ReadToEnd();
                // Every occurrence of a fixed token in the text is replaced with the current year
                // before the text is shown.
                DocumentTextBox.Text = tempStr.Replace(StringResources.iq(1824202117), System.DateTime.Now.Year.ToString());
            }
        }

        private void OnRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e) {
            // The target is the event's absolute URI. Marking the routed event handled keeps
            // elements further up from handling it again.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
        
        /// <summary>
        /// Loads the compiled markup from a relative resource URI. LoadComponent builds the element
        /// tree and calls Connect once for each element that has a connection id.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (contentLoaded) {
                return;
            }
            contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(StringResources.iq(1824202170), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            // Ids follow the element order in the markup, so the cases must match it. Id 1 is the
            // panel itself, which gets OnLoaded.
            switch (connectionId)
            {
            case 1:
            ((App.Certificates.AboutPanel)(target)).Loaded += new System.Windows.RoutedEventHandler(this.OnLoaded);
            return;
            case 2:
            this.HeaderBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 3:
            this.CopyrightLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 4:
            this.LogoImage = ((System.Windows.Controls.Image)(target));
            return;
            case 5:
            this.PlatformBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 6:
            this.VersionBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 7:
            this.DescriptionBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 8:
            this.WebsiteLink = ((System.Windows.Documents.Hyperlink)(target));
            // Both hyperlinks share OnRequestNavigate, so the website and support links open the
            // same way.
            this.WebsiteLink.RequestNavigate += new System.Windows.Navigation.RequestNavigateEventHandler(this.OnRequestNavigate);
            return;
            case 9:
            this.WebsiteTextBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 10:
            this.SupportLink = ((System.Windows.Documents.Hyperlink)(target));
            this.SupportLink.RequestNavigate += new System.Windows.Navigation.RequestNavigateEventHandler(this.OnRequestNavigate);
            return;
            case 11:
            this.ContactBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 12:
            this.InfoTabs = ((System.Windows.Controls.TabControl)(target));
            return;
            case 13:
            this.LicenseTab = ((System.Windows.Controls.TabItem)(target));
            return;
            case 14:
            this.LicenseBlock = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 15:
            this.ShowLicenseButton = ((System.Windows.Controls.Button)(target));
            // The three document buttons share ShowDocumentClick, which tells them apart only by
            // their Name.
            this.ShowLicenseButton.Click += new System.Windows.RoutedEventHandler(this.ShowDocumentClick);
            return;
            case 16:
            this.ShowTermsButton = ((System.Windows.Controls.Button)(target));
            this.ShowTermsButton.Click += new System.Windows.RoutedEventHandler(this.ShowDocumentClick);
            return;
            case 17:
            this.ShowNoticesButton = ((System.Windows.Controls.Button)(target));
            this.ShowNoticesButton.Click += new System.Windows.RoutedEventHandler(this.ShowDocumentClick);
            return;
            case 18:
            this.DocumentTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 19:
            this.ShowLicenseStatusButton = ((System.Windows.Controls.Button)(target));
            this.ShowLicenseStatusButton.Click += new System.Windows.RoutedEventHandler(this.ShowLicenseStatusClick);
            return;
            }
            // Reached only for an id with no case; it marks the markup as loaded.
            this.contentLoaded = true;
        }
    }
}
