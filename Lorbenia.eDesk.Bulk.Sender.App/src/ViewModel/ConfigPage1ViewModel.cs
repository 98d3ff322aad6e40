/*
 * First step of the configuration wizard: the user picks a .pfx certificate, which is imported
 * and, on success, recorded in the shared configuration item. The import is first tried with an
 * empty password. After that it is retried with passwords from a prompt until the import stops
 * asking for one or the prompt is cancelled. Outcome flags and an expiry message are exposed for
 * the view to bind to, and the step validates only the certificate path.
 */
using Lorbenia.eDesk.Bulk.Sender.App.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.DataModel;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using Lorbenia.eDesk.Bulk.Sender.Core.ViewModel;
using Lorbenia.eDesk.Bulk.Sender.Resources;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Lorbenia.eDesk.Bulk.Sender.App.ViewModel
{
    public class ConfigPage1ViewModel : BaseConfigPageViewModel
    {
        public ICommand ChooseCertificateIdPathCommand { get; }

        private bool? _CertificateLoadedSuccess;
        /// <summary>
        /// Null until a file has been chosen and an import attempted here. After that it is true
        /// when a certificate was returned and false when it was null.
        /// </summary>
        public bool? CertificateLoadedSuccess
        {
            get { return _CertificateLoadedSuccess; }
            set
            {
                if (Equals(_CertificateLoadedSuccess, value))
                {
                    return;
                }
                _CertificateLoadedSuccess = value;
                OnPropertyChanged("CertificateLoadedSuccess");
            }
        }

        private bool? _CertificateDateSuccess;
        /// <summary>
        /// Starts as null. This class sets it only to false, and only when the loaded certificate
        /// has already expired.
        /// </summary>
        public bool? CertificateDateSuccess
        {
            get { return _CertificateDateSuccess; }
            set
            {
                if (Equals(_CertificateDateSuccess, value))
                {
                    return;
                }
                _CertificateDateSuccess = value;
                OnPropertyChanged("CertificateDateSuccess");
            }
        }

        private string _CertificateDateErrorText = "";
        public string CertificateDateErrorText
        {
            get { return _CertificateDateErrorText; }
            set
            {
                if (Equals(_CertificateDateErrorText, value))
                {
                    return;
                }
                _CertificateDateErrorText = value;
                OnPropertyChanged("CertificateDateErrorText");
            }
        }

        /// <summary>
        /// The single value pairs with the name CertificateIdPath set in the constructor. It is
        /// read from the window's view model on every access.
        /// </summary>
        public override List<object> ValidateMemberValues
        {
            get
            {
                ConfigurationItemViewModel item = ((MainWindowViewModel)window.DataContext).ConfigurationItem;
                return new List<object>
                {
                    item.CertificateIdPath
                };
            }
        }

        public ConfigPage1ViewModel(Window window) : base(window)
        {
            NextPage = typeof(ConfigPage2ViewModel);
            StepNumber = 1;
            StepDescription = "Pre pokračovanie je nutné\nmať platný certifikát.";
            Title = "Komunikácia s ÚPVS";
            Subtitle = "Autentifikačný certifikát";
            Icon = @"/Images/certificate.png";
            // The discarded cast makes construction throw InvalidCastException unless DataContext
            // is a MainWindowViewModel or null.
            _ = (MainWindowViewModel)window.DataContext;
            ValidateMemberNames = new List<string>() { "CertificateIdPath" };

            ChooseCertificateIdPathCommand = new RelayCommand(() => { ChooseCertificateIdPath(); });
        }

        void ChooseCertificateIdPath()
        {
            // A null or empty path leaves all state on this page and in the configuration
            // untouched.
            var path = OpenFileDialogHelper.SelectFile("Certifikáty (*.pfx)|*.pfx");

            if (!string.IsNullOrEmpty(path))
            {
                bool pwNeeded;
                var cert = CertificateHelper.ImportCertificate(path, "", out pwNeeded);

                if (pwNeeded)
                {
                    // As long as ImportCertificate keeps reporting that a password is needed, the
                    // user is asked again. A null answer from the prompt ends the loop.
                    while (true)
                    {
                        var pw = PromptCertPassword.Prompt(window);
                        if (pw == null)
                        {
                            break;
                        }

                        cert = CertificateHelper.ImportCertificate(path, pw, out pwNeeded);

                        if (!pwNeeded)
                        {
                            break;
                        }
                    }
                }

                // After a cancelled prompt, cert holds whatever the last import returned.
                if (cert != null)
                {
                    ((BaseWindowPageViewModel)window.DataContext).ConfigurationItem.CertificateSerialNumber = cert.SerialNumber;
                    ((BaseWindowPageViewModel)window.DataContext).ConfigurationItem.CertificateIdPath = path;
                    ((MainWindowViewModel)window.DataContext).ConfigurationItem.CertificateValidityStart = cert.NotBefore;
                    ((MainWindowViewModel)window.DataContext).ConfigurationItem.CertificateValidityEnd = cert.NotAfter;
                    CertificateLoadedSuccess = true;

                    // NotAfter is compared with the local clock. Example: a certificate that ended
                    // yesterday still loads and is stored, but it gets the expiry flag and a
                    // message showing its end date.
                    if (cert.NotAfter < DateTime.Now)
                    {
                        CertificateDateSuccess = false;
                        CertificateDateErrorText = string.Format("Platnosť certifikátu bola ukončená {0}. Pre kominukáciu s UPVS použite platný certifikát.", cert.NotAfter);
                    }
                }
                else
                {
                    CertificateLoadedSuccess = false;
                }
            }
        }
    }
}
