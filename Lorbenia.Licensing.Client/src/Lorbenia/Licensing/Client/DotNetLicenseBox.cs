/*
 * Drives license activation and license status display for a Windows Forms client application
 * through modal dialogs. The constructor stores the configuration, sets both localization layers
 * to its language and widens the allowed TLS protocols. ActivateLicense and ShowLicenseStatus then
 * depend on that stored configuration. ActivateLicense loops an activation dialog, trying online
 * activation first and falling back to an offline request file. ShowLicenseStatus hands this box's
 * validate, activate, delete and transfer methods to a list form as callbacks.
 */
using System;using System.IO;using System.Reflection;using System.Windows.Forms;using Lorbenia.Licensing.Client.Dol;using System.Diagnostics;

namespace Lorbenia.Licensing.Client
{
    /// <summary>
    /// Provides the basic functionality to activate and determine the license status of a .Net client server application
    /// </summary>
    public partial class DotNetLicenseBox : DotNetLicenseBoxBase, Lorbenia.Licensing.Client.Inf.ILicenseBox
    {
        /// <summary>
        /// Window passed to ShowDialog for the activation, expiry and list dialogs; it may be left
        /// null.
        /// </summary>
        private IWin32Window f_Owner;
        /// <summary>
        /// Initializes this instance of DotNetLicenseBox
        /// </summary>
        /// <param name="configuration">license box configuration to be used to initialize this instance of
        /// DotNetLicenseBox</param>
        public DotNetLicenseBox(LicenseBoxConfiguration configuration)
        {
            // Any failure here is logged rather than rethrown, so the box is still constructed.
            // This includes a null configuration, whose Language access throws.
            try
            {
                // Stored before anything else can throw, so a localization failure below still
                // leaves the configuration available to the other methods; with a null
                // configuration, ActivateLicense later logs and returns false.
                this.configuration = configuration;

                // Update UI language
                Lorbenia.Licensing.Localization.SupportedLanguages uiLanguage;
                Lorbenia.Commons.Localization.LanguageReader.SupportedLanguages standardLanguage;
                // The same configured language is converted by its string name into each
                // localization layer's own language type, and the box's translations and the
                // shared reader are set separately.
                Localizer.TryParseLanguage(configuration.Language.ToString(),
                                           out uiLanguage);
                Localizer.LoadTranslations(configuration.Language);

                Lorbenia.Commons.Localization.LanguageReader.ParseLanguage(configuration.Language.ToString(),
                                                                        out standardLanguage);
                Lorbenia.Commons.Localization.LanguageReader.SetLanguage(standardLanguage);

                try
                {
                    // The OR keeps whatever protocols are already enabled and adds TLS 1.0 through
                    // 1.2 to this process-wide static setting. A runtime that rejects these values
                    // throws NotSupportedException, which is ignored so construction continues
                    // with the existing protocols.
                    System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls |
                                                                       System.Net.SecurityProtocolType.Tls11 |
                                                                       System.Net.SecurityProtocolType.Tls12;
                }
                catch (NotSupportedException)
                {
                }
            }
            catch (Exception e)
            {
                // The product is passed only when a configuration exists, since this catch also
                // handles the null-configuration case.
                this.EventLog(StringDecoder.ResolveString(-240116183) + e.ToString(),
                              configuration == null ? null : configuration.Product);
            }
        }

