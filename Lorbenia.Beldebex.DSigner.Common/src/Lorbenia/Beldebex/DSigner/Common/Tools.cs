using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Controls;
using System.Windows.Media;
using static Lorbenia.Beldebex.DSigner.Core;
using System.Diagnostics;
using Lorbenia.Beldebex.DSigner.Common.Utils;
using Lorbenia.Beldebex.DSigner.Common.FormsWPF;
using System.Windows;
using Lorbenia.Beldebex.DSigner.Cache.Models;
using Lorbenia.Beldebex.DSigner.Cache;
using System.Threading;
using Dialogs;

namespace Lorbenia.Beldebex.DSigner.Common
{
	public static class Tools
	{
		private static readonly ILogger mLogger = LoggerFactory.GetLogger(typeof(Tools).FullName);

		private static Thread mThread = null;
		// A property over a holder class: a static field of a WPF type keeps Tools from loading where
		// WPF is absent (Mono), and ConfigReader with it, which calls RemoveBOM.
		private static LoadingWindow mSplashWindow { get { return SplashHolder.Window; } set { SplashHolder.Window = value; } }

		private static class SplashHolder
		{
			internal static LoadingWindow Window;
		}

		public enum MessageType
		{
			Info = 0,
			Warning = 1,
			Error = 2,
			Exclamation = Warning
		}

		public static void ShowMessage(Window parent, string messageDesciption, MessageType mt)
		{
			ShowMessage(parent, messageDesciption, null, mt);
		}

		public static void ShowMessage(Window parent, string messageDescription, string messageException, MessageType mt)
		{
			ShowMessage(parent, messageDescription, null, messageException, null, mt);
		}

		public static void ShowMessage(Window parent, string messageDescription, string message2Description, string messageException, MessageType mt)
		{
			ShowMessage(parent, messageDescription, message2Description, messageException, null, mt);
		}

		public static void ShowMessage(Window parent, string messageDescription, string message2Description, string messageException, string messageUrl, MessageType mt)
		{
			MessageDialog m = new MessageDialog(mt);
			if (!string.IsNullOrEmpty(messageDescription))
			{
				m.SetPrimaryText($"{messageDescription}");
			}
			if (!string.IsNullOrEmpty(message2Description))
			{
				m.SetSecondaryText($"{message2Description}");
			}
			if (!string.IsNullOrEmpty(messageException))
			{
				m.SetDetailText(messageException);
			}
			if (!string.IsNullOrEmpty(messageUrl))
			{
				if (!string.IsNullOrEmpty(messageDescription))
				{
					m.SetPrimaryText(string.Format("{0} {1}", messageDescription, messageUrl));

				}
				else if (!string.IsNullOrEmpty(message2Description))
				{
					m.SetSecondaryText(string.Format("{0} {1}", message2Description, messageUrl));
				}
				m.SetDetailText(messageException);

			}
			if (parent != null && parent.IsLoaded)
			{
				m.Owner = parent;
			}
			m.ShowDialog();
		}

		#pragma warning disable S1135

		internal static string WriteTempFile(byte[] data)
		{
			try
			{
				string sTmpDir = Environment.GetEnvironmentVariable("INTERNET_CACHE");
				if (sTmpDir == null || sTmpDir == string.Empty)
				{
					sTmpDir = Environment.GetEnvironmentVariable("TEMP");
				}
				if (sTmpDir == null)
				{
					sTmpDir = string.Empty;
				}
				sTmpDir = sTmpDir + "\\" + Guid.NewGuid().ToString();

				FileStream fs = new FileStream(sTmpDir, FileMode.Create);
				fs.Write(data, 0, data.Length);
				fs.Close();

				return sTmpDir;
			}
			catch (Exception exc)
			{
				// nepodarilo sa vytvorit subor na HDD disku 
				ShowMessage(null, "Unable to create temporary file !", exc.ToString(), MessageType.Error);
				return null;
			}
		}
		#pragma warning restore S1135

		// otvori subor v prehliadaci: cesta k sutoru sa najde podla data
		internal static void LaunchTempFile(byte[] data)
		{
			string sTmpFileName = WriteTempFile(data);
			if (sTmpFileName == null)
			{
				return;
			}

			Process.Start("iexplore.exe", "file:///" + sTmpFileName);

			Thread.Sleep(1000);

			try
			{
				if (File.Exists(sTmpFileName))
				{
					File.Delete(sTmpFileName);
				}
			}
#pragma warning disable S108
			catch
			{
				// no need to do anything if no permissions to delete tmp file
			}
#pragma warning restore S108
		}

