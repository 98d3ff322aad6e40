/*
 * Backs the application's main window and controls its startup. The constructor loads the saved
 * configuration. When one exists, it creates an email sender and allows notification emails. It
 * then installs a MainWindowViewModel as the DataContext and creates a version validator. Each
 * time the window is activated, it reruns license validation and pushes the warning flag and text
 * to the main view model and to every page view model. When the content control loads, it runs the
 * license checks. If the license is still invalid, it may send an email and then stops. Otherwise
 * it checks for a newer version and starts the timer sender.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Resources;
using Lorbenia.eDesk.Bulk.Sender.Core.DataModel;
using Lorbenia.Licensing.Client;
using MessageBox = System.Windows.MessageBox;
using Lorbenia.eDesk.Bulk.Sender.Core.License;
using Lorbenia.Commerce.Tools;
using Lorbenia.eDesk.Bulk.Sender.Core.Version;
using Lorbenia.eDesk.Bulk.Sender.App.ViewModel;
using Clipboard = System.Windows.Clipboard;

namespace Lorbenia.eDesk.Bulk.Sender.App
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary> 
    public partial class MainWindow : Window
    {
        private EmailSender emailSender;
        private ConfigurationItemModel configuration;
        /// <summary>
        /// Set to true only when a configuration was loaded; it guards the use of emailSender,
        /// which stays null otherwise.
        /// </summary>
        private bool trySendEmail = false;
        private DotNetLicenseBoxWPF licenseBox;
        private IVersionValidator versionValidator;

        public MainWindow()
        {
            InitializeComponent();
            configuration = ConfigurationHelper.LoadConfiguration();
            licenseBox = LicenseConfiguration.GetLicenseBox();
            if (configuration != null)
            {
                emailSender = new EmailSender(configuration);
                trySendEmail = true;
            }

            DataContext = new MainWindowViewModel(this);

            versionValidator = new VersionValidator();

            Activated += MainWindow_Activated;
        }

        private void MainWindow_Activated(object sender, EventArgs e)
        {
            // Activation also happens when a dialog such as About closes, so the warnings are
            // refreshed after the user may have changed the license.
            var validation = LicenseTools.Validation(licenseBox);
            ((MainWindowViewModel)DataContext).ShowLicenseInfo = validation.WarningVisible;
            ((MainWindowViewModel)DataContext).LicenseWarningText = validation.Text;
            foreach (var viewModel in ((MainWindowViewModel)DataContext).PageViewModels)
            {
                viewModel.ShowLicenseInfo = validation.WarningVisible;
                viewModel.LicenseWarningText = validation.Text;
            }
        }
      

        private void ContentControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The expiry notice is computed once and reused below, both for the expired check and
            // for the expiring-soon dialog.
            var licenseStatus = LicenseConfiguration.GetLicenseBox().DaysUntilLicenseExpiredNotify();
            if (!LicenseConfiguration.GetLicenseBox().IsValid)
            {
                // A negative day count means the license has already expired, so the expired
                // dialog is shown, with the latest expiration date, before the activation prompt.
                if (licenseStatus.daysUntilExpired < 0)
                {
                    NotificationTools.ShowLicenseExpiredModal(LicenseConfiguration.GetLicenseBox().GetMostRecentLicenseExpirationDate());
                }

                LicenseConfiguration.GetLicenseBox().ActivateLicense(null, NotificationTools.LicenseActivationText);
            }

            if (licenseStatus.showDialog)
            {
                NotificationTools.ShowLicenseExpiringModal(licenseStatus.daysUntilExpired);
            }

            // This check runs after the activation prompt above, using the license box captured in
            // the constructor.
            if (!licenseBox.IsValid)
            {
                if (trySendEmail)
                {
                    // The notification email is sent only when a configuration exists, because
                    // emailSender is null otherwise.
                    emailSender.TrySendEmail(ConsoleResources.Email_InvalidLicense_Subject, ConsoleResources.Email_InvalidLicense_Body);
                }

                return;
            }
            CheckForNewAppVersion();
            // The timer sender is created only after the license check has passed, and the
            // instance is not kept.
            _ = new TimerRunner.TimerRunnerSender();
        }

        /// <summary>
        /// Porovná string s aktuálnou verziou - v prípade že je novšia verzia ponúkne moožnosť stiahnutia.
        /// </summary>
        private void CheckForNewAppVersion()
        {
            var validateVersion = versionValidator.CheckForLatestVersion(Assembly.GetExecutingAssembly().GetName().Version.ToString());
            if (validateVersion.hasNewestVersion)
            {
                var newVersionInfo = new NewVersionInfo(validateVersion.downloadUrl)
                {
                    Owner = this,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };

                newVersionInfo.ShowDialog();
            }
        }
    }
}
