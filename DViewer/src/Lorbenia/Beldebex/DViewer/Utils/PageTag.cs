using System.Windows.Forms;

namespace Lorbenia.Beldebex.DViewer.Utils
{
    /// <summary>
    /// Trieda pouzita ako TAG pre TabPage, zaroven je tagom aj filepath, 
    /// tzn. v pripade ze sme dakde otvorili file, mame to v tagu
    /// </summary>
    public class PageTag
    {
        #region Properties

        /// <summary>
        /// These defaults are always overwritten by the constructor, so a null argument stays null.
        /// </summary>
        private string text = "";
        private string filePath = "";
        private bool isEmpty = true;

        /// <summary>
        /// Konstruktor triedy PageTag. Potrebne aby sa mi updatol text na tabe, aby som vedel updatovat path a aby som vedel updatovat isEmpty
        /// </summary>
        /// <param name="text">pomenovanie</param>
        /// <param name="filePath">cesta k suboru</param>
        /// <param name="isEmpty">korektnost v ramci objektoveho modelu, ak javet, ze nieje</param>
        public PageTag(string text, string filePath,bool isEmpty)
        {
            // isEmpty follows the IsEmpty property: it tells whether the tab shows the viewer or
            // something else.
            this.text = text;
            this.filePath = filePath;
            this.isEmpty = isEmpty;
        }

        /// <summary>
        /// property : text udava meno TABu (file name)
        /// </summary>
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }

        /// <summary>
        /// property : filepath udava Path (cestu) v ramci TABu
        /// </summary>
        public string FilePath
        {
            // No setter exists, so the path is fixed for the life of the tag; replacing it means
            // creating a new PageTag.
            get
            {
                return this.filePath;
            }
        }

        /// <summary>
        /// property : isempty : informacia ci je zobrazeny Viewer refernce BB alebo nieco ineho
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return this.isEmpty;
            }
            set
            {
                this.isEmpty = value;
            }
        }

        #endregion
    }
}
