/*
 * Last wizard step, for notification e-mail settings. It sets IsLastPage and no NextPage, and it
 * validates the logs folder together with the SMTP fields. It also offers a command that tests the
 * SMTP settings as currently entered, without saving them.
 */
using Lorbenia.eDesk.Bulk.Sender.App.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.DataModel;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.ViewModel;
using Lorbenia.eDesk.Bulk.Sender.Resources;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Lorbenia.eDesk.Bulk.Sender.App.ViewModel
{
    public class ConfigPage5ViewModel : BaseConfigPageViewModel
    {
        public ICommand TestSmtpCommand { get; }

        /// <summary>
        /// Values are listed in the same order as the names they are checked against; the logs
        /// folder of step 3 is checked here.
        /// </summary>
        public override List<object> ValidateMemberValues
        {
            get
            {
                ConfigurationItemViewModel item = ((MainWindowViewModel)window.DataContext).ConfigurationItem;
                return new List<object>
                {
                    item.LogsFolder,
                    item.SmtpServerName,
                    item.SmtpPort,
                    item.SmtpPassword
                };
            }
        }

        public ConfigPage5ViewModel(Window window) : base(window)
        {
            PreviousPage = typeof(ConfigPage4ViewModel);
            StepNumber = 5;
            StepDescription = "Zadajte údaje\npre odosielanie";
            Title = "Notifikácie";
            Subtitle = "Konfigurácia";
            Icon = @"/Images/envelope.png";
            IsLastPage = true;
            // The discarded cast makes construction fail unless DataContext is a
            // MainWindowViewModel or null.
            _ = (MainWindowViewModel)window.DataContext;

            // Kept in the same order as ValidateMemberValues, so LogsFolder is the first value
            // checked.
            ValidateMemberNames = new List<string>() { "LogsFolder", "SmtpServerName", "SmtpPort", "SmtpPassword" };

            TestSmtpCommand = new RelayCommand(() => { TestSmtpCommandImpl(); });
        }

        /// <summary>
        /// Builds a fresh ConfigurationItemModel holding only the server name, port, password and
        /// sender address from the shared view model. Unsaved edits are tested this way, and every
        /// other setting in that model keeps its default.
        /// </summary>
        void TestSmtpCommandImpl()
        {
            var item = ((BaseWindowPageViewModel)window.DataContext).ConfigurationItem;
            var sender = new Core.Helpers.EmailSender(new Core.DataModel.ConfigurationItemModel()
            {
                SMTPServerName = item.SmtpServerName,
                SMTPPort = item.SmtpPort,
                SMTPPassword = item.SmtpPassword,
                SMTPEmailSender = item.SmtpEmailSender,
            });
            sender.TestSmtp();
        }
    }
}
