using System.IO;

namespace Lorbenia.Beldebex.DViewerCore
{
    /// <summary>
    /// Cesty prehliadaca (the same folders as the DViewer applications use).
    /// </summary>
    public static class AppEnviroment
    {
        /// <summary>
        /// Cesta k suborom aplikacie v pravach pouzivatela (cache, log).
        /// </summary>
        public static string UserConfigPath
        {
            get
            {
                return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Lorbenia", "DViewer");
            }
        }

        /// <summary>
        /// Cesta k vizualizacnym suborom (visualizations.xml), spolocna pre vsetkych pouzivatelov.
        /// </summary>
        public static string VisualizationsPath
        {
            get
            {
                return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "Lorbenia", "DViewer");
            }
        }
    }
}
