/*
 * Drives the main view of a signing dialog. It pairs each object to sign with a PluginHost whose
 * TypeName equals the object's runtime type name, shows each plugin's visualizer in its own tab,
 * and gathers the XML fragments the plugins supply. Signing goes through a local certificate
 * provider or a mobile session. Both paths build the same set of string fragments, canonicalize
 * and digest the signed-info string, get and verify a signature, then wrap everything into
 * signedData and switch the UI to the signed state. LoadData must run first because it fills the
 * plugin lists. ValidateTimeStamp needs signedData to exist, and it writes its result to
 * timeStampedXml.
 */
using Valrotra.QESPortal.BridgeApi.Client.NetFx.V1;
using Valrotra.QESPortal.BridgeApi.Client.NetFx.V1.Models;
using Lorbenia.Beldebex.DSigner.Cache;
using Lorbenia.Beldebex.DSigner.Cache.Models;
using Lorbenia.Beldebex.DSigner.Common;
using Lorbenia.Beldebex.DSigner.Common.FormsWPF;
using Lorbenia.Beldebex.DSigner.Common.Mobile;
using Lorbenia.Beldebex.DSigner.Common.Utils;
using Lorbenia.Beldebex.DSigXades.Plugin;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using LicenseObject = Lorbenia.Beldebex.DSigner.Common.Licensing.LicenseObject;
using LicensingTools = Lorbenia.Beldebex.DSigner.Common.Licensing.Tools;

namespace Lorbenia.Beldebex.DSigner.Xades.FormsWPF {
    /// <summary>
    /// Interaction logic for frmMain.xaml
    /// </summary>
    internal sealed partial class frmMain : UserControl, IMainUserControl {
        /// <summary>
        /// Logger used only by the mobile signing flow in MobileSigningAsync; the local certificate
        /// path reports through errorLog and message boxes instead.
        /// </summary>
        private static readonly ILogger log = LoggerFactory.GetLogger(typeof(frmMain).FullName);

        /// <summary>
        /// Namespace URIs that are written into the built fragments and registered for the XPath
        /// lookups in ExtractSignedContent and AddObjectTimeStamp. CheckReferencesUniqueness
        /// inspects only elements in these two namespaces or in signatureForm.
        /// </summary>
        private string XMLDSNS = global::StringDecoder.DecodeString(-1671060913);
        private string XADESNS = global::StringDecoder.DecodeString(-1671060764);
        /// <summary>
        /// Serves two roles. It is a namespace URI in the built XML and in the lookups, and it is
        /// compared against fixed values to decide which optional parts are emitted, such as the
        /// signing time and the opening of the third signed-info reference.
        /// </summary>
        private string signatureForm = string.Empty;

        /// <summary>
        /// Plugins available for this dialog. Each object is matched to the first host whose
        /// TypeName equals the object's type name.
        /// </summary>
        private List<PluginHost> pluginHosts;
        private List<object> objectsToSign = new List<object>();
        private Core.DigestAlgs digestAlg;
        private string digestAlgUri = string.Empty;
        private string signatureAlgUri = string.Empty;
        private string signatureParameters = string.Empty;
        /// <summary>
        /// Diagnostic text the host reads through GetErrorLog. Some paths append to it, others
        /// replace it outright. CheckAlgorithmConstraints also writes it directly as an out
        /// parameter, so every signing attempt overwrites whatever it held before.
        /// </summary>
        private string errorLog = string.Empty;
        /// <summary>
        /// Stays empty until a signature has been assembled and has passed the uniqueness check. A
        /// non-empty value makes LoadData show the signed state, and ExtractSignedContent,
        /// AddObjectTimeStamp and ValidateTimeStamp all parse it.
        /// </summary>
        private string signedData = string.Empty;
        private string timeStampedXml = string.Empty;
        /// <summary>
        /// Null until a signature succeeds. The finally blocks of the signing handlers pass its
        /// emptiness to SetBtnSignBtnOpenVisibility to decide whether the sign buttons come back.
        /// </summary>
        private string signatureValueBase64;
        private bool signingTimeRequired;
        private string tsaUrl;
        private string tsaDefaultHashAlg;
        /// <summary>
        /// DateTime.MinValue means no signing time has been written. It is set in
        /// BuildStringSigPolicyId, reset by SetSignState(false), and signatureDone shows a
        /// placeholder while it holds MinValue.
        /// </summary>
        private DateTime signingTime = DateTime.MinValue;
        private string subjectName = string.Empty;
        private string certFilterName;
        private bool mustCheckRevocation;
        private bool isDt;
        private Core.DigestAlgs revocationDigestAlg;
        private bool mobileSigningBlocked;
        private string certificateBase64 = string.Empty;
        private TimeStampTokenInfo timeStampInfo;
        /// <summary>
        /// Fragments collected from every plugin in object order. They are cleared at the start of
        /// each LoadSignedObjects run, so reloading never duplicates entries. That order is the
        /// order of the references in the signed info and of the objects in the final XML.
        /// </summary>
        private List<string> dsObjects = new List<string>();
        private List<string> dsManifests = new List<string>();
        private List<string> dataObjectFormats = new List<string>();
        private List<string> dsReferences = new List<string>();
        private List<string> objectDescriptions = new List<string>();
        /// <summary>
        /// Filled in LoadSignedObjects only for plugins that the licensing tools can map to a
        /// plugin name. CheckLicense checks this list before each signing attempt.
        /// </summary>
        private List<LicenseObject> licenseObjects = new List<LicenseObject>();
        /// <summary>
        /// Supplies the id values written into and referenced between the fragments. Most reads use
        /// ?.ToString(), so a missing key contributes nothing to the concatenated text. The shared
        /// keys are what tie each signed-info reference to the fragment it digests.
        /// </summary>
        private Hashtable elementIds;

        /// <summary>
        /// Refreshes signingTimeButton every second while the button shows the current time. The
        /// button text doubles as the signing time that is later parsed back.
        /// </summary>
        private DispatcherTimer clockTimer = new DispatcherTimer();

        /// <summary>
        /// Last choice made in frmSigningTimeSettings. It is handed back to that dialog so it opens
        /// with the previous selection.
        /// </summary>
        private frmSigningTimeSettings.SigningTimeType signingTimeType;
        /// <summary>
        /// Set in the finally of LoadSignedObjects, even when a plugin fails. It keeps
        /// UserControl_Loaded from running the load twice, and it stops SetDetailsVisible from
        /// writing the cached setting back during the initial load.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// Stores the caller's settings. SetSigningTimeVisible runs here, so the clock timer is
        /// already running before the control is shown when showSigningTime is true. No plugin work
        /// happens until LoadData.
        /// </summary>
        public frmMain(List<object> objectsToSign, List<PluginHost> pluginHosts, Core.DigestAlgs digestAlg, string tsaUrl, string tsaDefaultHashAlg, bool showSigningTime, bool signingTimeRequired, string signatureForm, Hashtable elementIds, string certFilterName) {
            this.InitializeComponent();

            this.tsaUrl = tsaUrl;
            this.tsaDefaultHashAlg = tsaDefaultHashAlg;
            this.signingTimeRequired = signingTimeRequired;
            this.signatureForm = signatureForm;
            this.elementIds = elementIds;

            SetSigningTimeVisible(showSigningTime);

            this.digestAlg = digestAlg;
            this.digestAlgUri = Core.GetDigestAlgUri(this.digestAlg);

            this.pluginHosts = pluginHosts;
            this.objectsToSign = objectsToSign;
            this.certFilterName = certFilterName;
        }

        /// <summary>
        /// Returns the same field as GetSignedData. It is empty when nothing has been signed or
        /// when the last attempt was rejected.
        /// </summary>
        public string SignedData {
            get { return signedData; }
        }

        public string GetSignedData() {
            return this.signedData;
        }

        /// <summary>
        /// Empty until ValidateTimeStamp succeeds. It holds signedData with a timestamp element
        /// added, and signedData itself is left untouched.
        /// </summary>
        public string GetTimeStampedXml() {
            return this.timeStampedXml;
        }

        public string GetErrorLog() {
            return this.errorLog;
        }

        /// <summary>
        /// signingTime comes from DateTime.Now or from parsing with DateTimeStyles.AssumeLocal, so
        /// it is local time and is converted here.
        /// </summary>
        public DateTime GetSigningTimeUtc() {
            return this.signingTime.ToUniversalTime();
        }

        public string GetSubjectName() {
            return this.subjectName;
        }

        public string GetCertificateBase64() {
            return this.certificateBase64;
        }

        public TimeStampTokenInfo GetTimeStampInfo() {
            return this.timeStampInfo;
        }

        public string GetSignatureForm() {
            return this.signatureForm;
        }

        #region IMainUserControl Members

        public string SignatureParameters {
            get { return signatureParameters; }
        }

        /// <summary>
        /// Host callbacks invoked with ?. throughout, so the host may leave them unset.
        /// </summary>
        public SetEnableControl SetBtnSignedXmlEnabled { get; set; }

        public SetEnableControl SetBtnSigParamsEnabled { get; set; }

        #endregion

        /// <summary>
        /// WPF can raise Loaded more than once, for example when the control is re-attached to the
        /// visual tree. The loaded flag prevents a second plugin load and a second Closing
        /// subscription.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            if (this.loaded) return;

            Window mainWindow = Window.GetWindow(this);

            // Plugin cleanup is tied to the hosting window closing, not to this control unloading.
            mainWindow.Closing += ParentWindow_Closing;

            this.LoadData();
        }

        /// <summary>
        /// Stores the revocation settings that are later passed to frmEnumCerts and
        /// Tools.CheckCertificateRevocationStatus. They only affect signing attempts started after
        /// this call.
        /// </summary>
        public void SetRevocationChecking(bool dMustCheck, bool isDt, Core.DigestAlgs dDigestAlg) {
            this.mustCheckRevocation = dMustCheck;
            this.isDt = isDt;
            this.revocationDigestAlg = dDigestAlg;
        }

        /// <summary>
        /// Combined with ConfigReader.AllowMobileSigning wherever the mobile button's visibility is
        /// decided. Both must allow mobile signing for the button to show.
        /// </summary>
        public void SetMobileSigningBlocked(bool disableMobileSigning) {
            this.mobileSigningBlocked = disableMobileSigning;
        }