		/// <summary>
		/// Checks certificate using configured OCSP and CRL checks. If both checks are turned off, no checkings are performed
		/// </summary>
		/// <param name="parent">Parent Window</param>
		/// <param name="bCertificate">Verified Certificate PEM format</param>
		/// <param name="udst">UDST</param>
		/// <param name="ocspCheck">OCSP check turned on</param>
		/// <param name="crlCheck">CRL check turned on</param>
		/// <param name="ocspCertIDhashAlgorithm">True when new CertID must be created (hash agorithm indication in OCSP request CertID)</param>
		/// <returns>True when checking was completed without error and certificate is valid (against the given checks), false otherwise</returns>
		public static bool CheckCertificateRevocationStatus(Window parent, byte[] bCertificate, DateTime? udst, bool ocspCheck, bool crlCheck, DigestAlgs ocspCertIDhashAlgorithm, bool certFromMobileApp = false)
		{
			if (!ocspCheck && !crlCheck)
			{
				return true;
			}

			int frmAlreadyOpenedFinishedTime = 0;
			DateTime startTime = DateTime.Now;
			try
			{
				X509Certificate2 cert = new X509Certificate2(bCertificate);
				DateTime dt = udst.HasValue && udst.Value < System.DateTime.Now ? udst.Value : System.DateTime.Now;
				
				// cleaning up cache from expired certificates
				CacheManager.CleanCache(dt.ToUniversalTime());

				SigningCertificate cnew = new SigningCertificate(cert);
				SigningCertificate c = CacheManager.GetSigningCertificate(cnew.Issuer, cnew.SerialNumber);
				if (c == null)
				{
					cnew = CacheManager.InsertSigningCertificate(cnew);
				}
				else
				{
					cnew = c;
				}

				string revokedDetails = string.Empty;

				if (cnew.NextUpdate < (udst.HasValue ? udst.Value : System.DateTime.Now).ToUniversalTime() || cnew.CertStatus == (int)CertStatus.UNKNOWN)
				{
					mLogger.Info("Start user confirmation control certificate");

					cnew.CertStatus = (int)CertStatus.UNKNOWN;
					frmProcessRevocationInfo frm = new frmProcessRevocationInfo(udst, cert, cnew, ocspCheck, crlCheck, ocspCertIDhashAlgorithm, certFromMobileApp);
					frm.Owner = parent;

					frmAlreadyOpenedFinishedTime = FormsWPF.frmProcessRevocationInfo.RetryDelay;

					bool? nResult = frm.ShowDialog();

					if (nResult == true)
					{
						cnew = frm.GetSigningCertificate();
						if (cnew.CertStatus == (int)CertStatus.UNKNOWN)
						{
							if (frm.GetErrorDetails().IndexOf("OCSP error :") > 0)
							{
								Tools.ShowMessage(parent,
												   LanguageReader.GetString("_UNABLE_TO_VERIFY_CERTIFICATE_"),
												   Tools.MessageType.Error);
								return false;
							}
							revokedDetails = frm.GetErrorDetails();
						}

						CacheManager.UpdateSigningCertificate(cnew);
					}
					else
					{
						mLogger.Info("Check certificate canceled by user");
						return false;
					}
				}

				switch ((CertStatus)cnew.CertStatus)
				{
					case CertStatus.GOOD:
						mLogger.Info($"Certificate validation successfull (time={(DateTime.Now - startTime).TotalMilliseconds - frmAlreadyOpenedFinishedTime} ms) "); // subtracts the native forms repeating time
						return true;
					case CertStatus.REVOKED:
						mLogger.Warn($"Explicitly Revoked : {cnew.RevocationDate} (time={(DateTime.Now - startTime).TotalMilliseconds - frmAlreadyOpenedFinishedTime}ms): "); // subtracts the native forms repeating time
						Tools.ShowMessage(parent, string.Format(LanguageReader.GetString("_CERTIFICATE_REVOKED_"), cnew.RevocationDate.ToLocalTime().ToString().Replace(' ', '\u2007')), MessageType.Error);
						return false;
					case CertStatus.UNKNOWN:
						mLogger.Warn($"Checking failed (time={(DateTime.Now - startTime).TotalMilliseconds}ms)");
						frmMessageYesNo frmMessageYesNo = new frmMessageYesNo(
						Tools.MessageType.Error,
						LanguageReader.GetString("_ERROR_VALIDATION_CERT_TEXT_"),
						LanguageReader.GetString("_ERROR_VALIDATION_CERT_TEXT_1_"),
						LanguageReader.GetString("_UNABLE_TO_VERIFY_CERTIFICATE_"),
						LanguageReader.GetString("_IF_YES_CONTINUE_SIGNING_"),
						LanguageReader.GetString("_ASK_CONTINUE_SIGN_CERT_"),
						revokedDetails);
						frmMessageYesNo.Owner = parent;
						bool? messageResult = frmMessageYesNo.ShowDialog();

						if (messageResult != null && (messageResult == false))
						{
							return true;
						}
						return false;
					default:
						return true;
				}
			}
			catch (Exception ex)
			{
				mLogger.Error($"Checking failed (time={(DateTime.Now - startTime).TotalMilliseconds}ms)", ex);
				Tools.ShowMessage(parent, LanguageReader.GetString("_UNABLE_TO_VERIFY_CERTIFICATE_"), ex.ToString(), Tools.MessageType.Error);
				frmMessageYesNo frmMessageYesNo = new frmMessageYesNo(
				Tools.MessageType.Error,
				LanguageReader.GetString("_ERROR_VALIDATION_CERT_TEXT_"),
				LanguageReader.GetString("_ERROR_VALIDATION_CERT_TEXT_1_"),
				LanguageReader.GetString("_UNABLE_TO_VERIFY_CERTIFICATE_"),
				LanguageReader.GetString("_IF_YES_CONTINUE_SIGNING_"),
				LanguageReader.GetString("_ASK_CONTINUE_SIGN_CERT_"),
				ex.ToString());
				frmMessageYesNo.Owner = parent;
				bool? messageResult = frmMessageYesNo.ShowDialog();

				if (messageResult != null && (messageResult == false))
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Checks validity of the certificate in the given date (udst)
		/// </summary>
		/// <param name="parent">Parent Window</param>
		/// <param name="bCertificate">Verified Certificate</param>
		/// <param name="udst">UDST</param>
		/// <returns>true if the certificate is valid, otherwie false</returns>
		public static bool CheckCertificateValidity(Window parent, byte[] bCertificate, DateTime? udst)
		{
			DateTime dt = udst.HasValue ? udst.Value : System.DateTime.Now;

			X509Certificate2 cert = new X509Certificate2(bCertificate);
			if (cert.NotBefore <= dt && cert.NotAfter >= dt)
			{
				return true;
			}
			mLogger.Error($"Certificate is invalid in UDST={dt}. Validity is [{cert.NotBefore};{cert.NotAfter}]");
			Tools.ShowMessage(parent, LanguageReader.GetString("_CERTIFICATE_VALIDITY_ERROR_"), Tools.MessageType.Error);

			return false;
		}

		internal static bool IsExpiringSoon(DateTime expiry, DateTime? udst)
		{
			if (ConfigReader.GetRetryCountLimit() == 0)
			{
				return false;
			}

			DateTime dt = udst.HasValue ? udst.Value : System.DateTime.Now;
			if ((expiry - dt).Days < ConfigReader.GetRetryCountLimit())
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Kontroluje signaturni politiku z pohledu povoleneho typu elektronickeho podpisu
		/// </summary>
		/// <param name="certificate">Podpisovy certifikat (DER format)</param>
		/// <param name="digestAlg">Pouzity hash algoritmus</param>
		/// <param name="signaturePolicy">Vyzadovana signatura politika</param>
		/// <param name="supportedMechanisms">Lokalne povolene signaturni mechanismy</param>
		/// <param name="signatureAlgUri">Pouzity signaturni URI</param>
		/// <param name="signatureAlgOid">Pouzity signaturn OID</param>
		/// <param name="signatureAlg">Pouzity signaturni mechanismus</param>
		/// <param name="errorMessage">Chybova hlaska</param>
		/// <returns>False pokud podpis nevyhovuje signaturni politice</returns>
		public static bool CheckAlgorithmConstraints(byte[] certificate, DigestAlgs digestAlg, SignaturePolicy signaturePolicy, List<string> supportedMechanisms, List<string> disabledMechanisms, out string signatureAlgUri, out string signatureAlgOid, out SignatureAlgs signatureAlg, out string errorMessage)
		{
			bool bRet;

			try
			{
				// Zjisti SignatureAlgUri
				signatureAlg = Core.GetSignatureAlg(certificate);
				signatureAlgUri = Core.GetSignatureAlgUri(digestAlg, signatureAlg, out errorMessage);
				signatureAlgOid = Core.GetSignatureAlgOid(digestAlg, signatureAlg, out errorMessage);
				if (signatureAlgUri == null || signatureAlgOid == null)
				{
					return false;
				}

				// Pokud je SignatureAlgUri = RSA-OAEP && hash algoritmus se shoduje s hash algoritmem v certifikatu =>
				//   zjisti parametry RSA-OAEP ze certifikatu
				DigestAlgs eeCertHashAlgorithm, eeCertMgf1HashAlgorithm;
				int eeSaltLength;
				if (signatureAlg == SignatureAlgs.RSAandMGF1 &&
					Core.GetPssParametersFromCert(certificate, out eeCertHashAlgorithm, out eeCertMgf1HashAlgorithm, out eeSaltLength))
				{
					// pokud je to jina varianta => pouzije se RSA-PSS
					if (eeCertHashAlgorithm != digestAlg || eeCertMgf1HashAlgorithm != digestAlg || eeSaltLength != Core.GetDigestSize(digestAlg))
					{
						signatureAlgUri = Core.GetRsaPssSignatureAlgUri();
						signatureAlgOid = Core.GetRsaPssSignatureAlgOid();
					}
				}

				// Pokud je autmaticky trvany => zjisti jakeho typu je zvolena policy (jestli ma OID nebo URI)
				//   automaticky povoleny mechanismus = namapuje se na protejsi hodnotu (OID/URI)
				if (signatureAlg == SignatureAlgs.RSA)
				{
					if (supportedMechanisms.Contains(SignatureAlgs.RSAandMGF1.ToString()) &&
						(disabledMechanisms == null || disabledMechanisms.Count == 0 || !disabledMechanisms.Contains(SignatureAlgs.RSAandMGF1.ToString())))
					{
						string message;
						string rsaOaepUri = Core.GetSignatureAlgUri(digestAlg, SignatureAlgs.RSAandMGF1, out message);
						if (rsaOaepUri != null)
						{
							foreach (string s in signaturePolicy.SpSignerAlgorithmConstraints.Keys)
							{
								if (s == rsaOaepUri || s == Core.GetRsaPssSignatureAlgUri() || s == Core.GetRsaPssSignatureAlgOid())
								{
									// align for RSA-OAEP
									signatureAlg = SignatureAlgs.RSAandMGF1;
									signatureAlgUri = rsaOaepUri;
									signatureAlgOid = Core.GetRsaPssSignatureAlgOid();
									break;
								}
								if (s == signatureAlgUri || s == signatureAlgOid)
								{
									// nothing to do
									break;
								}
							}
						}
					}
				}

				if (!supportedMechanisms.Contains(signatureAlg.ToString()))
				{
					errorMessage = "Nepodporovany typ: " + signatureAlg.ToString() + ".";
					return false;
				}

				#region Povoleno v konfiguraci
				if (disabledMechanisms != null)
				{
					if (disabledMechanisms.Contains(signatureAlg.ToString()))
					{
						errorMessage = "Zakazany algoritmus: " + signatureAlg.ToString() + ".";
						return false;
					}
				}
				#endregion

				// Zjisti delku klice
				int iEeKeyLength = Core.GetSignatureAlgKeyLength(certificate);

				// Zkontroluje omezene pro: URI
				if (!signaturePolicy.CheckAlgorithmConstraints(signatureAlgUri, iEeKeyLength) &&
					!signaturePolicy.CheckAlgorithmConstraints(signatureAlgOid, iEeKeyLength))
				{
					errorMessage = "Duvera nezasluhujici pouzity signaturni mechanismus, konfliktni hodnoty " +
						signatureAlgOid + " " + signatureAlgUri + " (klic = " + iEeKeyLength.ToString() + ").";
					return false;
				}

				///////////////////////////// ostatni signaturni mechanismy //////////////////////////

				// Zjisti typ klice a delku klice
				string eeCertAlgorithmUri, eeCertAlgorithmOid;
				int iEeCertAlgorithmKeyLength, iEeCertAlgorithmOidKeyLength;
				bool bRetUri = Core.GetEeCertAlgorithmUriAndKeyLength(certificate, out eeCertAlgorithmUri, out iEeCertAlgorithmKeyLength, out errorMessage);
				bool bRetOid = Core.GetEeCertAlgorithmOidAndKeyLength(certificate, out eeCertAlgorithmOid, out iEeCertAlgorithmOidKeyLength, out errorMessage);
				if (!bRetUri && !bRetOid)
				{
					errorMessage = "Neznámý algoritmus klíče " + eeCertAlgorithmOid + " " + eeCertAlgorithmUri + " (klic = " + iEeKeyLength.ToString() + ").";
					return false;
				}

				// Zkontroluje omezene pro: URI
				if (!signaturePolicy.CheckEeCertAlgorithmConstraints(eeCertAlgorithmUri, iEeCertAlgorithmKeyLength) &&
					!signaturePolicy.CheckEeCertAlgorithmConstraints(eeCertAlgorithmOid, iEeCertAlgorithmKeyLength))
				{
					errorMessage = "Neznámý algoritmus klíče " +
						eeCertAlgorithmOid + " " + eeCertAlgorithmUri + " (klic = " + iEeKeyLength.ToString() + ").";
					return false;
				}

				bRet = true;
			}
			catch (Exception exc)
			{
				signatureAlg = SignatureAlgs.RSA;
				signatureAlgUri = null;
				signatureAlgOid = null;
				errorMessage = "Chyba: " + exc.ToString();

				bRet = false;
			}

			return bRet;
		}

		internal static bool SaveTextFile(string text, out string path)
		{
			path = string.Empty;

			try
			{
				Microsoft.Win32.SaveFileDialog fileDialog = new Microsoft.Win32.SaveFileDialog();
				fileDialog.CheckPathExists = true;
				fileDialog.OverwritePrompt = true;
				fileDialog.Title = LanguageReader.GetString("_FILE_NAME_");
				fileDialog.Filter = LanguageReader.GetString("_FILE_FILTER_XML_OR_ALL_");
				bool? dialogResult = fileDialog.ShowDialog();
				if (dialogResult.GetValueOrDefault())
				{
					StreamWriter sw = File.CreateText(fileDialog.FileName);
					sw.Write(text);
					sw.Close();
				}
			}
			catch (Exception exc)
			{
				// nastala chyba pri praci so suborom
				path = exc.ToString();
				return false;
			}

			return true;
		}

		internal static bool SaveBytesFile(byte[] data, out string path)
		{
			path = string.Empty;

			try
			{
				Microsoft.Win32.SaveFileDialog fileDialog = new Microsoft.Win32.SaveFileDialog();
				fileDialog.CheckPathExists = true;
				fileDialog.OverwritePrompt = true;
				fileDialog.Title = LanguageReader.GetString("_FILE_NAME_");
				fileDialog.Filter = LanguageReader.GetString("_FILE_FILTER_DER_OR_ALL_");
				bool? dialogResult = fileDialog.ShowDialog();
				if (dialogResult.GetValueOrDefault())
				{
					File.WriteAllBytes(fileDialog.FileName, data);
				}
			}
			catch (Exception exc)
			{
				// nastala chyba pri praci so suborom
				path = exc.ToString();
				return false;
			}

			return true;
		}

		internal static bool SaveBinaryFile(byte[] data, out string path)
		{
			path = string.Empty;

			try
			{
				Microsoft.Win32.SaveFileDialog fileDialog = new Microsoft.Win32.SaveFileDialog();
				fileDialog.CheckPathExists = true;
				fileDialog.OverwritePrompt = true;
				fileDialog.Title = LanguageReader.GetString("_FILE_NAME_");
				fileDialog.Filter = LanguageReader.GetString("_FILE_FILTER_P7S_OR_ALL_");
				bool? dialogResult = fileDialog.ShowDialog();
				if (dialogResult.GetValueOrDefault())
				{
					File.WriteAllBytes(fileDialog.FileName, data);
				}
			}
			catch (Exception exc)
			{
				// nastala chyba pri praci so suborom
				path = exc.ToString();
				return false;
			}

			return true;
		}

		/// <summary>
		/// Key of the PKCS#11 libraries this build loads: the "os" attribute of a library in
		/// crypto-providers.xml, and the key of a library added in ProviderEditWindow.
		/// </summary>
		internal static string OperatingSystemIdentify()
		{
			return "pkcs11-lorbenia.hu";
		}

		internal static string NewPkcs11PluginName()
		{
			return OperatingSystemIdentify();
		}

		/// <summary>
		/// Shows the certificate in the system certificate dialog.
		/// </summary>
		internal static void ScanAndDisplayCertificate(byte[] certificate)
		{
			X509Certificate2UI.DisplayCertificate(new X509Certificate2(certificate));
		}

		#region SplashScreen
		public static void ShowSplashWpf()
		{
			mThread = new Thread(ShowSplashWpfThread);
			mThread.SetApartmentState(ApartmentState.STA);
			mThread.Start();
			Thread.Sleep(150);
		}

		public static void CloseSplashWpf()
		{

			if (mThread != null)
			{
				try
				{
					for (int ii = 0; ii < 10; ii++)
					{
						if (mSplashWindow != null)
						{
							break;
						}
						Thread.Sleep(1000);
					}
					if (!mSplashWindow.Dispatcher.CheckAccess())
					{
						mSplashWindow.Dispatcher.BeginInvoke(new Action(CloseSplashWpf));
					}
					else
					{
						mSplashWindow.Visibility = Visibility.Hidden;
						Thread.Sleep(50);
						mSplashWindow.Close();
						Thread.Sleep(300);
					}

				}
#pragma warning disable S108
				catch
				{
				}
#pragma warning restore S108
			}
		}

		private static void ShowSplashWpfThread()
		{
			try
			{
				mSplashWindow = new LoadingWindow();
				mSplashWindow.ShowDialog();
			}
#pragma warning disable S108
			catch
			{
			}
#pragma warning restore S108
		}
		#endregion

		public static string RemoveBOM(string input)
		{
			int iXmlEndingIdx = input.IndexOf('<');
			if (iXmlEndingIdx > 0)
			{
				input = input.Substring(iXmlEndingIdx, input.Length - iXmlEndingIdx);
			}

			return input;
		}

		public static byte[] RemoveBOM(byte[] inputData)
		{
			string input = System.Text.Encoding.UTF8.GetString(inputData);
			int iXmlEndingIdx = input.IndexOf('<');
			if (iXmlEndingIdx > 0)
			{
				input = input.Substring(iXmlEndingIdx, input.Length - iXmlEndingIdx);
			}
			return System.Text.Encoding.UTF8.GetBytes(input);
		}

		/// <summary>
		/// Vráti architektúru bežiaceho procesu
		/// </summary>
		/// <returns>86/64 or 64 or String.Empty</returns>
		internal static string GetProcessArchitecture()
		{
			if (IntPtr.Size == 4)
			{
				return "x86";
			}
			else if (IntPtr.Size == 8)
			{
				return "x64_86";
			}

			return string.Empty;
		}

		public static T FindChild<T>(DependencyObject parent, string childName)
		   where T : DependencyObject
		{
			// Confirm parent is valid.
			if (parent == null)
			{
				return null;
			}

			T foundChild = null;

			int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < childrenCount; i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(parent, i);
				// If the child is not of the request child type child
				T childType = child as T;
				if (childType == null)
				{
					// recursively drill down the tree
					foundChild = FindChild<T>(child, childName);

					// If the child is found, break so we do not overwrite the found child. 
					if (foundChild != null) break;
				}
				else if (!string.IsNullOrEmpty(childName))
				{
					var frameworkElement = child as FrameworkElement;
					// If the child's name is set for search
					if (frameworkElement != null && frameworkElement.Name == childName)
					{
						// if the child's name is of the request name
						foundChild = (T)child;
						break;
					}
				}
				else
				{
					// child element found.
					foundChild = (T)child;
					break;
				}
			}

			return foundChild;
		}
	}
}
