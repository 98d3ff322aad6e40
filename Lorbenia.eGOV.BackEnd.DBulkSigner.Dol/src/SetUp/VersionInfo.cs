/*
 * Pairs a latest-version string with a URL, both plain read-write strings.
 */
using System;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    public class VersionInfo
    {
       public VersionInfo()
        { }

        public string LatestVersion { get; set; }
        public string Url { get; set; }
    }
}
