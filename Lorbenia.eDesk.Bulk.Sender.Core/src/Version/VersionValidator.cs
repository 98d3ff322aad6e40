using Lorbenia.eDesk.Bulk.Sender.Core.DataModel;
using Lorbenia.eDesk.Bulk.Sender.Core.Helpers;
using System;
using System.Net;

namespace Lorbenia.eDesk.Bulk.Sender.Core.Version
{
    public class VersionValidator : IVersionValidator
    {
        /// <summary>
        /// Reads the VersionInfo XML at the configured VersionInfoUrl and compares its
        /// LatestVersion with the running one. No URL or a failed download means no new version.
        /// </summary>
        public (bool hasNewestVersion, string downloadUrl) CheckForLatestVersion(string currentVersion)
        {
            string versionXmlUrl = ConfigurationHelper.VersionInfoUrl;
            if (string.IsNullOrEmpty(versionXmlUrl))
                return (false, null);

            try
            {
                using (var client = new WebClient())
                {
                    var versionInfo = Serializer.DeserializeObject<VersionInfo>(client.DownloadString(versionXmlUrl));
                    return (currentVersion != versionInfo.LatestVersion, versionInfo.Url);
                }
            }
            catch (Exception)
            {
                return (false, null);
            }
        }
    }
}
