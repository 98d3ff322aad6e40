using System;

namespace Lorbenia.Beldebex.DViewer.Utils
{
    /// <summary>
    /// Trieda umoznujuca sa orientovat v tom, ci existuje update resp. 
    /// sa aktualizuje nejaka vizualizacia.
    /// </summary>
    public class VisualUpdate
    {
        public string Url = "";

        public string Version = "";

        /// <summary>
        /// Controls that list these objects display the Url.
        /// </summary>
        public override string ToString()
        {
            return this.Url;
        }
    }
}
