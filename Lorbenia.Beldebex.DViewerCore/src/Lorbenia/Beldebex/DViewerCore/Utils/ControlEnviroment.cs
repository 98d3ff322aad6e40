namespace Lorbenia.Beldebex.DViewerCore.Utils
{
    /// <summary>
    /// Cesty, ktore citaju ovladacie prvky prehliadaca.
    /// </summary>
    internal static class ControlEnviroment
    {
        public static string VisualizationsPath
        {
            get { return AppEnviroment.VisualizationsPath; }
        }
    }
}
