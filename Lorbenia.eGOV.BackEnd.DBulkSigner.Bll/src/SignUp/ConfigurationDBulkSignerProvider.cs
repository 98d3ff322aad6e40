/*
 * Finds, loads, saves and upgrades the bulk signer's XML configuration, and keeps a small text
 * file holding a day count for certificate expiry notices. Read paths prefer a per-user copy under
 * LocalApplicationData and otherwise use the folder of the entry assembly. Save only ever writes
 * to the per-user folder, so after the first Save every later read picks up the user copy. Load
 * fills two static fields that every caller shares; the instance constructor also resets one of
 * them. UpdateOldConfigFile rewrites an older parameters file in place, taking missing sections
 * from an example file shipped beside the executable.
 */
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp
{
    /// <summary>
    /// core functions for eSignerBulkProvider dll
    /// </summary>
    public class ConfigurationDBulkSignerProvider
    {
        /// <summary>
        /// local folder for user
        /// </summary>
        public const string FolderLorbenia = "Lorbenia";

        /// <summary>
        /// local folder for user
        /// </summary  >
        public const string FolderDBulkSigner = "D.Bulk Signer";

        /// <summary>
        /// Parent folder of localConfigPath; writeXmlConfigFrom creates it on demand so the nested
        /// folder can be created below it.
        /// </summary>
        public static readonly string localLorbenia = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), FolderLorbenia);

        /// <summary>
        /// folder and subfolder for user configs
        /// </summary>
        public static readonly string localConfigPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), FolderLorbenia, FolderDBulkSigner);


        /// <summary>
        /// Folder of the entry assembly, used as the fallback location for both XML files and for
        /// the example file in UpdateOldConfigFile.
        /// </summary>
        public static readonly string startUpApp = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

        /// <summary>
        /// Looked up first in localConfigPath and then in startUpApp; it is the only file Save
        /// writes.
        /// </summary>
        public const string DBulkSignerConfigFileName = "DBulkSigner.parameters.xml";
        /// <summary>
        /// File holding the days until the notification for certificate expiration
        /// </summary>
        public const string UserNotifyDaysConfig = "NotifyDays.ini";

        /// <summary>
        /// Only ever read; no method here writes the TSA file.
        /// </summary>
        public const string DBulkSignerTSAConfigFileName = "DBulkSigner.TSAproviders.xml";

        /// <summary>
        /// Static and shared by all callers: Load and the constructor set it, and Save serializes
        /// whatever it holds at that moment.
        /// </summary>
        private static ConfigurationDBulkSigner configDBulkSigner;

        public ConfigurationDBulkSignerProvider()
        {
            // Creating an instance replaces the shared configuration with a fresh object, so doing
            // so after Load throws away the loaded values.
            configDBulkSigner = new ConfigurationDBulkSigner();
        }

        /// <summary>
        /// Set only by Load; it stays null until a Load reaches the TSA file.
        /// </summary>
        static TSAProviderConfig configTSAProvider;

        /// <summary>
        /// Get config DBulkSigner
        /// </summary>
        public static ConfigurationDBulkSigner ConfigurationDBulkSignerXml { get { return configDBulkSigner; } private set { configDBulkSigner = value; } }

        /// <summary>
        /// TSA provider config
        /// </summary>
        public static TSAProviderConfig TSAconfigurationDBulkSignerXml { get { return configTSAProvider; } private set { configTSAProvider = value; } }




        /// <summary>
        /// for read config
        /// </summary>
        public static string readXmlConfigFrom
        {
            get
            {

                // Checked on every access: if the per-user parameters file exists it wins,
                // otherwise the copy next to the executable is used.
                if (File.Exists(localConfigPath + "\\" + DBulkSignerConfigFileName))
                {
                    return localConfigPath + "\\" + DBulkSignerConfigFileName;
                }
                else
                {
                    // The fallback path is returned without an existence check, so a missing file
                    // shows up later as an exception in the caller.
                    return startUpApp+ "\\" + DBulkSignerConfigFileName;
                }


            }
        }

        /// <summary>
        /// for read TSA config
        /// </summary>
        public static string readTSAConfigFrom
        {
            get
            {
                // Resolved independently of readXmlConfigFrom, so the TSA file may come from the
                // application folder while the parameters file comes from the user folder.
                if (File.Exists(localConfigPath + "\\" + DBulkSignerTSAConfigFileName))
                {
                    return localConfigPath + "\\" + DBulkSignerTSAConfigFileName;
                }

                else
                {
                    return startUpApp+ "\\" + DBulkSignerTSAConfigFileName;
                } 

    
            }
        }

        /// <summary>
        /// for write config till users
        /// </summary>
        public static string writeXmlConfigFrom
        {
            get
            {

                // The getter has side effects: reading this property creates the user folders if
                // they are missing.
                if (!Directory.Exists(localLorbenia))
                {
                    Directory.CreateDirectory(localLorbenia);
                }

                if (!Directory.Exists(localConfigPath))
                {
                    Directory.CreateDirectory(localConfigPath);
                }

                // Always the per-user path, even when the configuration was read from the
                // application folder.
                return localConfigPath + "\\" + DBulkSignerConfigFileName;


            }
        }

        /// <summary>
        /// Improved config between eSignerProviderConfig and TSAprovider
        /// <remarks>DBulkSigner.parameters.xml  and DBulkSigner.TSAproviders.xml</remarks>
        /// </summary>
        public static bool Load(out string errorMessage)
        {
            // Stays false unless both files deserialize without an exception.
            bool result = false;
            errorMessage = string.Empty;
            try
            {
                // The parameters file is read first; if it throws, the TSA file is not read and
                // both static fields keep their previous values.
                using (var reader = new StreamReader(readXmlConfigFrom))
                {
                    var serializer = new XmlSerializer(typeof(ConfigurationDBulkSigner));
                    configDBulkSigner = (ConfigurationDBulkSigner)serializer.Deserialize(reader);
                    reader.Close();
                }

                // If only this second read fails, the parameters configuration has already been
                // replaced even though Load returns false.
                using (var reader = new StreamReader(readTSAConfigFrom))
                {
                    var serializer = new XmlSerializer(typeof(TSAProviderConfig));
                    configTSAProvider = (TSAProviderConfig)serializer.Deserialize(reader);
                    reader.Close();
                }

                result = true;



            }
            catch (Exception exception)
            {
                // Only the message reaches the caller; unlike Save, nothing is logged here.
                errorMessage = exception.Message;

            }

            return result;
        }

        /// <summary>
        /// Serializes the current shared parameters configuration to the per-user file; the TSA
        /// configuration is not saved.
        /// </summary>
        public static bool Save(out string errorMessage)
        {

            bool result = false;
            errorMessage = string.Empty;

            try
            {


                var serializer = new XmlSerializer(typeof(ConfigurationDBulkSigner));
                // writeXmlConfigFrom creates the folders first, and File.Create truncates any
                // existing user file.
                using (var stream = File.Create(writeXmlConfigFrom))
                {

                    serializer.Serialize(stream, ConfigurationDBulkSignerXml);
                    stream.Close();
                }

                result = true;



            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
                // The stack trace goes to the log and the message goes back to the caller.
                DBulkSignerLogger.logger.Error(exception.StackTrace);
            }
            return result;
        }

        
        /// <summary>
        /// Save the last known days before the expiration of the server certificate
        /// </summary>
        public static void SaveNotifyDaysIniFile(string path, int days)
        {
            try
            {
                // Writes the number as plain text, e.g. 30 becomes "30"; all errors, such as a
                // missing folder, are swallowed.
                File.WriteAllText(Path.Combine(path, UserNotifyDaysConfig), days.ToString());
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// get the days as int
        /// </summary>
        public static int? LoadLastNotifyDays(string path)
        {
            // Stays null when the file is missing, empty or unparsable, so callers must handle the
            // no-value case.
            int? loadDays = null;
            try
            {
                // With no file, the single null entry makes the IsNullOrEmpty check below skip
                // parsing. An existing but empty file gives an empty array, so content[0] throws
                // and is caught, and the result stays null.
                string[] content = new string[1];
                var d = Path.Combine(path, UserNotifyDaysConfig);
                if (File.Exists(d))
                {
                    content = File.ReadAllLines(d);
                }

                if (!string.IsNullOrEmpty(content[0]))
                {
                    
                    // Only the first line counts; "42" gives 42, while text or a value outside the
                    // Int16 range throws and leaves null.
                    loadDays = Convert.ToInt16(content[0]);
                }
            }
            catch (Exception exception)
            {
                
            }

            return loadDays;
        }
        
        /// <summary>
        /// Upgrades an older parameters file step by step. Each step first checks whether its
        /// change is already present. Every edit is made in memory and written back only at the
        /// end.
        /// </summary>
        public static bool UpdateOldConfigFile(out string errorMessage)
        {
            bool isSuccess = false;
            errorMessage = string.Empty;
            bool isSaveUpdate = false;
            try 
            {

                // The upgraded document is saved back to this same resolved path, so a file read
                // from the application folder is rewritten there.
                var currentOldConfig = XDocument.Load(readXmlConfigFrom);
                // The example file must sit beside the entry assembly, otherwise the whole upgrade
                // fails before anything changes.
                var updated = XDocument.Load(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "DBulkSigner.parameters.example.xml"));

                // When TSAProviderConfig is missing, it is copied from the example under the root
                // element. The first XSAProviders and the first TrustedCACerts Certificate are
                // then removed; First() throws if either is absent.
                if (!currentOldConfig.Descendants("TSAProviderConfig").Any())
                {
                    XElement updatedTsaProviderConfig = updated.Descendants("TSAProviderConfig").FirstOrDefault();
                    currentOldConfig.Descendants("eGovBulkSigner.Configuration").FirstOrDefault().Add(updatedTsaProviderConfig);
                    IEnumerable<XElement> xsaProviderConfigGrandChildElements = currentOldConfig.XPathSelectElements("//XSAProviderConfig/XSAProviders");
                    IEnumerable<XElement> trustedCACertsGrandChildElements = currentOldConfig.XPathSelectElements("//TrustedCACerts/Certificate");
                    xsaProviderConfigGrandChildElements.First().Remove();
                    trustedCACertsGrandChildElements.First().Remove();
                    isSaveUpdate = true;
                }


                // Adds GeneralRethrowExceptionFromDll to the first InputParameters when it is
                // missing.
                if (!currentOldConfig.Descendants("GeneralRethrowExceptionFromDll").Any())
                {
                    XElement operationalParameters = updated.Descendants("GeneralRethrowExceptionFromDll").FirstOrDefault();
                    currentOldConfig.Descendants("InputParameters").FirstOrDefault().Add(operationalParameters);
                    isSaveUpdate = true;
                }
                var inputSignatureImageAppearance = currentOldConfig.Descendants("InputSignatureImageAppearance");
                var outputSignatureImageAppearance = currentOldConfig.Descendants("OutputSignatureImageAppearance");
                // Both old appearance sections being absent means this step has already run;
                // isSuccess is set in either branch, so the method returns false only after an
                // exception.
                if (inputSignatureImageAppearance.ToList().Count == 0 && outputSignatureImageAppearance.ToList().Count == 0)
                {
                    isSuccess = true;
                }
                else
                {
                    var upSignatureImageAppearanceXml = updated.Descendants("SignatureImageAppearance");
                    var configSignatureImageAppearance = currentOldConfig.Descendants("SignatureImageAppearanceCollection").FirstOrDefault();


                    // The first argument of CopyNewDBulkSigner is the source. Values from the old
                    // input appearance go into the example's NoLogo Input entry, and values from
                    // the old output appearance go into its Logo entry.
                    CopyNewDBulkSigner(inputSignatureImageAppearance.Descendants().ToList(), upSignatureImageAppearanceXml.Elements("Input").Where(e => e.Element("Description").Value.Equals("NoLogo")).Descendants().ToList());
                    CopyNewDBulkSigner(outputSignatureImageAppearance.Descendants().ToList(), upSignatureImageAppearanceXml.Elements("Input").Where(e => e.Element("Description").Value.Equals("Logo")).Descendants().ToList());



                    // The old sections are removed and the example SignatureImageAppearance, now
                    // carrying the old values, is added to SignatureImageAppearanceCollection.
                    inputSignatureImageAppearance.Remove();
                    outputSignatureImageAppearance.Remove();
                    configSignatureImageAppearance.Add(upSignatureImageAppearanceXml);
                    // A stored value of "0" becomes "NoLogo"; any other value is kept.
                    currentOldConfig.Descendants("AppearanceImageFileName").FirstOrDefault().Value = (currentOldConfig.Descendants("AppearanceImageFileName").FirstOrDefault().Value == "0") ? "NoLogo" : currentOldConfig.Descendants("AppearanceImageFileName").FirstOrDefault().Value;

                    isSuccess = true;
                    isSaveUpdate = true;

                }

                // Exactly four Inputs marks a file that lacks the two newer entries. NoLogo and
                // then NbgLogo are appended after the current last Input, giving six, so this step
                // does not repeat.
                if (currentOldConfig.Descendants("SignatureImageAppearance").Descendants("Input").ToList().Count == 4)
                {

                    var upSignatureImageAppearanceXml = updated.Descendants("SignatureImageAppearance");
                    currentOldConfig.Descendants("SignatureImageAppearance").Descendants("Input").Last().AddAfterSelf(upSignatureImageAppearanceXml.Elements("Input").Where(e => e.Element("Description").Value.Equals("NoLogo")).First());
                    currentOldConfig.Descendants("SignatureImageAppearance").Descendants("Input").Last().AddAfterSelf(upSignatureImageAppearanceXml.Elements("Input").Where(e => e.Element("Description").Value.Equals("NbgLogo")).First());
                    isSaveUpdate = true;
                }


                // Detection is by the Label text. If no SigningProofType carries that label, a new
                // one is added to the first TSAProviderConfig, with an empty ReadOnly and More set
                // to false.
                if (!currentOldConfig.Descendants("TSAProviderConfig").Elements("SigningProofType").Where(e => e.Element("Label").Value.Equals("Тип маркера за време")).Any())
                {
                    XElement tsaProviderConfig = currentOldConfig.Descendants("TSAProviderConfig").FirstOrDefault();
                    var signingProofType = new XElement("SigningProofType",
                            new XElement("Label", "Тип маркера за време"),
                            new XElement("Description", "Изисквания на доверяващата се страна за начин на валидиране на електронния подпис и мястото на съхранение на доказателствения материал"),
                            new XElement("ReadOnly"),
                            new XElement("More", false));

                    tsaProviderConfig.Add(signingProofType);
                    isSuccess = true;
                    isSaveUpdate = true;
                }
                // Captured before the steps below use it as the new parent; if there is no
                // SignatureExtendingConfig, the later Add calls throw and nothing is saved.
                var currentSignExtenedCheckOfflineCertStatus = currentOldConfig.Descendants("SignatureExtendingConfig").FirstOrDefault();
                // For each of SigningProofType, PathToDBulkSignerConfigDir and
                // PathToDBulkSignerDataDir, the example element takes the old element's value and
                // is added under SignatureExtendingConfig, and then the old element is removed.
                if (!currentOldConfig.Descendants("CheckOfflineCertStatus").Any())
                {
                    var updateSignExtenedCheckOfflineCertStatus = updated.Descendants("CheckOfflineCertStatus").FirstOrDefault();
                    currentOldConfig.Descendants("InputParameters").FirstOrDefault().Add(updateSignExtenedCheckOfflineCertStatus);

                    XElement currentSigningProofType = currentOldConfig.XPathSelectElement("//SigningProofType");
                    XElement currentSignatureCheckOff = updated.XPathSelectElement("//SigningProofType");
                    currentSignatureCheckOff.Value = currentSigningProofType.Value;
                    currentSignExtenedCheckOfflineCertStatus.Add(currentSignatureCheckOff);
                    currentSigningProofType.Remove();

                    XElement currentConfigDir = currentOldConfig.XPathSelectElement("//PathToDBulkSignerConfigDir");
                    XElement currentSignatureCheckOffD = updated.XPathSelectElement("//PathToDBulkSignerConfigDir");
                    currentSignatureCheckOffD.Value = currentConfigDir.Value;
                    currentSignExtenedCheckOfflineCertStatus.Add(currentSignatureCheckOffD);
                    currentConfigDir.Remove();

                    XElement currentDataDir = currentOldConfig.XPathSelectElement("//PathToDBulkSignerDataDir");
                    XElement currentSignatureCheckOffDD = updated.XPathSelectElement("//PathToDBulkSignerDataDir");
                    currentSignatureCheckOffDD.Value = currentDataDir.Value;
                    currentSignExtenedCheckOfflineCertStatus.Add(currentSignatureCheckOffDD);
                    currentDataDir.Remove();

                    isSaveUpdate = true;
                }


                // All three lookups happen before any removal. The last lookup has no "//" prefix,
                // so it only matches when the document node itself has a child of that name.
                var currentCheckOffElement = currentOldConfig.XPathSelectElement("//CheckOfflineCertStatus");
                var currentCheckStatusElement = currentOldConfig.XPathSelectElement("//CheckCertStatus");
                var removeCheckOff = currentOldConfig.XPathSelectElement("CheckOfflineCertStatus");

                // Moves a copy of CheckOfflineCertStatus under SignatureExtendingConfig, including
                // one the step above just added. It then removes CheckCertificateStatusOffline and
                // SkipRevocationTimeHour, which must exist or the upgrade fails.
                if (currentCheckOffElement != null)
                {
                    currentSignExtenedCheckOfflineCertStatus.Add(new XElement(currentCheckOffElement));
                    currentCheckOffElement.Remove();
                    currentCheckOffElement = currentOldConfig.XPathSelectElement("//CheckCertificateStatusOffline");
                    currentCheckOffElement.Remove();
                    currentCheckOffElement = currentOldConfig.XPathSelectElement("//SkipRevocationTimeHour");
                    currentCheckOffElement.Remove();
                }

                // Same move for CheckCertStatus, followed by removal of CheckCertificateStatus and
                // SkipRevocationTime.
                if (currentCheckStatusElement != null)
                {
                    currentSignExtenedCheckOfflineCertStatus.Add(new XElement(currentCheckStatusElement));
                    currentCheckStatusElement.Remove();
                    currentCheckStatusElement = currentOldConfig.XPathSelectElement("//CheckCertificateStatus");
                    currentCheckStatusElement.Remove();
                    currentCheckStatusElement = currentOldConfig.XPathSelectElement("//SkipRevocationTime");
                    currentCheckStatusElement.Remove();
                }

                if (removeCheckOff != null)
                {
                    removeCheckOff.Remove();
                }



                // Saving is the last step, so an exception in any earlier step leaves the file on
                // disk untouched.
                if (isSaveUpdate)
                    currentOldConfig.Save(readXmlConfigFrom);



            }
            catch (Exception exception)
            {
                errorMessage = exception.Message;
                isSuccess = false;
            }

            return isSuccess;
        }

        /// <summary>
        /// Values flow from the first list into the second, despite the parameter names. Each Value
        /// assignment replaces the target element's whole content with the source element's text.
        /// </summary>
        private static void CopyNewDBulkSigner(List<XElement> updated, List<XElement> current)
        {

            foreach (var currentElement in current)
            {
                // Matching is by the Name child; elements without one are skipped, and a
                // duplicate Name makes SingleOrDefault throw.
                var currentName = (string)currentElement.Element("Name");
                if (currentName != null && updated.Any(e => (string)e.Element("Name") == currentName))
                {
                    current.SingleOrDefault(e => (string)e.Element("Name") == currentName).Value = updated.SingleOrDefault(e => (string)e.Element("Name") == currentName).Value;
                }
            }
        }
    }
}
