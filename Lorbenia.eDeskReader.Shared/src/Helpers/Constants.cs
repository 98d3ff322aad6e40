using System;
using System.IO;

namespace Lorbenia.eDeskReader.Shared.Helpers
{
    /// <summary>
    /// Spoločné cesty čítačky eDesku a jej nástrojov.
    /// </summary>
    public static class Constants
    {
        public static readonly string EDeskReaderCommonApplicationDataPath =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lorbenia", "eDeskReader");

        /// <summary>
        /// Úložisko SQLite s metadátami stiahnutých správ.
        /// </summary>
        public static readonly string MetadataDatabaseFilePath = Path.Combine(EDeskReaderCommonApplicationDataPath, "Metadata.sqlite");
    }
}
