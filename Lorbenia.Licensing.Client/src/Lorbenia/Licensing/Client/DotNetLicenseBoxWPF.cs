/*
 * WPF license box. The constructor stores the configuration, sets the languages for the license
 * texts and the common UI controls, and enables TLS 1.0, 1.1 and 1.2 for service calls.
 * ActivateLicense runs a dialog loop: it tries online activation and, when the service cannot be
 * reached and offline mode is allowed, falls back to e-mail activation with a license file.
 * ShowLicenseStatus passes the base class's validate, activate, delete and transfer methods to a
 * status window. Every window opened takes the Owner window set by the caller.
 */
#region Using Directives

using System;
using System.Windows;

using Lorbenia.Commons.Configuration;
using Lorbenia.Commons.Localization;
using Lorbenia.Commons.UI;
using Lorbenia.Licensing.Client.Dol;
using Lorbenia.Licensing.Client.Inf;
using Lorbenia.Licensing.Client.WPF;
using Lorbenia.Licensing.Localization;

#endregion

namespace Lorbenia.Licensing.Client
{
	public partial class DotNetLicenseBoxWPF : DotNetLicenseBoxBase, ILicenseBox
	{
        /// <summary>
        /// Backs the Window-typed Owner below, which hides the base class's object-typed Owner;
        /// setting one does not set the other.
        /// </summary>
        private Window _owner;

        /// <summary>
        /// Initializes a DotNet ILicenseBox using the settings provided
        /// </summary>
        /// <param name="configuration">ILicenseBox configuration</param>
        public DotNetLicenseBoxWPF(LicenseBoxConfiguration configuration)
		{
            // Errors during setup are logged instead of thrown, so the constructor does not fail
            // on these errors. A null configuration is still assigned and then throws at the
            // language lookup.
            try {
            this.configuration = configuration;

                SupportedLanguages language;
                Localizer.TryParseLanguage(configuration.Language.ToString(), out language);
                Localizer.LoadTranslations(configuration.Language);


                LanguageReader.SupportedLanguages commonsUILanguage;
                // The common UI controls have their own language setting, so the same configured
                // language is parsed and applied a second time.
                LanguageReader.ParseLanguage(configuration.Language.ToString(),out commonsUILanguage);
                LanguageReader.SetLanguage(commonsUILanguage);
            // The OR keeps any protocols that are already enabled. NotSupportedException is
            // ignored when the runtime does not offer one of them.
            try {
                // Raise support to TLS 1.1 and TLS 1.2
                System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
            }
            catch (NotSupportedException) {
                // Ignored
            }

            }
            catch (Exception e)
            {
                EventLog("Data initialization error: " + e.ToString(), configuration == null ? null : configuration.Product);
            }
        }

        #region Public Methods