        /// <summary>
        /// Nacita data
        /// </summary>
        public void LoadData() {
            // Runs in a fixed order: texts, then the details panel from the cached visibility,
            // then the sign state (which also rebuilds the stored-certificate menu), then the
            // plugin tabs. Any exception is appended to errorLog and shown, and the splash screen
            // is closed in every case.
            try {
                SetControlTexts();

                SetDetailsVisible(CacheManager.GetWarningVisibility());
                // A signedData that was already produced, for example when the view is rebuilt, is
                // shown as signed instead of being reset.
                SetSignState(!String.IsNullOrWhiteSpace(this.signedData));

                this.documentTabs.Items.Clear();
                this.LoadSignedObjects();

                // Selects the first tab only when at least one plugin loaded, because selecting
                // index 0 of an empty TabControl has nothing to show.
                if (this.documentTabs.Items.Count > 0) {
                    this.documentTabs.SelectedIndex = 0;
                }
            } catch (Exception ex) {
                this.errorLog = this.errorLog + Environment.NewLine + global::StringDecoder.DecodeString(-1671061164) + ex.ToString();
                Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(global::StringDecoder.DecodeString(-1671061061)), ex.ToString(), Tools.MessageType.Error);
            } finally {
                Tools.CloseSplashWpf();
            }
        }

        /// <summary>
        /// Processes objects in order and stops at the first object that has no plugin or whose
        /// plugin rejects SetData. The collected lists keep the entries from the objects before the
        /// failure, but signing is disabled through DisableCreateSignature. The finally marks the
        /// control as loaded either way.
        /// </summary>
        private void LoadSignedObjects() {
            try {
                this.dsObjects.Clear();
                this.dsManifests.Clear();
                this.dsReferences.Clear();
                this.dataObjectFormats.Clear();
                this.objectDescriptions.Clear();
                this.licenseObjects.Clear();

                // Pridat pluginy v PluginsMenu alokovane z codu do svojej ContextMenu
                ContextMenu pluginsMenu = this.Resources[global::StringDecoder.DecodeString(-1671061116)] as ContextMenu;
                // The plugins menu is a shared resource, so it is emptied before the items for the
                // current objects are added.
                pluginsMenu.Items.Clear();

                PluginHost pluginHost = null;
                foreach (object objectToSign in this.objectsToSign) {
                    pluginHost = null;
                    // Type.ToString returns the namespace-qualified type name, which must equal a
                    // host's TypeName exactly.
                    if (this.GetPluginHost(objectToSign.GetType().ToString(), out pluginHost)) {
                        // The plugin receives the digest algorithm, a string built from
                        // signatureForm and the current UI language. A false return means the
                        // object cannot be signed.
                        if (pluginHost.SetData(objectToSign, this.digestAlg, string.Format(global::StringDecoder.DecodeString(-1671065965), this.signatureForm), LanguageReader.CurrentLanguage.ToString())) {
                            string objectDescription = pluginHost.GetObjectDescription(objectToSign);

                            this.objectDescriptions.Add(pluginHost.GetObjectDescription(objectToSign));

                            // Vytvorenie TabItemu pre Object
                            string formattedObjectDescription = pluginHost.GetObjectDescription(objectToSign);

                            // Long descriptions are cut for the tab and menu headers only. For
                            // example, a 25-character description becomes its first 17 characters
                            // plus a fixed suffix. The tooltip keeps the full text.
                            if (formattedObjectDescription.Length > 20) {
                                formattedObjectDescription = formattedObjectDescription.Substring(0, 17) + global::StringDecoder.DecodeString(-1671059696);
                            }

                            TabItem tabItem = new TabItem();
                            tabItem.Header = formattedObjectDescription;
                            tabItem.ToolTip = objectDescription;
                            UserControl visualizer = pluginHost.Visualizer;
                            tabItem.Content = visualizer;
                            this.documentTabs.Items.Add(tabItem);

                            // Vytvorenie MenuItemu pre Object
                            MenuItem menuItem = new MenuItem();
                            // The menu item's Tag holds its tab, which MenuItemPluginMenu_Click
                            // uses to select that tab.
                            menuItem.Header = formattedObjectDescription;
                            menuItem.ToolTip = objectDescription;
                            menuItem.Tag = tabItem;
                            menuItem.Click += new RoutedEventHandler(MenuItemPluginMenu_Click);
                            pluginsMenu.Items.Add(menuItem);

                            // Appends every fragment verbatim. These strings end up unescaped in
                            // the signed XML, and the references are digested as part of the
                            // signed info.
                            foreach (string objectEntry in pluginHost.GetDSObjects()) {
                                this.dsObjects.Add(objectEntry);
                            }
                            foreach (string manifestEntry in pluginHost.GetDSManifests()) {
                                this.dsManifests.Add(manifestEntry);
                            }
                            foreach (string referenceEntry in pluginHost.GetDSRefernces()) {
                                this.dsReferences.Add(referenceEntry);
                            }
                            foreach (string dataObjectFormatEntry in pluginHost.GetXadesDataObjectFormats()) {
                                this.dataObjectFormats.Add(dataObjectFormatEntry);
                            }

                            // Only plugins that the licensing tools can name produce a license
                            // object. Objects from other plugins are not part of the license
                            // check.
                            string pluginName = LicensingTools.GetPluginNameByObjectTypeName(pluginHost.TypeName);
                            if (pluginName != null) {
                                LicenseObject licenseObject = new LicenseObject(pluginName, pluginHost.GetObjectFormatIdentifier(objectToSign));
                                this.licenseObjects.Add(licenseObject);
                            }
                        } else {
                            // This failure path replaces errorLog rather than appending to it, so
                            // earlier messages are lost. It returns at once, so later objects are
                            // never processed.
                            Tools.CloseSplashWpf();
                            this.errorLog = global::StringDecoder.DecodeString(-1671059686) + objectToSign.GetType().ToString() + global::StringDecoder.DecodeString(-1671061364) + pluginHost.GetObjectId(objectToSign) + global::StringDecoder.DecodeString(-1671059606) + pluginHost.ErrorMessage;
                            this.DisableCreateSignature();
                            Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(global::StringDecoder.DecodeString(-1671061420)), global::StringDecoder.DecodeString(-1671061324) + objectToSign.GetType().ToString() + global::StringDecoder.DecodeString(-1671061364) + pluginHost.GetObjectId(objectToSign) + global::StringDecoder.DecodeString(-1671059606) + pluginHost.ErrorMessage, Tools.MessageType.Error);
                            return;
                        }
                    } else {
                        Tools.CloseSplashWpf();
                        this.errorLog = global::StringDecoder.DecodeString(-1671059648) + objectToSign.GetType().ToString();
                        this.DisableCreateSignature();
                        Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(global::StringDecoder.DecodeString(-1671061420)), global::StringDecoder.DecodeString(-1671059543) + objectToSign.GetType().ToString(), Tools.MessageType.Error);
                        return;
                    }
                }
            } finally {
                // Runs after both early returns as well, so a failed load still counts as loaded.
                this.loaded = true;
            }
        }

        /// <summary>
        /// Leaves the plugins visible only as the failure message. It hides the tabs, disables all
        /// three signing buttons and asks the host to disable its parameters button. The window is
        /// kept topmost so the message stays in front.
        /// </summary>
        private void DisableCreateSignature() {
            Window.GetWindow(this).Topmost = true;

            this.documentTabs.Visibility = Visibility.Collapsed;
            this.signButton.IsEnabled = false;
            this.certSplitButton.IsEnabled = false;
            this.mobileSignButton.IsEnabled = false;

            SetBtnSigParamsEnabled?.Invoke(false);
        }

        /// <summary>
        /// With hideButtons true, it swaps the certificate and mobile buttons for the wait panel
        /// showing message. Otherwise it hides the wait panel and restores the two buttons only
        /// when isSigned is false. In the signed state they stay collapsed, as SetSignState left
        /// them.
        /// </summary>
        private void SetBtnSignBtnOpenVisibility(bool hideButtons, bool isSigned, string message = null) {
            if (hideButtons) {
                this.certSplitButton.Visibility = Visibility.Collapsed;
                this.mobileSignButton.Visibility = Visibility.Collapsed;
                this.waitText.Text = message;
                this.waitPanel.Visibility = Visibility.Visible;
                return;
            }

            if (!isSigned) {
                this.certSplitButton.Visibility = Visibility.Visible;
                // The mobile button needs both the configuration switch and the absence of a block
                // from SetMobileSigningBlocked.
                if (ConfigReader.AllowMobileSigning && !mobileSigningBlocked) {
                    this.mobileSignButton.Visibility = Visibility.Visible;
                } else {
                    this.mobileSignButton.Visibility = Visibility.Collapsed;
                }
            }

            this.waitPanel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Switches the whole control between two states. Signed makes signButton the default
        /// button, hides the certificate and mobile buttons, and gives the cancel button the signed
        /// context menu. Unsigned rebuilds the stored-certificate dropdown and chooses the split
        /// button's default certificate and click handler. Both branches refresh the parameters
        /// text through signatureDone.
        /// </summary>
        private void SetSignState(bool signedState) {
            if (signedState) {
                this.statusLabel.Content = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671059788));
                AutomationProperties.SetHelpText(this, LanguageReader.GetString(global::StringDecoder.DecodeString(-1671059788)));
                // The status colour is opaque RGB(0,112,60) in the signed state and RGB(208,25,15)
                // in the unsigned branch below.
                this.statusLabel.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)0, (byte)112, (byte)60));
                this.statusImage.Source = this.FindResource(global::StringDecoder.DecodeString(-1671059810)) as ImageSource;
                this.signButton.Visibility = Visibility.Visible;

                this.certSplitButton.IsDefault = false;
                this.signButton.IsDefault = true;

                this.certSplitButton.Visibility = Visibility.Collapsed;
                this.mobileSignButton.Visibility = Visibility.Collapsed;

                // Focus moves to signButton so that pressing Enter confirms the finished
                // signature.
                this.signButton.Focus();

                SetBtnSignedXmlEnabled?.Invoke(true);

                ContextMenu signedContextMenu = this.Resources[global::StringDecoder.DecodeString(-1671059723)] as ContextMenu;
                this.cancelSplitButton.Content = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671059737));
                this.cancelSplitButton.DropDownContextMenu = signedContextMenu;

                // certificateBase64 was filled by BuildStringPapObject during signing. An empty
                // value is passed as null, which makes signatureDone show placeholders.
                signatureDone(string.IsNullOrWhiteSpace(this.certificateBase64) ? null : Convert.FromBase64String(this.certificateBase64), this.signatureValueBase64);
                return;
            }

            // Cleared before signatureDone runs so the parameters text shows the placeholder
            // instead of a stale time.
            signingTime = DateTime.MinValue;

            signatureDone(null, null);

            this.statusLabel.Content = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671060169));
            AutomationProperties.SetHelpText(this, LanguageReader.GetString(global::StringDecoder.DecodeString(-1671060169)));
            this.statusLabel.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)208, (byte)25, (byte)15));
            this.statusImage.Source = this.FindResource(global::StringDecoder.DecodeString(-1671060197)) as ImageSource;
            this.signButton.IsDefault = false;
            this.signButton.Visibility = Visibility.Collapsed;
            this.certSplitButton.Visibility = Visibility.Visible;
            this.certSplitButton.IsDefault = true;
            this.certSplitButton.Tag = null;

            SetBtnSignedXmlEnabled?.Invoke(false);

            // The cache is pruned relative to the current time before it is read, so the menu is
            // built only from the certificates that remain.
            CacheManager.CleanInvalidStoredSigningCertificates(DateTime.Now);

            List<StoredSigningCertificate> storedSigningCertificates = CacheManager.GetStoredSigningCertificates();
            if (storedSigningCertificates != null && storedSigningCertificates.Count > 0) {
                // Item 0 of this menu is the fixed entry labelled in SetControlTexts. Every item
                // after it is removed. For example, with 1 fixed item, 3 old certificates and a
                // separator, the loop runs 4 times and leaves 1 item.
                ContextMenu signingContextMenu = this.Resources[global::StringDecoder.DecodeString(-1671060107)] as ContextMenu;
                // Pre refresh history certifikatov 
                while (signingContextMenu.Items.Count > 1) signingContextMenu.Items.RemoveAt(1);

                if (storedSigningCertificates != null && storedSigningCertificates.Count > 0) {
                    string accessibilityName;
                    foreach (StoredSigningCertificate storedSigningCertificate in storedSigningCertificates) {
                        accessibilityName = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671060123)) + storedSigningCertificate.SubjectName;

                        string formattedSignerName = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671060123)) + storedSigningCertificate.SubjectName;

                        // Names over 43 characters are cut to 40 characters plus a fixed suffix.
                        // For example, a 50-character label shows 40 characters plus the suffix,
                        // and the tooltip keeps the full details.
                        if (formattedSignerName.Length > 43) {
                            formattedSignerName = formattedSignerName.Substring(0, 40) + global::StringDecoder.DecodeString(-1671059696);
                        }

                        ToolTip toolTip = new ToolTip();
                        toolTip.Content = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671060129)) + global::StringDecoder.DecodeString(-1671058959) + storedSigningCertificate.SubjectName +
                                          global::StringDecoder.DecodeString(-1671060074) + LanguageReader.GetString(global::StringDecoder.DecodeString(-1671060066)) + global::StringDecoder.DecodeString(-1671058959) + storedSigningCertificate.IssuerName +
                                          global::StringDecoder.DecodeString(-1671060074) + LanguageReader.GetString(global::StringDecoder.DecodeString(-1671060010)) + global::StringDecoder.DecodeString(-1671058959) + storedSigningCertificate.NotAfter.ToString(global::StringDecoder.DecodeString(-1671060440)) +
                                          global::StringDecoder.DecodeString(-1671060074) + LanguageReader.GetString(global::StringDecoder.DecodeString(-1671060453)) + global::StringDecoder.DecodeString(-1671058959) + storedSigningCertificate.CertificateType;
                        toolTip.FlowDirection = System.Windows.FlowDirection.LeftToRight;
                        if (toolTip.Content == null) {
                            toolTip = null;
                        }

                        // The default certificate is the one with the latest LastUsed among those
                        // that pass the filter rules. For example, if A was used Monday and B on
                        // Wednesday and both pass, A is taken first and then replaced by B. If B
                        // fails the rules, A stays.
                        if (this.certSplitButton.Tag == null || ((StoredSigningCertificate)this.certSplitButton.Tag).LastUsed < storedSigningCertificate.LastUsed) {
                            List<CertificateRule> certRules = null;
                            // Rules apply only when certFilterName names a filter that exists in
                            // ConfigReader.CertFilters. Otherwise every stored certificate may
                            // become the default.
                            if (!string.IsNullOrWhiteSpace(this.certFilterName) && ConfigReader.CertFilters.ContainsKey(this.certFilterName)) {
                                certRules = ConfigReader.CertFilters[this.certFilterName].Rules;
                            }
                            // The stored DER data is decoded into an X509Certificate2 so it can be
                            // checked against the same rules frmEnumCerts uses.
                            if (certRules == null || frmEnumCerts.CheckCertificateRules(new X509Certificate2(Convert.FromBase64String(storedSigningCertificate.DataB64)), certRules)) {
                                this.certSplitButton.Content = formattedSignerName;
                                this.certSplitButton.ToolTip = toolTip;
                                this.certSplitButton.Tag = storedSigningCertificate;
                                AutomationProperties.SetName(this.certSplitButton, accessibilityName);
                            }
                        }

                        // Every stored certificate gets a menu item, even one that failed the
                        // filter rules. The rules only decide which one becomes the split button's
                        // default.
                        MenuItem storedMenuItem = new MenuItem();
                        storedMenuItem.Style = this.FindResource(global::StringDecoder.DecodeString(-1671060387)) as Style;
                        storedMenuItem.Header = formattedSignerName;
                        storedMenuItem.ToolTip = toolTip;
                        storedMenuItem.Tag = storedSigningCertificate;
                        storedMenuItem.Click += StoredCertificateMenuItem_Click;
                        signingContextMenu.Items.Add(storedMenuItem);
                    }

                    // The separator goes in at index 1, after the items have been added, so it
                    // ends up between the fixed entry and the stored certificates.
                    signingContextMenu.Items.Insert(1, new Separator());
                    this.certSplitButton.DropDownContextMenu = signingContextMenu;

                    // With a default chosen, a click on the split button signs with that stored
                    // certificate. Removing both handlers first keeps repeated SetSignState calls
                    // from stacking handlers, because removing a handler that is not attached does
                    // nothing.
                    if (this.certSplitButton.Tag != null) {
                        this.certSplitButton.Click -= btn_Save_Click;
                        this.certSplitButton.Click -= StoredCertificateMenuItem_Click;
                        this.certSplitButton.Click += StoredCertificateMenuItem_Click;
                    }
                }
            } else {
                // Without stored certificates, the split button has no dropdown and its click
                // opens the full certificate dialog through btn_Save_Click.
                this.certSplitButton.Content = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671060297));
                this.certSplitButton.ToolTip = null;
                this.certSplitButton.DropDownContextMenu = null;
                this.certSplitButton.Click -= btn_Save_Click;
                this.certSplitButton.Click -= StoredCertificateMenuItem_Click;
                this.certSplitButton.Click += btn_Save_Click;
            }

            // configuration option to disable displaying the button
            if (ConfigReader.AllowMobileSigning && !mobileSigningBlocked) {
                this.mobileSignButton.Visibility = Visibility.Visible;
            } else {
                this.mobileSignButton.Visibility = Visibility.Collapsed;
            }
            // Restores the cancel button's unsigned label and removes the signed-state menu that
            // the other branch attached.
            this.cancelSplitButton.Content = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671060312));
            this.cancelSplitButton.DropDownContextMenu = null;
        }

        /// <summary>
        /// Linear search that returns the first host whose TypeName matches exactly. On a miss it
        /// sets the out value to null and returns false.
        /// </summary>
        private bool GetPluginHost(string objectTypeName, out PluginHost pluginHost) {
            foreach (PluginHost availablePluginHost in this.pluginHosts) {
                if (availablePluginHost.TypeName == objectTypeName) {
                    pluginHost = availablePluginHost;
                    return true;
                }
            }
            pluginHost = null;
            return false;
        }

        /// <summary>
        /// The button text is written with the same format string that btn_Save_Click,
        /// StoredCertificateMenuItem_Click, BuildStringSigPolicyId and signingTimeButton_Click use
        /// to parse it back. That shared format is what lets the displayed text serve as the chosen
        /// signing time.
        /// </summary>
        private void SetSigningTimeVisible(bool visible) {
            if (visible) {
                this.signingTimeButton.Visibility = Visibility.Visible;
                this.signingTimeButton.Content = DateTime.Now.ToString(global::StringDecoder.DecodeString(-1671058917));
                // The timer rewrites the text once per second, so while it runs the signing time
                // follows the clock.
                this.clockTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                this.clockTimer.Interval = new TimeSpan(0, 0, 1); //1 seconds interval
                this.clockTimer.Start();
                return;
            }

            this.signingTimeButton.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Scans the finished XML with a streaming reader and returns false at the first repeated
        /// value of the attribute read into id. BuildStringPapObject, BuildStringSDO and
        /// CreateObjectTimeStamp write that same attribute name. For example, two such elements
        /// both carrying the value X give false. Elements outside the three namespaces, such as
        /// plugin content, are ignored.
        /// </summary>
        private bool CheckReferencesUniqueness(string xml) {
            Hashtable ht = new Hashtable();

            XmlTextReader reader = new XmlTextReader(new StringReader(xml));
            // With the resolver set to null, the reader does not fetch external resources
            // referenced by the text.
            reader.XmlResolver = null;
            bool unique = true;

            while (reader.Read()) {
                if (reader.NodeType == XmlNodeType.Element) {
                    if (reader.NamespaceURI == this.signatureForm || reader.NamespaceURI == this.XMLDSNS || reader.NamespaceURI == this.XADESNS) {
                        string id = reader.GetAttribute(global::StringDecoder.DecodeString(-1671054387));
                        if (id != null) {
                            if (ht.ContainsKey(id)) {
                                unique = false;
                                break;
                            } else ht.Add(id, id);
                        }
                    }
                }
            }

            return unique;
        }

        /// <summary>
        /// Writes localized labels and accessibility names. It indexes the context menu resources
        /// directly, so it requires the save menu to have at least two MenuItems and the signing
        /// menu at least one MenuItem at index 0.
        /// </summary>
        private void SetControlTexts() {
            signingTimeButton.ToolTip = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671060337));
            AutomationProperties.SetName(this.signingTimeButton, LanguageReader.GetString(global::StringDecoder.DecodeString(-1671060337)));

            this.certSplitButton.Content = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671060297));
            AutomationProperties.SetName(this.certSplitButton, LanguageReader.GetString(global::StringDecoder.DecodeString(-1671060297)));
            this.mobileSignButton.Content = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671060266));
            AutomationProperties.SetName(this.mobileSignButton, LanguageReader.GetString(global::StringDecoder.DecodeString(-1671060266)));

            this.cancelSplitButton.Content = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671060312));

            this.signButton.Content = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671054530));
            this.signButton.ToolTip = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671054575));
            this.statusLabel.Content = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671054475));

            ContextMenu saveCM = this.Resources[global::StringDecoder.DecodeString(-1671059723)] as ContextMenu;
            ((MenuItem)saveCM.Items[0]).Header = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671059737));
            ((MenuItem)saveCM.Items[1]).Header = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671054485));

            ContextMenu signingCM = this.Resources[global::StringDecoder.DecodeString(-1671060107)] as ContextMenu;
            ((MenuItem)signingCM.Items[0]).Header = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671060297));

            this.infoText.Text = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671054413));
            AutomationProperties.SetHelpText(this.infoText, LanguageReader.GetString(global::StringDecoder.DecodeString(-1671054413)));

            this.detailsText.Text = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671054445));
            AutomationProperties.SetName(this.detailsLink, LanguageReader.GetString(global::StringDecoder.DecodeString(-1671054351)));
        }

        /// <summary>
        /// Builds the fragment that callers name keyInfo: the certificate in base64, its issuer
        /// with the decimal serial number, and the subject formatted on one line. The element's
        /// attribute value comes from the elementIds entry that the third signed-info reference
        /// points to. As a side effect it sets subjectName and certificateBase64, which
        /// GetSubjectName, GetCertificateBase64 and SetSignState read.
        /// </summary>
        private string BuildStringPapObject(byte[] signerCertRaw) {
            StringWriter writer = new StringWriter();
            X509Certificate2 signerCert = new X509Certificate2(signerCertRaw);

            XmlTextWriter xtw = new XmlTextWriter(writer);
            xtw.WriteStartElement(global::StringDecoder.DecodeString(-1671054382));
            // This elementIds entry is cast to string and not read with ?. as most other entries
            // are.
            xtw.WriteAttributeString(global::StringDecoder.DecodeString(-1671054387), (string)elementIds[global::StringDecoder.DecodeString(-1671054796)]);
            xtw.WriteAttributeString(global::StringDecoder.DecodeString(-1671054801), this.XMLDSNS);
            xtw.WriteAttributeString(global::StringDecoder.DecodeString(-1671065976), this.signatureForm);

            xtw.WriteStartElement(global::StringDecoder.DecodeString(-1671054833));

            xtw.WriteElementString(global::StringDecoder.DecodeString(-1671054727), Core.FormatBase64(signerCertRaw));

            xtw.WriteStartElement(global::StringDecoder.DecodeString(-1671054768));
            xtw.WriteElementString(global::StringDecoder.DecodeString(-1671054774), signerCert.Issuer);
            xtw.WriteElementString(global::StringDecoder.DecodeString(-1671054686), Core.GetSerialNumberDec(signerCert));
            xtw.WriteEndElement();

            // Format(false) renders the distinguished name on a single line.
            xtw.WriteElementString(global::StringDecoder.DecodeString(-1671054716), signerCert.SubjectName.Format(false));

            xtw.WriteEndElement();

            xtw.WriteEndElement();
            xtw.Close();

            subjectName = signerCert.Subject;
            certificateBase64 = Convert.ToBase64String(signerCertRaw);

            return writer.ToString();
        }

        /// <summary>
        /// Builds the signed info as plain string concatenation. It holds the signature method,
        /// then a reference digesting the canonicalized signedProperties, then the plugin
        /// references verbatim, then a reference digesting signatureProperties, then one digesting
        /// keyInfo. Each digest is computed over the exact string later placed in the signature by
        /// BuildStringSignature, so those strings must not change between the two calls.
        /// </summary>
        private string BuildStringSigningInfo(string signatureMethodUri, string signedProperties, string keyInfo, string signatureProperties) {
            StringBuilder sb = new StringBuilder();

            sb.Append(global::StringDecoder.DecodeString(-1671054593) + this.XMLDSNS + global::StringDecoder.DecodeString(-1671057350) + this.signatureForm + global::StringDecoder.DecodeString(-1671054646));
            sb.Append(global::StringDecoder.DecodeString(-1671055043));

            sb.Append(global::StringDecoder.DecodeString(-1671055011) + signatureMethodUri + global::StringDecoder.DecodeString(-1671054917));
            // The two elementIds entries here name this reference and its target. The target is
            // the same entry BuildStringSigPolicyId uses as its element's id, which ties this
            // digest to that fragment.
            sb.Append(global::StringDecoder.DecodeString(-1671054852) + elementIds[global::StringDecoder.DecodeString(-1671054889)]?.ToString() + global::StringDecoder.DecodeString(-1671055304) + elementIds[global::StringDecoder.DecodeString(-1671055237)]?.ToString() + global::StringDecoder.DecodeString(-1671054646));
            sb.Append(global::StringDecoder.DecodeString(-1671055291));

            // The digest is taken over the canonicalized form of signedProperties, not over the
            // raw string, with the algorithm chosen at construction.
            sb.Append(global::StringDecoder.DecodeString(-1671055145) + Core.GetDigestAlgUri(this.digestAlg) + global::StringDecoder.DecodeString(-1671053520) + Core.ComputeDigest(Core.Canonicalize(signedProperties), this.digestAlg) + global::StringDecoder.DecodeString(-1671053547));
            sb.Append(global::StringDecoder.DecodeString(-1671053555));

            // Plugin references are inserted between the signed-properties and
            // signature-properties references, in the order the plugins were loaded.
            foreach (string referenceString in this.dsReferences) {
                sb.Append(referenceString);
            }
            // Targets the elementIds entry that BuildStringSigningCertificateObject uses as its
            // element's id.
            sb.Append(global::StringDecoder.DecodeString(-1671054852) + elementIds[global::StringDecoder.DecodeString(-1671059866)]?.ToString() + global::StringDecoder.DecodeString(-1671053445) + elementIds[global::StringDecoder.DecodeString(-1671053393)]?.ToString() + global::StringDecoder.DecodeString(-1671054646));
            sb.Append(global::StringDecoder.DecodeString(-1671055291));

            sb.Append(global::StringDecoder.DecodeString(-1671055145) + Core.GetDigestAlgUri(this.digestAlg) + global::StringDecoder.DecodeString(-1671053520) + Core.ComputeDigest(Core.Canonicalize(signatureProperties), this.digestAlg) + global::StringDecoder.DecodeString(-1671053547));
            sb.Append(global::StringDecoder.DecodeString(-1671053555));

            // The opening of the keyInfo reference depends on signatureForm. Two values share one
            // fragment and a third uses another. Both point at the elementIds entry written on
            // BuildStringPapObject's element.
            if (this.signatureForm == global::StringDecoder.DecodeString(-1671065861) || this.signatureForm == global::StringDecoder.DecodeString(-1671066311))
                sb.Append(global::StringDecoder.DecodeString(-1671054852) + elementIds[global::StringDecoder.DecodeString(-1671059917)]?.ToString() + global::StringDecoder.DecodeString(-1671053430) + elementIds[global::StringDecoder.DecodeString(-1671054796)]?.ToString() + global::StringDecoder.DecodeString(-1671054646));
            else if (this.signatureForm == global::StringDecoder.DecodeString(-1671066241))
                sb.Append(global::StringDecoder.DecodeString(-1671054852) + elementIds[global::StringDecoder.DecodeString(-1671059917)]?.ToString() + global::StringDecoder.DecodeString(-1671066179) + elementIds[global::StringDecoder.DecodeString(-1671054796)]?.ToString() + global::StringDecoder.DecodeString(-1671054646));
            sb.Append(global::StringDecoder.DecodeString(-1671055291));

            sb.Append(global::StringDecoder.DecodeString(-1671055145) + Core.GetDigestAlgUri(this.digestAlg) + global::StringDecoder.DecodeString(-1671053520) + Core.ComputeDigest(Core.Canonicalize(keyInfo), this.digestAlg) + global::StringDecoder.DecodeString(-1671053547));
            sb.Append(global::StringDecoder.DecodeString(-1671053365));

            return sb.ToString();
        }
        /// <summary>
        /// Wraps signedProperties in an element carrying XADESNS, whose target is the signature's
        /// elementIds entry. The fragment is embedded by BuildStringSignature alongside the signed
        /// info that digested signedProperties.
        /// </summary>
        private string BuildStringPapData(string signedProperties) {
            string objectStr = global::StringDecoder.DecodeString(-1671054074);
            // The target is the same elementIds entry BuildStringSignature uses for the signature
            // element and BuildStringSigningCertificateObject uses for its targets.
            objectStr = objectStr + global::StringDecoder.DecodeString(-1671053968) + this.XADESNS + global::StringDecoder.DecodeString(-1671054016) + elementIds[global::StringDecoder.DecodeString(-1671053902)]?.ToString() + global::StringDecoder.DecodeString(-1671054646);
            objectStr += signedProperties;
            objectStr += global::StringDecoder.DecodeString(-1671053908);
            objectStr += global::StringDecoder.DecodeString(-1671053944);

            return objectStr;
        }
        /// <summary>
        /// Builds the fragment the callers name signedProperties. It holds an optional signing
        /// time, the digest of the raw certificate with issuer and serial, the policy identifier
        /// and its digest, and the plugins' data object formats. It also sets signingTime, which
        /// signatureDone later displays.
        /// </summary>
        private string BuildStringSigPolicyId(byte[] signerCertRaw) {
            string objectStr = global::StringDecoder.DecodeString(-1671053851) + elementIds[global::StringDecoder.DecodeString(-1671055237)]?.ToString() + global::StringDecoder.DecodeString(-1671053882) + this.XMLDSNS + global::StringDecoder.DecodeString(-1671054285) + this.XADESNS + global::StringDecoder.DecodeString(-1671057350) + this.signatureForm + global::StringDecoder.DecodeString(-1671054646);
            objectStr += global::StringDecoder.DecodeString(-1671054295);

            // The issuer and serial are written with an XmlTextWriter so that the issuer text is
            // escaped.
            X509Certificate2 signerCert = new X509Certificate2(signerCertRaw);
            StringWriter writer = new StringWriter();
            XmlTextWriter xtw = new XmlTextWriter(writer);
            xtw.WriteStartElement(global::StringDecoder.DecodeString(-1671054223));
            xtw.WriteElementString(global::StringDecoder.DecodeString(-1671054774), signerCert.Issuer);
            xtw.WriteElementString(global::StringDecoder.DecodeString(-1671054686), Core.GetSerialNumberDec(signerCert));
            xtw.WriteEndElement();
            xtw.Close();

            // Because the second operand only matters when the first is false, this reduces to:
            // the policy asks for a signing time, or the caller required one, or signatureForm is
            // one of two values. signatureDone uses the same condition, so the displayed
            // parameters match what was written.
            if (ConfigReader.SigPolicy.SignaturePolicySigningTime || !ConfigReader.SigPolicy.SignaturePolicySigningTime && this.signingTimeRequired || this.signatureForm == global::StringDecoder.DecodeString(-1671065861) || this.signatureForm == global::StringDecoder.DecodeString(-1671066241)) {
                // signingTimeButton is a UI element, so this method has to run on the dispatcher
                // thread. MobileSigningAsync calls it through Dispatcher.Invoke for this reason.
                if (signingTimeButton.Visibility == System.Windows.Visibility.Collapsed) {
                    // get signing time based on whether user is specifying time from local machine or specified time in settings window
                    signingTime = DateTime.Now;
                } else {
                    // A manual or clock time shown on the button is used when it parses with the
                    // shared format. Text that does not parse falls back to the current time
                    // instead of failing.
                    DateTime result = DateTime.MinValue;
                    if (DateTime.TryParseExact(signingTimeButton.Content.ToString(), global::StringDecoder.DecodeString(-1671058917), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out result)) {
                        signingTime = result;
                    } else {
                        signingTime = DateTime.Now;
                    }
                }
                objectStr = objectStr + global::StringDecoder.DecodeString(-1671054232) + signingTime.ToString(global::StringDecoder.DecodeString(-1671066206)) + global::StringDecoder.DecodeString(-1671054161);
            }

            objectStr += global::StringDecoder.DecodeString(-1671054208);
            // The certificate digest uses the same algorithm as every other digest in the
            // signature, computed over the raw DER bytes passed in.
            objectStr = objectStr + global::StringDecoder.DecodeString(-1671054121) + Core.GetDigestAlgUri(this.digestAlg) + global::StringDecoder.DecodeString(-1671056606) + Core.FormatBase64(Core.ComputeDigest(signerCertRaw, this.digestAlg)) + global::StringDecoder.DecodeString(-1671056636);
            objectStr += writer.ToString();
            objectStr += global::StringDecoder.DecodeString(-1671056535);

            objectStr += global::StringDecoder.DecodeString(-1671056450);
            objectStr = objectStr + global::StringDecoder.DecodeString(-1671056391) + ConfigReader.SigPolicy.SignaturePolicyIdentifier + global::StringDecoder.DecodeString(-1671056435);
            // Requires SignaturePolicyDigestValues to hold an entry for the chosen digest
            // algorithm's URI. Only the digest for that algorithm is written.
            objectStr = objectStr + global::StringDecoder.DecodeString(-1671056877) + Core.GetDigestAlgUri(this.digestAlg) + global::StringDecoder.DecodeString(-1671053520) + Core.FormatBase64(ConfigReader.SigPolicy.SignaturePolicyDigestValues[Core.GetDigestAlgUri(this.digestAlg)]) + global::StringDecoder.DecodeString(-1671056789);
            objectStr += global::StringDecoder.DecodeString(-1671056711);

            objectStr += global::StringDecoder.DecodeString(-1671056646);

            // Data object formats are appended verbatim in plugin order.
            foreach (string objectAttribute in this.dataObjectFormats)
                objectStr += objectAttribute;

            objectStr += global::StringDecoder.DecodeString(-1671056996);

            return objectStr;
        }
        /// <summary>
        /// Builds the fragment the callers name signatureProperties. Its element id is the
        /// elementIds entry the second signed-info reference targets. It lists name and version
        /// pairs: first this signer's type name with the executing assembly's version, then each
        /// plugin host, then each entry of scds. Local signing passes null for scds. Mobile signing
        /// passes one pair with the remote app's name and version.
        /// </summary>
        private string BuildStringSigningCertificateObject(Dictionary<string, string> scds) {
            string objectStr = global::StringDecoder.DecodeString(-1671056935) + elementIds[global::StringDecoder.DecodeString(-1671053393)]?.ToString() + global::StringDecoder.DecodeString(-1671053882) + this.XMLDSNS + global::StringDecoder.DecodeString(-1671057350) + this.signatureForm + global::StringDecoder.DecodeString(-1671054646);
            objectStr = objectStr + global::StringDecoder.DecodeString(-1671057391) + elementIds[global::StringDecoder.DecodeString(-1671053902)]?.ToString() + global::StringDecoder.DecodeString(-1671054646);
            objectStr = objectStr + global::StringDecoder.DecodeString(-1671057281) + this.signatureForm + global::StringDecoder.DecodeString(-1671057315);
            objectStr += global::StringDecoder.DecodeString(-1671057230);
            objectStr = objectStr + global::StringDecoder.DecodeString(-1671057391) + elementIds[global::StringDecoder.DecodeString(-1671053902)]?.ToString() + global::StringDecoder.DecodeString(-1671054646);
            objectStr += global::StringDecoder.DecodeString(-1671057264);
            objectStr += global::StringDecoder.DecodeString(-1671057270);
            // typeof(XadesSig).FullName and the executing assembly version identify the signing
            // component in the signed output.
            objectStr = objectStr + global::StringDecoder.DecodeString(-1671057171) + typeof(XadesSig).FullName + global::StringDecoder.DecodeString(-1671057212);
            objectStr = objectStr + global::StringDecoder.DecodeString(-1671055554) + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + global::StringDecoder.DecodeString(-1671055598);
            objectStr += global::StringDecoder.DecodeString(-1671055503);

            // Every available plugin host is listed, including plugins with no object in this
            // signature.
            foreach (PluginHost availablePluginHost in this.pluginHosts) {
                objectStr += global::StringDecoder.DecodeString(-1671057270);
                objectStr = objectStr + global::StringDecoder.DecodeString(-1671057171) + availablePluginHost.TypeName + global::StringDecoder.DecodeString(-1671057212);
                objectStr = objectStr + global::StringDecoder.DecodeString(-1671055554) + availablePluginHost.PluginVersion + global::StringDecoder.DecodeString(-1671055598);
                objectStr += global::StringDecoder.DecodeString(-1671055503);
            }

            // A null scds adds nothing, which is how the local path leaves out remote application
            // details.
            if (scds != null) {
                foreach (KeyValuePair<string, string> scdEnvelope in scds) {
                    objectStr += global::StringDecoder.DecodeString(-1671057270);
                    objectStr = objectStr + global::StringDecoder.DecodeString(-1671057171) + scdEnvelope.Key + global::StringDecoder.DecodeString(-1671057212);
                    objectStr = objectStr + global::StringDecoder.DecodeString(-1671055554) + scdEnvelope.Value + global::StringDecoder.DecodeString(-1671055598);
                    objectStr += global::StringDecoder.DecodeString(-1671055503);
                }
            }

            objectStr += global::StringDecoder.DecodeString(-1671055509);
            objectStr += global::StringDecoder.DecodeString(-1671057230);
            objectStr += global::StringDecoder.DecodeString(-1671055540);

            return objectStr;
        }
        /// <summary>
        /// Assembles the signature string in a fixed order: the signature element opening with the
        /// signature's elementIds entry, signedInfo verbatim, the signature value, keyInfo, the
        /// wrapped signedProperties, signatureProperties in its own object, and an object holding
        /// all manifests when there are any. signedInfo must be the same string that was
        /// canonicalized and signed.
        /// </summary>
        private string BuildStringSignature(string keyInfo, string signedProperties, string signedInfo, string signaturevalue, string signatureProperties) {
            string sigStr = global::StringDecoder.DecodeString(-1671055444) + elementIds[global::StringDecoder.DecodeString(-1671053902)]?.ToString() + global::StringDecoder.DecodeString(-1671053882) + this.XMLDSNS + global::StringDecoder.DecodeString(-1671054646);
            sigStr += signedInfo;
            // The signature value's identifier is derived from the same elementIds entry as the
            // signature element.
            sigStr = sigStr + global::StringDecoder.DecodeString(-1671055481) + elementIds[global::StringDecoder.DecodeString(-1671053902)]?.ToString() + global::StringDecoder.DecodeString(-1671055387) + signaturevalue + global::StringDecoder.DecodeString(-1671055406);
            sigStr += keyInfo;
            sigStr += BuildStringPapData(signedProperties);
            sigStr = sigStr + global::StringDecoder.DecodeString(-1671054074) + signatureProperties + global::StringDecoder.DecodeString(-1671053944);

            // The manifests wrapper is emitted only when at least one plugin supplied a manifest,
            // so there is never an empty wrapper.
            if (this.dsManifests.Count > 0) {
                sigStr += global::StringDecoder.DecodeString(-1671054074);
                foreach (string manifestString in this.dsManifests) {
                    sigStr += manifestString;
                }
                sigStr += global::StringDecoder.DecodeString(-1671053944);
            }

            sigStr += global::StringDecoder.DecodeString(-1671055817);

            return sigStr;
        }
        /// <summary>
        /// Writes the outer element with signatureForm as an attribute value, then the optional id
        /// and TSA attributes, then the plugin objects and the signature. WriteRaw inserts the
        /// fragments without escaping or checking them, so they must already be well-formed XML.
        /// </summary>
        private string BuildStringSDO(string signature) {
            StringWriter writer = new StringWriter();
            XmlTextWriter xtw = new XmlTextWriter(writer);

            xtw.WriteStartElement(global::StringDecoder.DecodeString(-1671066231));
            xtw.WriteAttributeString(global::StringDecoder.DecodeString(-1671065976), this.signatureForm);

            // The id attribute is written only when the elementIds entry is a non-empty string.
            // Otherwise the element has no such attribute.
            if (!String.IsNullOrEmpty((string)elementIds[global::StringDecoder.DecodeString(-1671066143)]))
                xtw.WriteAttributeString(global::StringDecoder.DecodeString(-1671054387), (string)elementIds[global::StringDecoder.DecodeString(-1671066143)]);

            // The TSA URL and default hash algorithm are written only when they are non-empty.
            if (!String.IsNullOrEmpty(this.tsaUrl))
                xtw.WriteAttributeString(global::StringDecoder.DecodeString(-1671066148), this.tsaUrl);
            if (!String.IsNullOrEmpty(this.tsaDefaultHashAlg))
                xtw.WriteAttributeString(global::StringDecoder.DecodeString(-1671066170), this.tsaDefaultHashAlg);

            // Plugin objects come before the signature, in the order the plugins were loaded.
            foreach (string objectString in this.dsObjects)
                xtw.WriteRaw(objectString);

            xtw.WriteRaw(signature);

            xtw.WriteEndElement();
            xtw.Close();
            return writer.ToString();
        }
        /// <summary>
        /// Builds the text shown as the signature parameters and stores it in signatureParameters.
        /// publicKey receives the certificate's DER bytes. When it is null, every
        /// certificate-dependent value and signatureValue become the same localized placeholder.
        /// The policy lines always come from ConfigReader.SigPolicy.
        /// </summary>
        private void signatureDone(byte[] publicKey, string signatureValue) {
            string parameters = String.Empty;
            string signatureAlgorithm = String.Empty;
            string issuer = String.Empty;
            string serialNumber = String.Empty;
            string subject = String.Empty;
            string signingTimeText = String.Empty;

            // Runs for the unsigned state, so the parameters show placeholders before any
            // certificate has been chosen.
            if (publicKey == null) {
                parameters = parameters + global::StringDecoder.DecodeString(-1671059509);

                signatureAlgorithm = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671055721));
                issuer = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671055721));
                serialNumber = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671055721));
                subject = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671055721));
                signatureValue = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671055721));
            } else {
                // signatureAlgUri was written by CheckAlgorithmConstraints during the last signing
                // attempt.
                signatureAlgorithm = this.signatureAlgUri;

                X509Certificate2 signCert = new X509Certificate2(publicKey);
                issuer = signCert.Issuer;
                serialNumber = Core.GetSerialNumberDec(signCert);
                subject = signCert.Subject;
            }

            // MinValue marks an unset time and shows the placeholder instead of a formatted date.
            if (this.signingTime != DateTime.MinValue) {
                signingTimeText = this.signingTime.ToString(global::StringDecoder.DecodeString(-1671058917));
            } else {
                signingTimeText = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671055721));
            }

            parameters = parameters + LanguageReader.GetString(global::StringDecoder.DecodeString(-1671055643)) + global::StringDecoder.DecodeString(-1671057996) + this.signatureForm + System.Environment.NewLine;
            parameters = parameters + global::StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(global::StringDecoder.DecodeString(-1671056072)) + global::StringDecoder.DecodeString(-1671056116) + System.Environment.NewLine;
            parameters = parameters + global::StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(global::StringDecoder.DecodeString(-1671056059)) + global::StringDecoder.DecodeString(-1671057996) + signatureAlgorithm + System.Environment.NewLine + System.Environment.NewLine;

            parameters = parameters + LanguageReader.GetString(global::StringDecoder.DecodeString(-1671055959)) + global::StringDecoder.DecodeString(-1671057996) + System.Environment.NewLine;

            parameters = parameters + global::StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(global::StringDecoder.DecodeString(-1671055876)) + global::StringDecoder.DecodeString(-1671057996) + ConfigReader.SigPolicy.SignaturePolicyIdentifier + System.Environment.NewLine;
            parameters = parameters + global::StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(global::StringDecoder.DecodeString(-1671055923)) + global::StringDecoder.DecodeString(-1671057996) + Core.GetDigestAlgUri(this.digestAlg) + System.Environment.NewLine;
            // Uses the same lookup by digest URI as BuildStringSigPolicyId, so an entry for the
            // chosen algorithm is required here too.
            parameters = parameters + global::StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(global::StringDecoder.DecodeString(-1671056379)) + global::StringDecoder.DecodeString(-1671057996) + ConfigReader.SigPolicy.SignaturePolicyDigestValues[Core.GetDigestAlgUri(this.digestAlg)] + System.Environment.NewLine;
            parameters = parameters + global::StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(global::StringDecoder.DecodeString(-1671056291)) + global::StringDecoder.DecodeString(-1671057996) + ConfigReader.SigPolicy.SignaturePolicyNotBefore.ToString(global::StringDecoder.DecodeString(-1671058917)) + System.Environment.NewLine;
            parameters = parameters + global::StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(global::StringDecoder.DecodeString(-1671056213)) + global::StringDecoder.DecodeString(-1671057996) + ConfigReader.SigPolicy.SignaturePolicyNotAfter.ToString(global::StringDecoder.DecodeString(-1671058917)) + System.Environment.NewLine;
            parameters = parameters + global::StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(global::StringDecoder.DecodeString(-1671056154)) + global::StringDecoder.DecodeString(-1671057996) + (ConfigReader.SigPolicy.SignaturePolicySigningTime ? LanguageReader.GetString(global::StringDecoder.DecodeString(-1671066868)) : LanguageReader.GetString(global::StringDecoder.DecodeString(-1671066832))) + System.Environment.NewLine;

            parameters = parameters + LanguageReader.GetString(global::StringDecoder.DecodeString(-1671066789)) + global::StringDecoder.DecodeString(-1671057996) + signatureValue + System.Environment.NewLine + System.Environment.NewLine;

            parameters = parameters + LanguageReader.GetString(global::StringDecoder.DecodeString(-1671066705)) + System.Environment.NewLine;
            parameters = parameters + global::StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(global::StringDecoder.DecodeString(-1671066626)) + global::StringDecoder.DecodeString(-1671057996) + issuer + System.Environment.NewLine;
            parameters = parameters + global::StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(global::StringDecoder.DecodeString(-1671066662)) + global::StringDecoder.DecodeString(-1671057996) + serialNumber + System.Environment.NewLine;
            parameters = parameters + global::StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(global::StringDecoder.DecodeString(-1671067092)) + global::StringDecoder.DecodeString(-1671057996) + subject + System.Environment.NewLine;

            // Matches the condition in BuildStringSigPolicyId, so the time line appears only when
            // a signing time was actually written.
            if (ConfigReader.SigPolicy.SignaturePolicySigningTime || !ConfigReader.SigPolicy.SignaturePolicySigningTime && this.signingTimeRequired || this.signatureForm == global::StringDecoder.DecodeString(-1671065861) || this.signatureForm == global::StringDecoder.DecodeString(-1671066241)) {
                parameters = parameters + System.Environment.NewLine + LanguageReader.GetString(global::StringDecoder.DecodeString(-1671067125)) + global::StringDecoder.DecodeString(-1671057996) + signingTimeText;
            }

            this.signatureParameters = parameters;
        }

        /// <summary>
        /// Parses signedData as an element fragment and selects the signed-content node with the
        /// XPath and prefixes registered below. It returns null when that node is missing.
        /// Otherwise it returns the C14N bytes of that node together with the namespace
        /// declarations inherited from its ancestors. ValidateTimeStamp hashes this output as the
        /// message imprint.
        /// </summary>
        public byte[] ExtractSignedContent() {
            // XmlNodeType.Element with a null context parses the string as an element fragment. A
            // null resolver keeps external resources from being fetched.
            XmlTextReader xtr = new XmlTextReader(this.signedData, XmlNodeType.Element, null);
            xtr.XmlResolver = null;
            xtr.Normalization = true;
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(xtr);
            xtr.Close();
            // The prefixes registered here are the ones the XPath below refers to. They need not
            // match the prefixes used inside signedData, because XPath matches on namespace URI.
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmldoc.NameTable);
            nsmgr.AddNamespace(global::StringDecoder.DecodeString(-1671067054), this.XADESNS);
            nsmgr.AddNamespace(global::StringDecoder.DecodeString(-1671067066), this.XMLDSNS);
            nsmgr.AddNamespace(global::StringDecoder.DecodeString(-1671067063), this.signatureForm);
            XmlNode signedContentNode = xmldoc.SelectSingleNode(global::StringDecoder.DecodeString(-1671066576), nsmgr);

            if (signedContentNode == null) return null;

            // Canonicalization errors, including the MemoryStream cast, are caught and reported as
            // a null result instead of an exception.
            try {
                return ((MemoryStream)Canonicalize(CanonicalizeInput(signedContentNode))).ToArray();
            } catch (Exception) {
                return null;
            }
        }
        /// <summary>
        /// Copies node into a standalone XmlDocument and adds to its root the namespace
        /// declarations that node relies on from its ancestors. Without them, canonicalizing the
        /// detached copy would drop inherited namespaces. Declarations are keyed by two fixed
        /// strings: one for an unprefixed ancestor, and the other followed by the prefix. The
        /// nearest ancestor wins when the same key appears more than once.
        /// </summary>
        private XmlDocument CanonicalizeInput(XmlNode node) {

            XmlNode tempNode;
            XmlTextReader reader;
            XmlDocument xdoc;

            Hashtable hashNamespace = new Hashtable();

            string prefix;
            int i;

            Hashtable hashretn = new Hashtable();
            tempNode = node;
            // The node is re-parsed from its OuterXml, and whitespace is preserved because C14N
            // output depends on it.
            reader = new XmlTextReader(tempNode.OuterXml, XmlNodeType.Element, null);
            reader.Normalization = true;
            xdoc = new XmlDocument();
            xdoc.PreserveWhitespace = true;
            xdoc.Load(reader);

            // Walks the ancestors upward, stopping below the document node. For each ancestor it
            // records its prefix key and namespace URI. Keys already recorded are skipped, so the
            // nearest binding is kept.
            while (tempNode.ParentNode != null && tempNode.ParentNode.NodeType != XmlNodeType.Document) // parent elements
            {
                tempNode = tempNode.ParentNode;
                if (tempNode.Prefix.Length == 0) prefix = global::StringDecoder.DecodeString(-1671066888);
                else prefix = global::StringDecoder.DecodeString(-1671066900) + tempNode.Prefix;
                if (!hashNamespace.Contains(prefix))
                    hashNamespace.Add(prefix, tempNode.NamespaceURI);
            }

            XmlAttribute attr;
            bool found;
            // XmlSpace.Preserve keeps whitespace while the copy is read element by element.
            XmlParserContext c = new XmlParserContext(null, null, null, XmlSpace.Preserve);
            reader = new XmlTextReader(xdoc.DocumentElement.OuterXml, XmlNodeType.Element, c);

            // For each element in the copy whose non-empty namespace URI is not yet the value of a
            // root attribute, if an ancestor bound the element's prefix key to that same URI, the
            // key and URI are added as a root attribute. For example, with an ancestor binding key
            // K to u1 and a descendant in u1 using that prefix, the root gains attribute K="u1",
            // and later elements in u1 are then skipped.
            while (reader.Read()) {
                if (reader.NodeType == XmlNodeType.Element) {
                    found = true;

                    // found turns false as soon as any root attribute's value equals the element's
                    // namespace URI, so each URI is added at most once.
                    for (i = 0; i < xdoc.DocumentElement.Attributes.Count & found; i++)
                        if (xdoc.DocumentElement.Attributes[i].Value == reader.NamespaceURI) found = false;

                    if (found == true && reader.NamespaceURI.Length != 0) {
                        if (reader.Prefix.Length == 0) prefix = global::StringDecoder.DecodeString(-1671066888);
                        else prefix = global::StringDecoder.DecodeString(-1671066900) + reader.Prefix;

                        if (hashNamespace.Contains(prefix) == true && (string)hashNamespace[prefix] == reader.NamespaceURI) {
                            attr = xdoc.CreateAttribute(prefix);
                            attr.Value = reader.NamespaceURI;
                            xdoc.DocumentElement.Attributes.Append(attr);
                        }
                    }//namespace is not null
                }
            }
            reader.Close();

            // Records the declaration-keyed attributes now on the root, so the second ancestor
            // walk does not add them again.
            tempNode = xdoc.DocumentElement;

            if (tempNode.Attributes != null)
                foreach (XmlAttribute attribute in tempNode.Attributes)
                    if (attribute.Name.StartsWith(global::StringDecoder.DecodeString(-1671066888)))
                        if (!hashretn.Contains(attribute.Name))
                            hashretn.Add(attribute.Name, attribute.Value);
            hashNamespace.Clear();

            // Get the parents result
            tempNode = node;
            // Second walk over every ancestor. It collects attributes whose names start with the
            // declaration key and that are not already on the root. The nearest ancestor wins for
            // each name, and the results are appended to the root below.
            while (tempNode.ParentNode != null) {
                tempNode = tempNode.ParentNode;
                if (tempNode.Attributes != null) {
                    foreach (XmlAttribute attribute in tempNode.Attributes) {
                        if (attribute.Name.StartsWith(global::StringDecoder.DecodeString(-1671066888))) {
                            if (!hashretn.Contains(attribute.Name)) {
                                if (!hashNamespace.Contains(attribute.Name)) {
                                    hashNamespace.Add(attribute.Name, attribute.Value);
                                }
                            }
                        }
                    }
                }
            }

            foreach (string key in hashNamespace.Keys) {
                attr = xdoc.CreateAttribute(key);
                attr.Value = (string)hashNamespace[key];
                xdoc.DocumentElement.Attributes.Append(attr);
            }
            return xdoc;
        }
        /// <summary>
        /// XmlDsigC14NTransform(false) is inclusive canonicalization with comments removed. The
        /// output stream holds the canonical bytes of the prepared document.
        /// </summary>
        private Stream Canonicalize(XmlDocument xdoc) {
            XmlDsigC14NTransform t = new XmlDsigC14NTransform(false);

            t.LoadInput(xdoc);
            return (Stream)t.GetOutput();
        }

        /// <summary>
        /// Checks a timestamp token against the signed output and, on success, stores the output
        /// with the timestamp added. The steps are: parse the token, validate it, switch to the TSA
        /// policy it names, recompute the imprint over ExtractSignedContent, check that the imprint
        /// algorithm is allowed, and compare. Any failure appends to errorLog, clears timeStampInfo
        /// and returns false.
        /// </summary>
        internal bool ValidateTimeStamp(byte[] origMessageImprint, byte[] tspToken) {
            try {
                string error = string.Empty;
                // There is nothing to timestamp until a signature exists, so an empty signedData
                // is rejected at once.
                if (String.IsNullOrWhiteSpace(this.signedData)) {
                    throw new Exception(global::StringDecoder.DecodeString(-1671066925));
                }

                this.timeStampInfo = Tsp.GetTimeStampTokenInfo(origMessageImprint, tspToken, out error);
                if (this.timeStampInfo == null) {
                    throw new Exception(error);
                }

                if (!Tsp.ValidateTimeStampToken(this.timeStampInfo.TsToken, out error)) {
                    throw new Exception(error);
                }

                // SetTsaPolicy must succeed before ConfigReader.TsaPolicy is read below. A policy
                // it does not know fails validation here.
                if (!ConfigReader.SetTsaPolicy(this.timeStampInfo.TsaPolicy)) {
                    throw new Exception(global::StringDecoder.DecodeString(-1671067342) + this.timeStampInfo.TsaPolicy + global::StringDecoder.DecodeString(-1671067363));
                }

                // The imprint is recomputed from the current signedData with the algorithm named
                // by the token. Any change to the signed content after signing therefore produces
                // a mismatch. Any exception on this path lands in the catch.
                string origMessageImprintValue = Convert.ToBase64String(Core.ComputeDigest(ExtractSignedContent(), this.timeStampInfo.MessageImprintDigestAlg));

                // The algorithm used in the token must be one the active TSA policy allows.
                // Otherwise the timestamp is refused even when the digests match.
                if (!ConfigReader.TsaPolicy.MessageImprintAlgorithmConstraints.Contains(Core.GetDigestAlgUri(this.timeStampInfo.MessageImprintDigestAlg))) {
                    throw new Exception(global::StringDecoder.DecodeString(-1671067388) + Core.GetDigestAlgUri(this.timeStampInfo.MessageImprintDigestAlg) + global::StringDecoder.DecodeString(-1671067295) + this.timeStampInfo.TsaPolicy + global::StringDecoder.DecodeString(-1671067363));
                }

                string tsMessageImprintValue = Convert.ToBase64String(this.timeStampInfo.MessageImprint);

                // Both digests are compared as base64 strings. For example, changing one byte of
                // the signed content changes the recomputed value, and the token is rejected.
                if (origMessageImprintValue != tsMessageImprintValue) {
                    throw new Exception(global::StringDecoder.DecodeString(-1671067320) + origMessageImprintValue + global::StringDecoder.DecodeString(-1671067217) + tsMessageImprintValue + global::StringDecoder.DecodeString(-1671067363));
                }

                // The timestamp is added to a copy. signedData keeps the untimestamped signature.
                this.timeStampedXml = AddObjectTimeStamp(this.timeStampInfo.TsToken);

                return true;
            } catch (Exception ex) {
                // errorLog is appended to here rather than replaced, and only the exception
                // message is kept.
                this.errorLog = this.errorLog + Environment.NewLine + global::StringDecoder.DecodeString(-1671067246) + ex.Message;

                this.timeStampInfo = null;

                return false;
            }
        }
        /// <summary>
        /// Re-parses signedData and appends the element built by CreateObjectTimeStamp to the node
        /// found by the first XPath. It returns the whole document's outer XML.
        /// </summary>
        private string AddObjectTimeStamp(byte[] embededTst) {
            XmlTextReader xtr = new XmlTextReader(this.signedData, XmlNodeType.Element, null);
            xtr.XmlResolver = null;
            xtr.Normalization = true;

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(xtr);
            xtr.Close();

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmldoc.NameTable);
            nsmgr.AddNamespace(global::StringDecoder.DecodeString(-1671067054), this.XADESNS);
            nsmgr.AddNamespace(global::StringDecoder.DecodeString(-1671067066), this.XMLDSNS);
            nsmgr.AddNamespace(global::StringDecoder.DecodeString(-1671067063), this.signatureForm);

            XmlNode unsignedProps = xmldoc.SelectSingleNode(global::StringDecoder.DecodeString(-1671067144), nsmgr);

            // The prefix is read from an existing node so that the new elements use the same
            // prefix already bound to XADESNS in the document.
            string xadesPrefix = xmldoc.SelectSingleNode(global::StringDecoder.DecodeString(-1671067193), nsmgr).GetPrefixOfNamespace(this.XADESNS);

            XmlNode timestamp = CreateObjectTimeStamp(xmldoc, xadesPrefix, embededTst);

            unsignedProps.AppendChild(timestamp);

            return xmldoc.DocumentElement.OuterXml;
        }
        private XmlNode CreateObjectTimeStamp(XmlDocument xmldoc, string xadesPrefix, byte[] embededTst) {
            // The timestamp element's attribute value is this signature entry followed by the same
            // fixed string used as that element's local name, so it shares the naming base of the
            // other ids.
            string signatureId = (string)elementIds[global::StringDecoder.DecodeString(-1671053902)];

            XmlElement unsignedDataObjectProperties = xmldoc.CreateElement(xadesPrefix, global::StringDecoder.DecodeString(-1671067613), this.XADESNS);
            XmlElement unsignedSignatureProperties = xmldoc.CreateElement(xadesPrefix, global::StringDecoder.DecodeString(-1671067622), this.XADESNS);
            XmlElement signatureTimeStamp = xmldoc.CreateElement(xadesPrefix, global::StringDecoder.DecodeString(-1671067548), this.XADESNS);
            // This is the same attribute name that CheckReferencesUniqueness inspects.
            signatureTimeStamp.SetAttribute(global::StringDecoder.DecodeString(-1671054387), signatureId + global::StringDecoder.DecodeString(-1671067548));
            XmlElement encapsulatedTimeStamp = xmldoc.CreateElement(xadesPrefix, global::StringDecoder.DecodeString(-1671067553), this.XADESNS);
            // Core.FormatBase64 encodes the token the same way the signature value and certificate
            // are encoded elsewhere.
            XmlText embededTstText = xmldoc.CreateTextNode(Core.FormatBase64(embededTst));
            encapsulatedTimeStamp.AppendChild(embededTstText);
            signatureTimeStamp.AppendChild(encapsulatedTimeStamp);
            unsignedSignatureProperties.AppendChild(signatureTimeStamp);
            unsignedDataObjectProperties.AppendChild(unsignedSignatureProperties);

            return unsignedDataObjectProperties;
        }

        /// <summary>
        /// Signs by choosing a certificate from the full certificate dialog. As an async void
        /// handler, it catches every exception itself and shows it. The finally restores the
        /// buttons based on whether a signature now exists, hides the overlay and keeps the window
        /// topmost. That finally also runs when the license check returns early.
        /// </summary>
        private async void btn_Save_Click(object sender, RoutedEventArgs e) {
            try {
                // The license is checked before any dialog or overlay appears. A false result ends
                // the click.
                if (!CheckLicense()) {
                    return;
                }

                MainWindowSwitcher.ShowOverlay();

                // The button text is used as the signing time only when the button is visible and
                // parses with the shared format. Otherwise the dialog checks certificates at the
                // current time.
                DateTime parsedSigningTime;
                DateTime? specifiedSigningTime = null;
                if (this.signingTimeButton.Visibility == Visibility.Visible && DateTime.TryParseExact(this.signingTimeButton.Content.ToString(), global::StringDecoder.DecodeString(-1671058917), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out parsedSigningTime)) {
                    specifiedSigningTime = parsedSigningTime;
                }

                // The signing time is passed to frmEnumCerts together with the revocation
                // settings, so certificate checks run for that moment.
                frmEnumCerts enumCertificates = new frmEnumCerts(this.certFilterName, specifiedSigningTime.HasValue ? specifiedSigningTime.Value : DateTime.Now, this.mustCheckRevocation, this.isDt, this.revocationDigestAlg);
                enumCertificates.Owner = Window.GetWindow(this);

                if (enumCertificates.ShowDialog() == true) {
                    await SignWithSmartCard(enumCertificates.SelectedCertificate, enumCertificates.SelectedProvider, enumCertificates.SelectedCkaId, enumCertificates.SupportedMechanisms);
                    // The selected certificate is cached only after signing produced a value and
                    // the dialog offered an entry to store. This keeps cancelled or failed
                    // attempts out of the stored-certificate menu.
                    if (!String.IsNullOrWhiteSpace(this.signatureValueBase64) && enumCertificates.StoredSigningCertificate != null) {
                        CacheManager.StoreSigningCertificate(enumCertificates.StoredSigningCertificate);
                    }
                }
            } catch (Exception ex) {
                this.errorLog = this.errorLog + Environment.NewLine + global::StringDecoder.DecodeString(-1671059366) + ex.ToString();
                Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(global::StringDecoder.DecodeString(-1671058515)), ex.ToString(), Tools.MessageType.Error);
            } finally {
                SetBtnSignBtnOpenVisibility(false, !String.IsNullOrWhiteSpace(this.signatureValueBase64), null);
                MainWindowSwitcher.HideOverlay();
                Window.GetWindow(this).Topmost = true;
            }
        }

        /// <summary>
        /// Signs with a stored certificate, coming from either the split button or a dropdown item.
        /// If the stored certificate can be used and passes the revocation check, it signs with it
        /// and refreshes its LastUsed value. If it fails either check, this falls back to the full
        /// certificate dialog, the same way btn_Save_Click works.
        /// </summary>
        private async void StoredCertificateMenuItem_Click(object sender, RoutedEventArgs e) {
            try {
                if (!CheckLicense()) {
                    return;
                }

                MainWindowSwitcher.ShowOverlay();

                DateTime parsedSigningTime;
                DateTime? specifiedSigningTime = null;
                if (this.signingTimeButton.Visibility == Visibility.Visible && DateTime.TryParseExact(this.signingTimeButton.Content.ToString(), global::StringDecoder.DecodeString(-1671058917), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out parsedSigningTime)) {
                    specifiedSigningTime = parsedSigningTime;
                }

                // The Tag holds the StoredSigningCertificate in both cases. SetSignState puts it
                // on the split button, and each dropdown item carries its own.
                object senderTag = (sender is Button) ? ((Button)sender).Tag : ((MenuItem)sender).Tag;
                StoredSigningCertificate storedSigningCertificate = senderTag as StoredSigningCertificate;
                SelectedCertificateResult tryResult = await frmEnumCerts.TryStoredCertificate(Window.GetWindow(this), specifiedSigningTime, storedSigningCertificate.CryptoServiceLocator);

                // A null result, or one with no IsSuccess value, ends the click without falling
                // back to the dialog.
                if (tryResult == null || !tryResult.IsSuccess.HasValue) {
                    return;
                }

                // The revocation check runs only when TryStoredCertificate succeeded. Because of
                // the && short-circuit, a failed try goes straight to the fallback.
                if (tryResult.IsSuccess == true && Tools.CheckCertificateRevocationStatus(Window.GetWindow(this), tryResult.SelectedCertificate, specifiedSigningTime, this.mustCheckRevocation, this.isDt, this.revocationDigestAlg, false)) {
                    await SignWithSmartCard(tryResult.SelectedCertificate, tryResult.SelectedProvider, tryResult.SelectedCkaId, tryResult.SupportedMechanisms);

                    // Setting LastUsed to now and saving it makes this certificate the split
                    // button's default the next time SetSignState(false) runs.
                    if (!String.IsNullOrWhiteSpace(this.signatureValueBase64)) {
                        storedSigningCertificate.LastUsed = DateTime.Now;
                        CacheManager.UpdateStoredSigningCertificateUsage(storedSigningCertificate);
                    }
                } else {
                    frmEnumCerts enumCertificates = new frmEnumCerts(this.certFilterName, specifiedSigningTime.HasValue ? specifiedSigningTime.Value : DateTime.Now, this.mustCheckRevocation, this.isDt, this.revocationDigestAlg);
                    enumCertificates.Owner = Window.GetWindow(this);

                    if (enumCertificates.ShowDialog() == true) {
                        await SignWithSmartCard(enumCertificates.SelectedCertificate, enumCertificates.SelectedProvider, enumCertificates.SelectedCkaId, enumCertificates.SupportedMechanisms);

                        if (!String.IsNullOrWhiteSpace(this.signatureValueBase64) && enumCertificates.StoredSigningCertificate != null) {
                            CacheManager.StoreSigningCertificate(enumCertificates.StoredSigningCertificate);
                        }
                    }
                }
            } catch (Exception ex) {
                this.errorLog = this.errorLog + Environment.NewLine + global::StringDecoder.DecodeString(-1671059366) + ex.ToString();
                Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(global::StringDecoder.DecodeString(-1671058515)), ex.ToString(), Tools.MessageType.Error);
            } finally {
                SetBtnSignBtnOpenVisibility(false, !String.IsNullOrWhiteSpace(this.signatureValueBase64), null);
                MainWindowSwitcher.HideOverlay();
                Window.GetWindow(this).Topmost = true;
            }
        }

        /// <summary>
        /// The local signing path. It shows the wait panel, builds the fragments, picks an
        /// algorithm allowed by the policy and the provider's mechanisms, canonicalizes and digests
        /// the signed info, and signs through the provider type. It then verifies the signature,
        /// assembles signedData and checks id uniqueness. Each failure shows a message and returns,
        /// except an unsupported algorithm, which throws to the calling handler.
        /// </summary>
        private async Task SignWithSmartCard(byte[] certificateBytes, ProviderBase provider, byte[] ckaId, List<string> supportedMechanisms) {
            X509Certificate2 selectedCertificate = new X509Certificate2(certificateBytes);
            string certificateNameToDisplay = frmEnumCerts.GetDisplayName(selectedCertificate.SubjectName);
            SetBtnSignBtnOpenVisibility(true, false, string.Format(LanguageReader.GetString(global::StringDecoder.DecodeString(-1671057641)), certificateNameToDisplay));

            // The short delay yields to the dispatcher so the wait panel is drawn before the
            // synchronous fragment building below.
            await Task.Delay(200);

            // keyInfo is built first because it sets certificateBase64 and subjectName.
            // signedProperties sets signingTime, which signatureDone displays after signing.
            string keyInfo = BuildStringPapObject(certificateBytes);
            string signedProperties = BuildStringSigPolicyId(certificateBytes);
            string signatureProperties = BuildStringSigningCertificateObject(null);

            List<string> unsupportedMechanisms = null;
            // Only Pkcs11Provider supplies disabled mechanisms. The other providers pass null.
            if (provider is Pkcs11Provider) {
                unsupportedMechanisms = ((Pkcs11Provider)provider).DisabledMechanisms;
            }

            string signatureAlgName;
            Core.SignatureAlgs selectedSignatureAlg;
            // signatureAlgUri and errorLog are written directly as out parameters, so a failure
            // message replaces any earlier text in errorLog.
            if (!Tools.CheckAlgorithmConstraints(certificateBytes, this.digestAlg, ConfigReader.SigPolicy == null ? ConfigReader.NoSigPolicy : ConfigReader.SigPolicy, supportedMechanisms, unsupportedMechanisms, out this.signatureAlgUri, out signatureAlgName, out selectedSignatureAlg, out this.errorLog)) {
                this.errorLog = global::StringDecoder.DecodeString(-1671057654) + this.errorLog;
                Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(global::StringDecoder.DecodeString(-1671058658)), this.errorLog, Tools.MessageType.Error);
                return;  // nemozno pouzit certifikat
            }

            string signedInfo = BuildStringSigningInfo(this.signatureAlgUri, signedProperties, keyInfo, signatureProperties);
            // An empty signed info disables signing entirely, unlike the other failures, which let
            // the user try again.
            if (signedInfo == string.Empty) {
                Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(global::StringDecoder.DecodeString(-1671058585)), this.errorLog, Tools.MessageType.Error);
                DisableCreateSignature();
                return;
            }

            // The exact canonical bytes read here are what gets signed and later verified. The
            // Pkcs12Provider path and verification take these bytes, while the other paths sign
            // their digest.
            Stream xmlStream = Core.Canonicalize(signedInfo);
            byte[] xmlBytes = new byte[xmlStream.Length];
            xmlStream.Read(xmlBytes, 0, xmlBytes.Length);
            xmlStream.Close();

            byte[] xmlDigest = null;
            // Only Core.SignatureAlgs.RSA is handled. Any other algorithm throws, and the calling
            // handler's catch shows the message.
            if (selectedSignatureAlg == Core.SignatureAlgs.RSA) {
                xmlDigest = Core.ComputeDigest(xmlBytes, this.digestAlg);
            } else {
                throw new Exception(string.Format(global::StringDecoder.DecodeString(-1671065651), selectedSignatureAlg));
            }

            byte[] signatureValue = null;

            // The Windows store provider receives both the digest and the canonical bytes.
            if (provider is WinSystemStoreProvider) {
                Core.SignResult signResult = await Core.Sign(certificateBytes, selectedSignatureAlg, xmlDigest, xmlBytes, this.digestAlg);
                signatureValue = signResult.Signature;

                MainWindowSwitcher.Window.Topmost = true;

                // Check if it was successful
                if (signatureValue == null) {
                    this.errorLog = this.errorLog + Environment.NewLine + global::StringDecoder.DecodeString(-1671057558) + signResult.ErrorMessage;
                    Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(global::StringDecoder.DecodeString(-1671058585)), signResult.ErrorMessage, Tools.MessageType.Error);
                    return;
                }
            } else if (provider is Pkcs11Provider) {
                // mechanizmy s predefinovanym hashom sa nemusia predhashovat
                if (selectedSignatureAlg == Core.SignatureAlgs.RSA) {
                    // For RSA, the raw digest is passed through CorePkcs11.PrepareDigest with the
                    // digest algorithm before the token signs it.
                    xmlDigest = CorePkcs11.PrepareDigest(xmlDigest, this.digestAlg);
                }

                // PIN labels and dialog callbacks are set on static CorePkcs11 members just before
                // signing, so they apply to the Sign call below.
                CorePkcs11.TokenPinDisplayName = ((Pkcs11Provider)provider).GetTokenPinDisplayName();
                CorePkcs11.SignaturePinDisplayName = ((Pkcs11Provider)provider).GetSignaturePinDisplayName();
                CorePkcs11.ShowPinDialogMethod = ShowPinDialog;
                if (!((Pkcs11Provider)provider).HidePapDialog) {
                    // The PAP dialog callback returns null if frmPinDialog cannot be constructed,
                    // rather than letting the exception escape into signing.
                    CorePkcs11.ShowPapDialogMethod = (pin, ckaIdBase64, sigInBase64) => {
                        try {
                            return new frmPinDialog(pin, ckaIdBase64, true, sigInBase64);
                        } catch {
                            return null;
                        }
                    };
                }

                // The key on the token is addressed by ckaId, and the certificate bytes are passed
                // with it.
                Core.SignResult signResult = await CorePkcs11.Sign(certificateBytes, ckaId, xmlDigest);
                signatureValue = signResult.Signature;

                MainWindowSwitcher.Window.Topmost = true;

                // Check if it was successful
                if (signatureValue == null) {
                    this.errorLog = this.errorLog + Environment.NewLine + global::StringDecoder.DecodeString(-1671057473) + signResult.ErrorMessage;
                    Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(global::StringDecoder.DecodeString(-1671058585)), signResult.ErrorMessage, Tools.MessageType.Error);
                    return;
                }
            } else if (provider is Pkcs12Provider) {
                // The Pkcs12Provider path signs the canonical bytes itself, using the digest and
                // signature algorithms.
                Core.SignResult signResult = await CorePkcs12.Sign(certificateBytes, xmlBytes, this.digestAlg, selectedSignatureAlg);
                signatureValue = signResult.Signature;

                MainWindowSwitcher.Window.Topmost = true;

                // Check if it was successful
                if (signatureValue == null) {
                    this.errorLog = this.errorLog + Environment.NewLine + global::StringDecoder.DecodeString(-1671057530) + signResult.ErrorMessage;
                    Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(global::StringDecoder.DecodeString(-1671058585)), signResult.ErrorMessage, Tools.MessageType.Error);
                    return;
                }
            } else {
                // A provider type not covered above writes to errorLog and shows a message without
                // signing.
                this.errorLog = this.errorLog + Environment.NewLine + global::StringDecoder.DecodeString(-1671057431);
                Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(global::StringDecoder.DecodeString(-1671058585)), global::StringDecoder.DecodeString(-1671057861), Tools.MessageType.Error);
                return;
            }

            // Every provider's result is verified against the certificate over the same canonical
            // bytes. A signature that does not verify is never embedded.
            Core.VerifyResult verifyResult = await Core.VerifySign(certificateBytes, selectedSignatureAlg, signatureValue, xmlBytes, this.digestAlg);

            if (!verifyResult.IsValid) {
                this.errorLog = this.errorLog + Environment.NewLine + global::StringDecoder.DecodeString(-1671057910) + verifyResult.ErrorMessage;
                Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(global::StringDecoder.DecodeString(-1671058515)), verifyResult.ErrorMessage, Tools.MessageType.Error);
                return;
            }

            // The signature value is base64-encoded with Core.FormatBase64, the same encoding used
            // for the certificate in keyInfo.
            string signature = BuildStringSignature(keyInfo, signedProperties, signedInfo, Core.FormatBase64(signatureValue), signatureProperties);

            this.signedData = BuildStringSDO(signature);

            // Duplicate ids clear both outputs, replace errorLog and close the host dialog with
            // DialogResult false, so the host receives no signature.
            if (!CheckReferencesUniqueness(this.signedData)) {
                this.signedData = string.Empty;
                this.timeStampedXml = string.Empty;
                this.errorLog = global::StringDecoder.DecodeString(-1671066093);

                Window.GetWindow(this).DialogResult = false;
                return;
            }

            // Set before SetSignState(true) because signatureDone, which SetSignState calls,
            // displays this value.
            this.signatureValueBase64 = Convert.ToBase64String(signatureValue);

            SetSignState(true);
        }

        /// <summary>
        /// Mobile signing handler. The license is checked before any progress window exists.
        /// Outputs from a previous signature are cleared before the session starts. Cancellation
        /// ends quietly, and any other escaped exception is logged to errorLog and shown. The
        /// finally closes the progress window and restores the buttons and overlay.
        /// </summary>
        private async void btnSignMobile_Click(object sender, RoutedEventArgs e) {
            // check license before creating mobile progress. 
            if (!CheckLicense()) {
                return;
            }

            // The wait panel replaces the sign buttons for the whole session, and the finally
            // brings them back.
            SetBtnSignBtnOpenVisibility(true, false, LanguageReader.GetString(global::StringDecoder.DecodeString(-1671059287)));

            var mobileSignProgress = new frmMobileSignProgress();
            mobileSignProgress.Owner = Window.GetWindow(this);

            try {
                MainWindowSwitcher.ShowOverlay();

                // Clearing these first means a failed or cancelled attempt leaves no earlier
                // signature for the host to pick up.
                this.signedData = string.Empty;
                this.timeStampedXml = string.Empty;

                mobileSignProgress.Show();
                mobileSignProgress.ShowWaiting();
                mobileSignProgress.ShowMessage(LanguageReader.GetString(global::StringDecoder.DecodeString(-1671059203)), false);
                await Task.Delay(100); // allow the mobile form to get refreshed

                // Exceptions from the session that MobileSigningAsync handles are only logged
                // there. Only the ones it rethrows reach the catches here.
                await MobileSigningAsync(mobileSignProgress);
            } catch (OperationCanceledException) {
            } catch (Exception ex) {
                this.errorLog = this.errorLog + Environment.NewLine + global::StringDecoder.DecodeString(-1671059234) + ex.ToString();
                Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(global::StringDecoder.DecodeString(-1671058515)), ex.ToString(), Tools.MessageType.Error);
            } finally {
                // The progress window is closed on every path, including cancellation.
                mobileSignProgress.Close();
                SetBtnSignBtnOpenVisibility(false, !String.IsNullOrWhiteSpace(this.signatureValueBase64), null);
                MainWindowSwitcher.HideOverlay();
                MainWindowSwitcher.Window.Topmost = true;
            }
        }

        /// <summary>
        /// Runs one mobile session in a fixed order. It starts the session, registers the
        /// documents, and shows the QR code. It then waits for the certificate, reads the remote
        /// app info, and builds the fragments. Next it picks an algorithm, pushes the digest, waits
        /// for the signature, verifies it and assembles signedData. The progress window's cancel
        /// token is passed to MobileSigner.
        /// </summary>
        private async Task MobileSigningAsync(frmMobileSignProgress mobileSignProgress) {
            String valrotraQESPortalUrl = ConfigReader.ValrotraQESPortalBridgeAPIUrl;
            string language = MobileSigner.GetSupportedLanguage(LanguageReader.CurrentLanguage);

            log.Info(global::StringDecoder.DecodeString(-1671057814) + valrotraQESPortalUrl);
            // The using block disposes the session on every exit, including after SetError calls
            // in the catch blocks.
            using (MobileSigner mobileSigner = new MobileSigner(valrotraQESPortalUrl, language, 1500, 400, mobileSignProgress.CancelToken)) {
                try {
                    log.Info(global::StringDecoder.DecodeString(-1671057755));
                    // Start is invoked on the dispatcher thread, and the task it returns is
                    // awaited.
                    await this.Dispatcher.Invoke(() => mobileSigner.Start());

                    log.Info(global::StringDecoder.DecodeString(-1671057761) + mobileSigner.SessionId);
                    log.Info(global::StringDecoder.DecodeString(-1671057782));
                    await mobileSigner.SetupPulling();

                    // The document list sent to the phone is objectDescriptions, the full
                    // untruncated descriptions collected in LoadSignedObjects.
                    ScaInfoModel scaInfo = new ScaInfoModel {
                        SessionId = mobileSigner.SessionId,
                        ScaName = global::StringDecoder.DecodeString(-1671057715),
                        ScaVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                        Documents = objectDescriptions.ToArray()
                    };
                    log.Info(global::StringDecoder.DecodeString(-1671058119));
                    log.Info(global::StringDecoder.DecodeString(-1671058145) + scaInfo.SessionId + global::StringDecoder.DecodeString(-1671058052) + scaInfo.ScaName + global::StringDecoder.DecodeString(-1671058065) + scaInfo.ScaVersion + global::StringDecoder.DecodeString(-1671058085) + String.Join(global::StringDecoder.DecodeString(-1671057996), scaInfo.Documents));

                    await mobileSigner.SetScaInfo(scaInfo);

                    log.Info(global::StringDecoder.DecodeString(-1671057988));
                    byte[] qrCodeBitmap = mobileSigner.GenerateQrCode(); // generate qr code before pulling digital certificate

                    // BitmapCacheOption.OnLoad makes the image read the whole stream during
                    // EndInit. The stream can therefore be closed in the finally without breaking
                    // the displayed QR code.
                    this.Dispatcher.Invoke(() => {
                        var qrCodeBitmapImage = new System.Windows.Media.Imaging.BitmapImage();
                        MemoryStream ms = null;

                        try {
                            ms = new MemoryStream(qrCodeBitmap);

                            qrCodeBitmapImage.BeginInit();
                            qrCodeBitmapImage.StreamSource = ms;
                            qrCodeBitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                            qrCodeBitmapImage.EndInit();

                            mobileSignProgress.TrySetQrCode(qrCodeBitmapImage);
                        } finally {
                            if (ms != null)
                                ms.Close();
                        }
                    });

                    log.Info(string.Format(global::StringDecoder.DecodeString(-1671058032), (long)qrCodeBitmap.Length));
                    log.Info(global::StringDecoder.DecodeString(-1671058038));

                    // Waits until the phone returns the chosen certificate and the signature types
                    // it offers.
                    CertificateModel selectedCertificate = await mobileSigner.PullCertificate();

                    log.Info(global::StringDecoder.DecodeString(-1671057962) + selectedCertificate.SessionId + global::StringDecoder.DecodeString(-1671058381) + Convert.ToBase64String(selectedCertificate.Certificate) + global::StringDecoder.DecodeString(-1671058386) + String.Join(global::StringDecoder.DecodeString(-1671057996), selectedCertificate.AvailableSignatureTypes.Select(i => i.ToString()).ToArray()));

                    this.Dispatcher.Invoke(() => mobileSignProgress.SetCertificate());

                    log.Info(global::StringDecoder.DecodeString(-1671058415));
                    // A null result turns into a CreateSessionException, which the catch below
                    // only logs.
                    var scdInfo = await mobileSigner.GetScdInfo();

                    if (scdInfo != null) {
                        log.Info(global::StringDecoder.DecodeString(-1671058319) + scdInfo.SessionId + global::StringDecoder.DecodeString(-1671058052) + scdInfo.ScdName + global::StringDecoder.DecodeString(-1671058065) + scdInfo.ScdVersion);
                    } else {
                        throw new CreateSessionException(global::StringDecoder.DecodeString(-1671058346));
                    }
                    // This single pair makes BuildStringSigningCertificateObject list the remote
                    // app's name and version after the plugin entries.
                    var scd = new Dictionary<string, string> { { scdInfo.ScdName, scdInfo.ScdVersion } };
                    this.Dispatcher.Invoke(() => mobileSignProgress.CheckingCertificateVaidity());

                    // build xml for signature (signing cert envelope + sig policy id)
                    string keyInfo = BuildStringPapObject(selectedCertificate.Certificate);
                    // subjectName was just set by BuildStringPapObject from the phone's
                    // certificate.
                    log.Info(global::StringDecoder.DecodeString(-1671058260) + this.subjectName);

                    // BuildStringSigPolicyId reads signingTimeButton, so it runs through
                    // Dispatcher.Invoke to access the UI element on its own thread.
                    string signedProperties = this.Dispatcher.Invoke<string>(() => BuildStringSigPolicyId(selectedCertificate.Certificate));
                    string signatureProperties = BuildStringSigningCertificateObject(scd);

                    // Only SignatureTypeModel.PKCS1 maps to a mechanism. If the phone offers
                    // nothing else, the allowed list holds just the RSA name and may be empty.
                    List<string> supportedMechanisms = new List<string>();
                    foreach (SignatureTypeModel certSig in selectedCertificate.AvailableSignatureTypes) {
                        if (certSig == SignatureTypeModel.PKCS1) {
                            supportedMechanisms.Add(Core.SignatureAlgs.RSA.ToString());
                        }
                    }

                    string signatureAlgName;
                    Core.SignatureAlgs selectedSignatureAlg;
                    // Unlike the local path, no disabled-mechanism list is passed. A failure
                    // throws and reaches the generic catch, which reports it to the session and
                    // rethrows.
                    if (!Tools.CheckAlgorithmConstraints(selectedCertificate.Certificate, this.digestAlg, ConfigReader.SigPolicy == null ? ConfigReader.NoSigPolicy : ConfigReader.SigPolicy, supportedMechanisms, null, out this.signatureAlgUri, out signatureAlgName, out selectedSignatureAlg, out this.errorLog)) {
                        this.errorLog = global::StringDecoder.DecodeString(-1671058295) + this.errorLog;
                        throw new Exception(LanguageReader.GetString(global::StringDecoder.DecodeString(-1671058658)) + global::StringDecoder.DecodeString(-1671058219) + this.errorLog);
                    }

                    string signedInfo = BuildStringSigningInfo(this.signatureAlgUri, signedProperties, keyInfo, signatureProperties);
                    if (signedInfo == string.Empty) {
                        throw new Exception(LanguageReader.GetString(global::StringDecoder.DecodeString(-1671058585)) + global::StringDecoder.DecodeString(-1671058219) + this.errorLog);
                    }

                    Stream xmlStream = Core.Canonicalize(signedInfo);
                    byte[] xmlBytes = new byte[xmlStream.Length];
                    xmlStream.Read(xmlBytes, 0, xmlBytes.Length);
                    xmlStream.Close();

                    byte[] xmlDigest = null;
                    // The digest is computed before the algorithm is checked. Only RSA maps to a
                    // signature type, and anything else throws.
                    SignatureTypeModel signatureType = SignatureTypeModel.PKCS1;
                    xmlDigest = Core.ComputeDigest(xmlBytes, this.digestAlg);
                    if (selectedSignatureAlg == Core.SignatureAlgs.RSA) {
                        signatureType = SignatureTypeModel.PKCS1;
                    } else {
                        throw new Exception(string.Format(global::StringDecoder.DecodeString(-1671058236), selectedSignatureAlg));
                    }

                    // Only the digest is sent, with the digest algorithm's OID and the chosen
                    // signature type. The document itself never leaves this process through this
                    // call.
                    HashDataModel hashData = new HashDataModel {
                        SessionId = mobileSigner.SessionId,
                        SignatureType = signatureType,
                        HashOid = Core.GetDigestAlgOid(this.digestAlg),
                        HashValue = xmlDigest
                    };
                    await mobileSigner.PushHash(hashData);

                    log.Info(global::StringDecoder.DecodeString(-1671060717));
                    // Waits for the phone to return the signature value.
                    SignatureDataModel signatureData = await mobileSigner.PullSignature();

                    if (signatureData != null) {
                        log.Info(global::StringDecoder.DecodeString(-1671060615) + signatureData.SessionId + global::StringDecoder.DecodeString(-1671060668) + Convert.ToBase64String(signatureData.Signature));
                    } else {
                        throw new Exception(global::StringDecoder.DecodeString(-1671060559));
                    }

                    // Verified over the same canonical bytes whose digest was pushed, so a
                    // signature for other data is rejected.
                    Core.VerifyResult verifyResult = await Core.VerifySign(selectedCertificate.Certificate, selectedSignatureAlg, signatureData.Signature, xmlBytes, this.digestAlg);

                    // On a failed verification, errorLog records the reason and the method returns
                    // without raising. The control stays in the unsigned state.
                    if (!verifyResult.IsValid) {
                        this.errorLog = global::StringDecoder.DecodeString(-1671060589) + verifyResult.ErrorMessage;
                        return;
                    }

                    string signature = BuildStringSignature(keyInfo, signedProperties, signedInfo, Core.FormatBase64(signatureData.Signature), signatureProperties);
                    this.signedData = BuildStringSDO(signature);

                    // The same duplicate-id rule as the local path, except that this one throws so
                    // the calling handler shows the message.
                    if (!CheckReferencesUniqueness(this.signedData)) {
                        this.signedData = string.Empty;
                        this.timeStampedXml = string.Empty;
                        this.errorLog = global::StringDecoder.DecodeString(-1671066031);
                        throw new Exception(LanguageReader.GetString(global::StringDecoder.DecodeString(-1671058585)) + global::StringDecoder.DecodeString(-1671058219) + this.errorLog);
                    }

                    // Set before SetSignState, which is dispatched to the UI thread and displays
                    // this value.
                    this.signatureValueBase64 = Convert.ToBase64String(signatureData.Signature);
                    this.Dispatcher.Invoke(() => SetSignState(true));
                } catch (SigningCancelledException) {
                    // Cancellation, timeout, errors reported by the phone app, and network or
                    // session failures are only logged. The user sees the session end without a
                    // message from the calling handler.
                    log.Error(global::StringDecoder.DecodeString(-1671060481), (Exception)null);
                } catch (SigningTimedOutException) {
                    log.Error(global::StringDecoder.DecodeString(-1671060519), (Exception)null);
                } catch (MobileAppErrorException mobileError) {
                    log.Error(global::StringDecoder.DecodeString(-1671060944), mobileError);
                } catch (OperationCanceledException cancelled) {
                    // Cancellation on this side is also reported to the session through SetError,
                    // so the remote side can learn why it ended.
                    log.Error(global::StringDecoder.DecodeString(-1671060876), cancelled);
                    ClientErrorModel clientError = new ClientErrorModel {
                        ErrorId = Guid.NewGuid(),
                        Type = cancelled.GetType().ToString(),
                        Message = cancelled.Message
                    };
                    await mobileSigner.SetError(clientError);
                } catch (WebException webError) {
                    log.Error(global::StringDecoder.DecodeString(-1671060976), webError);
                } catch (HttpRequestException httpError) {
                    log.Error(global::StringDecoder.DecodeString(-1671060976), httpError);
                } catch (CreateSessionException sessionError) {
                    log.Error(global::StringDecoder.DecodeString(-1671060976), sessionError);
                } catch (Exception ex) {
                    // Any other failure is logged, reported to the session and rethrown so the
                    // calling handler shows it to the user.
                    log.Error(global::StringDecoder.DecodeString(-1671060905), ex);
                    ClientErrorModel clientError = new ClientErrorModel {
                        ErrorId = Guid.NewGuid(),
                        Type = ex.GetType().ToString(),
                        Message = ex.Message
                    };
                    await mobileSigner.SetError(clientError);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns true immediately when the license check passes. Otherwise it shows a yes/no
        /// warning: only a false dialog result lets signing continue, and a true or null result
        /// stops it.
        /// </summary>
        private bool CheckLicense() {
            if (!LicensingTools.CheckLicenseWPF(this.licenseObjects)) {
                Window licenseDialog = new frmMessageYesNo(Tools.MessageType.Warning, LanguageReader.GetString(global::StringDecoder.DecodeString(-1671067469)), null, null, LanguageReader.GetString(global::StringDecoder.DecodeString(-1671067501)), LanguageReader.GetString(global::StringDecoder.DecodeString(-1671067408)), null);
                licenseDialog.Owner = Window.GetWindow(this);
                bool? dialogResult = licenseDialog.ShowDialog();
                if (dialogResult == false) {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Callback assigned to CorePkcs11.ShowPinDialogMethod. It returns the entered PIN, or null
        /// when the dialog is not confirmed.
        /// </summary>
        private string ShowPinDialog(string title, string description, int minLength, int maxLength, bool isSignaturePin) {
            frmPinDialog pinDialog = new frmPinDialog(title, description, minLength, maxLength, isSignaturePin);
            pinDialog.Owner = Window.GetWindow(this);
            if (pinDialog.ShowDialog() == true) {
                return pinDialog.PIN;
            }
            return null;
        }

        /// <summary>
        /// Keeps the displayed time current. signingTimeButton_Click stops the timer once a
        /// specific time is chosen.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e) {
            this.signingTimeButton.Content = DateTime.Now.ToString(global::StringDecoder.DecodeString(-1671058917));
        }

        /// <summary>
        /// Setting DialogResult closes the hosting dialog, after which the host reads SignedData
        /// and the other getters.
        /// </summary>
        private void signButton_Click(object sender, RoutedEventArgs e) {
            Window.GetWindow(this).DialogResult = true;
        }

        /// <summary>
        /// Runs CleanUp for each object's plugin, so a plugin shared by several objects is cleaned
        /// up once per object. Objects without a matching plugin are skipped.
        /// </summary>
        private void ParentWindow_Closing(object sender, CancelEventArgs e) {
            foreach (object objectToSign in this.objectsToSign) {
                PluginHost pluginHost = null;
                if (this.GetPluginHost(objectToSign.GetType().ToString(), out pluginHost)) {
                    pluginHost.CleanUp();
                }
            }
        }

        /// <summary>
        /// Clears every output of the previous signature, so the unsigned state and the finally
        /// checks in the signing handlers see no signature.
        /// </summary>
        private void NewSignatureMenuItem_Click(object sender, RoutedEventArgs e) {
            this.errorLog = string.Empty;
            this.signedData = string.Empty;
            this.timeStampedXml = string.Empty;
            this.signatureValueBase64 = null;
            this.certificateBase64 = string.Empty;
            SetSignState(false);
        }

        /// <summary>
        /// Unchecks the toggle that opened the plugins menu, so the toggle and the menu stay in the
        /// same state.
        /// </summary>
        private void PluginsMenu_Closed(object sender, RoutedEventArgs e) {
            ToggleButton pluginsToggle = Tools.FindChild<ToggleButton>(this.documentTabs, global::StringDecoder.DecodeString(-1671067429));
            if (pluginsToggle != null) {
                pluginsToggle.IsChecked = false;
            }
        }

        /// <summary>
        /// Opens the shared plugins menu next to the toggle that was checked.
        /// </summary>
        private void PluginsToggleButton_Checked(object sender, RoutedEventArgs e) {
            ContextMenu pluginsMenu = this.Resources[global::StringDecoder.DecodeString(-1671061116)] as ContextMenu;
            pluginsMenu.Style = this.FindResource(global::StringDecoder.DecodeString(-1671065806)) as Style;
            pluginsMenu.PlacementTarget = sender as ToggleButton;
            // The side the menu opens on follows the system's menu-drop alignment setting. The two
            // offsets below are fixed pixel shifts from the toggle.
            if (SystemParameters.MenuDropAlignment) {
                pluginsMenu.Placement = PlacementMode.Right;
            } else {
                pluginsMenu.Placement = PlacementMode.Left;
            }
            pluginsMenu.HorizontalOffset = 68;
            pluginsMenu.VerticalOffset = 36;
            pluginsMenu.IsOpen = true;
        }

        /// <summary>
        /// The menu item's Tag was set to its tab in LoadSignedObjects. Anything else is ignored.
        /// </summary>
        private void MenuItemPluginMenu_Click(object sender, RoutedEventArgs e) {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem == null) {
                return;
            }
            TabItem tabItem = menuItem.Tag as TabItem;
            if (tabItem == null) {
                return;
            }
            this.documentTabs.SelectedItem = tabItem;
            this.documentTabs.Focus();
        }

        /// <summary>
        /// When the first tab is selected, the tab strip scrolls fully left so that tab's header is
        /// visible.
        /// </summary>
        private void documentTabs_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (this.documentTabs.SelectedItem != null && this.documentTabs.SelectedIndex == 0) {
                ScrollViewer tabScrollViewer = Tools.FindChild<ScrollViewer>(this.documentTabs, global::StringDecoder.DecodeString(-1671065822));
                if (tabScrollViewer != null) {
                    tabScrollViewer.ScrollToLeftEnd();
                }
            }
        }

        /// <summary>
        /// The button text is always written with the shared format, so the exact parse matches it.
        /// Choosing the current time restarts the clock. Choosing a specific time stops the timer
        /// and writes that time into the button, where the signing code parses it back.
        /// </summary>
        private void signingTimeButton_Click(object sender, RoutedEventArgs e) {
            DateTime? specifiedSigningTime = null;
            if (this.signingTimeButton.Visibility == Visibility.Visible) {
                specifiedSigningTime = DateTime.ParseExact(this.signingTimeButton.Content.ToString(), global::StringDecoder.DecodeString(-1671058917), CultureInfo.InvariantCulture);
            }

            frmSigningTimeSettings signingTimeSettings = new frmSigningTimeSettings(this.signingTimeType, specifiedSigningTime);
            signingTimeSettings.Owner = Window.GetWindow(this);
            if (signingTimeSettings.ShowDialog() == true) {
                this.signingTimeType = signingTimeSettings.SigningTimeTypeValue;
                // Current restarts the running clock through SetSigningTimeVisible(true). Any
                // other choice requires SpecifiedDateTime to hold a value.
                if (signingTimeSettings.SigningTimeTypeValue == frmSigningTimeSettings.SigningTimeType.Current) {
                    SetSigningTimeVisible(true);
                    return;
                }
                this.clockTimer.Stop();
                this.signingTimeButton.Content = signingTimeSettings.SpecifiedDateTime.Value.ToString(global::StringDecoder.DecodeString(-1671058917));
            }
        }

        /// <summary>
        /// Closing through this menu returns DialogResult false, so the host treats the dialog as
        /// cancelled.
        /// </summary>
        private void CloseMenuItem_Click(object sender, RoutedEventArgs e) {
            Window.GetWindow(this).DialogResult = false;
        }

        /// <summary>
        /// Handles the remove button inside a stored certificate's menu item template. It removes
        /// the item and the cache entry. If that certificate was the split button's default (same
        /// Sha1Thumbprint), the button reverts to opening the full certificate dialog.
        /// </summary>
        private void RemoveStoredCertificateButton_Click(object sender, RoutedEventArgs e) {
            if (sender == null) {
                return;
            }
            if (!(sender is Button)) {
                return;
            }

            Button removeButton = (Button)sender;
            // TemplatedParent is the MenuItem whose template holds this button, and its Tag is the
            // stored certificate.
            if (removeButton.TemplatedParent != null && removeButton.TemplatedParent is MenuItem) {
                MenuItem storedMenuItem = removeButton.TemplatedParent as MenuItem;
                StoredSigningCertificate storedSigningCertificate = storedMenuItem.Tag as StoredSigningCertificate;
                ContextMenu signingContextMenu = this.Resources[global::StringDecoder.DecodeString(-1671060107)] as ContextMenu;
                signingContextMenu.Items.Remove(storedMenuItem);
                CacheManager.RemoveStoredSigningCertificate(storedSigningCertificate);

                StoredSigningCertificate defaultCertificate = this.certSplitButton.Tag as StoredSigningCertificate;
                if (defaultCertificate != null && defaultCertificate.Sha1Thumbprint == storedSigningCertificate.Sha1Thumbprint) {
                    this.certSplitButton.Content = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671060297));
                    this.certSplitButton.ToolTip = null;
                    this.certSplitButton.Click -= btn_Save_Click;
                    this.certSplitButton.Click -= StoredCertificateMenuItem_Click;
                    this.certSplitButton.Click += btn_Save_Click;
                }

                // Two remaining items means only the fixed entry and the separator are left. The
                // dropdown is closed and SetSignState(false) rebuilds the button from the now
                // empty cache.
                if (signingContextMenu.Items.Count == 2) {
                    this.certSplitButton.DropDownContextMenu.IsOpen = false;
                    this.certSplitButton.ToolTip = null;
                    SetSignState(false);
                }
            }
        }

        /// <summary>
        /// The remove button is created from a template, so its tooltip is set each time an
        /// instance loads.
        /// </summary>
        private void RemoveStoredCertificateButton_Loaded(object sender, RoutedEventArgs e) {
            ((Button)sender).ToolTip = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671065825));
        }

        /// <summary>
        /// Turns the vertical mouse wheel into horizontal scrolling of the tab strip. A typical
        /// notch has a Delta of 120, so scrolling forward moves the offset 120 units left. Marking
        /// the event handled stops it from scrolling anything else.
        /// </summary>
        private void TabScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e) {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
            scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - e.Delta);
            e.Handled = true;
        }

        /// <summary>
        /// Left and Right arrows step the tab selection within bounds. The event is not marked
        /// handled, so other handlers still receive it.
        /// </summary>
        private void TabPanel_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Left) {
                if (this.documentTabs.SelectedIndex > 0) {
                    this.documentTabs.SelectedIndex -= 1;
                }
            } else if (e.Key == Key.Right && this.documentTabs.SelectedIndex + 1 < this.documentTabs.Items.Count) {
                this.documentTabs.SelectedIndex += 1;
            }
        }

        /// <summary>
        /// Toggles the details panel based on its current visibility.
        /// </summary>
        private void detailsLink_Click(object sender, RoutedEventArgs e) {
            if (this.detailsPanel.Visibility == Visibility.Collapsed) {
                SetDetailsVisible(true);
                return;
            }
            SetDetailsVisible(false);
        }

        /// <summary>
        /// Shows or hides the details panel and flips the arrow by rotating it 180 degrees around
        /// the point (6, 3.5).
        /// </summary>
        private void SetDetailsVisible(bool visible) {
            if (visible) {
                this.detailsPanel.Visibility = Visibility.Visible;
                this.detailsArrow.RenderTransform = new RotateTransform(180, 6, 3.5);
                this.detailsText.Text = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671065729));
                AutomationProperties.SetName(this.detailsLink, LanguageReader.GetString(global::StringDecoder.DecodeString(-1671065729)));
            } else {
                this.detailsPanel.Visibility = Visibility.Collapsed;
                this.detailsArrow.RenderTransform = new RotateTransform(0, 6, 3.5);
                this.detailsText.Text = LanguageReader.GetString(global::StringDecoder.DecodeString(-1671054351));
                AutomationProperties.SetName(this.detailsLink, LanguageReader.GetString(global::StringDecoder.DecodeString(-1671054351)));
            }

            // The setting is written to the cache only after loading, so the initial call from
            // LoadData, which reads the cached value, does not write it straight back.
            if (this.loaded) {
                CacheManager.SetWarningVisibility(visible);
            }
        }
    }
}