        /// <summary>
        /// Activates the license
        /// </summary>
        /// <param name="activationKey">Activation key used to prefill the activation dialog</param>
        /// <param name="instructions">Activation instructions shown in the activation dialog</param>
        /// <returns>true if the license has been successfully activated, false otherwise</returns>
        public override bool ActivateLicense(string activationKey = null, string instructions = null)
        {
            try
            {
                // Without a configuration there is no product, e-shop link or offline setting to
                // work with, so activation stops before any dialog is shown.
                if (this.configuration == null)
                {
                    this.EventLog(StringDecoder.ResolveString(-240116128), null);
                    return false;
                }

                LicenseParameters licenseParameters;
                string key;
                LicenseRequestForm offlineActivationRequestForm;
                // Tri-state result: null keeps the dialog loop running, true means a license was
                // activated, and false means the activation dialog was closed without OK.
                bool? returnValue = null;

                // The form lives for the whole loop, so the key typed in one attempt is still
                // shown when the dialog reopens after a failure.
                using (ActivationForm2 activationForm = new ActivationForm2(this.WebServiceUrl))
                {
                    activationForm.SetLinkUrl(configuration.EshopUrl);

                    if (!string.IsNullOrWhiteSpace(activationKey))
                        activationForm.ActivationKey = activationKey;

                    if (!string.IsNullOrWhiteSpace(instructions))
                        activationForm.ShowStatus(instructions);

                    // For example, an online failure with isStoreFailure set shows a message,
                    // leaves returnValue null and reopens the dialog, while Cancel sets false and
                    // exits.
                    while (true)
                    {
                        if (activationForm.ShowDialog(this.Owner) == System.Windows.Forms.DialogResult.OK)
                        {
                            // When the entered key starts with the resolved prefix, the caller's
                            // activationKey argument is used instead of the form's text.
                            if (activationForm.ActivationKey.StartsWith(StringDecoder.ResolveString(-240116058)))
                                key = activationKey;
                            else
                                key = activationForm.ActivationKey;

                            // Reassigned on every attempt before any network call; this static
                            // delegate is shared process-wide and is built from a holder with no
                            // form.
                            Lorbenia.Commons.Configuration.NetworkSettings.RequestCredentials =
                                new Lorbenia.Commons.Configuration.NetworkSettings.RequestCredentialsDelegate(
                                    new OwnerFormHolder(null).mc);

                            // Unfilled fields only produce a message; returnValue stays null, so
                            // the dialog is shown again.
                            bool areFieldsFilled = activationForm.AreFieldsFilled();

                            if (!areFieldsFilled)
                                LicenseMessages.bv(this.Owner);
                            else
                            {
                                bool isOnline;
                                bool isStoreFailure;

                                // ActivateOnline reports through three outputs: licenseParameters
                                // feeds the expiry dialog, isOnline selects the offline fallback,
                                // and isStoreFailure selects the license-files-path message.
                                if (this.ActivateOnline(key, out isOnline, out licenseParameters, out isStoreFailure))
                                {
                                    ExpiryInfoForm expiryDate = new ExpiryInfoForm();
                                    expiryDate.SetExpiryDate(licenseParameters.ExpiryDate);
                                    expiryDate.ShowDialog(this.Owner);
                                    returnValue = true;
                                }
                                else if (isOnline)
                                {
                                    // With offline mode disabled the fallback is skipped. As with
                                    // a cancelled or failed offline attempt, returnValue stays
                                    // null and the activation dialog reappears.
                                    if (this.configuration.OfflineModeDisabled)
                                        LicenseMessages.bw(this.Owner);
                                    else
                                    {
                                        // Try offline activation
                                        using (LicenseRequestForm offlineActivationRequestForm1 =
                                                   new LicenseRequestForm(key))
                                        {
                                            offlineActivationRequestForm = offlineActivationRequestForm1;
                                            if (offlineActivationRequestForm.ShowDialog() ==
                                                System.Windows.Forms.DialogResult.OK &&
                                                this.ActivateOffline(offlineActivationRequestForm.GetFilePath(),
                                                                     out licenseParameters, out isStoreFailure))
                                            {
                                                ExpiryInfoForm expiryDate = new ExpiryInfoForm();
                                                expiryDate.SetExpiryDate(licenseParameters.ExpiryDate);
                                                expiryDate.ShowDialog(this.Owner);
                                                returnValue = true;
                                            }
                                        }
                                    }
                                }
                                else if (isStoreFailure)
                                    LicenseMessages.bv(this.Owner,
                                                       configuration.LicenseFilesPath);
                                else if (licenseParameters != null)
                                    LicenseMessages.bv(this.Owner, licenseParameters.Status);
                                else
                                    LicenseMessages.bv(this.Owner, LicenseStatuses.Undefined);
                            }
                        }
                        else
                            returnValue = false;

                        // Only a successful activation or a cancelled activation dialog ends the
                        // loop.
                        if (returnValue != null)
                            break;
                    }
                }

                // The loop exits only after returnValue is set, so this cast never sees null.
                return (bool)(returnValue);
            }
            catch (Exception e)
            {
                // Any exception from the dialogs or activation calls is logged and reported as an
                // undefined status, and activation counts as failed.
                this.EventLog(StringDecoder.ResolveString(-240116031) + e.ToString(),
                              this.configuration.Product);
                LicenseMessages.bv(this.Owner, LicenseStatuses.Undefined);
                return false;
            }
        }

        /// <summary>
        /// Determines the status of the license
        /// </summary>
        public override void ShowLicenseStatus()
        {
            try
            {
                // The list form calls back into this box through these four delegates, so adding,
                // removing and inspecting keys from the list run this object's methods with its
                // configuration and Owner.
                LicenseListForm mainForm = new LicenseListForm(
                    new LicenseListForm.LoadLicensesHandler(ValidateLicense),
                    new LicenseListForm.AddKeyHandler(ActivateLicense),
                    new LicenseListForm.RemoveKeyHandler(DeleteLicense),
                    new LicenseListForm.InspectKeyHandler(TransferLicense),
                    configuration.Product);
                // The list form is modal, so this method returns only after the list form has
                // closed.
                mainForm.ShowDialog(this.Owner);
            }
            catch (Exception e)
            {
                this.EventLog(StringDecoder.ResolveString(-240115972) + e.ToString(),
                              this.configuration.Product);
            }
        }

        /// <summary>
        /// Gets or sets the window that will own the modal UI dialogs
        /// </summary>
        public IWin32Window Owner
        {
            get
            {
                return this.f_Owner;
            }

            set
            {
                this.f_Owner = value;
            }
        }

        internal sealed partial class OwnerFormHolder
        {
            private Form f_Form;

            /// <summary>
            /// The stored form may be null, as when the credentials delegate is built during
            /// activation.
            /// </summary>
            public OwnerFormHolder(Form form)
            {
                this.f_Form = form;
            }
        }
    }
}
