using Lorbenia.eDesk.Bulk.Sender.App.ViewModel;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.License;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using Lorbenia.eDesk.Bulk.Sender.Resources;

namespace Lorbenia.eDesk.Bulk.Sender.App
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();

            AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
            // The file version info is read from the assembly's file on disk, so ProductName and
            // CompanyName come from its embedded version resource.
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

            ProductName = fileVersionInfo.ProductName;
            Version = WindowResources.Version + " " + assemblyName.Version.ToString();
            Copyright = $"Copyright © {DateTime.Now.Year.ToString()}";
            Company = fileVersionInfo.CompanyName;
            Closing += AboutWindowClosing;
        }

        /// <summary>
        /// The DataContext must already be an AboutWindowViewModel, as OpenAboutPage sets it;
        /// otherwise the cast throws while the window is closing.
        /// </summary>
        private void AboutWindowClosing(object sender, CancelEventArgs e)
        {
            ((AboutWindowViewModel)DataContext).CheckLicense();
        }

        public string ProductName { get; }
        public string Version { get; }
        public string Copyright { get; }
        public string Company { get; }
        //Window
        public Visibility ShowMinimize { get; } = Visibility.Hidden;

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                HelpDocumentation.ShowHelpFile();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Chyba", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnLicency_Click(object sender, RoutedEventArgs e)
        {
            LicenseConfiguration.GetLicenseBox().ShowLicenseStatus();
        }
    }
}