        /// <summary>
        /// Activates a license. Returns true if the license was activated
        /// </summary>
        /// <param name="activationKey"></param>
        /// <param name="instructions"></param>
        /// <returns></returns>
        public override bool ActivateLicense(string activationKey = null, string instructions = null)
        {
            // Loops until activation succeeds or the user cancels. After each failure an error
            // dialog is shown and a fresh form opens with the same preset key and instructions.
            // Exceptions are logged, reported as a processing error and return false.
            try
            {
                // No configuration provided
                if (this.configuration == null)
                {
                    this.EventLog("Incomplete license box configuration", null);
                    return false;
                }


                // Show dialog, the person can use either a legacy key or an Activation Key
                while (true)
                {
                    var activationForm = new ActivationForm(this.WebServiceUrl)
                    {
                        EshopUrl = configuration.EshopUrl,
                    };
                    activationForm.Owner = this.Owner;
                    if (!string.IsNullOrWhiteSpace(activationKey))
                    {
                        activationForm.ActivationKey = activationKey;
                    }
                    if (!string.IsNullOrWhiteSpace(instructions))
                    {
                        activationForm.Instructions = instructions;
                    }
                    var activationResponse = activationForm.ShowDialog();

                    // The user clicked the "Activate" button
                    if (activationResponse == true)
                    {
                        // Legacy license support with non-legacy algorithm support
                        string activationKeyToUse;

                        // When the typed key starts with "X", the key passed to this method is
                        // activated instead of the typed one.
                        if (activationForm.ActivationKey.StartsWith("X"))
                        {
                            activationKeyToUse = activationKey;
                        }
                        else
                        {
                            activationKeyToUse = activationForm.ActivationKey;
                        }

                        // Installs, in NetworkSettings, the credentials callback of a provider
                        // created with no owner window.
                        NetworkSettings.RequestCredentials = new CredentialsProvider(null).RequestCredentials;

                        // Invalid input shows an error and reopens the form without contacting the
                        // service.
                        if (!activationForm.IsValid())
                        {
                            LicenseDialogs.ShowValidActivationKeyError(Owner);
                            continue;
                        }

                        // Attempt online activation
                        bool connectionFailed;
                        LicenseParameters licParams;
						bool fileWriteError;

						// On success, the license has already been validated and written by
						// ActivateOnline, so only the expiry date needs to be shown.
						if (this.ActivateOnline(activationKeyToUse, out connectionFailed, out licParams, out fileWriteError))
                        {
                            new SuccessfulActivationForm { ExpiryDate = licParams.ExpiryDate, Owner = this.Owner }.ShowDialog();
                            return true;
                        }
                        else
                        {
                            // Only a CommunicationException in ActivateOnline sets this flag;
                            // other failures go to the error dialogs below.
                            if (connectionFailed)
                            {
                                // True if the web service cannot be reached
                                if (configuration.OfflineModeDisabled)
                                {
                                    LicenseDialogs.ShowConnectionRequiredError(this.Owner);
                                    continue;
                                }

                                // Manual email activation
                                var manualForm = new EmailActivation(activationKeyToUse);
                                manualForm.Owner = this.Owner;
                                activationResponse = manualForm.ShowDialog();
                                if (activationResponse == true)
                                {
                                    // Attempt activation
                                    if (ActivateOffline(manualForm.LicenseFilePath, out licParams, out fileWriteError))
                                    {
                                        new SuccessfulActivationForm { ExpiryDate = licParams.ExpiryDate, Owner = this.Owner }.ShowDialog();
                                        return true;
                                    }
                                }
                            }
                            // Display alert error
                            else
                            {
                                // The message is chosen from the most specific information
                                // available: a failed write, then the status of a parsed license,
                                // otherwise a processing error, for example when the service
                                // returned a code other than 1.
                                if (fileWriteError)
                                {
                                    // True if there are not enough permissions to write the license file
                                    LicenseDialogs.ShowRightsError(this.Owner,this.configuration.LicenseFilesPath);
                                }
                                else if (licParams != null)
                                {
                                    LicenseDialogs.ShowReturnCodeError(this.Owner, licParams.Status);
                                }
                                else
                                {
                                    LicenseDialogs.ShowReturnCodeError(this.Owner, (int)LicenseStatus.EProcessingError);
                                }
                            }
                        }
                    }
                    // Cancel activation process
                    else
                    {
                        // Closing or cancelling the form returns false without logging.
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                this.EventLog("Unsuccessful activation process " + e.ToString(), this.configuration.Product);
                LicenseDialogs.ShowReturnCodeError(this.Owner, (int)LicenseStatus.EProcessingError);
                return false;
            }
        }

		/// <summary>
		/// Displays the license(s) status
		/// </summary>
		public override void ShowLicenseStatus()
		{
			try
			{
				// The status window receives the base class's methods as delegates, so validating,
				// re-activating, deleting and transferring from that window use the same
				// configuration and log as this instance.
				var statusForm = new MultiLicenseStatusForm
					(this.ValidateLicense, this.ActivateLicense, this.DeleteLicense, this.TransferLicense, this.configuration.Product);
                statusForm.Owner = this.Owner;
				statusForm.ShowDialog();
			}
			catch (Exception e)
			{
				this.EventLog("License Status could not be displayed " + e.ToString(), this.configuration.Product);
			}
		}
		#endregion

		#region Lorbenia.Commons.UI

		/// <summary>
		/// Gets or sets the parent window that activated this class.
		/// This property is required to set the owner of all the windows used in the DotNet LicenseBox.
		/// </summary>
		public Window Owner { get => _owner; set => _owner = value; }

        /// <summary>
        /// Sets the theme used for all Lorbenia.UI.Commons.DataGrid, Lorbenia.UI.Commons.GroupBox and Lorbenia.UI.Commons.Window in the application
        /// </summary>
        /// <param name="theme">The theme to use</param>
        public void SetTheme(Themes theme)
		{
			// Stored in a static field, so the theme applies to every window opened afterwards in
			// the process, not just this box.
			Helpers.ConfigurationHelper._theme = theme;
		}

		#endregion

        internal sealed partial class CredentialsProvider
        {
            /// <summary>
            /// Holds the window passed in; ActivateLicense creates the provider with null.
            /// </summary>
            private Window owner;

            public CredentialsProvider(Window owner)
            {
                this.owner = owner;
            }
        }

	}
}
