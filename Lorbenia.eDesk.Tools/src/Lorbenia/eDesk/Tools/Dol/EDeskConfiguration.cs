using Lorbenia.eDeskReader.Shared.Dol.Settings;

namespace Lorbenia.eDesk.Tools.Dol
{
    /// <summary>
    /// Konfigurácia čítačky, ako ju upravuje nástroj: nastavenia čítačky (Reader) a hodnoty z jej
    /// konfiguračného súboru FilePath, ktoré sa mapujú cez XPath (Logging).
    /// </summary>
    public class EDeskConfiguration
    {
        public EDeskConfiguration(string filePath)
        {
            FilePath = filePath;
            Logging = new LoggingConfiguration();
        }

        public string FilePath { get; }

        public EDeskReaderConfiguration Reader { get; set; }

        public LoggingConfiguration Logging { get; set; }
    }
}
