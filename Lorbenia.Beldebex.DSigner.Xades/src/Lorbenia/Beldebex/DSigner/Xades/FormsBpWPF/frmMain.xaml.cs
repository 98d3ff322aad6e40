/*
 * Lets a user review documents supplied through plugins and sign them as an XML signature with
 * signed qualifying properties, either with a locally chosen certificate (Windows store, PKCS#11
 * token or PKCS#12 file) or through a paired mobile app. FormLoaded runs LoadData once, which asks
 * a plugin for each object's data, tabs, references and format fragments and collects them in the
 * shared list fields. A signing handler then builds KeyInfo, SignedProperties and
 * SignatureProperties, digests them into SignedInfo, canonicalizes and signs that, verifies the
 * result and passes the assembled XML to GetXmlData, which stores a zip package in _signedData.
 * TryApplyTimeStamp can later rebuild the package from the kept signature XML with a timestamp
 * token added.
 */
using Lorbenia.Beldebex.DSigner.Cache;
using Lorbenia.Beldebex.DSigner.Cache.Models;
using Lorbenia.Beldebex.DSigner.Common;
using Lorbenia.Beldebex.DSigner.Common.FormsWPF;
using Lorbenia.Beldebex.DSigner.Common.Mobile;
using Lorbenia.Beldebex.DSigner.Common.Utils;
using Lorbenia.Beldebex.DSigXades.Plugin;
using Valrotra.QESPortal.BridgeApi.Client.NetFx.V1;
using Valrotra.QESPortal.BridgeApi.Client.NetFx.V1.Models;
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
using System.Xml.Linq;
using LicenseObject = Lorbenia.Beldebex.DSigner.Common.Licensing.LicenseObject;
using LicensingTools = Lorbenia.Beldebex.DSigner.Common.Licensing.Tools;

namespace Lorbenia.Beldebex.DSigner.Xades.FormsBpWPF
{
	/// <summary>
	/// Interaction logic for frmMain.xaml
	/// </summary>
	internal sealed partial class frmMain : UserControl, IMainUserControl
	{
		/// <summary>
		/// One logger shared by every instance; the mobile signing flow writes a line for each step
		/// of its session with the remote service.
		/// </summary>
		private static readonly ILogger _logger = LoggerFactory.GetLogger(typeof(frmMain).FullName);

		/// <summary>
		/// Plugin hosts searched by GetPlugin, which matches each data object's full runtime type
		/// name against TypeName; every entry is also listed as software in SignatureProperties.
		/// </summary>
		private List<PluginHostBp> _plugins;
		/// <summary>
		/// Digest algorithm for every reference digest, the signing-certificate digest and the
		/// SignedInfo hash, except for the certificate-driven values used on the RSA-PSS path.
		/// </summary>
		private Core.DigestAlgs _digestAlgorithm;
		/// <summary>
		/// Zip package built by GetXmlData after a verified signature; null means "not signed yet",
		/// which LoadData reads to choose the button layout. It is nulled again when the signature
		/// is discarded and at the start of mobile signing.
		/// </summary>
		private byte[] _signedData;
		/// <summary>
		/// Second package built by TryApplyTimeStamp from the signature XML with the timestamp
		/// element appended; null until a timestamp is applied.
		/// </summary>
		private byte[] _timeStampTokenData;
		/// <summary>
		/// Signature value text; the click handlers treat a non-blank value as proof that signing
		/// succeeded when they restore buttons and decide whether to store or update a certificate.
		/// </summary>
		private string _signatureValue;
		/// <summary>
		/// Key into ConfigReader.CertFilters; blank or unknown keys mean no certificate rules
		/// apply. It is also handed to frmEnumCerts.
		/// </summary>
		private string _certFilter;
		/// <summary>
		/// These three revocation settings stay at their defaults until SetRevocationChecking runs,
		/// and are read each time a certificate is chosen.
		/// </summary>
		private bool _checkRevocationStatus;
		private bool _offlineCheck;
		private Core.DigestAlgs _revocationDigestAlg;
		private bool _mobileSigningDisabled;
		/// <summary>
		/// Filled by TryApplyTimeStamp from the timestamp response and reset to null whenever
		/// applying the timestamp fails.
		/// </summary>
		private TimeStampTokenInfo _timeStampTokenInfo;
		/// <summary>
		/// Table of identifiers used for Id attributes and the matching reference targets; the same
		/// key must be used wherever one element points to another, or the references will not
		/// resolve.
		/// </summary>
		private Hashtable _htIdName;
		/// <summary>
		/// Only used to validate each object's digest through the plugin when _extendDataEntry is
		/// set.
		/// </summary>
		private Core.DigestAlgs _hashAlg;
		/// <summary>
		/// Last signing-time mode chosen in frmSigningTimeSettings, handed back when that dialog is
		/// opened again.
		/// </summary>
		private frmSigningTimeSettings.SigningTimeType _signingTimeType;
		/// <summary>
		/// Set in the finally block of InitializeSignedData, even after a failure; it makes
		/// FormLoaded a no-op afterwards and lets SetWarningVisibility persist user choices.
		/// </summary>
		private bool _initialized;

		#region XML namespaces
		/// <summary>
		/// Namespace URIs written into the signature fragments and registered with the XPath
		/// namespace managers; fragments and queries must use the same values to find each other.
		/// </summary>
		private string _xmldsigNamespaceURI = StringDecoder.DecodeString(-1671060913);
		private string _pssNamespaceURI = StringDecoder.DecodeString(-1671060842);
		private string _xadesNamespaceURI = StringDecoder.DecodeString(-1671060764);
		private string _additionalNamespaceURI = StringDecoder.DecodeString(-1671060788);
		private string _propertiesNamespaceURI = StringDecoder.DecodeString(-1671061228);
		#endregion

		#region ObjectsIdentifiers
		/// <summary>
		/// Data objects to sign; the constructor replaces this empty list with the caller's list.
		/// </summary>
		private List<object> _objects = new List<object>();
		private string _digestMethodDigestAlg = string.Empty;
		/// <summary>
		/// Set through the out parameter of Tools.CheckAlgorithmConstraints; compared with the
		/// RSA-PSS URI to decide whether PSS parameters go into SignedInfo, and shown in the
		/// parameter text.
		/// </summary>
		private string _signatureAlgorithmUri = string.Empty;
		/// <summary>
		/// Human-readable summary built by CreateSignatureParametersInfo; callers can also replace
		/// it through SetSignatureParameters.
		/// </summary>
		private string _signatureParameters = string.Empty;
		/// <summary>
		/// Error log returned by GetErrorLog. Some paths append to it, while plugin failures and
		/// the algorithm check overwrite it, so earlier text can be lost.
		/// </summary>
		private string _messages = string.Empty;
		/// <summary>
		/// Signature XML as stored inside the package; GetXadesBytes and AppendTimeStamp reparse
		/// it, and while it is empty TryApplyTimeStamp refuses to run.
		/// </summary>
		private string _signedXAdES = string.Empty;
		/// <summary>
		/// DateTime.MinValue means no signing time has been fixed yet;
		/// CreateSignatureParametersInfo then shows a placeholder instead of a time.
		/// </summary>
		private DateTime _signingTime = DateTime.MinValue;
		private string _signingCertificateSubjectDName = string.Empty;
		private string _signingCertificateData = string.Empty;
		/// <summary>
		/// Pairs of object identifier and raw bytes from each plugin; GetXmlData writes each pair
		/// as its own zip entry.
		/// </summary>
		private List<KeyValuePair<string, byte[]>> _additionalObjects = new List<KeyValuePair<string, byte[]>>();
		/// <summary>
		/// Fragments concatenated into SignedProperties in list order: the two fixed entries from
		/// InitSignedDataObjectsXml and InitSignedDataObjectFormatsXml, then each plugin's.
		/// </summary>
		private List<string> _additionalDataObjectFormats = new List<string>();
		/// <summary>
		/// Raw reference fragments from the plugins, inserted into SignedInfo after the
		/// signed-properties reference.
		/// </summary>
		private List<string> _dsReferencesSigned = new List<string>();
		/// <summary>
		/// One manifest entry per loaded object, carrying its identifier and MIME type, written by
		/// GetXmlData.
		/// </summary>
		private List<ManifestWriter.ManifestEntry> _manifestEntries = new List<ManifestWriter.ManifestEntry>();
		/// <summary>
		/// Untruncated tab titles; the mobile flow sends them to the app as the list of documents.
		/// </summary>
		private List<string> _availableDocuments = new List<string>();
		/// <summary>
		/// License objects built from loaded plugins and checked by CheckLicense before any signing
		/// starts.
		/// </summary>
		private List<LicenseObject> _licObjects = new List<LicenseObject>();
		/// <summary>
		/// When non-blank, every object must pass the plugin's digest check and this text is
		/// embedded in SignedProperties inside an extra element.
		/// </summary>
		private string _extendDataEntry = string.Empty;
		/// <summary>
		/// Ticks once a second while the signing time follows the local clock, rewriting the
		/// signing-time button text.
		/// </summary>
		private DispatcherTimer _datetimePickerTimer = new DispatcherTimer();
		#endregion

		public frmMain(List<object> objects, List<PluginHostBp> plugins, Core.DigestAlgs signingAlg, bool showSigningTime, Hashtable htIdName,
			string certFilter, string extendDataEntry, Core.DigestAlgs hashAlg)
		{
			// Must run first, because SetBtnSigningTimeContent touches signingTimeButton; tabs are
			// not built here but on the first Loaded event.
			InitializeComponent();
			_htIdName = htIdName;
			SetBtnSigningTimeContent(showSigningTime);
			_digestAlgorithm = signingAlg;
			// The digest URI is derived once from the signing digest algorithm chosen by the
			// caller.
			_digestMethodDigestAlg = Core.GetDigestAlgUri(_digestAlgorithm);
			_plugins = plugins;
			_objects = objects;
			_extendDataEntry = extendDataEntry;
			_hashAlg = hashAlg;
			_certFilter = certFilter;
		}

		public string SignedData
		{
			// Returns Base64 of the whole zip package, or an empty string while unsigned.
			get { return _signedData == null ? "" : Convert.ToBase64String(_signedData); }
		}

		public byte[] GetSignedBytes()
		{
			return _signedData;
		}

		public byte[] GetTimeStampBytes()
		{
			return _timeStampTokenData;
		}

		public string GetErrorLog()
		{
			return _messages;
		}

		public DateTime GetSigningTimeUtc()
		{
			return _signingTime.ToUniversalTime();
		}

		public string GetSignerSubject()
		{
			return _signingCertificateSubjectDName;
		}

		public string GetSignerCertBase64()
		{
			return _signingCertificateData;
		}

		public TimeStampTokenInfo GetTimeStampInfo()
		{
			return _timeStampTokenInfo;
		}

		public string SignatureParameters
		{
			get { return _signatureParameters; }
		}

		public void SetSignatureParameters(string signatureParameters)
		{
			_signatureParameters = signatureParameters;
		}

		/// <summary>
		/// Host callback invoked with true once a signature exists and false when returning to the
		/// unsigned state; both invocations are null-conditional.
		/// </summary>
		public SetEnableControl SetBtnSignedXmlEnabled { get; set; }

		public SetEnableControl SetBtnSigParamsEnabled { get; set; }

		#region Events
		private void FormLoaded(object sender, RoutedEventArgs e)
		{
			// Loaded can fire again when the control re-enters the visual tree; the flag prevents
			// rebuilding the tabs and subscribing to Closing twice.
			if (_initialized)
			{
				return;
			}

			Window w = Window.GetWindow(this);
			w.Closing += FormChildClosing;

			LoadData();
		}

		public void SetRevocationChecking(bool revocationValues, bool offlineCheck, Core.DigestAlgs digestAlg)
		{
			// Must be called before the user picks a certificate, since frmEnumCerts and the
			// revocation check read these fields at that time.
			_checkRevocationStatus = revocationValues;
			_offlineCheck = offlineCheck;
			_revocationDigestAlg = digestAlg;
		}

		public void SetMobileSigningDisabled(bool disabled)
		{
			_mobileSigningDisabled = disabled;
		}

		/// <summary>
		/// Order matters: translations first so SetSigButtons can overwrite the default labels,
		/// then buttons for the current state, then the tabs rebuilt from scratch. Any exception is
		/// logged and shown, and the splash screen is closed on every path.
		/// </summary>
		public void LoadData()
		{
			try
			{
				LoadTranslations();

				SetWarningVisibility(CacheManager.GetWarningVisibility());
				// A null package means unsigned, so the stored-certificate menu and the red status
				// are prepared.
				SetSigButtons(this._signedData != null);

				tabControl.Items.Clear();
				InitializeSignedData();

				if (tabControl.Items.Count > 0)
				{
					// Only selects a tab when at least one object produced one; when processing
					// stops early the collapsed tab control may be empty.
					tabControl.SelectedIndex = 0;
				}
			}
			catch (Exception ex)
			{
				_messages = _messages + Environment.NewLine + StringDecoder.DecodeString(-1671061164) + ex.ToString();
				Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(StringDecoder.DecodeString(-1671061061)), ex.ToString(), Tools.MessageType.Exclamation);
			}
			finally
			{
				Tools.CloseSplashWpf();
			}
		}

