/*
 * Finds, checks and stores license files for one configured product, and asks a SOAP activation
 * service to confirm or issue them. ValidateLicense reads every .lic file in the configured folder
 * and runs each through ValidateXmlLicense, which checks product, major version, machine name,
 * signature, activation key and expiry. Each file that passes is checked again online, and the
 * file is deleted when the service rejects its key. ActivateOnline and ActivateOffline get a
 * license, validate it the same way and store it in the license folder under the name
 * ActivationCodeGenerator.InMd5 builds from its activation key; DeleteLicense removes a license by
 * that same name. The configuration and the lazily built signature verifier are shared by all
 * checks, EventLog records failures in a log file and the Windows event log, and subclasses supply
 * the activation dialog and the status display.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Text;
using System.Windows;

using Lorbenia.Commons.Configuration;
using Lorbenia.Licensing.Client.Dol;
using Lorbenia.Licensing.Client.Helpers;
using Lorbenia.Licensing.Localization;
using Lorbenia.Licensing.Client.Inf;
using Lorbenia.Licensing.Client.QlmServiceReference;

using Environment = System.Environment;
using Lorbenia.Commons.Localization;

using Lorbenia.Commons;
#endregion

namespace Lorbenia.Licensing.Client
{
	/// <summary>
	/// Subclasses must assign configuration, and may assign webServiceUrl, before calling anything
	/// else; every public entry point logs and returns false when configuration is null.
	/// </summary>
	public abstract class DotNetLicenseBoxBase:ILicenseBox
	{
		#region Extra declaration

		/// <summary>
		/// Status codes stored in LicenseParameters.Status. All values except EProcessingError are
		/// distinct powers of two. ValidateXmlLicense also writes a raw -1, equal to
		/// EProcessingError, for signature and activation key mismatches.
		/// </summary>
		public enum LicenseStatus
		{
			EProcessingError = -1,
			EKeyPermanent = 2,
			EKeyDemo = 4,
			EKeyInvalid = 8,
			EKeyProductInvalid = 16,
			EKeyVersionInvalid = 32,
			EKeyExpired = 64,
			EKeyTampered = 128,
			EKeyMachineInvalid = 256,
			EKeyNeedsActivation = 512,
			EKeyExceededAllowedInstances = 1024,
			EKeyRevoked = 2048,
		}

        #endregion

        #region Private members

        /// <summary>
        /// Backs the object-typed Owner below; a subclass that declares its own Owner property does
        /// not set this field.
        /// </summary>
        private object _owner;

        #endregion

        #region Protecded Members

        /// <summary>
        /// Contains the web service url which will be used
        /// </summary>
        protected string webServiceUrl;

		/// <summary>
		/// It contains the license box configuration which the user has provided from the constructor
		/// </summary>
		protected LicenseBoxConfiguration configuration;

		/// <summary>
		/// Verifies the license signature
		/// </summary>
		private LicenseVerifier rsa;

        #endregion

        /// <summary>
        /// Gets or sets the url which is used for the web service
        /// </summary>
        public string WebServiceUrl
        {
            // When no URL was assigned, reads the WCF client section of the merged per-user exe
            // configuration and returns the address of the endpoint named "QlmServiceSoap".
            // Nothing is cached, so every read repeats the lookup. The online methods test the
            // webServiceUrl field rather than this property, so a URL found only in configuration
            // still sends them down their default-client branch.
            get
            {
                // The user has not specified a web service url from hsi constructor
                if (this.webServiceUrl == null)
                {
                    // Try read it from the configuration file
                    try
                    {
                        var ms = ServiceModelSectionGroup.GetSectionGroup(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal));
                        var cs = ms.Client;
                        // Indexing the first endpoint throws when the section lists none; the
                        // empty catch below then lets the getter fall through and return null.
                        var e = cs.Endpoints[0];
                        for (int i = 0; i < cs.Endpoints.Count; i++)
                        {
                            if (cs.Endpoints[i].Name == "QlmServiceSoap")
                            {
                                return cs.Endpoints[i].Address.ToString();
                            }
                        }
                    }
                    catch (Exception) { }
                }

                // Return the properly value
                return this.webServiceUrl;
            }
            // Only null triggers the configuration lookup in the getter, but the online methods
            // treat an empty or whitespace value as unset and use the default client.
            set
            {
                // Set the web service url
                this.webServiceUrl = value;
            }
        }

        public object Owner { get => _owner; set => _owner = value; }

        /// <summary>
        /// Validates a license
        /// </summary>
        /// <param name="licenses">List of valid licenses</param>
        /// <param name="activationKey">Activation key</param>
        /// <returns>true if license is valid, false if it has expired or the validation process fails</returns>
        public bool ValidateLicense(out List<LicenseParameters> licenses, string activationKey = null)
        {
            // Returns true when at least one .lic file passes the local checks and is not rejected
            // by the service. licenses gets one entry per file, failures included, so a status
            // view can show each file. Any exception, such as an unreadable file, discards the
            // list and returns false.
            try
            {
                // No configuration provided
                if (this.configuration == null)
                {
                    this.EventLog("Incomplete license box configuration", null);
                    licenses = null;
                    return false;
                }
                if (string.IsNullOrWhiteSpace(activationKey))
                {
                    // A blank key means no key filter. Otherwise surrounding spaces and dashes are
                    // removed, so " AB-CD-12 " is compared as "AB CD12" without dashes, i.e.
                    // "ABCD12".
                    activationKey = null;
                }
                else
                {
                    activationKey = activationKey.Trim().Replace("-", string.Empty);
                }
                // No license files path provided
                if (string.IsNullOrWhiteSpace(configuration.LicenseFilesPath))
                {
                    this.EventLog("No license files path was specified", this.configuration.Product);
                    licenses = null;
                    return false;
                }

                // No valid license directory provided
                var directory = new DirectoryInfo(this.configuration.LicenseFilesPath);
                // This check is reached only with a non-blank path, so the directory check alone
                // decides here.
                if (string.IsNullOrWhiteSpace(configuration.LicenseFilesPath) || !directory.Exists)
                {
                    this.EventLog("The license files path was not found: " + this.configuration.LicenseFilesPath, this.configuration.Product);
                    licenses = null;
                    return false;
                }

                // Seek license files in the specified directory
                var files = directory.GetFiles("*.lic");
                bool isValid;
                licenses = new List<LicenseParameters>();
                // With no .lic files the loop adds nothing, and the method returns false with an
                // empty list.
                var atLeastOneIsValid = false;
                foreach (var file in files)
                {
                    var xml = File.ReadAllText(file.FullName, Encoding.UTF8);
                    isValid = ValidateXmlLicense(xml, file.FullName, out var licParams, activationKey);
                    licenses.Add(licParams);
                    bool connectionFailed;
                    // Only locally valid licenses are sent to the service. A file is deleted only
                    // when the service actually answered and refused the key, because
                    // ActivateAndvalidateOnline returns false only when connectionFailed is false.
                    // An unreachable service therefore leaves the local result standing.
                    if (isValid && !ActivateAndvalidateOnline(licParams.ActivationKey, out connectionFailed) && !connectionFailed)
                    {
                        // The status and isValid are reset in finally, so a rejected license
                        // counts as invalid even when its file cannot be deleted.
                        try
                        {// delete license permanently
                            File.Delete(file.FullName);
                        }
                        catch (Exception e)
                        {
                            EventLog($"fails to delete LicenseFile {file.FullName} exception:{e.ToString()}", this.configuration.Product);
                        }
                        finally
                        {   
                            // The license was rejected by the web service
                            licParams.Status = (int)LicenseStatus.EKeyInvalid;
                            isValid = false; // modify valid value 
                        }
                    }
                    if (isValid)
                    {
                        atLeastOneIsValid = true;
                    }
                }
                return atLeastOneIsValid;
            }
            catch (Exception e)
            {
                this.EventLog("Error while retrieving the licenses " + e.ToString(), this.configuration.Product);
                licenses = null;
                return false;
            }
        }

        /// <summary>
        /// Check if the license is valid
        /// </summary>
        public bool IsValid
        {
            // Each read repeats the full validation, including one service call per locally valid
            // file and possible file deletions.
            get
            {
                // Validate license
                List<LicenseParameters> licenses;
                return this.ValidateLicense(out licenses, null);
            }
        }

        /// <summary>
        /// set the license for migration
        /// </summary>
        public bool MigrateLicense()
        {
            // Looks in a fixed folder under the common application data directory, searching
            // recursively for files that match the product's PersistenceKey. It hands the first
            // non-blank key found to ActivateLicense, which shows the activation dialog. Returns
            // false when the folder is missing or no file yields a key.
            try
            {
                // No configuration provided
                if (this.configuration == null)
                {
                    this.EventLog("Incomplete license box configuration", null);
                    return false;
                }
                // No license files path provided
                var oldQlmLicFiles = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"QlmLicenceLib");
                if (!Directory.Exists(oldQlmLicFiles))
                {
                    return false;
                }
                // Seek license files in the specified directory
                var oldLicenseDir = new DirectoryInfo(oldQlmLicFiles);
                string txt;
                string actKey;
                // PersistenceKey is used as a search pattern, so wildcards in it match several
                // file names.
                foreach (var file in oldLicenseDir.GetFiles(this.configuration.Product.PersistenceKey, SearchOption.AllDirectories))
                {
                    txt = File.ReadAllText(file.FullName);
                    if (!string.IsNullOrWhiteSpace(txt))
                    {
                        // The key is the text before the first ';', trimmed: "ABCD-1234 ;rest"
                        // gives "ABCD-1234". Without a ';' the whole text is used untrimmed.
                        if (txt.IndexOf(';') != -1)
                        {
                            actKey = txt.Substring(0, txt.IndexOf(';')).Trim();
                        }
                        else
                        {
                            actKey = txt;
                        }
                        if (!string.IsNullOrWhiteSpace(actKey))
                        {
                            // Returns on the first usable key, so later files are not tried even
                            // when that activation fails or is cancelled.
                            return ActivateLicense(actKey);
                        }
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                this.EventLog("Error while retrieving the licenses " + e.ToString(), this.configuration.Product);
                return false;
            }

        }



		#region  License activation

		/// <summary>
		/// Activates the license offline
		/// </summary>
		/// <param name="licenseFilePath">Path to the license file</param>
		protected bool ActivateOffline(string licenseFilePath, out LicenseParameters licParams, out bool fileWriteError)
		{
			// Validates a user-chosen license file with no activation key filter, then copies it
			// into the license folder under the InMd5 name of its key, overwriting any existing
			// copy. fileWriteError lets callers tell a failed copy from a failed validation.
			fileWriteError = false;
			var content = File.ReadAllText(licenseFilePath, Encoding.UTF8);
			var isValid = ValidateXmlLicense(content, licenseFilePath, out licParams, null);
			if (isValid)
			{
				// Copy the license in the specified license file path. Do NOT copy any useless licenses.
				try
				{
					// The overwrite flag means re-activating the same key replaces the stored file
					// instead of throwing.
					File.Copy(licenseFilePath, Path.Combine(this.configuration.LicenseFilesPath, ActivationCodeGenerator.InMd5(licParams.ActivationKey)), true);
				}
				catch
				{
					this.EventLog("License file could not be copied in the specified license path: " + this.configuration.LicenseFilesPath, this.configuration.Product);
					fileWriteError = true;
					return false;
				}
			}
			return isValid;
		}


        #endregion

        /// <summary>
        /// Check a license by Web services
        /// </summary>
        /// <param name="activationKey">Activation key</param>
        /// <param name="connectionFailed">True if the service cannot be accessed</param>
        /// <param name="licParams">Object containing the license information</param>
		/// <param name="fileWriteError">True if the license file couldn't be written</param>
        /// <returns>True if the license was activated, validated and written</returns>
        protected bool ActivateOnline(string activationKey, out bool connectionFailed, out LicenseParameters licParams, out bool fileWriteError)
        {
            // With an explicit webServiceUrl, a BasicHttpBinding is built here with transport
            // security for https and either the system proxy or the user proxy. Otherwise the
            // client's configured default endpoint is used. connectionFailed is true only for a
            // CommunicationException; any other error leaves it false, so the caller shows an
            // error dialog instead of offering offline activation.
            licParams = null;
			fileWriteError = false;
            ResponseComputerKey result = null;

            // Define the proper web service method without the client Id
            if (!string.IsNullOrWhiteSpace(this.webServiceUrl))
            {
                // Use the self defined web service
                var uri = new Uri(webServiceUrl);
                var basicHttpBinding = new BasicHttpBinding();
                if (uri.Scheme == "https")
                {
                    basicHttpBinding.Security.Mode = BasicHttpSecurityMode.Transport;
                }
                if (NetworkSettings.Proxy.ProxyType == NetworkSettings.ProxySettings.ProxyTypes.SystemProxy)
                {
                    basicHttpBinding.UseDefaultWebProxy = true;
                }
                else
                {
                    // When no user proxy is returned, the binding keeps its default proxy
                    // settings.
                    var userProxy = NetworkSettings.Proxy.GetWebProxyInstance(webServiceUrl);
                    if (userProxy!=null)
                    {
                        basicHttpBinding.UseDefaultWebProxy = false;
                        basicHttpBinding.ProxyAddress = userProxy.GetProxy(new Uri(webServiceUrl));
                    }
                }
                var endpoint = new EndpointAddress(this.webServiceUrl);

                try
                {
                    using (var client = new QlmServiceSoapClient(basicHttpBinding, endpoint))
                    {
                        // Consume the web service
                        var defaultProxyInstance = Commons.Configuration.NetworkSettings.Proxy.GetWebProxyInstance(client.Endpoint.Address.Uri.AbsoluteUri);
                        if (defaultProxyInstance != null)
                        {
                            // WebRequest.DefaultWebProxy is process-wide, so this proxy also
                            // applies to every later WebRequest in the application, not only to
                            // this client.
                            System.Net.WebRequest.DefaultWebProxy = defaultProxyInstance;
                        }
                        // The machine name is sent in upper case because ValidateXmlLicense
                        // compares the license's ComputerID with the upper-cased machine name.
                        result = client.ActivateAndValidateLicense(new QlmSoapHeader(), Environment.MachineName.ToUpper(), activationKey, null,
                            this.configuration.Product.Name, this.configuration.Product.ID, this.configuration.Product.MinorVersion, this.configuration.Product.MajorVersion);
                        connectionFailed = false;
                    }
                }
                // Connection failed
                catch (CommunicationException e)
                {
                    this.EventLog("The specified web service " + this.webServiceUrl + " could not be consumed:\n" + e.ToString(), configuration.Product);
                    connectionFailed = true;
                }
                // Another error
                catch (Exception e)
                {
                    this.EventLog("The license could not be validated by the web service license server:\n" + e.ToString(), configuration.Product);
                    connectionFailed = false;
                }
            }
            // Use the default web service url
            else
            {
                try
                {
                    using (var client = new QlmServiceSoapClient())
                    {
                        // Consume the web service
                        var defaultProxyInstance = Commons.Configuration.NetworkSettings.Proxy.GetWebProxyInstance(client.Endpoint.Address.Uri.AbsoluteUri);
                        if (defaultProxyInstance != null)
                        {
                            System.Net.WebRequest.DefaultWebProxy = defaultProxyInstance;
                        }
                        result = client.ActivateAndValidateLicense(new QlmSoapHeader(), Environment.MachineName, activationKey, null,
                            this.configuration.Product.Name, this.configuration.Product.ID, this.configuration.Product.MinorVersion, this.configuration.Product.MajorVersion);
                        connectionFailed = false;
                    }
                }
                // Connection failed
                catch (CommunicationException e)
                {
                    this.EventLog("Communication exception:\n" + e.ToString(), this.configuration.Product);
                    connectionFailed = true;
                }
                catch (Exception e)
                {
                    this.EventLog("The license could not be validated by the web service stored in the eshop:\n" + e.ToString(), this.configuration.Product);
                    connectionFailed = false;
                }
            }

            // The license was validated and the activation key is valid
            if (!connectionFailed && result != null && result.ReturnCode == 1)
            {
                if (result.LicenseFile == null || result.LicenseFile.Length == 0)
                {
                    this.EventLog("Web service returns 1 but no license was created", this.configuration.Product);
                    return false;
                }
                // The response bytes are decoded as UTF-8, and trailing NUL characters from a
                // padded buffer are removed before the signature check.
                var licContent = Encoding.UTF8.GetString(result.LicenseFile);
                // Trim end \0
                licContent = licContent.TrimEnd(new char[] { '\0' });
                // Validate the license
                var lic = ValidateXmlLicense(licContent, null, out licParams, null);
                if (lic)
                {
                    // Write the license
                    try
                    {
                        // The license folder is created on demand here, unlike in ValidateLicense,
                        // which fails when the folder is missing.
                        if (!Directory.Exists(this.configuration.LicenseFilesPath))
                        {
                            Directory.CreateDirectory(this.configuration.LicenseFilesPath);
                        }
                        File.WriteAllText(licParams.FilePath, licContent, Encoding.UTF8);
                    }
                    catch
                    {
                        this.EventLog("License file could not be copied in the specified license path: " + this.configuration.LicenseFilesPath, this.configuration.Product);
                        fileWriteError = true;
                        return false;
                    }
                }
                return lic;
            }
            return false;
        }

        /// <summary>
        /// Check a license by Web services
        /// </summary>
        /// <param name="activationKey">Activation key</param>
        /// <param name="connectionFailed">True if the service cannot be accessed</param>
        /// <returns>False if the web service rejected the activation key</returns>
        private bool ActivateAndvalidateOnline(string activationKey, out bool connectionFailed)
        {
            // Re-checks a license that already passed the local checks. Returns false only when
            // the service answered with ReturnCode 0. An unreachable service, a timeout, any other
            // exception or any other code returns true, so ValidateLicense keeps the license. The
            // license file in the response is not used here.
            ResponseComputerKey result = null;
            // Define the proper web service method without the client Id

            if (!string.IsNullOrWhiteSpace(this.webServiceUrl))
            {
                // Use the self defined web service
                var uri = new Uri(webServiceUrl);
                var basicHttpBinding = new BasicHttpBinding();
                if (uri.Scheme == "https")
                {
                    basicHttpBinding.Security.Mode = BasicHttpSecurityMode.Transport;
                }

                // The Uri above is built outside this try, so a malformed URL throws out to
                // ValidateLicense, which then returns false for all files. In this branch
                // WebException and TimeoutException also count as connection failures.
                try
                {
                    if (NetworkSettings.Proxy.ProxyType == NetworkSettings.ProxySettings.ProxyTypes.SystemProxy)
                    {
                        basicHttpBinding.UseDefaultWebProxy = true;
                    }
                    else
                    {
                        var userProxy = NetworkSettings.Proxy.GetWebProxyInstance(webServiceUrl);
                        if (userProxy != null)
                        {
                            basicHttpBinding.UseDefaultWebProxy = false;
                            basicHttpBinding.ProxyAddress = userProxy.GetProxy(new Uri(webServiceUrl));
                        }
                    }
                    var endpoint = new EndpointAddress(this.webServiceUrl);
                    using (var client = new QlmServiceSoapClient(basicHttpBinding, endpoint))
                    {
                        // Consume the web service
                        var defaultProxyInstance = Commons.Configuration.NetworkSettings.Proxy.GetWebProxyInstance(client.Endpoint.Address.Uri.AbsoluteUri);
                        if (defaultProxyInstance != null)
                        {
                            System.Net.WebRequest.DefaultWebProxy = defaultProxyInstance;
                        }
                        // Called right before the request in both branches; the request still goes
                        // out afterwards.
                        ActivationCodeGenerator.CreateCryptPairAndProceed();
                        result = client.ActivateAndValidateLicense(new QlmSoapHeader(), Environment.MachineName.ToUpper(), activationKey, null,
                            this.configuration.Product.Name, this.configuration.Product.ID, this.configuration.Product.MinorVersion, this.configuration.Product.MajorVersion);
                        connectionFailed = false;
                    }
                }
                // Web request failed
                catch (WebException e)
                {
                    this.EventLog("The specified web service " + this.webServiceUrl + " could not be consumed: " + e.ToString(), configuration.Product);
                    connectionFailed = true;
                }
                // Connection failed
                catch (CommunicationException e)
                {
                    this.EventLog("The specified web service " + this.webServiceUrl + " could not be consumed: " + e.ToString(), configuration.Product);
                    connectionFailed = true;
                }
                // Connection timeout
                catch (TimeoutException e)
                {
                    this.EventLog("ActivateOnline:Timeout The specified web service " + this.webServiceUrl + " could not be consumed: " + e.ToString(), configuration.Product);
                    connectionFailed = true;
                }
                catch (Exception e)
                {
                    this.EventLog("The license could not be activated online: " + e.ToString(), configuration.Product);
                    connectionFailed = false;
                }
            }
            // Use the default web service url
            else
            {
                try
                {
                    using (var client = new QlmServiceSoapClient())
                    {
                        // Consume the web service
                        var defaultProxyInstance = Commons.Configuration.NetworkSettings.Proxy.GetWebProxyInstance(client.Endpoint.Address.Uri.AbsoluteUri);
                        if (defaultProxyInstance != null)
                        {
                            System.Net.WebRequest.DefaultWebProxy = defaultProxyInstance;
                        }
                        ActivationCodeGenerator.CreateCryptPairAndProceed();
                        result = client.ActivateAndValidateLicense(new QlmSoapHeader(), Environment.MachineName, activationKey, null,
                            this.configuration.Product.Name, this.configuration.Product.ID, this.configuration.Product.MinorVersion, this.configuration.Product.MajorVersion);
                        connectionFailed = false;
                    }
                }
                // Connection failed
                catch (CommunicationException e)
                {
                    this.EventLog("CommunicationException: " + e.ToString(), configuration.Product);
                    connectionFailed = true;
                }
                catch (TimeoutException e)
                {
                    this.EventLog("TimeoutException: " + e.ToString(), this.configuration.Product);
                    connectionFailed = true;
                }
                catch (Exception e)
                {
                    this.EventLog("The license could not be activated online: " + e.ToString(), configuration.Product);
                    connectionFailed = false;
                }
            }
            // A null result with connectionFailed false, from an unexpected exception, also ends
            // in true.
            if (!connectionFailed && result != null && result.ReturnCode == 0)
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Validates a license xml file
        /// </summary>
        /// <param name="xml">The contents of the license file</param>
        /// <param name="filePath">The path of the license file</param>
        /// <param name="licenseParams">An instance of the LicenseParameters class</param>
        /// <param name="activationKey">Activation key read from the license file</param>
        /// <returns>True if license is confirmed</returns>
        private bool ValidateXmlLicense(string xml, string filePath, out LicenseParameters licenseParams, string activationKey)
        {
            // The checks run in a fixed order and the first failure returns false, setting a
            // specific Status where it has one: decryption, read error, product ID, major version,
            // machine name, signature, activation key, expiry. licenseParams is never null on
            // return, so ValidateLicense can always add it to its list.
            string error;
            licenseParams = ActivationCodeGenerator.ReadLicenseContent(xml, filePath, out error);
            if (licenseParams == null)
            {
                // An undecryptable file still produces an entry, with EProcessingError and its
                // path, so it shows up in the status list.
                licenseParams = new LicenseParameters(null, (int)LicenseStatus.EProcessingError, filePath, false);
                this.EventLog("License content could not be decrypted. Error: " + error, this.configuration.Product);
                return false;
            }
            // Error while reading the license
            if (!string.IsNullOrWhiteSpace(error))
            {
                // A read error returns false but keeps the Status that was read from the file.
                this.EventLog("Error while reading the license: " + error, this.configuration.Product);
                return false;
            }
			#region Validate License
			// If an specific product was provided
			if (this.configuration.Product != null && this.configuration.Product.ID != -1)
			{
				//
				//  Validate Product ID
				//
				if (licenseParams.ProductID != this.configuration.Product.ID)
				{
					// These checks run only when a product with an ID other than -1 is configured.
					// A MajorVersion below zero skips the version check, so a Major 3 license
					// passes for a product configured with MajorVersion -1.
					licenseParams.Status = (int)LicenseStatus.EKeyProductInvalid;
					return false;
				}

				//
				//  Validate Product Version
				//
				if (this.configuration.Product.MajorVersion >= 0)
				{
					// Only the major version is compared; a 3.1 license is accepted by a product
					// configured as 3.7.
					if (licenseParams.Major != this.configuration.Product.MajorVersion)
					{
						licenseParams.Status = (int)LicenseStatus.EKeyVersionInvalid;
						return false;
					}
				}
            }

			//
			//  Validate Machine ID (ComputerID is always in uppercase)
			//
			if (licenseParams.ComputerID != Environment.MachineName.ToUpper())
			{
				licenseParams.Status = (int)LicenseStatus.EKeyMachineInvalid;
				return false;
			}

			//
			//  Validate the license file signature against the configured public key
			//
			if (!ValidatePublicKey(xml, this.configuration.PublicKey))
			{
				// The signature is checked after the cheap field checks, so a license for another
				// machine never reaches the verifier.
				licenseParams.Status = -1;
				this.EventLog("License public key does not match box configuration public key", this.configuration.Product);
				return false;
			}

			//
			//  Validate activation key
			//
			if (!string.IsNullOrWhiteSpace(activationKey) && licenseParams.ActivationKey.ToUpper() != activationKey.Replace("-", string.Empty).ToUpper())
			{
				// The comparison ignores case and dashes on both sides: key "abcd-12" matches a
				// license key "ABCD12".
				licenseParams.Status = -1;
				this.EventLog("License activation key does not match independent activation key", this.configuration.Product);
				return false;
			}

            //
            //  Validate expiry date 
            if (licenseParams.Status != (int)LicenseStatus.EKeyPermanent)
            {
                // The status stored in the file decides this step. Permanent licenses skip the
                // date check, and demo licenses fail as EKeyExpired once ExpiryDate is earlier
                // than now. Any other status fails and keeps the value from the file; for example,
                // a license marked EKeyNeedsActivation stays 512.
                if (licenseParams.Status == (int)LicenseStatus.EKeyDemo)
                {
                    if (licenseParams.ExpiryDate < DateTime.Now)
                    {
                        licenseParams.Status = (int)LicenseStatus.EKeyExpired;
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            #endregion
            if (filePath == null)
			{
				// Content that did not come from a file, such as a service response, is given the
				// path it will be stored under.
				licenseParams.SetFilePath(Path.Combine(this.configuration.LicenseFilesPath, ActivationCodeGenerator.InMd5(licenseParams.ActivationKey)));
			}
			return true;
		}

        /// <summary>
        /// Validates the license public key against the provided key to avoid tampering of the license file
        /// </summary>
        /// <param name="licenseXml"></param>
        /// <param name="publicKey"></param>
        /// <returns></returns>
        private bool ValidatePublicKey(string licenseXml, string publicKey)
        {
            try
            {
                // The verifier is built once, from the public key passed on the first call, and
                // reused by every later check on this instance.
                if (this.rsa == null)
                {
                    this.rsa = new LicenseVerifier();
                    this.rsa.ExportPublicKeyFromPEMString(publicKey);
                }
                return rsa.VerifyFile(licenseXml);
            }
            catch (Exception e)
            {
                // Failures, such as a public key that cannot be parsed, are logged together with
                // the full license text and the key, and they count as a signature mismatch.
                EventLog("ValidatePublicKey: " + e.ToString() + $"{Environment.NewLine}Lincensefile:{Environment.NewLine}{licenseXml}{Environment.NewLine}Public Key:{Environment.NewLine}{publicKey}" , this.configuration.Product);
                return false;
            }
        }

        /// <summary>
        /// Deletes a license from the license repository
        /// </summary>
        /// <param name="activationKey"></param>
        /// <returns></returns>
        protected bool DeleteLicense(string activationKey)
        {
            try
            {
                // The path is built the same way the activation methods store a license.
                // File.Delete does not throw for a file that does not exist, so a key with no
                // stored file still returns true.
                File.Delete(Path.Combine(this.configuration.LicenseFilesPath, ActivationCodeGenerator.InMd5(activationKey)));
                return true;
            }
            catch (Exception e)
            {
                this.EventLog("License could not be deleted " + e.ToString(), this.configuration.Product);
                return false;
            }
        }

        /// <summary>
        /// Shows the license transfer form
        /// </summary>
        /// <param name="activationKey"></param>
        protected void TransferLicense(string activationKey)
        {
            try
            {
                // Opens the transfer page in the default browser through the shell. The key is
                // escaped for use in a URL, and a null key becomes an empty value.
                Process.Start(new ProcessStartInfo
                    {
                        FileName = "https://eshop.example/licenses/transfer?key=" + Uri.EscapeDataString(activationKey ?? string.Empty),
                        UseShellExecute = true,
                    }
                );
            }
            catch (Exception e)
            {
                this.EventLog("Renderer should have raised an error " + e.ToString(), this.configuration.Product);
            }
        }
        
        /// <summary>
        /// Logs an event on "QlmLicense.log" and the Windows Event Log
        /// </summary>
        /// <param name="message"></param>
        /// <param name="product"></param>
        protected void EventLog(string message, ProductDefinition product)
        {
            // Writes one message to a log file in the license folder and then to the Windows event
            // log, always as Error. Every exception is swallowed. When configuration is null,
            // building the log path throws, so messages logged with a null configuration are
            // dropped.
            try
            {
                string logPath;
                var boxType = "WPF";
                
                #region Information message

                // Used when no product is passed, for example for configuration errors, so every
                // line still has the same shape.
                var productInfo = "[N/A] Product=N/A, ID=-1, Major=-1, Minor=-1"; // default value
                if (product != null)
                {
                    productInfo = string.Format("Product={0}, ID={1}, Major={2}, Minor={3}",
                        product.Name, product.ID, product.MajorVersion, product.MinorVersion);
                }
                // The result looks like "[WPF] Product=Box, ID=5, Major=2, Minor=1", followed by a
                // line break and the message.
                var finalMsg = "[" + boxType + "] " + productInfo + Environment.NewLine + message;

                #endregion
                logPath = Path.Combine(configuration.LicenseFilesPath, "QlmLicense.log");
                #region Add the log line in the QlmLicense.log
                if (!File.Exists(logPath))
                {
                    // The file is created and closed first, then written from the start; later
                    // calls append.
                    using (File.Create(logPath)) { }
                    using (StreamWriter writer = new StreamWriter(logPath))
                    {
                        writer.WriteLine(finalMsg);
                    }
                }
                else if (File.Exists(logPath))
                {
                    using (StreamWriter writer = new StreamWriter(logPath, true))
                    {
                        writer.WriteLine(finalMsg);
                    }
                }
                #endregion

                // Log it in the event log
                var log = new EventLog { Source = "Lorbenia.Licensing" };
                var entryType = EventLogEntryType.Error;
                log.WriteEntry("[" + boxType + "] " + productInfo + Environment.NewLine + message, entryType);
            }
            // Ignored
            catch { }
        }

        public (bool showDialog, int? daysUntilExpired) DaysUntilLicenseExpiredNotify()
        {
            // Decides whether to show an expiry reminder, at most once per band: the 14–31 day
            // band, then the 7–15 day band, then every call in the last week. The band last
            // notified is read from, and saved to, a settings file in the user's app data folder.
            // Example: days 20 with a saved value of 25 stays silent, while days 20 with a saved
            // value of 40 notifies and saves 20.
            int? days = null;
            var showNotify = false;
            var licenseValid = ValidateLicense(out var lp);
            if (lp != null && lp.Count > 0)
            {
                // The latest expiry among all listed files is used, including files that failed
                // validation.
                var endLicenseDate = lp.OrderByDescending(license => license.ExpiryDate).ToList().FirstOrDefault();
                // Whole days from today's midnight: an expiry ten days ahead at 15:00 gives 10.
                days = (endLicenseDate.ExpiryDate - DateTime.Today).Days;
            }
            if (!licenseValid)
            {
                // When no license is valid, no reminder is shown, but the day count is still
                // returned for the caller to display.
                return (false, days);
            }
            var symbol = Helpers.ConfigurationHelper.LoadLastNotifyDays(Helpers.Utils.GetUserAppDataPath());
            if (days > 30)
            {
                return (false, days);
            }
            if (Helpers.Utils.Between(days, 14, 31, false) && (!symbol.HasValue || !Helpers.Utils.Between(symbol, 14, 31, false)))
            {
                showNotify = true;
                Helpers.ConfigurationHelper.SaveNotifyDaysIniFile(Helpers.Utils.GetUserAppDataPath(), days.Value);
            }
            else if (Helpers.Utils.Between(days, 7, 15, false) && (!symbol.HasValue || !Helpers.Utils.Between(symbol, 7, 15, false)))
            {
                showNotify = true;
                Helpers.ConfigurationHelper.SaveNotifyDaysIniFile(Helpers.Utils.GetUserAppDataPath(), days.Value);
            }
            else if (Helpers.Utils.Between(days, 0, 7, true))
            {
                showNotify = true;
                Helpers.ConfigurationHelper.SaveNotifyDaysIniFile(Helpers.Utils.GetUserAppDataPath(), days.Value);
            }
            return (showNotify, days);
        }

        public DateTime? GetMostRecentLicenseExpirationDate()
        {
            // Runs the full validation, with its service calls and possible deletions, just to get
            // the list. Returns the latest ExpiryDate across all files, valid or not, and null
            // when there are no files or validation threw.
            this.ValidateLicense(out var lp);
            if (lp != null && lp.Count > 0)
            {
                return lp.OrderByDescending(license => license.ExpiryDate).ToList().FirstOrDefault().ExpiryDate;
            }
            return null;
        }

        /// <summary>
        /// MigrateLicense relies on this to activate a key found in the old license folder.
        /// </summary>
        public abstract bool ActivateLicense(string activationKey = null, string instructions = null);


        public abstract void ShowLicenseStatus();
    }
}
