/*
 * Holds a single URL string inside the configuration's SystemSettings section.
 */
using System;

namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SetUp
{
    [Serializable]
    public class SystemSettings
    {
        public SystemSettings()
        { }

        public string LatestVersionInfoUrl { get; set; }
    }
}