		/// <summary>
		/// Processes the data objects in order: finds the plugin, optionally validates the digest,
		/// lets the plugin load the data, then adds a tab, a menu entry, the object bytes,
		/// references, formats, a manifest entry and a license object. The first failure overwrites
		/// _messages, disables signing via SetSigButtonsResource, shows an error and skips the
		/// remaining objects.
		/// </summary>
		private void InitializeSignedData()
		{
			try
			{
				_dsReferencesSigned.Clear();
				_additionalDataObjectFormats.Clear();

				// preparing the first data object formats
				_additionalDataObjectFormats.Add(InitSignedDataObjectsXml());
				// The two fixed format entries are added first, so plugin formats always follow
				// them in SignedProperties.
				_additionalDataObjectFormats.Add(InitSignedDataObjectFormatsXml());
				_availableDocuments.Clear();
				_licObjects.Clear();

				// importing all plugins
				PluginHostBp plugin;
				string tabTitle;
				TabItem tiPluginDocument;
				MenuItem mi;
				ContextMenu menuDocuments = Resources["menuDocuments"] as ContextMenu;
				menuDocuments.Items.Clear();
				string fullTitle;
				string pluginId;
				UserControl ucPluginVisualizer;
				LicenseObject p;

				foreach (object currObj in _objects)
				{
					plugin = null;
					// Plugins are chosen by the object's full type name, so two objects of the
					// same type share one plugin host.
					if (GetPlugin(currObj.GetType().ToString(), out plugin))
					{
						// The digest check applies only when an extend data entry was supplied; a
						// failing object aborts loading before the plugin receives its data.
						if (!string.IsNullOrWhiteSpace(_extendDataEntry) && !plugin.ValidateIdotsDigestAlg(currObj, _digestAlgorithm, _hashAlg))
						{
							Tools.CloseSplashWpf();

							_messages = StringDecoder.DecodeString(-1671060997) + currObj.GetType().ToString() + StringDecoder.DecodeString(-1671061448) + plugin.GetObjectId(currObj) + StringDecoder.DecodeString(-1671061481);
							SetSigButtonsResource();
							Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(StringDecoder.DecodeString(-1671061420)), StringDecoder.DecodeString(-1671061324) + currObj.GetType().ToString() + StringDecoder.DecodeString(-1671061364) + plugin.GetObjectId(currObj) + StringDecoder.DecodeString(-1671061255), Tools.MessageType.Exclamation);

							return;
						}

						// setting identifier and the subformat of the provided data
						if (plugin.SetData(currObj, _digestAlgorithm, LanguageReader.CurrentLanguage.ToString()))
						{
							// creating tabs
							tabTitle = plugin.GetObjectDescription(currObj);
							// Falls back to the object identifier when the plugin gives no
							// description.
							if (string.IsNullOrWhiteSpace(tabTitle))
							{
								tabTitle = plugin.GetObjectId(currObj);
							}
							fullTitle = tabTitle;
							_availableDocuments.Add(tabTitle);
							// Example: a 25-character title becomes its first 17 characters plus a
							// suffix, while the tooltip and _availableDocuments keep all 25;
							// titles of 20 characters or fewer are kept.
							if (tabTitle.Length > 20)
							{
								tabTitle = tabTitle.Substring(0, 17) + StringDecoder.DecodeString(-1671059696);
							}

							tiPluginDocument = new TabItem();
							tiPluginDocument.Header = tabTitle;
							tiPluginDocument.ToolTip = fullTitle;
							ucPluginVisualizer = plugin.Visualizer;
							tiPluginDocument.Content = ucPluginVisualizer;
							tabControl.Items.Add(tiPluginDocument);

							mi = new MenuItem();
							mi.Header = tabTitle;
							mi.ToolTip = fullTitle;
							// The tab is kept in the menu item's Tag so OnMenuDocumentsItemClicked
							// can select it.
							mi.Tag = tiPluginDocument;
							mi.Click += OnMenuDocumentsItemClicked;
							menuDocuments.Items.Add(mi);

							// adding to additional objects
							_additionalObjects.Add(new KeyValuePair<string, byte[]>(plugin.GetObjectId(currObj), plugin.GetObjectData()));

							// Plugin references are kept in plugin order; GetSignedInfo inserts
							// them in that same order.
							foreach (string item in plugin.GetDSRefernces())
							{
								_dsReferencesSigned.Add(item);
							}

							foreach (string item in plugin.GetXadesDataObjectFormats())
							{
								_additionalDataObjectFormats.Add(item);
							}

							// Only the identifier and MIME type are recorded here; the other two
							// values are left null.
							_manifestEntries.Add(new ManifestWriter.ManifestEntry(plugin.GetObjectId(currObj), null, plugin.GetMimeType(), null));

							// With no license name for the plugin type, only the license object is
							// skipped; the tab, data and references above are already recorded.
							pluginId = LicensingTools.GetPluginNameByObjectTypeName(plugin.TypeName);
							if (pluginId == null)
							{
								continue;
							}
							p = new LicenseObject(pluginId, plugin.GetObjectFormatIdentifier(currObj));
							_licObjects.Add(p);
						}
						else
						{
							Tools.CloseSplashWpf();

							_messages = StringDecoder.DecodeString(-1671059686) + currObj.GetType().ToString() + StringDecoder.DecodeString(-1671061448) + plugin.GetObjectId(currObj) + StringDecoder.DecodeString(-1671059606) + plugin.ErrorMessage;
							SetSigButtonsResource();
							Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(StringDecoder.DecodeString(-1671061420)), StringDecoder.DecodeString(-1671061324) + currObj.GetType().ToString() + StringDecoder.DecodeString(-1671061364) + plugin.GetObjectId(currObj) + StringDecoder.DecodeString(-1671059606) + plugin.ErrorMessage, Tools.MessageType.Exclamation);

							return;
						}
					}
					else
					{
						Tools.CloseSplashWpf();

						_messages = StringDecoder.DecodeString(-1671059648) + currObj.GetType().ToString();
						SetSigButtonsResource();
						Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(StringDecoder.DecodeString(-1671061420)), StringDecoder.DecodeString(-1671059543) + currObj.GetType().ToString(), Tools.MessageType.Exclamation);

						return;
					}
				}
			}
			finally
			{
				_initialized = true;
			}
		}

		/// <summary>
		/// Builds a single format element whose reference attribute is a fixed prefix plus the
		/// identifier stored under one table key; InitSignedDataObjectFormatsXml differs only in
		/// the key, so the pair describes two separate targets.
		/// </summary>
		private string InitSignedDataObjectsXml()
		{
			StringWriter stm = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(stm);
			xtw.WriteStartElement(StringDecoder.DecodeString(-1671059458));
			xtw.WriteAttributeString(StringDecoder.DecodeString(-1671059491), StringDecoder.DecodeString(-1671059509) + (string)_htIdName[StringDecoder.DecodeString(-1671059917)]);
			xtw.WriteElementString(StringDecoder.DecodeString(-1671059939), StringDecoder.DecodeString(-1671059960));
			xtw.WriteEndElement();
			xtw.Close();
			return stm.ToString();
		}

		private string InitSignedDataObjectFormatsXml()
		{
			StringWriter stm = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(stm);
			xtw.WriteStartElement(StringDecoder.DecodeString(-1671059458));
			xtw.WriteAttributeString(StringDecoder.DecodeString(-1671059491), StringDecoder.DecodeString(-1671059509) + (string)_htIdName[StringDecoder.DecodeString(-1671059866)]);
			xtw.WriteElementString(StringDecoder.DecodeString(-1671059939), StringDecoder.DecodeString(-1671059960));
			xtw.WriteEndElement();
			xtw.Close();
			return stm.ToString();
		}

		/// <summary>
		/// Puts the control into a blocked state after a loading or SignedInfo failure: the
		/// documents are hidden, every signing button is disabled and the host's parameters button
		/// is switched off.
		/// </summary>
		private void SetSigButtonsResource()
		{
			Window w = Window.GetWindow(this);
			w.Topmost = true;
			tabControl.Visibility = Visibility.Collapsed;
			signButton.IsEnabled = false;
			splitSignButton.IsEnabled = false;
			mobileSignButton.IsEnabled = false;

			SetBtnSigParamsEnabled?.Invoke(false);
		}

		/// <summary>
		/// Busy hides the signing choices and shows the text in errorPanel. When not busy the split
		/// and mobile buttons come back only if no signature exists, because the signed layout from
		/// SetSigButtons(true) keeps them hidden.
		/// </summary>
		private void SetProgress(bool busy, bool signed, string text)
		{
			if (busy)
			{
				splitSignButton.Visibility = Visibility.Collapsed;
				mobileSignButton.Visibility = Visibility.Collapsed;
				errorText.Text = text;
				errorPanel.Visibility = Visibility.Visible;
			}
			else
			{
				if (!signed)
				{
					splitSignButton.Visibility = Visibility.Visible;

					// Mobile signing appears only when the configuration allows it and the host
					// has not disabled it; the same rule is applied in SetSigButtons.
					if (ConfigReader.AllowMobileSigning && !_mobileSigningDisabled)
					{
						mobileSignButton.Visibility = Visibility.Visible;
					}
					else
					{
						mobileSignButton.Visibility = Visibility.Collapsed;
					}
				}

				errorPanel.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Switches between the signed layout (green status, plain sign button as default,
		/// parameter text from the signing certificate) and the unsigned layout (red status, split
		/// button as default, stored certificates offered as shortcuts).
		/// </summary>
		private void SetSigButtons(bool defaultCert)
		{
			if (defaultCert)
			{
				certStatusLabel.Content = LanguageReader.GetString(StringDecoder.DecodeString(-1671059788));
				AutomationProperties.SetHelpText(this, LanguageReader.GetString(StringDecoder.DecodeString(-1671059788)));
				certStatusLabel.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0x00, 0x70, 0x3C));
				certIcon.Source = this.FindResource(StringDecoder.DecodeString(-1671059810)) as System.Windows.Media.ImageSource;
				signButton.Visibility = Visibility.Visible;
				splitSignButton.IsDefault = false;
				signButton.IsDefault = true;
				splitSignButton.Visibility = Visibility.Collapsed;
				mobileSignButton.Visibility = Visibility.Collapsed;
				signButton.Focus();

				SetBtnSignedXmlEnabled?.Invoke(true);

				ContextMenu cm = this.Resources["splitButtonContextMenu"] as ContextMenu;
				splitCancelButton.Content = LanguageReader.GetString(StringDecoder.DecodeString(-1671059737));
				splitCancelButton.DropDownContextMenu = cm;
				// Uses the certificate captured by GetKeyInfo during signing, or null when none
				// was captured, in which case placeholders are shown.
				CreateSignatureParametersInfo(string.IsNullOrWhiteSpace(_signingCertificateData) ? null : Convert.FromBase64String(_signingCertificateData), _signatureValue);
			}
			else
			{
				// Clearing the signing time first makes the parameter text below show a
				// placeholder instead of the previous time.
				_signingTime = DateTime.MinValue;

				CreateSignatureParametersInfo(null, null);
				certStatusLabel.Content = LanguageReader.GetString(StringDecoder.DecodeString(-1671060169));
				AutomationProperties.SetHelpText(this, LanguageReader.GetString(StringDecoder.DecodeString(-1671060169)));
				certStatusLabel.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 208, 25, 15));
				certIcon.Source = this.FindResource(StringDecoder.DecodeString(-1671060197)) as System.Windows.Media.ImageSource;

				signButton.IsDefault = false;
				signButton.Visibility = Visibility.Collapsed;
				splitSignButton.Visibility = Visibility.Visible;
				splitSignButton.IsDefault = true;
				splitSignButton.Tag = null;

				SetBtnSignedXmlEnabled?.Invoke(false);

				// Expired entries are removed using the current local time before the list is
				// read, so only usable certificates are offered.
				CacheManager.CleanInvalidStoredSigningCertificates(DateTime.Now);
				var storedCertificates = CacheManager.GetStoredSigningCertificates();
				if (storedCertificates != null && storedCertificates.Count > 0)
				{
					ContextMenu cm = this.Resources["storedSigningCertificatesContextMenu"] as ContextMenu;

					// Keeps item 0, the fixed choose-certificate entry labelled in
					// LoadTranslations, and removes entries left from an earlier call.
					while (cm.Items.Count > 1)
					{
						cm.Items.RemoveAt(1);
					}

					if (storedCertificates != null && storedCertificates.Count > 0)
					{
						ToolTip toolTip;
						MenuItem mi;
						string name;
						string fullName;
						List<CertificateRule> certRules;
						foreach (var sc in storedCertificates)
						{
							fullName = LanguageReader.GetString(StringDecoder.DecodeString(-1671060123)) + sc.SubjectName;
							name = LanguageReader.GetString(StringDecoder.DecodeString(-1671060123)) + sc.SubjectName;
							// Menu labels longer than 43 characters become their first 40
							// characters plus a suffix; fullName keeps the whole text for
							// automation.
							if (name.Length > 43)
							{
								name = name.Substring(0, 40) + StringDecoder.DecodeString(-1671059696);
							}
							toolTip = new ToolTip();
							toolTip.Content = LanguageReader.GetString(StringDecoder.DecodeString(-1671060129)) + StringDecoder.DecodeString(-1671058959) + sc.SubjectName
								+ StringDecoder.DecodeString(-1671060074) + LanguageReader.GetString(StringDecoder.DecodeString(-1671060066)) + StringDecoder.DecodeString(-1671058959) + sc.IssuerName
								+ StringDecoder.DecodeString(-1671060074) + LanguageReader.GetString(StringDecoder.DecodeString(-1671060010)) + StringDecoder.DecodeString(-1671058959) + sc.NotAfter.ToString(StringDecoder.DecodeString(-1671060440))
								+ StringDecoder.DecodeString(-1671060074) + LanguageReader.GetString(StringDecoder.DecodeString(-1671060453)) + StringDecoder.DecodeString(-1671058959) + sc.CertificateType;
							toolTip.FlowDirection = FlowDirection.LeftToRight;
							if (toolTip.Content == null) { toolTip = null; }

							// Keeps the certificate with the latest LastUsed as the primary
							// action. Example: if A was used yesterday and B today, B replaces A,
							// but only if B passes the filter rules; otherwise A stays.
							if (splitSignButton.Tag == null || ((StoredSigningCertificate)splitSignButton.Tag).LastUsed < sc.LastUsed)
							{
								certRules = null;
								if (!string.IsNullOrWhiteSpace(_certFilter) && ConfigReader.CertFilters.ContainsKey(_certFilter))
								{
									certRules = ConfigReader.CertFilters[_certFilter].Rules;
								}

								// Rules are applied only when _certFilter names a filter present
								// in the configuration; otherwise every stored certificate can
								// become the primary action.
								if (certRules == null || frmEnumCerts.CheckCertificateRules(new X509Certificate2(Convert.FromBase64String(sc.DataB64)), certRules))
								{
									splitSignButton.Content = name;
									splitSignButton.ToolTip = toolTip;
									splitSignButton.Tag = sc;
									AutomationProperties.SetName(splitSignButton, fullName);
								}
							}

							mi = new MenuItem();
							mi.Style = this.FindResource("menuItemHistory") as Style;
							mi.Header = name;
							mi.ToolTip = toolTip;
							mi.Tag = sc;
							mi.Click += splitButtonSecondaryActionItemClicked;

							cm.Items.Add(mi);
						}

						// Inserted at index 1, between the fixed first item and the certificate
						// entries; the delete handler relies on this layout when it counts items.
						cm.Items.Insert(1, new Separator());
						splitSignButton.DropDownContextMenu = cm;
						// Both handlers are removed before one is added so repeated calls never
						// subscribe twice. When no certificate passed the rules, Tag stays null
						// and the existing Click handler is left unchanged.
						if (splitSignButton.Tag != null)
						{
							splitSignButton.Click -= btnShowCert_Click;
							splitSignButton.Click -= splitButtonSecondaryActionItemClicked;
							splitSignButton.Click += splitButtonSecondaryActionItemClicked;
						}
					}
				}
				else
				{
					// With no stored certificates, the split button's plain click opens the full
					// certificate picker instead.
					splitSignButton.Content = LanguageReader.GetString(StringDecoder.DecodeString(-1671060297));
					splitSignButton.ToolTip = null;
					splitSignButton.DropDownContextMenu = null;
					splitSignButton.Click -= btnShowCert_Click;
					splitSignButton.Click -= splitButtonSecondaryActionItemClicked;
					splitSignButton.Click += btnShowCert_Click;
				}

				if (ConfigReader.AllowMobileSigning && !_mobileSigningDisabled)
				{
					mobileSignButton.Visibility = Visibility.Visible;
				}
				else
				{
					mobileSignButton.Visibility = Visibility.Collapsed;
				}

				splitCancelButton.Content = LanguageReader.GetString(StringDecoder.DecodeString(-1671060312));
				splitCancelButton.DropDownContextMenu = null;
			}
		}

		/// <summary>
		/// Linear search returning the first host whose TypeName equals the name exactly (ordinal,
		/// case-sensitive); on no match the out value is null and the result false.
		/// </summary>
		private bool GetPlugin(string name, out PluginHostBp plugin)
		{
			foreach (PluginHostBp p in _plugins)
			{
				if (p.TypeName == name)
				{
					plugin = p;
					return true;
				}
			}
			plugin = null;
			return false;
		}

		/// <summary>
		/// When visible, shows the current local time in the shared display format, which the
		/// signing code later parses back, and starts the one-second refresh.
		/// </summary>
		private void SetBtnSigningTimeContent(bool visible)
		{
			if (visible)
			{
				signingTimeButton.Visibility = Visibility.Visible;
				signingTimeButton.Content = DateTime.Now.ToString(StringDecoder.DecodeString(-1671058917));
				_datetimePickerTimer.Tick += TimerTick;
				_datetimePickerTimer.Interval = new TimeSpan(0, 0, 1);
				_datetimePickerTimer.Start();
				return;
			}

			signingTimeButton.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Sets localized labels. The indexed menu items assume the XAML layout: two items in
		/// splitButtonContextMenu and a fixed first item in storedSigningCertificatesContextMenu.
		/// </summary>
		private void LoadTranslations()
		{
			signingTimeButton.ToolTip = LanguageReader.GetString(StringDecoder.DecodeString(-1671060337));
			AutomationProperties.SetName(signingTimeButton, LanguageReader.GetString(StringDecoder.DecodeString(-1671060337)));
			splitSignButton.Content = LanguageReader.GetString(StringDecoder.DecodeString(-1671060297));
			AutomationProperties.SetName(splitSignButton, LanguageReader.GetString(StringDecoder.DecodeString(-1671060297)));
			mobileSignButton.Content = LanguageReader.GetString(StringDecoder.DecodeString(-1671060266));
			AutomationProperties.SetName(mobileSignButton, LanguageReader.GetString(StringDecoder.DecodeString(-1671060266)));
			splitCancelButton.Content = LanguageReader.GetString(StringDecoder.DecodeString(-1671060312));
			signButton.Content = LanguageReader.GetString(StringDecoder.DecodeString(-1671054530));
			signButton.ToolTip = LanguageReader.GetString(StringDecoder.DecodeString(-1671054575));
			certStatusLabel.Content = LanguageReader.GetString(StringDecoder.DecodeString(-1671054475));

			ContextMenu cm = this.Resources["splitButtonContextMenu"] as ContextMenu;
			((MenuItem)cm.Items[0]).Header = LanguageReader.GetString(StringDecoder.DecodeString(-1671059737));
			((MenuItem)cm.Items[1]).Header = LanguageReader.GetString(StringDecoder.DecodeString(-1671054485));
			((MenuItem)(this.Resources["storedSigningCertificatesContextMenu"] as ContextMenu).Items[0]).Header = LanguageReader.GetString(StringDecoder.DecodeString(-1671060297));

			infoText.Text = LanguageReader.GetString(StringDecoder.DecodeString(-1671054413));
			AutomationProperties.SetHelpText(infoText, LanguageReader.GetString(StringDecoder.DecodeString(-1671054413)));
			detailsText.Text = LanguageReader.GetString(StringDecoder.DecodeString(-1671054445));
			AutomationProperties.SetName(detailsLink, LanguageReader.GetString(StringDecoder.DecodeString(-1671054351)));
		}

		/// <summary>
		/// Full certificate-picker path: license check, overlay, signing time, then frmEnumCerts
		/// and, on OK, InitializeSigning. The certificate is stored for reuse only when a signature
		/// resulted. The finally block runs even after the early return, so the overlay is always
		/// hidden.
		/// </summary>
		private async void btnShowCert_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (!CheckLicense())
				{
					return;
				}

				MainWindowSwitcher.ShowOverlay();

				Nullable<DateTime> dateTime = null;
				DateTime auxDT;
				// Parses the button text with the same format it was written in, treated as local
				// time; if hidden or unparsable, the picker checks the certificate against the
				// current time.
				if (signingTimeButton.Visibility == Visibility.Visible && DateTime.TryParseExact(signingTimeButton.Content.ToString(), StringDecoder.DecodeString(-1671058917), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out auxDT))
				{
					dateTime = auxDT;
				}

				frmEnumCerts fEnumCerts = new frmEnumCerts(_certFilter, dateTime.HasValue ? dateTime.Value : DateTime.Now, _checkRevocationStatus, _offlineCheck, _revocationDigestAlg);
				fEnumCerts.Owner = Window.GetWindow(this);

				if (fEnumCerts.ShowDialog() == true)
				{
					await InitializeSigning(fEnumCerts.SelectedCertificate, fEnumCerts.SelectedProvider, fEnumCerts.SelectedCkaId, fEnumCerts.SupportedMechanisms);

					if (!string.IsNullOrWhiteSpace(_signatureValue) && fEnumCerts.StoredSigningCertificate != null)
					{
						CacheManager.StoreSigningCertificate(fEnumCerts.StoredSigningCertificate);
					}
				}
			}
			catch (Exception ex)
			{
				_messages = _messages + Environment.NewLine + StringDecoder.DecodeString(-1671059366) + ex.ToString();
				Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(StringDecoder.DecodeString(-1671058515)), ex.ToString(), Tools.MessageType.Exclamation);
			}
			finally
			{
				SetProgress(false, !string.IsNullOrWhiteSpace(_signatureValue), null);
				MainWindowSwitcher.HideOverlay();

				Window.GetWindow(this).Topmost = true;
			}
		}

		/// <summary>
		/// Returns true when the license check passes. Otherwise a yes/no warning is shown, and
		/// true is returned only when that dialog closes with an explicit false result; a true
		/// result or no result returns false and the caller stops.
		/// </summary>
		private bool CheckLicense()
		{
			if (!LicensingTools.CheckLicenseWPF(_licObjects))
			{
				Window wFailedChecking = new frmMessageYesNo(Tools.MessageType.Warning, LanguageReader.GetString(StringDecoder.DecodeString(-1671067469)), null, null, LanguageReader.GetString(StringDecoder.DecodeString(-1671067501)), LanguageReader.GetString(StringDecoder.DecodeString(-1671067408)), null);
				wFailedChecking.Owner = Window.GetWindow(this);
				bool? result = wFailedChecking.ShowDialog();
				if (!result.GetValueOrDefault() && result.HasValue)
				{
					return true;
				}
				return false;
			}
			return true;
		}

		private async void MobileSigningClick(object sender, RoutedEventArgs e)
		{
			if (!CheckLicense())
			{
				return;
			}

			// Busy mode is set before the overlay and progress window appear, so the signing
			// buttons are hidden for the whole session.
			SetProgress(true, false, LanguageReader.GetString(StringDecoder.DecodeString(-1671059287)));

			frmMobileSignProgress ws = new frmMobileSignProgress();
			ws.Owner = Window.GetWindow(this);

			try
			{
				MainWindowSwitcher.ShowOverlay();

				// Previous results are dropped first, so a failed or cancelled session leaves no
				// package behind.
				_signedData = null;
				_timeStampTokenData = null;
				ws.Show();
				ws.ShowWaiting();
				ws.ShowMessage(LanguageReader.GetString(StringDecoder.DecodeString(-1671059203)), false);

				// Let the progress bar be properly rendered before starting to communicate with BridgeAPI.
				await Task.Delay(100);

				// Cancellation that escapes MobileSigning is ignored silently. Other exceptions
				// reach here only when MobileSigning's general catch rethrows them after reporting
				// to the service.
				await MobileSigning(ws);
			}
			catch (OperationCanceledException)
			{
			}
			catch (Exception ex)
			{
				_messages = _messages + Environment.NewLine + StringDecoder.DecodeString(-1671059234) + ex.ToString();
				Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(StringDecoder.DecodeString(-1671058515)), ex.ToString(), Tools.MessageType.Exclamation);
			}
			finally
			{
				ws.Close();

				SetProgress(false, !string.IsNullOrWhiteSpace(_signatureValue), null);
				MainWindowSwitcher.HideOverlay();

				MainWindowSwitcher.Window.Topmost = true;
			}
		}

		/// <summary>
		/// Runs the mobile session strictly in order: open session, set up polling, send client
		/// info, show the QR code, wait for the app's certificate, read its device info, build the
		/// XML parts, hash SignedInfo, push the hash, wait for the signature, verify it locally and
		/// build the package. Known failures are shown in the progress window without rethrowing;
		/// unexpected ones are reported to the service and rethrown.
		/// </summary>
		private async Task MobileSigning(frmMobileSignProgress ws)
		{
			// Rest API URL is taken from the executable's config.
			string restApiUrl = ConfigReader.ValrotraQESPortalBridgeAPIUrl;
			string language = MobileSigner.GetSupportedLanguage(LanguageReader.CurrentLanguage);

			_logger.Info(StringDecoder.DecodeString(-1671057814) + restApiUrl);

			// The progress window's cancel token is given to the worker, so user cancellation ends
			// the pending waits; the worker is disposed when the session ends.
			using (MobileSigner signWorker = new MobileSigner(restApiUrl, language, 1500, 400, ws.CancelToken))
			{
				try
				{
					_logger.Info(StringDecoder.DecodeString(-1671057755));
					// Dispatcher.Invoke returns the Task from InitializeSession, which is then
					// awaited, so the session is started on the UI thread.
					await Dispatcher.Invoke(() => signWorker.InitializeSession());

					_logger.Info(StringDecoder.DecodeString(-1671057761) + signWorker.SessionId);
					_logger.Info(StringDecoder.DecodeString(-1671057782));
					await signWorker.SetupPulling();

					ScaInfoModel scaInfoModel = new ScaInfoModel()
					{
						SessionId = signWorker.SessionId,
						ScaName = StringDecoder.DecodeString(-1671057715),
						ScaVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString(),
						Documents = _availableDocuments.ToArray()
					};

					_logger.Info(StringDecoder.DecodeString(-1671058119));
					_logger.Info(StringDecoder.DecodeString(-1671058145) + scaInfoModel.SessionId
						+ StringDecoder.DecodeString(-1671058052) + scaInfoModel.ScaName
						+ StringDecoder.DecodeString(-1671058065) + scaInfoModel.ScaVersion
						+ StringDecoder.DecodeString(-1671058085) + string.Join(StringDecoder.DecodeString(-1671057996), scaInfoModel.Documents));

					await signWorker.SetScaInfo(scaInfoModel);

					_logger.Info(StringDecoder.DecodeString(-1671057988));
					byte[] qrCodeBytes = signWorker.GenerateQrCode();
					// The QR code appears only after the client info has been sent; the following
					// PullCertificate waits for the app to scan it.
					Dispatcher.Invoke(() => ws.ShowQrCode(qrCodeBytes));

					_logger.Info(string.Format(StringDecoder.DecodeString(-1671058032), qrCodeBytes.LongLength));

					_logger.Info(StringDecoder.DecodeString(-1671058038));
					CertificateModel certificateModel = await signWorker.PullCertificate();
					_logger.Info(StringDecoder.DecodeString(-1671057962) + certificateModel.SessionId
						+ StringDecoder.DecodeString(-1671058381) + Convert.ToBase64String(certificateModel.Certificate)
						+ StringDecoder.DecodeString(-1671058386) + string.Join(StringDecoder.DecodeString(-1671057996), certificateModel.AvailableSignatureTypes.Select(d => d.ToString()).ToArray()));

					Dispatcher.Invoke(() => ws.ShowMessage(LanguageReader.GetString("mobileAppKeyGeneration"), false));

					_logger.Info(StringDecoder.DecodeString(-1671058415));
					ScdInfoModel scdInfo = await signWorker.GetScdInfo();
					if (scdInfo != null)
					{
						_logger.Info(StringDecoder.DecodeString(-1671058319) + scdInfo.SessionId
							+ StringDecoder.DecodeString(-1671058052) + scdInfo.ScdName
							+ StringDecoder.DecodeString(-1671058065) + scdInfo.ScdVersion);
					}
					else
					{
						// A missing device info is turned into CreateSessionException, which the
						// catch below handles like an unreachable app.
						throw new CreateSessionException(StringDecoder.DecodeString(-1671058346));
					}

					// This single entry is written as an extra software entry in
					// SignatureProperties, next to this component and the plugins.
					var scdInfoDictionary = new Dictionary<string, string>
					{
						{ scdInfo.ScdName, scdInfo.ScdVersion }
					};

					Dispatcher.Invoke(() => ws.ShowMessage(LanguageReader.GetString("signingSignXML"), false));

					// GetKeyInfo also stores the subject and certificate data that the logging
					// line below and the getters read.
					string keyInfo = GetKeyInfo(certificateModel.Certificate);

					_logger.Info(StringDecoder.DecodeString(-1671058260) + _signingCertificateSubjectDName);

					// Runs on the UI thread because GetSignedProperties reads signingTimeButton.
					string signedProperties = Dispatcher.Invoke(() => GetSignedProperties(certificateModel.Certificate));
					string signatureProperties = GetSignatureProperties(scdInfoDictionary);

					var availableSignatureTypes = new List<string>();

					// Unknown signature types are dropped, so the algorithm check only sees RSA,
					// RSA-PSS and ECDSA.
					foreach (SignatureTypeModel signatureType in certificateModel.AvailableSignatureTypes)
					{
						switch (signatureType)
						{
							case SignatureTypeModel.RSA:
								availableSignatureTypes.Add(Core.SignatureAlgs.RSA.ToString());
								break;
							case SignatureTypeModel.RSA_PSS:
								availableSignatureTypes.Add(Core.SignatureAlgs.RSAandMGF1.ToString());
								break;
							case SignatureTypeModel.ECDSA:
								availableSignatureTypes.Add(Core.SignatureAlgs.ECDSA.ToString());
								break;
							default:
								break;
						}
					}

					string messageToSign;
					Core.SignatureAlgs signatureAlg;

					// Besides the pass/fail result, this call overwrites _messages and
					// _signatureAlgorithmUri and selects signatureAlg, which decides the hashing
					// branch below.
					if (!Tools.CheckAlgorithmConstraints(certificateModel.Certificate, _digestAlgorithm,
						ConfigReader.SigPolicy != null ? ConfigReader.SigPolicy : ConfigReader.NoSigPolicy,
						availableSignatureTypes, null,
						out _signatureAlgorithmUri, out messageToSign, out signatureAlg, out _messages))
					{
						_messages = StringDecoder.DecodeString(-1671058295) + _messages;
						Dispatcher.Invoke(() => ws.ShowProblem());

						throw new Exception(LanguageReader.GetString(StringDecoder.DecodeString(-1671058658)) + StringDecoder.DecodeString(-1671058219) + _messages);
					}

					// Defaults: both digests equal the signing digest and the size is its output
					// size; only the PSS branch replaces them.
					var digestMethodUri = _digestAlgorithm;
					var digestMethodUri1 = _digestAlgorithm;
					int digestMethodSize = Core.GetDigestSize(_digestAlgorithm);
					string signDigestValue = null;
					if (_signatureAlgorithmUri == Core.GetRsaPssSignatureAlgUri())
					{
						// The locals are first replaced with values read from the certificate.
						// Those certificate values feed both the PSS parameters written into
						// SignedInfo and the digest computed further down.
						Core.GetPssParametersFromCert(certificateModel.Certificate, out digestMethodUri, out digestMethodUri1, out digestMethodSize);
						signDigestValue = GetRsaPssParameters(digestMethodUri, digestMethodUri1, digestMethodSize);
					}

					string signedInfo = GetSignedInfo(_signatureAlgorithmUri, signDigestValue, signedProperties, keyInfo, signatureProperties);

					// An empty SignedInfo stops the session with an error before anything is sent
					// to the app.
					if (signedInfo == string.Empty)
					{
						Dispatcher.Invoke(() => ws.ShowProblem());
						throw new Exception(LanguageReader.GetString(StringDecoder.DecodeString(-1671058585)) + StringDecoder.DecodeString(-1671058219) + _messages);
					}

					// The canonical bytes of SignedInfo are what gets hashed, signed and verified;
					// the stream is read fully into an array sized by its length.
					Stream sin = Core.Canonicalize(signedInfo);
					byte[] bSignedInfo = new byte[sin.Length];
					sin.Read(bSignedInfo, 0, bSignedInfo.Length);
					sin.Close();

					byte[] hashValue = null;
					SignatureTypeModel signatureType1 = SignatureTypeModel.RSA;

					// PSS hashes with the certificate's parameters, the other algorithms with
					// _digestAlgorithm; HashOid below always names _digestAlgorithm.
					if (signatureAlg == Core.SignatureAlgs.RSAandMGF1)
					{
						hashValue = Core.ComputePssDigest(bSignedInfo, certificateModel.Certificate, digestMethodUri, digestMethodUri1, digestMethodSize);
						signatureType1 = SignatureTypeModel.RSA_PSS;
					}
					else
					{
						hashValue = Core.ComputeDigest(bSignedInfo, _digestAlgorithm);

						switch (signatureAlg)
						{
							case Core.SignatureAlgs.RSA:
								signatureType1 = SignatureTypeModel.RSA;
								break;
							case Core.SignatureAlgs.ECDSA:
								signatureType1 = SignatureTypeModel.ECDSA;
								break;
							default:
								throw new Exception(string.Format(StringDecoder.DecodeString(-1671058236), signatureAlg));
						}
					}

					// Sent to the app with the session id so it signs the hash within the same
					// session.
					var hashModel = new HashDataModel()
					{
						SessionId = signWorker.SessionId,
						SignatureType = signatureType1,
						HashOid = Core.GetDigestAlgOid(_digestAlgorithm),
						HashValue = hashValue
					};

					Dispatcher.Invoke(() => ws.ShowMessage(LanguageReader.GetString("mobileAppDataSigning"), false));
					await signWorker.PushHash(hashModel);

					_logger.Info(StringDecoder.DecodeString(-1671060717));
					SignatureDataModel signatureModel = await signWorker.PullSignature();

					if (signatureModel != null)
					{
						_logger.Info(StringDecoder.DecodeString(-1671060615) + signatureModel.SessionId + StringDecoder.DecodeString(-1671060668) + Convert.ToBase64String(signatureModel.Signature));
					}
					else
					{
						throw new Exception(StringDecoder.DecodeString(-1671060559));
					}

					Dispatcher.Invoke(() => ws.ShowSigningValidation());

					// The returned signature is checked against the certificate and canonical
					// SignedInfo; on failure the method returns with _signedData still null.
					Core.VerifyResult verifyResult = await Core.VerifySign(certificateModel.Certificate, signatureAlg, signatureModel.Signature, bSignedInfo, _digestAlgorithm);

					if (!verifyResult.IsValid)
					{
						_messages = StringDecoder.DecodeString(-1671060589) + verifyResult.ErrorMessage;

						Dispatcher.Invoke(() => ws.ShowSigningValidationError());
						return;
					}

					// The XML receives this formatted Base64 form; the local-provider path stores
					// plain Base64 in _signatureValue instead.
					_signatureValue = Core.FormatBase64(signatureModel.Signature);
					string signature = GetSignature(keyInfo, signedProperties, signedInfo, _signatureValue, signatureProperties);

					_signedData = GetXmlData(signature);

					// Switches to the signed layout on the UI thread; the finally in
					// MobileSigningClick then leaves the signing buttons hidden.
					Dispatcher.Invoke(() => SetSigButtons(true));

					Dispatcher.Invoke(() => ws.ShowSigningValidationDone());
				}
				#region catch
				catch (SigningCancelledException)
				{
					// Cancellation and time-out from the app are reported only in the progress
					// window and not rethrown.
					_logger.Error(StringDecoder.DecodeString(-1671060481), (Exception)null);

					Dispatcher.Invoke(() => ws.ShowSigningCancelled());
				}
				catch (SigningTimedOutException)
				{
					_logger.Error(StringDecoder.DecodeString(-1671060519), (Exception)null);

					Dispatcher.Invoke(() => ws.ShowTimeOutMessage());
				}
				catch (MobileAppErrorException mae)
				{
					_logger.Error(StringDecoder.DecodeString(-1671060944), mae);

					Dispatcher.Invoke(() => ws.ShowProblem());
				}
				catch (OperationCanceledException ocex)
				{
					// This catch also takes user cancellation from the token, so the caller's
					// OperationCanceledException branch does not see it; the cause is sent to the
					// service.
					_logger.Error(StringDecoder.DecodeString(-1671060876), ocex);

					ClientErrorModel cem = new ClientErrorModel()
					{
						ErrorId = Guid.NewGuid(),
						Type = ocex.GetType().ToString(),
						Message = ocex.Message
					};

					await signWorker.SetError(cem);
				}
				catch (WebException wEx)
				{
					// Network failures, HTTP failures and session creation failures all show the
					// same no-app state.
					_logger.Error(StringDecoder.DecodeString(-1671060976), wEx);

					Dispatcher.Invoke(() => ws.NoApp());
				}
				catch (HttpRequestException hEx)
				{
					_logger.Error(StringDecoder.DecodeString(-1671060976), hEx);

					Dispatcher.Invoke(() => ws.NoApp());
				}
				catch (CreateSessionException ssEx)
				{
					_logger.Error(StringDecoder.DecodeString(-1671060976), ssEx);

					Dispatcher.Invoke(() => ws.NoApp());
				}
				catch (Exception ex)
				{
					_logger.Error(StringDecoder.DecodeString(-1671060905), ex);

					ClientErrorModel cem = new ClientErrorModel()
					{
						ErrorId = Guid.NewGuid(),
						Type = ex.GetType().ToString(),
						Message = ex.Message
					};

					// The bare rethrow keeps the original stack for the error dialog in
					// MobileSigningClick.
					await signWorker.SetError(cem);
					throw;
				}
				#endregion catch
			}
		}

		/// <summary>
		/// Local signing path shared by both certificate-picking handlers. It builds the XML parts,
		/// checks algorithm constraints, builds and canonicalizes SignedInfo, signs it with the
		/// provider-specific routine, verifies the result and only then stores the package and
		/// switches to the signed layout. Every failure shows a message and returns early.
		/// </summary>
		private async Task InitializeSigning(byte[] certificateBytes, ProviderBase provider, byte[] ckaId, List<string> supportedMechanisms)
		{
			X509Certificate2 certificate = new X509Certificate2(certificateBytes);
			SetProgress(true, false, string.Format(LanguageReader.GetString(StringDecoder.DecodeString(-1671057641)), frmEnumCerts.GetDisplayName(certificate.SubjectName)));
			// The short delay lets the dispatcher draw the progress text before the work that
			// follows.
			await Task.Delay(200);

			string keyInfo = GetKeyInfo(certificateBytes);
			string signedProperties = GetSignedProperties(certificateBytes);
			// With null, SignatureProperties lists only this component and the plugins.
			string signatureProperties = GetSignatureProperties(null);

			List<string> disabledMechanisms = null;
			// Disabled mechanisms exist only for PKCS#11 providers; other providers pass null to
			// the constraint check.
			if (provider is Pkcs11Provider)
			{
				disabledMechanisms = ((Pkcs11Provider)provider).DisabledMechanisms;
			}

			string messageToSign;
			Core.SignatureAlgs signatureAlg;

			if (!Tools.CheckAlgorithmConstraints(certificateBytes, _digestAlgorithm,
				ConfigReader.SigPolicy != null ? ConfigReader.SigPolicy : ConfigReader.NoSigPolicy,
				supportedMechanisms, disabledMechanisms,
				out _signatureAlgorithmUri, out messageToSign, out signatureAlg, out _messages))
			{
				_messages = StringDecoder.DecodeString(-1671057654) + _messages;

				Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(StringDecoder.DecodeString(-1671058658)), _messages, Tools.MessageType.Exclamation);

				return;
			}

			var digestMethodUri = _digestAlgorithm;
			var digestMethodUri1 = _digestAlgorithm;
			int digestMethodSize = Core.GetDigestSize(_digestAlgorithm);
			string signDigestValue = null;

			// GetPssParametersFromCert first replaces the locals, so both the PSS parameters
			// written into SignedInfo and the signing digest use the certificate's own PSS values.
			if (_signatureAlgorithmUri == Core.GetRsaPssSignatureAlgUri())
			{
				// Only on the PSS path: the certificate's own PSS parameters replace the defaults
				// for both SignedInfo and the digest given to the PKCS#11 token.
				Core.GetPssParametersFromCert(certificateBytes, out digestMethodUri, out digestMethodUri1, out digestMethodSize);
				signDigestValue = GetRsaPssParameters(digestMethodUri, digestMethodUri1, digestMethodSize);
			}

			string signedInfo = GetSignedInfo(_signatureAlgorithmUri, signDigestValue, signedProperties, keyInfo, signatureProperties);
			// Unlike the other failures, an empty SignedInfo also blocks the control through
			// SetSigButtonsResource.
			if (signedInfo == string.Empty)
			{
				Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(StringDecoder.DecodeString(-1671058585)), _messages, Tools.MessageType.Exclamation);

				SetSigButtonsResource();

				return;
			}

			Stream sin = Core.Canonicalize(signedInfo);
			byte[] bSignedInfo = new byte[sin.Length];
			sin.Read(bSignedInfo, 0, bSignedInfo.Length);
			sin.Close();

			byte[] signature = null;

			// Windows store signing receives both the hash and the canonical bytes, together with
			// the algorithm.
			if (provider is WinSystemStoreProvider)
			{
				byte[] hashValue = Core.ComputeDigest(bSignedInfo, _digestAlgorithm);

				Core.SignResult result = await Core.Sign(certificateBytes, signatureAlg, hashValue, bSignedInfo, _digestAlgorithm);
				signature = result.Signature;

				MainWindowSwitcher.Window.Topmost = true;

				if (signature == null)
				{
					_messages = _messages + Environment.NewLine + StringDecoder.DecodeString(-1671057558) + result.ErrorMessage;

					Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(StringDecoder.DecodeString(-1671058585)), result.ErrorMessage, Tools.MessageType.Exclamation);

					return;
				}
			}
			else if (provider is Pkcs11Provider)
			{
				// A PKCS#11 token receives a precomputed digest: the PSS digest with certificate
				// parameters, otherwise a plain digest.
				byte[] bToBeSigned = null;
				if (signatureAlg == Core.SignatureAlgs.RSAandMGF1)
				{
					bToBeSigned = Core.ComputePssDigest(bSignedInfo, certificateBytes, digestMethodUri, digestMethodUri1, digestMethodSize);
				}
				else
				{
					bToBeSigned = Core.ComputeDigest(bSignedInfo, _digestAlgorithm);
				}

				// Only RSA digests pass through PrepareDigest with the digest algorithm; PSS and
				// ECDSA digests go to the token as computed.
				if (signatureAlg == Core.SignatureAlgs.RSA)
				{
					bToBeSigned = CorePkcs11.PrepareDigest(bToBeSigned, _digestAlgorithm);
				}

				// These are static members of CorePkcs11, so they are set right before every Sign
				// call to route PIN prompts to dialogs owned by this window.
				CorePkcs11.TokenPinDisplayName = ((Pkcs11Provider)provider).GetTokenPinDisplayName();
				CorePkcs11.SignaturePinDisplayName = ((Pkcs11Provider)provider).GetSignaturePinDisplayName();
				CorePkcs11.ShowPinDialogMethod = new CorePkcs11.ShowPinDialog(ShowPinDialog);

				// When the provider does not hide it, the PAP dialog factory is installed; a
				// dialog that fails to construct yields null instead of an exception.
				if (!((Pkcs11Provider)provider).HidePapDialog)
				{
					CorePkcs11.ShowPapDialogMethod = (tokenInfo, label, secureInput) =>
					{
						try
						{
							return new frmPinDialog(tokenInfo, label, true, secureInput);
						}
						catch
						{
							return null;
						}
					};
				}

				Core.SignResult result = await CorePkcs11.Sign(certificateBytes, ckaId, bToBeSigned);
				signature = result.Signature;

				MainWindowSwitcher.Window.Topmost = true;

				if (signature == null)
				{
					_messages = _messages + Environment.NewLine + StringDecoder.DecodeString(-1671057473) + result.ErrorMessage;

					Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(StringDecoder.DecodeString(-1671058585)), _messages, Tools.MessageType.Exclamation);

					return;
				}
			}
			else if (provider is Pkcs12Provider)
			{
				// PKCS#12 signing receives the canonical bytes and does its own hashing with the
				// given algorithm.
				Core.SignResult result = await CorePkcs12.Sign(certificateBytes, bSignedInfo, _digestAlgorithm, signatureAlg);
				signature = result.Signature;

				MainWindowSwitcher.Window.Topmost = true;

				if (signature == null)
				{
					_messages = _messages + Environment.NewLine + StringDecoder.DecodeString(-1671057530) + result.ErrorMessage;

					Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(StringDecoder.DecodeString(-1671058585)), result.ErrorMessage, Tools.MessageType.Exclamation);

					return;
				}
			}
			else
			{
				// Any other provider type is unsupported and ends signing with an error.
				_messages = _messages + Environment.NewLine + StringDecoder.DecodeString(-1671057431);
				Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(StringDecoder.DecodeString(-1671058585)), StringDecoder.DecodeString(-1671057861), Tools.MessageType.Exclamation);

				return;
			}

			// Every provider's output is verified the same way before it is accepted.
			Core.VerifyResult verifyResult = await Core.VerifySign(certificateBytes, signatureAlg, signature, bSignedInfo, _digestAlgorithm);
			if (!verifyResult.IsValid)
			{
				_messages = _messages + Environment.NewLine + StringDecoder.DecodeString(-1671057910) + verifyResult.ErrorMessage;
				Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(StringDecoder.DecodeString(-1671058515)), verifyResult.ErrorMessage, Tools.MessageType.Exclamation);

				return;
			}

			// The XML gets the formatted form while _signatureValue keeps plain Base64; the
			// non-blank value signals success to the click handlers.
			string signedXml = GetSignature(keyInfo, signedProperties, signedInfo, Core.FormatBase64(signature), signatureProperties);
			_signedData = GetXmlData(signedXml);
			_signatureValue = Convert.ToBase64String(signature);

			SetSigButtons(true);
		}

		/// <summary>
		/// Returns the entered PIN, or null when the dialog is closed without confirming.
		/// </summary>
		private string ShowPinDialog(string tokenInfo, string label, int pinMinLen, int pinMaxLen, bool secureInput)
		{
			frmPinDialog f = new frmPinDialog(tokenInfo, label, pinMinLen, pinMaxLen, secureInput);
			f.Owner = Window.GetWindow(this);

			if (f.ShowDialog() == true)
			{
				return f.PIN;
			}

			return null;
		}

		void TimerTick(object sender, EventArgs e)
		{
			// Uses the same format that the signing code parses, so the displayed value
			// round-trips.
			signingTimeButton.Content = DateTime.Now.ToString(StringDecoder.DecodeString(-1671058917));
		}

		private void BtnSignClicked(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult closes the host window; this requires the window to have been
			// opened with ShowDialog.
			Window.GetWindow(this).DialogResult = true;
		}

		/// <summary>
		/// Gives each object's plugin a CleanUp call; a plugin shared by several objects is cleaned
		/// once per object.
		/// </summary>
		void FormChildClosing(object sender, CancelEventArgs e)
		{
			foreach (object objPHs in this._objects)
			{
				PluginHostBp prHostCurr = null;
				if (this.GetPlugin(objPHs.GetType().ToString(), out prHostCurr))
				{
					prHostCurr.CleanUp();
				}
			}
		}

		void BtnCancelClicked(object sender, RoutedEventArgs e)
		{
			Window.GetWindow(this).DialogResult = false;
		}

		/// <summary>
		/// Drops the signature, the timestamp and the error log, then rebuilds the unsigned layout,
		/// which also clears the signing time.
		/// </summary>
		void BtnSignedXmlWrapClick(object sender, RoutedEventArgs e)
		{
			_messages = string.Empty;
			_signedXAdES = string.Empty;
			_signedData = null;
			_timeStampTokenData = null;
			_signatureValue = null;

			SetSigButtons(false);
		}

		void BtnParamsClick(object sender, RoutedEventArgs e)
		{
			// Finds the toggle named "bar" inside the tab content and unchecks it if checked;
			// nothing happens when it is absent.
			ToggleButton p = Tools.FindChild<ToggleButton>(tabControl, "bar");
			if (p != null)
			{
				if (p.IsChecked == true)
				{
					p.IsChecked = false;
				}
			}
		}

		void DocumentsToggleChecked(object sender, RoutedEventArgs e)
		{
			ContextMenu cm = this.Resources["menuDocuments"] as ContextMenu;
			// The menu is attached to the toggle that raised the event and opened at fixed
			// offsets, on the side that matches the system menu alignment.
			cm.Style = this.FindResource(StringDecoder.DecodeString(-1671065806)) as Style;
			cm.PlacementTarget = sender as ToggleButton;

			// align the drop-down with the toggle button and show it
			if (SystemParameters.MenuDropAlignment) cm.Placement = PlacementMode.Right;
			else cm.Placement = PlacementMode.Left;

			cm.HorizontalOffset = 68;
			cm.VerticalOffset = 36;
			cm.IsOpen = true;
		}

		void OnMenuDocumentsItemClicked(object sender, RoutedEventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			// Ignores senders that are not menu items or that carry no tab in Tag.
			if (mi == null)
			{
				return;
			}

			TabItem ti = mi.Tag as TabItem;
			if (ti == null)
			{
				return;
			}

			tabControl.SelectedItem = ti;
			tabControl.Focus();
		}

		void TabItemsSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Scrolls the tab strip back to its start when the first tab becomes selected.
			if (tabControl.SelectedItem != null && tabControl.SelectedIndex == 0)
			{
				ScrollViewer scrollViewer = Tools.FindChild<ScrollViewer>(tabControl, "tabScrollViewer");
				if (scrollViewer != null)
				{
					scrollViewer.ScrollToLeftEnd();
				}
			}
		}

		/// <summary>
		/// Stored-certificate path, reached from the split button (a Button) or a menu entry. It
		/// retries the remembered certificate and, when that works and passes the revocation check,
		/// signs and refreshes its LastUsed. Any other outcome except a null result falls back to
		/// the full picker.
		/// </summary>
		async void splitButtonSecondaryActionItemClicked(object sender, RoutedEventArgs e)
		{
			try
			{
				if (!CheckLicense())
				{
					return;
				}

				MainWindowSwitcher.ShowOverlay();

				Nullable<DateTime> dateTime = null;
				DateTime auxDT;
				if (signingTimeButton.Visibility == Visibility.Visible && DateTime.TryParseExact(signingTimeButton.Content.ToString(), StringDecoder.DecodeString(-1671058917), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out auxDT))
				{
					dateTime = auxDT;
				}

				// The certificate comes from the sender's Tag; a sender that is neither Button nor
				// MenuItem throws an InvalidCastException, caught below.
				StoredSigningCertificate storedCert = (sender is Button ? ((Button)sender).Tag : ((MenuItem)sender).Tag) as StoredSigningCertificate;
				if (storedCert != null)
				{
					SetProgress(true, false, string.Format(LanguageReader.GetString(StringDecoder.DecodeString(-1671057641)), storedCert.SubjectName));
				}

				SelectedCertificateResult result = await frmEnumCerts.TryStoredCertificate(Window.GetWindow(this), dateTime, storedCert.CryptoServiceLocator);

				// A null result, or one with no success value, ends the attempt without falling
				// back to the picker.
				if (result == null || !result.IsSuccess.HasValue)
				{
					return;
				}

				// The revocation check runs only after the stored certificate was opened
				// successfully; a failed check also leads to the full picker.
				if (result.IsSuccess == true && Tools.CheckCertificateRevocationStatus(Window.GetWindow(this), result.SelectedCertificate, dateTime, _checkRevocationStatus, _offlineCheck, _revocationDigestAlg, false))
				{
					await InitializeSigning(result.SelectedCertificate, result.SelectedProvider, result.SelectedCkaId, result.SupportedMechanisms);

					if (!string.IsNullOrWhiteSpace(_signatureValue))
					{
						storedCert.LastUsed = DateTime.Now;
						CacheManager.UpdateStoredSigningCertificateUsage(storedCert);
					}
				}
				else
				{
					// Busy mode is cleared before the picker opens so the signing buttons are
					// usable behind it.
					SetProgress(false, !string.IsNullOrWhiteSpace(_signatureValue), null);
					frmEnumCerts f = new frmEnumCerts(_certFilter, dateTime.HasValue ? dateTime.Value : DateTime.Now, _checkRevocationStatus, _offlineCheck, _revocationDigestAlg);
					f.Owner = Window.GetWindow(this);

					if (f.ShowDialog() == true)
					{
						await InitializeSigning(f.SelectedCertificate, f.SelectedProvider, f.SelectedCkaId, f.SupportedMechanisms);

						if (!string.IsNullOrWhiteSpace(_signatureValue) && f.StoredSigningCertificate != null)
						{
							CacheManager.StoreSigningCertificate(f.StoredSigningCertificate);
						}
					}
				}
			}
			catch (Exception ex)
			{
				_messages = _messages + Environment.NewLine + StringDecoder.DecodeString(-1671059366) + ex.ToString();
				Tools.ShowMessage(Window.GetWindow(this), LanguageReader.GetString(StringDecoder.DecodeString(-1671058515)), ex.ToString(), Tools.MessageType.Exclamation);
			}
			finally
			{
				SetProgress(false, !string.IsNullOrWhiteSpace(_signatureValue), null);
				MainWindowSwitcher.HideOverlay();

				Window.GetWindow(this).Topmost = true;
			}
		}

		void splitButtonTertiaryActionItemClicked(object sender, RoutedEventArgs e)
		{
			Nullable<DateTime> dateTime = null;
			if (signingTimeButton.Visibility == Visibility.Visible)
			{
				// ParseExact, unlike the other handlers, throws if the button text does not match
				// the format.
				dateTime = DateTime.ParseExact(signingTimeButton.Content.ToString(), StringDecoder.DecodeString(-1671058917), CultureInfo.InvariantCulture);
			}

			frmSigningTimeSettings fSigningTimeSettings = new frmSigningTimeSettings(_signingTimeType, dateTime);
			fSigningTimeSettings.Owner = Window.GetWindow(this);

			if (fSigningTimeSettings.ShowDialog() == true)
			{
				_signingTimeType = fSigningTimeSettings.SigningTimeTypeValue;

				// Local mode resumes the live clock; any other mode stops the timer and freezes
				// the button on the specified time, whose Value is read directly.
				if (fSigningTimeSettings.SigningTimeTypeValue == frmSigningTimeSettings.SigningTimeType.Local)
				{
					SetBtnSigningTimeContent(true);
				}
				else
				{
					_datetimePickerTimer.Stop();
					signingTimeButton.Content = fSigningTimeSettings.SpecifiedDateTime.Value.ToString(StringDecoder.DecodeString(-1671058917));
				}
			}
		}

		void splitButtonSecondaryActionItemDeleteClicked(object sender, RoutedEventArgs e)
		{
			if (sender != null && sender is Button)
			{
				if (((Button)sender).TemplatedParent != null && ((Button)sender).TemplatedParent is MenuItem)
				{
					// The delete button lives in the menu item's template, so the entry and its
					// certificate are reached through TemplatedParent.
					MenuItem mi = ((Button)sender).TemplatedParent as MenuItem;
					StoredSigningCertificate sc = mi.Tag as StoredSigningCertificate;

					ContextMenu cm = this.Resources["storedSigningCertificatesContextMenu"] as ContextMenu;
					cm.Items.Remove(mi);

					CacheManager.RemoveStoredSigningCertificate(sc);

					// If the deleted certificate was the primary action (same SHA-1 thumbprint),
					// the split button reverts to opening the full picker.
					var sSigningCertificate = splitSignButton.Tag as StoredSigningCertificate;
					if (sSigningCertificate != null && sSigningCertificate.Sha1Thumbprint == sc.Sha1Thumbprint)
					{
						splitSignButton.Content = LanguageReader.GetString(StringDecoder.DecodeString(-1671060297));
						splitSignButton.ToolTip = null;
						splitSignButton.Click -= btnShowCert_Click;
						splitSignButton.Click -= splitButtonSecondaryActionItemClicked;
						splitSignButton.Click += btnShowCert_Click;
					}

					// Two items left means only the fixed first entry and the separator remain, so
					// the menu closes and the unsigned layout is rebuilt.
					if (cm.Items.Count == 2)
					{
						splitSignButton.DropDownContextMenu.IsOpen = false;
						splitSignButton.ToolTip = null;

						SetSigButtons(false);
					}
				}
			}
		}

		void splitButtonSecondaryActionItemDeleteToolTip(object sender, RoutedEventArgs e)
		{
			((Button)sender).ToolTip = LanguageReader.GetString(StringDecoder.DecodeString(-1671065825));
		}

		void DetailsLinkClick(object sender, RoutedEventArgs e)
		{
			// Toggles the warning details; SetWarningVisibility also swaps the link text and
			// persists the choice.
			if (detailsGrid.Visibility == Visibility.Collapsed)
			{
				SetWarningVisibility(true);
			}
			else
			{
				SetWarningVisibility(false);
			}
		}

		void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			ScrollViewer scrollViewer = (ScrollViewer)sender;
			// A wheel turn scrolls horizontally. Example: Delta +120 (wheel up) moves the offset
			// 120 units left and -120 moves it right; marking the event handled stops vertical
			// scrolling.
			scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - e.Delta);
			e.Handled = true;
		}

		void TabControl_Preview_KeyDown(object sender, KeyEventArgs e)
		{
			// Left and Right move the selection one tab and stop at either end; the keys are
			// marked handled even at the ends.
			if (e.Key == Key.Left)
			{
				if (tabControl.SelectedIndex > 0)
				{
					tabControl.SelectedIndex -= 1;
				}
				e.Handled = true;
			}
			else if (e.Key == Key.Right)
			{
				if (tabControl.SelectedIndex + 1 < tabControl.Items.Count)
				{
					tabControl.SelectedIndex += 1;
				}
				e.Handled = true;
			}
		}

		private void SetWarningVisibility(bool visible)
		{
			if (visible)
			{
				detailsGrid.Visibility = Visibility.Visible;
				// The arrow is rotated 180 degrees around the point (6, 3.5) when open and back to
				// 0 when closed.
				expanderArrow.RenderTransform = new RotateTransform(180, 6, 3.5);
				detailsText.Text = LanguageReader.GetString(StringDecoder.DecodeString(-1671065729));
				AutomationProperties.SetName(detailsLink, LanguageReader.GetString(StringDecoder.DecodeString(-1671065729)));
			}
			else
			{
				detailsGrid.Visibility = Visibility.Collapsed;
				expanderArrow.RenderTransform = new RotateTransform(0, 6, 3.5);
				detailsText.Text = LanguageReader.GetString(StringDecoder.DecodeString(-1671054351));
				AutomationProperties.SetName(detailsLink, LanguageReader.GetString(StringDecoder.DecodeString(-1671054351)));
			}

			// Persisted only after loading, so the value read from the cache in LoadData is not
			// written straight back.
			if (_initialized)
			{
				CacheManager.SetWarningVisibility(visible);
			}
		}

		#endregion

		#region Private metods

		/// <summary>
		/// Writes the KeyInfo fragment with its table-based identifier and the namespace
		/// declarations: the certificate in Base64, issuer with decimal serial number, and subject.
		/// As a side effect it records the subject and certificate used by the getters and the
		/// parameter text.
		/// </summary>
		private string GetKeyInfo(byte[] signingCertificate)
		{
			StringWriter stwSigningCertificate = new StringWriter();
			X509Certificate2 certData = new X509Certificate2(signingCertificate);
			XmlTextWriter xtw = new XmlTextWriter(stwSigningCertificate);

			xtw.WriteStartElement(StringDecoder.DecodeString(-1671054382));
			xtw.WriteAttributeString(StringDecoder.DecodeString(-1671054387), (string)_htIdName[StringDecoder.DecodeString(-1671054796)]);
			xtw.WriteAttributeString(StringDecoder.DecodeString(-1671054801), _xmldsigNamespaceURI);
			xtw.WriteAttributeString(StringDecoder.DecodeString(-1671054820), _additionalNamespaceURI);
			xtw.WriteStartElement(StringDecoder.DecodeString(-1671054833));
			xtw.WriteElementString(StringDecoder.DecodeString(-1671054727), Core.FormatBase64(signingCertificate));
			xtw.WriteStartElement(StringDecoder.DecodeString(-1671054768));
			xtw.WriteElementString(StringDecoder.DecodeString(-1671054774), certData.Issuer);
			xtw.WriteElementString(StringDecoder.DecodeString(-1671054686), Core.GetSerialNumberDec(certData));
			xtw.WriteEndElement();
			xtw.WriteElementString(StringDecoder.DecodeString(-1671054716), certData.Subject);
			xtw.WriteEndElement();
			xtw.WriteEndElement();
			xtw.Close();

			_signingCertificateSubjectDName = certData.Subject;
			_signingCertificateData = Convert.ToBase64String(signingCertificate);
			return stwSigningCertificate.ToString();
		}

		private string GetSignedInfo(string signatureAlgUri, string pssParameters, string signedProperties, string keyInfo, string signatureProperties)
		{
			// SignedInfo is built by string concatenation; each digest is taken over the canonical
			// form of the exact fragment string that GetSignature later embeds, so those strings
			// must not change in between.
			string ret = StringDecoder.DecodeString(-1671054593) + _xmldsigNamespaceURI + StringDecoder.DecodeString(-1671054625) + _additionalNamespaceURI + StringDecoder.DecodeString(-1671054646);
			ret += StringDecoder.DecodeString(-1671055043);
			ret = ret + StringDecoder.DecodeString(-1671055011) + signatureAlgUri + StringDecoder.DecodeString(-1671054917);
			// With PSS parameters the opening part is rebuilt from scratch with one extra
			// namespace declaration, and the parameters are placed inside the signature method
			// element.
			if (!string.IsNullOrEmpty(pssParameters))
			{
				ret = StringDecoder.DecodeString(-1671054593) + _xmldsigNamespaceURI + StringDecoder.DecodeString(-1671054932) + _pssNamespaceURI + StringDecoder.DecodeString(-1671054625) + _additionalNamespaceURI + StringDecoder.DecodeString(-1671054646);
				ret += StringDecoder.DecodeString(-1671055043);
				ret = ret + StringDecoder.DecodeString(-1671055011) + signatureAlgUri + StringDecoder.DecodeString(-1671054646) + pssParameters + StringDecoder.DecodeString(-1671054952);
			}

			// signed properties reference
			ret = ret + StringDecoder.DecodeString(-1671054852) + _htIdName[StringDecoder.DecodeString(-1671054889)]?.ToString() + StringDecoder.DecodeString(-1671055304) + _htIdName[StringDecoder.DecodeString(-1671055237)]?.ToString() + StringDecoder.DecodeString(-1671054646);
			// This reference carries the digest of the canonicalized SignedProperties.
			ret += StringDecoder.DecodeString(-1671055291);
			ret = ret + StringDecoder.DecodeString(-1671055145) + Core.GetDigestAlgUri(_digestAlgorithm) + StringDecoder.DecodeString(-1671053520) + Core.ComputeDigest(Core.Canonicalize(signedProperties), _digestAlgorithm) + StringDecoder.DecodeString(-1671053547);
			ret += StringDecoder.DecodeString(-1671053555);

			// Plugin references come after the signed-properties reference and before the
			// SignatureProperties and KeyInfo references.
			foreach (string s in _dsReferencesSigned)
			{
				ret += s;
			}

			// signature properties reference
			ret = ret + StringDecoder.DecodeString(-1671054852) + _htIdName[StringDecoder.DecodeString(-1671059866)]?.ToString() + StringDecoder.DecodeString(-1671053445) + _htIdName[StringDecoder.DecodeString(-1671053393)]?.ToString() + StringDecoder.DecodeString(-1671054646);
			ret += StringDecoder.DecodeString(-1671055291);
			ret = ret + StringDecoder.DecodeString(-1671055145) + Core.GetDigestAlgUri(_digestAlgorithm) + StringDecoder.DecodeString(-1671053520) + Core.ComputeDigest(Core.Canonicalize(signatureProperties), _digestAlgorithm) + StringDecoder.DecodeString(-1671053547);
			ret += StringDecoder.DecodeString(-1671053555);

			// key info reference
			ret = ret + StringDecoder.DecodeString(-1671054852) + _htIdName[StringDecoder.DecodeString(-1671059917)]?.ToString() + StringDecoder.DecodeString(-1671053430) + _htIdName[StringDecoder.DecodeString(-1671054796)]?.ToString() + StringDecoder.DecodeString(-1671054646);
			ret += StringDecoder.DecodeString(-1671055291);
			ret = ret + StringDecoder.DecodeString(-1671055145) + Core.GetDigestAlgUri(_digestAlgorithm) + StringDecoder.DecodeString(-1671053520) + Core.ComputeDigest(Core.Canonicalize(keyInfo), _digestAlgorithm) + StringDecoder.DecodeString(-1671053547);
			// The closing fragment comes only after the KeyInfo reference, which is always the
			// last reference.
			ret += StringDecoder.DecodeString(-1671053365);
			return ret;
		}

		private string GetRsaPssParameters(Core.DigestAlgs digestMethod, Core.DigestAlgs maskGenDigestMethod, int saltLength)
		{
			// Builds the PSS parameter fragment: digest method, mask-generation digest method,
			// then the salt length. Example: a saltLength of 32 is written as "32".
			string ret = StringDecoder.DecodeString(-1671053807);
			ret = ret + StringDecoder.DecodeString(-1671055145) + Core.GetDigestAlgUri(digestMethod) + StringDecoder.DecodeString(-1671054917);
			ret = ret + StringDecoder.DecodeString(-1671053816);
			ret = ret + StringDecoder.DecodeString(-1671055145) + Core.GetDigestAlgUri(maskGenDigestMethod) + StringDecoder.DecodeString(-1671054917);
			ret = ret + StringDecoder.DecodeString(-1671053651);
			ret = ret + StringDecoder.DecodeString(-1671053688) + saltLength.ToString() + StringDecoder.DecodeString(-1671053599);
			ret = ret + StringDecoder.DecodeString(-1671053607);
			ret = ret + StringDecoder.DecodeString(-1671054036);

			return ret;
		}

		private string GetQualifyingProperties(string signedProperties)
		{
			string ret = StringDecoder.DecodeString(-1671054074);
			// The target points at the table key that GetSignature also uses for the signature
			// element's identifier, tying the properties to that signature.
			ret = ret + StringDecoder.DecodeString(-1671053968) + _xadesNamespaceURI + StringDecoder.DecodeString(-1671054016) + _htIdName[StringDecoder.DecodeString(-1671053902)]?.ToString() + StringDecoder.DecodeString(-1671054646);
			ret += signedProperties;
			ret += StringDecoder.DecodeString(-1671053908);
			ret += StringDecoder.DecodeString(-1671053944);
			return ret;
		}

		private string GetSignedProperties(byte[] signingCertificate)
		{
			// Builds SignedProperties: signing time, signing-certificate digest with issuer and
			// serial, optional policy, data object formats and the optional extend data entry.
			string ret = StringDecoder.DecodeString(-1671053851) + _htIdName[StringDecoder.DecodeString(-1671055237)]?.ToString() + StringDecoder.DecodeString(-1671053882) + _xmldsigNamespaceURI + StringDecoder.DecodeString(-1671054625) + _additionalNamespaceURI + StringDecoder.DecodeString(-1671054285) + _xadesNamespaceURI + StringDecoder.DecodeString(-1671054646);
			ret += StringDecoder.DecodeString(-1671054295);

			// The issuer and serial are written into their own fragment first, then appended after
			// the certificate digest.
			X509Certificate2 certData = new X509Certificate2(signingCertificate);
			StringWriter stwIssuerSerial = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(stwIssuerSerial);
			xtw.WriteStartElement(StringDecoder.DecodeString(-1671054223));
			xtw.WriteElementString(StringDecoder.DecodeString(-1671054774), certData.Issuer);
			xtw.WriteElementString(StringDecoder.DecodeString(-1671054686), Core.GetSerialNumberDec(certData));
			xtw.WriteEndElement();
			xtw.Close();

			// Hidden button: current time. Visible: the button's text when it parses, otherwise
			// the current time. The result is kept in _signingTime for the parameter text and
			// GetSigningTimeUtc.
			if (signingTimeButton.Visibility == Visibility.Collapsed)
			{
				_signingTime = DateTime.Now;
			}
			else
			{
				DateTime now = DateTime.MinValue;
				if (DateTime.TryParseExact(signingTimeButton.Content.ToString(), StringDecoder.DecodeString(-1671058917), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out now))
				{
					_signingTime = now;
				}
				else
				{
					_signingTime = DateTime.Now;
				}
			}

			// The signing time is written in UTC, so it differs from the local time shown on the
			// button by the zone offset.
			ret = ret + StringDecoder.DecodeString(-1671054232) + _signingTime.ToUniversalTime().ToString(StringDecoder.DecodeString(-1671054270)) + StringDecoder.DecodeString(-1671054161);
			ret += StringDecoder.DecodeString(-1671054208);
			// The certificate digest is taken over the DER bytes as received and uses the signing
			// digest algorithm.
			ret = ret + StringDecoder.DecodeString(-1671054121) + Core.GetDigestAlgUri(_digestAlgorithm) + StringDecoder.DecodeString(-1671056606) + Core.FormatBase64(Core.ComputeDigest(signingCertificate, _digestAlgorithm)) + StringDecoder.DecodeString(-1671056636);
			ret += stwIssuerSerial.ToString();
			ret += StringDecoder.DecodeString(-1671056535);

			// The policy block appears only when a policy is configured; its digest is looked up
			// by the URI of the signing digest algorithm.
			if (ConfigReader.SigPolicy != null)
			{
				ret += StringDecoder.DecodeString(-1671056450);
				ret = ret + StringDecoder.DecodeString(-1671056391) + ConfigReader.SigPolicy.SignaturePolicyIdentifier + StringDecoder.DecodeString(-1671056435);
				ret = ret + StringDecoder.DecodeString(-1671056877) + Core.GetDigestAlgUri(_digestAlgorithm) + StringDecoder.DecodeString(-1671053520) + Core.FormatBase64(ConfigReader.SigPolicy.SignaturePolicyDigestValues[Core.GetDigestAlgUri(_digestAlgorithm)]) + StringDecoder.DecodeString(-1671056789);
				ret += StringDecoder.DecodeString(-1671056711);
			}

			// Format fragments follow in list order: the two fixed ones, then each plugin's.
			ret += StringDecoder.DecodeString(-1671056646);
			foreach (string s in _additionalDataObjectFormats)
			{
				ret += s;
			}

			// The extend data entry is inserted unchanged inside an element carrying its own table
			// identifier.
			if (!string.IsNullOrWhiteSpace(_extendDataEntry))
			{
				ret = ret + StringDecoder.DecodeString(-1671057105) + _htIdName[StringDecoder.DecodeString(-1671057026)]?.ToString() + StringDecoder.DecodeString(-1671054646);
				ret += _extendDataEntry;
				ret += StringDecoder.DecodeString(-1671057074);
			}

			ret += StringDecoder.DecodeString(-1671056996);
			return ret;
		}

		private string GetSignatureProperties(Dictionary<string, string> additionalSoftware)
		{
			// Builds the SignatureProperties fragment whose target is the same signature
			// identifier, listing the software involved: this component, every plugin and any
			// extra entries.
			string ret = StringDecoder.DecodeString(-1671056935) + _htIdName[StringDecoder.DecodeString(-1671053393)]?.ToString() + StringDecoder.DecodeString(-1671053882) + _xmldsigNamespaceURI + StringDecoder.DecodeString(-1671057350) + _propertiesNamespaceURI + StringDecoder.DecodeString(-1671054625) + _additionalNamespaceURI + StringDecoder.DecodeString(-1671054646);
			ret = ret + StringDecoder.DecodeString(-1671057391) + _htIdName[StringDecoder.DecodeString(-1671053902)]?.ToString() + StringDecoder.DecodeString(-1671054646);
			ret = ret + StringDecoder.DecodeString(-1671057281) + _propertiesNamespaceURI + StringDecoder.DecodeString(-1671057315);
			ret += StringDecoder.DecodeString(-1671057230);
			ret = ret + StringDecoder.DecodeString(-1671057391) + _htIdName[StringDecoder.DecodeString(-1671053902)]?.ToString() + StringDecoder.DecodeString(-1671054646);
			ret += StringDecoder.DecodeString(-1671057264);

			ret += StringDecoder.DecodeString(-1671057270);
			// This component is named by the full type name of XadesBpSig and the version of the
			// executing assembly.
			ret = ret + StringDecoder.DecodeString(-1671057171) + typeof(XadesBpSig).FullName + StringDecoder.DecodeString(-1671057212);
			ret = ret + StringDecoder.DecodeString(-1671055554) + Assembly.GetExecutingAssembly().GetName().Version.ToString() + StringDecoder.DecodeString(-1671055598);
			ret += StringDecoder.DecodeString(-1671055503);

			// Every loaded plugin is listed with its type name and version, whether or not an
			// object used it.
			foreach (PluginHostBp plugin in _plugins)
			{
				ret += StringDecoder.DecodeString(-1671057270);
				ret = ret + StringDecoder.DecodeString(-1671057171) + plugin.TypeName + StringDecoder.DecodeString(-1671057212);
				ret = ret + StringDecoder.DecodeString(-1671055554) + plugin.PluginVersion + StringDecoder.DecodeString(-1671055598);
				ret += StringDecoder.DecodeString(-1671055503);
			}

			// Only the mobile path supplies extra entries (the app's device name and version); the
			// local path passes null.
			if (additionalSoftware != null)
			{
				foreach (KeyValuePair<string, string> item in additionalSoftware)
				{
					ret += StringDecoder.DecodeString(-1671057270);
					ret = ret + StringDecoder.DecodeString(-1671057171) + item.Key + StringDecoder.DecodeString(-1671057212);
					ret = ret + StringDecoder.DecodeString(-1671055554) + item.Value + StringDecoder.DecodeString(-1671055598);
					ret += StringDecoder.DecodeString(-1671055503);
				}
			}

			ret += StringDecoder.DecodeString(-1671055509);
			ret += StringDecoder.DecodeString(-1671057230);
			ret += StringDecoder.DecodeString(-1671055540);
			return ret;
		}

		private string GetSignature(string keyInfo, string signedProperties, string signedInfo, string signatureValue, string signatureProperties)
		{
			// The element order follows from the concatenation: SignedInfo, SignatureValue,
			// KeyInfo, QualifyingProperties, then the SignatureProperties object.
			string ret = StringDecoder.DecodeString(-1671055444) + _htIdName[StringDecoder.DecodeString(-1671053902)]?.ToString() + StringDecoder.DecodeString(-1671053882) + _xmldsigNamespaceURI + StringDecoder.DecodeString(-1671054646);

			// SignedInfo and SignatureValue
			ret += signedInfo;
			// The value element's identifier is derived from the same signature identifier.
			ret = ret + StringDecoder.DecodeString(-1671055481) + _htIdName[StringDecoder.DecodeString(-1671053902)]?.ToString() + StringDecoder.DecodeString(-1671055387) + signatureValue + StringDecoder.DecodeString(-1671055406);

			// KeyInfo
			ret += keyInfo;

			// qualifyingProperties
			ret += GetQualifyingProperties(signedProperties);

			// SignatureProperties
			ret = ret + StringDecoder.DecodeString(-1671054074) + signatureProperties + StringDecoder.DecodeString(-1671053944);

			// Closes the signature element opened at the start of this method.
			ret += StringDecoder.DecodeString(-1671055817);
			return ret;
		}

		private byte[] GetXmlData(string signature)
		{
			MemoryStream s;
			MemoryStream ms = new MemoryStream();

			// Wraps the signature in a root element with one namespace declaration; WriteRaw
			// inserts the signature text without escaping or checking it.
			XmlTextWriter xw = new XmlTextWriter(ms, Encoding.UTF8);
			xw.WriteStartDocument();
			xw.WriteStartElement(StringDecoder.DecodeString(-1671055827));
			xw.WriteAttributeString(StringDecoder.DecodeString(-1671054820), _additionalNamespaceURI);
			xw.WriteRaw(signature);
			xw.WriteEndElement();
			xw.WriteEndDocument();
			xw.Close();

			// Re-parsing and saving with formatting disabled and duplicate namespaces omitted
			// normalizes the XML; the byte-order mark is stripped before parsing and again after
			// saving.
			var doc = XDocument.Parse(Tools.RemoveBOM(Encoding.UTF8.GetString(ms.ToArray())));

			ms.Close();
			ms = new MemoryStream();
			doc.Save(ms, SaveOptions.DisableFormatting | SaveOptions.OmitDuplicateNamespaces);

			// These bytes are what the package holds and what later timestamping reparses.
			byte[] bXadesStream = Tools.RemoveBOM(ms.ToArray());
			ms.Close();

			// keep the signature XML for later timestamping
			_signedXAdES = Encoding.UTF8.GetString(bXadesStream);

			MemoryStream xadesStream = new MemoryStream();
			// The first entry is fixed content stored uncompressed under the same name passed as
			// its comment; later entries use Deflate.
			ZipStorer z = ZipStorer.Create(xadesStream, string.Empty);

			s = new MemoryStream(Encoding.UTF8.GetBytes(StringDecoder.DecodeString(-1671055866)));
			z.AddStream(ZipStorer.Compression.Store, StringDecoder.DecodeString(-1671055764), s, DateTime.Now, StringDecoder.DecodeString(-1671055764));

			string entryName;
			foreach (var item in _additionalObjects)
			{
				// Leading slashes are removed from identifiers. Example: "/docs/a.pdf" becomes the
				// entry "docs/a.pdf".
				entryName = item.Key.TrimStart(new char[] { '/' });
				s = new MemoryStream(item.Value);
				z.AddStream(ZipStorer.Compression.Deflate, entryName, s, DateTime.Now, string.Empty);
			}

			// The signature XML goes after the data entries and before the manifest.
			s = new MemoryStream(bXadesStream);
			z.AddStream(ZipStorer.Compression.Deflate, StringDecoder.DecodeString(-1671055779), s, DateTime.Now, string.Empty);

			// The manifest lists one entry per loaded object; its byte-order mark is removed
			// before it is stored.
			ManifestWriter manifest = new ManifestWriter(_manifestEntries);
			s = new MemoryStream(Tools.RemoveBOM(manifest.GetXmlBytes()));
			z.AddStream(ZipStorer.Compression.Deflate, StringDecoder.DecodeString(-1671055693), s, DateTime.Now, string.Empty);

			z.Close();

			return xadesStream.ToArray();
		}

		/// <summary>
		/// Builds the text summary: placeholders when no certificate is given, otherwise algorithm
		/// URI, issuer, decimal serial and subject, plus the policy block when configured, then the
		/// signature value and the signing time in local time.
		/// </summary>
		private void CreateSignatureParametersInfo(byte[] signingCertificateX509, string signatureValue)
		{
			string strSignatureParameters = string.Empty;
			string strSignatureAlgorithm = string.Empty;
			string strIssuer = string.Empty;
			string strSerial = string.Empty;
			string strCertificateSubjectDName = string.Empty;
			string strTimestamp = string.Empty;

			// The unsigned case also replaces the signature value with the placeholder.
			if (signingCertificateX509 == null)
			{
				strSignatureParameters += StringDecoder.DecodeString(-1671059509);
				strSignatureAlgorithm = LanguageReader.GetString(StringDecoder.DecodeString(-1671055721));
				strIssuer = LanguageReader.GetString(StringDecoder.DecodeString(-1671055721));
				strSerial = LanguageReader.GetString(StringDecoder.DecodeString(-1671055721));
				strCertificateSubjectDName = LanguageReader.GetString(StringDecoder.DecodeString(-1671055721));
				signatureValue = LanguageReader.GetString(StringDecoder.DecodeString(-1671055721));
			}
			else
			{
				strSignatureAlgorithm = _signatureAlgorithmUri;
				X509Certificate2 tmpCert = new X509Certificate2(signingCertificateX509);
				strIssuer = tmpCert.Issuer;
				strSerial = Core.GetSerialNumberDec(tmpCert);
				strCertificateSubjectDName = tmpCert.Subject;
			}

			// The MinValue sentinel shows a placeholder; any other time is converted to local time
			// and formatted like the signing-time button.
			if (_signingTime != DateTime.MinValue)
			{
				strTimestamp = _signingTime.ToLocalTime().ToString(StringDecoder.DecodeString(-1671058917));
			}
			else
			{
				strTimestamp = LanguageReader.GetString(StringDecoder.DecodeString(-1671055721));
			}

			strSignatureParameters = strSignatureParameters + LanguageReader.GetString(StringDecoder.DecodeString(-1671055643)) + StringDecoder.DecodeString(-1671057996) + _propertiesNamespaceURI + Environment.NewLine;
			strSignatureParameters = strSignatureParameters + StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(StringDecoder.DecodeString(-1671056072)) + StringDecoder.DecodeString(-1671056116) + Environment.NewLine;
			strSignatureParameters = strSignatureParameters + StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(StringDecoder.DecodeString(-1671056059)) + StringDecoder.DecodeString(-1671057996) + strSignatureAlgorithm + Environment.NewLine + Environment.NewLine;

			// The policy details appear only when a policy is configured, mirroring
			// GetSignedProperties.
			if (ConfigReader.SigPolicy != null)
			{
				strSignatureParameters = strSignatureParameters + LanguageReader.GetString(StringDecoder.DecodeString(-1671055959)) + StringDecoder.DecodeString(-1671057996) + Environment.NewLine;
				strSignatureParameters = strSignatureParameters + StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(StringDecoder.DecodeString(-1671055876)) + StringDecoder.DecodeString(-1671057996) + ConfigReader.SigPolicy.SignaturePolicyIdentifier + Environment.NewLine;
				strSignatureParameters = strSignatureParameters + StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(StringDecoder.DecodeString(-1671055923)) + StringDecoder.DecodeString(-1671057996) + Core.GetDigestAlgUri(_digestAlgorithm) + Environment.NewLine;
				strSignatureParameters = strSignatureParameters + StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(StringDecoder.DecodeString(-1671056379)) + StringDecoder.DecodeString(-1671057996) + ConfigReader.SigPolicy.SignaturePolicyDigestValues[Core.GetDigestAlgUri(_digestAlgorithm)] + Environment.NewLine;
				strSignatureParameters = strSignatureParameters + StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(StringDecoder.DecodeString(-1671056291)) + StringDecoder.DecodeString(-1671057996) + ConfigReader.SigPolicy.SignaturePolicyNotBefore.ToString(StringDecoder.DecodeString(-1671058917)) + Environment.NewLine;
				strSignatureParameters = strSignatureParameters + StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(StringDecoder.DecodeString(-1671056213)) + StringDecoder.DecodeString(-1671057996) + ConfigReader.SigPolicy.SignaturePolicyNotAfter.ToString(StringDecoder.DecodeString(-1671058917)) + Environment.NewLine;
				strSignatureParameters = strSignatureParameters + StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(StringDecoder.DecodeString(-1671056154)) + StringDecoder.DecodeString(-1671057996) + (ConfigReader.SigPolicy.SignaturePolicySigningTime ? LanguageReader.GetString(StringDecoder.DecodeString(-1671066868)) : LanguageReader.GetString(StringDecoder.DecodeString(-1671066832))) + Environment.NewLine;
			}

			strSignatureParameters = strSignatureParameters + LanguageReader.GetString(StringDecoder.DecodeString(-1671066789)) + StringDecoder.DecodeString(-1671057996) + signatureValue + Environment.NewLine + Environment.NewLine;
			strSignatureParameters = strSignatureParameters + LanguageReader.GetString(StringDecoder.DecodeString(-1671066705)) + Environment.NewLine;
			strSignatureParameters = strSignatureParameters + StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(StringDecoder.DecodeString(-1671066626)) + StringDecoder.DecodeString(-1671057996) + strIssuer + Environment.NewLine;
			strSignatureParameters = strSignatureParameters + StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(StringDecoder.DecodeString(-1671066662)) + StringDecoder.DecodeString(-1671057996) + strSerial + Environment.NewLine;
			strSignatureParameters = strSignatureParameters + StringDecoder.DecodeString(-1671056076) + LanguageReader.GetString(StringDecoder.DecodeString(-1671067092)) + StringDecoder.DecodeString(-1671057996) + strCertificateSubjectDName + Environment.NewLine;
			strSignatureParameters = strSignatureParameters + Environment.NewLine + LanguageReader.GetString(StringDecoder.DecodeString(-1671067125)) + StringDecoder.DecodeString(-1671057996) + strTimestamp;

			// Overwrites any value set earlier through SetSignatureParameters.
			_signatureParameters = strSignatureParameters;
		}

		public byte[] GetXadesBytes()
		{
			// Reparses the stored signature XML with external resolution turned off and selects
			// one node by XPath using the four registered namespaces.
			XmlTextReader xmlreader = new XmlTextReader(_signedXAdES, XmlNodeType.Element, null);
			xmlreader.Normalization = true;
			xmlreader.XmlResolver = null;
			XmlDocument doc = new XmlDocument();
			doc.Load(xmlreader);
			xmlreader.Close();

			XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
			nsmgr.AddNamespace(StringDecoder.DecodeString(-1671067054), _xadesNamespaceURI);
			nsmgr.AddNamespace(StringDecoder.DecodeString(-1671067066), _xmldsigNamespaceURI);
			nsmgr.AddNamespace(StringDecoder.DecodeString(-1671067063), _propertiesNamespaceURI);
			nsmgr.AddNamespace(StringDecoder.DecodeString(-1671066958), _additionalNamespaceURI);

			// A missing node gives null instead of throwing.
			XmlNode node = doc.SelectSingleNode(StringDecoder.DecodeString(-1671066969), nsmgr);
			if (node == null)
			{
				return null;
			}

			try
			{
				// The node is copied with its inherited namespaces and canonicalized; any failure
				// there also yields null. TryApplyTimeStamp digests these bytes as the timestamp
				// imprint.
				return ((MemoryStream)CanonicalizeDocument(ExtractNodeDocument(node))).ToArray();
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Copies a node into its own document and adds namespace declarations from its ancestors,
		/// so the copy canonicalizes with the same namespaces as in its original context.
		/// </summary>
		private XmlDocument ExtractNodeDocument(XmlNode node)
		{
			XmlNode current;
			XmlTextReader reader;
			XmlDocument nodeDoc;
			Hashtable namespaces = new Hashtable();
			string attributeName;
			int i;
			Hashtable ownNamespaces = new Hashtable();

			current = node;
			// The copy keeps whitespace so its text matches the original.
			reader = new XmlTextReader(current.OuterXml, XmlNodeType.Element, null);
			reader.Normalization = true;
			nodeDoc = new XmlDocument();
			nodeDoc.PreserveWhitespace = true;
			nodeDoc.Load(reader);

			// namespaces declared by the ancestors
			while (current.ParentNode != null && current.ParentNode.NodeType != XmlNodeType.Document)
			{
				current = current.ParentNode;
				// Walks up to the document root and maps each ancestor's prefix to its namespace
				// URI; the nearest ancestor wins for a repeated prefix because existing keys are
				// kept.
				if (current.Prefix.Length == 0)
				{
					attributeName = StringDecoder.DecodeString(-1671066888);
				}
				else
				{
					attributeName = StringDecoder.DecodeString(-1671066900) + current.Prefix;
				}

				if (!namespaces.Contains(attributeName))
				{
					namespaces.Add(attributeName, current.NamespaceURI);
				}
			}

			bool notDeclared;
			// Second pass: each element in the copy whose namespace URI is not already an
			// attribute value on the copy's root gets a declaration, but only when an ancestor
			// mapped the same prefix to the same URI.
			XmlParserContext context = new XmlParserContext(null, null, null, XmlSpace.Preserve);
			reader = new XmlTextReader(nodeDoc.DocumentElement.OuterXml, XmlNodeType.Element, context);
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					notDeclared = true;
					// The loop stops as soon as a matching attribute value is found, since
					// notDeclared is part of the condition.
					for (i = 0; i < nodeDoc.DocumentElement.Attributes.Count & notDeclared; i++)
					{
						if (nodeDoc.DocumentElement.Attributes[i].Value == reader.NamespaceURI)
						{
							notDeclared = false;
						}
					}

					if (notDeclared && reader.NamespaceURI.Length != 0)
					{
						if (reader.Prefix.Length == 0)
						{
							attributeName = StringDecoder.DecodeString(-1671066888);
						}
						else
						{
							attributeName = StringDecoder.DecodeString(-1671066900) + reader.Prefix;
						}

						if (namespaces.Contains(attributeName) && (string)namespaces[attributeName] == reader.NamespaceURI)
						{
							XmlAttribute usedNamespace = nodeDoc.CreateAttribute(attributeName);
							usedNamespace.Value = reader.NamespaceURI;
							nodeDoc.DocumentElement.Attributes.Append(usedNamespace);
						}
					}
				}
			}
			reader.Close();

			// Collects the declarations now on the copy's root so the ancestor pass below does not
			// add them again.
			current = nodeDoc.DocumentElement;
			if (current.Attributes != null)
			{
				foreach (XmlAttribute ownAttribute in current.Attributes)
				{
					if (ownAttribute.Name.StartsWith(StringDecoder.DecodeString(-1671066888)) && !ownNamespaces.Contains(ownAttribute.Name))
					{
						ownNamespaces.Add(ownAttribute.Name, ownAttribute.Value);
					}
				}
			}

			// Final pass: declarations written on every ancestor, nearest first, are copied onto
			// the root unless the root or a nearer ancestor already has the same name.
			namespaces.Clear();
			current = node;
			while (current.ParentNode != null)
			{
				current = current.ParentNode;
				if (current.Attributes != null)
				{
					foreach (XmlAttribute parentAttribute in current.Attributes)
					{
						if (parentAttribute.Name.StartsWith(StringDecoder.DecodeString(-1671066888)) && !ownNamespaces.Contains(parentAttribute.Name) && !namespaces.Contains(parentAttribute.Name))
						{
							namespaces.Add(parentAttribute.Name, parentAttribute.Value);
						}
					}
				}
			}

			foreach (string key in namespaces.Keys)
			{
				XmlAttribute inheritedNamespace = nodeDoc.CreateAttribute(key);
				inheritedNamespace.Value = (string)namespaces[key];
				nodeDoc.DocumentElement.Attributes.Append(inheritedNamespace);
			}

			return nodeDoc;
		}

		private Stream CanonicalizeDocument(XmlDocument doc)
		{
			// The false argument selects inclusive canonicalization without comments.
			XmlDsigC14NTransform transform = new XmlDsigC14NTransform(false);
			transform.LoadInput(doc);
			return (Stream)transform.GetOutput();
		}

		/// <summary>
		/// Checks a timestamp response against the existing signature and, on success, builds a
		/// second package with the token added. Any failure appends to _messages, clears
		/// _timeStampTokenInfo and returns false, leaving _signedData untouched.
		/// </summary>
		internal bool TryApplyTimeStamp(byte[] timeStampResponse, byte[] timeStampRequest)
		{
			string signedXades = null;
			try
			{
				string errorMessage = string.Empty;
				// A signature has to exist first, since the imprint is taken over its XML.
				if (string.IsNullOrWhiteSpace(_signedXAdES))
				{
					throw new Exception(StringDecoder.DecodeString(-1671066925));
				}

				// The token info is read from the response matched against the request; null means
				// the pair did not match or could not be read.
				_timeStampTokenInfo = Tsp.GetTimeStampTokenInfo(timeStampResponse, timeStampRequest, out errorMessage);
				if (_timeStampTokenInfo == null)
				{
					throw new Exception(errorMessage);
				}

				if (!Tsp.ValidateTimeStampToken(_timeStampTokenInfo.TsToken, out errorMessage))
				{
					throw new Exception(errorMessage);
				}

				// The token's TSA policy must be known to the configuration; the call also makes
				// it the current TsaPolicy read below.
				if (!ConfigReader.SetTsaPolicy(_timeStampTokenInfo.TsaPolicy))
				{
					throw new Exception(StringDecoder.DecodeString(-1671067342) + _timeStampTokenInfo.TsaPolicy + StringDecoder.DecodeString(-1671067363));
				}

				// The imprint is computed with the token's own digest algorithm, then that
				// algorithm must be allowed by the policy.
				string computedImprint = Convert.ToBase64String(Core.ComputeDigest(GetXadesBytes(), _timeStampTokenInfo.MessageImprintDigestAlg));
				if (!ConfigReader.TsaPolicy.MessageImprintAlgorithmConstraints.Contains(Core.GetDigestAlgUri(_timeStampTokenInfo.MessageImprintDigestAlg)))
				{
					throw new Exception(StringDecoder.DecodeString(-1671067388) + Core.GetDigestAlgUri(_timeStampTokenInfo.MessageImprintDigestAlg) + StringDecoder.DecodeString(-1671067295) + _timeStampTokenInfo.TsaPolicy + StringDecoder.DecodeString(-1671067363));
				}

				string tokenImprint = Convert.ToBase64String(_timeStampTokenInfo.MessageImprint);
				// Both imprints are compared as Base64 strings, so the token must cover exactly
				// the bytes GetXadesBytes produces.
				if (computedImprint != tokenImprint)
				{
					throw new Exception(StringDecoder.DecodeString(-1671067320) + computedImprint + StringDecoder.DecodeString(-1671067217) + tokenImprint + StringDecoder.DecodeString(-1671067363));
				}

				// The package is rebuilt with the timestamp included and stored separately in
				// _timeStampTokenData.
				signedXades = AppendTimeStamp(_timeStampTokenInfo.TsToken);
				_timeStampTokenData = GetXmlData(signedXades);
				return true;
			}
			catch (Exception ex)
			{
				_messages = _messages + Environment.NewLine + StringDecoder.DecodeString(-1671067246) + ex.Message;
				_timeStampTokenInfo = null;
				return false;
			}
		}

		private string AppendTimeStamp(byte[] timeStampToken)
		{
			// Reparses the stored signature XML and appends the timestamp under the node selected
			// as qualifying properties.
			XmlTextReader xmlreader = new XmlTextReader(_signedXAdES, XmlNodeType.Element, null);
			xmlreader.Normalization = true;
			xmlreader.XmlResolver = null;
			XmlDocument doc = new XmlDocument();
			doc.Load(xmlreader);
			xmlreader.Close();

			XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
			nsmgr.AddNamespace(StringDecoder.DecodeString(-1671067054), _xadesNamespaceURI);
			nsmgr.AddNamespace(StringDecoder.DecodeString(-1671067066), _xmldsigNamespaceURI);

			XmlNode xmlnodeQualifyingProperties = doc.SelectSingleNode(StringDecoder.DecodeString(-1671067144), nsmgr);
			// The prefix for the new elements is the one a second selected node uses for the
			// qualifying namespace, so the appended elements match the existing ones.
			string prefix = doc.SelectSingleNode(StringDecoder.DecodeString(-1671067193), nsmgr).GetPrefixOfNamespace(_xadesNamespaceURI);

			XmlNode timeStampNode = GetCertificateValueNode(doc, prefix, timeStampToken);

			xmlnodeQualifyingProperties.AppendChild(timeStampNode);
			// Returns only the inner XML because GetXmlData adds the root wrapper again.
			return doc.DocumentElement.InnerXml;
		}

		private XmlNode GetCertificateValueNode(XmlDocument doc, string certificatePrefix, byte[] rawData)
		{
			// Builds three nested elements in the qualifying namespace; the innermost holds the
			// token in formatted Base64.
			string idName = (string)_htIdName[StringDecoder.DecodeString(-1671053902)];
			XmlElement CertificateValuesNode = doc.CreateElement(certificatePrefix, StringDecoder.DecodeString(-1671067613), _xadesNamespaceURI);
			XmlElement CertNode = doc.CreateElement(certificatePrefix, StringDecoder.DecodeString(-1671067622), _xadesNamespaceURI);

			XmlElement CertDNode = doc.CreateElement(certificatePrefix, StringDecoder.DecodeString(-1671067548), _xadesNamespaceURI);
			// The middle element's identifier is the signature identifier plus a fixed suffix,
			// written with the same attribute name GetKeyInfo uses for its identifier.
			CertDNode.SetAttribute(StringDecoder.DecodeString(-1671054387), idName + StringDecoder.DecodeString(-1671067548));

			XmlElement DigestValueForCertificateNode = doc.CreateElement(certificatePrefix, StringDecoder.DecodeString(-1671067553), _xadesNamespaceURI);
			XmlText DigestValueForCertificateNode4Text = doc.CreateTextNode(Core.FormatBase64(rawData));
			DigestValueForCertificateNode.AppendChild(DigestValueForCertificateNode4Text);

			CertDNode.AppendChild(DigestValueForCertificateNode);
			CertNode.AppendChild(CertDNode);
			CertificateValuesNode.AppendChild(CertNode);
			return CertificateValuesNode;
		}
		#endregion
	}
}
