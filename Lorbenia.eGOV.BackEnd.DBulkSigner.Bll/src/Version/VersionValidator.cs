/*
 * Checks for a newer release using an XML document at the URL in the system settings. The text is
 * downloaded, deserialized into VersionInfo, and its LatestVersion is compared with the current
 * version as a plain string. Any difference counts as available, so "1.2" against "1.10" gives
 * true, and so does a current version newer than the one published. A missing URL, or any failure
 * while downloading or parsing, gives false.
 */
using Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.SignUp;
using Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp;
using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Version
{
    public class VersionValidator : IVersionValidator
    {
        public VersionValidator()
        {
        }

        /// <summary>
        /// Check if exists newer version of application.
        /// </summary>
        /// <param name="currentVersion">Current installed version</param>
        /// <returns>Return if new version exists and URL to latest version</returns>
        public (bool isNewVersionAvailable, string url) CheckForLatestVersion(string currentVersion)
        {
            // Initial values
            string versionXmlUrl = ConfigurationDBulkSignerProvider.ConfigurationDBulkSignerXml?.SystemSettings?.LatestVersionInfoUrl;
            VersionInfo versionInfo = new VersionInfo();
            bool result = false;

            // A null or empty URL returns (false, null) without making a network call.
            if (string.IsNullOrEmpty(versionXmlUrl))
                return (result, null);

            var client = new WebClient();

            try
            {
                var versionData = client.DownloadString(versionXmlUrl);

                var mySerializer = new XmlSerializer(typeof(VersionInfo));
                using (var strReader = new StringReader(versionData))
                {
                    versionInfo = (VersionInfo)mySerializer.Deserialize(strReader);
                    strReader.Close();
                }

                // Check if version match request
                if (currentVersion != versionInfo.LatestVersion)
                    result = true;
                else
                    result = false;
            }
            catch (Exception)
            {
                result = false;
            }

            // The Url is returned even when result is false, for example when the versions match.
            // After a failure it is whatever the VersionInfo currently held contains, which may be
            // the empty one created at the start.
            return (result, versionInfo?.Url);
        }
    }
}
