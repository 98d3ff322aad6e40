/*
 * A modal notice of a newer version. It keeps the download URL, passes it to Process.Start when
 * the user chooses to download and then closes; the close button only hides the window.
 */
using Lorbenia.eDesk.Bulk.Sender.App.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using System;
using System.Windows;

namespace Lorbenia.eDesk.Bulk.Sender.App
{
    /// <summary>
    /// Interaction logic for NewVersionInfo.xaml
    /// </summary>
    public partial class NewVersionInfo : Window
    {
        private string _downloadUrl;

        public NewVersionInfo(string downloadUrl)
        {
            InitializeComponent();
            _downloadUrl = downloadUrl;
        }

        //AssemblyInfo
        public string ProductName { get; }
        public string Version { get; }
        public string Copyright { get; }
        public string Company { get; }

        //Window
        public Visibility ShowMinimize { get; } = Visibility.Hidden;

        private void btnDownloadNewVersion_Click(object sender, RoutedEventArgs e)
        {
            // The stored URL is handed to Process.Start unchanged, and the window closes right
            // after.
            System.Diagnostics.Process.Start(_downloadUrl);
            Close();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // This button hides the window and does not close it, unlike the download path.
            Hide();
        }
    }
}
