using System;
using System.IO;
using System.Windows;

namespace Lorbenia.Beldebex.DViewer.Utils
{
    /// <summary>
    /// Trieda nam sprostredkuva dynamicke cesty pre potreby bezpecnosti.
    /// </summary>
    static class AppEnviroment
    {
        /// <summary>
        /// Cesta k spolocnym suborom aplikacie pre vsetkych pouzivatelov
        /// </summary>
        public static string ConfigPath
        {
            get
            {
                // Resolves to the same folder as VisualizationsPath, so configuration and
                // visualization files share one directory.
                return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "Lorbenia\\DViewer");
            }
        }

        /// <summary>
        /// Cesta k suborom aplikacie v pravach pouzivatela
        /// </summary>
        public static string UserConfigPath
        {
            get
            {
                return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Lorbenia\\DViewer");
            }
        }

        /// <summary>
        /// Cesta k vizualizacnym suborom aplikacie, spolocna pre vsetkych pouzivatelov.
        /// </summary>
        public static string VisualizationsPath
        {
            get
            {
                return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "Lorbenia\\DViewer");
            }
        }

        /// <summary>
        /// Kontroluje existenciu priecinka pre vizualizacie a v pripade potreby ho vytvori.
        /// </summary>
        public static void MakeEnviroment()
        {
            // CreateDirectory also creates the missing parent "Lorbenia" folder. Only the shared
            // folder is created here; UserConfigPath is never created by this class.
            if (!Directory.Exists(VisualizationsPath))
            {
                Directory.CreateDirectory(VisualizationsPath);
            }
        }
    }
}
