/*
 * Row for one file: selected and subfolder flags plus a full path from which the bare name is
 * derived.
 */
namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SignUp
{
    public class DocumentToSignUpModel
    {
        private bool isSelected;
        private bool isSubFolder;
        private string fullFileName;
        public bool IsSelected { get => isSelected; set => isSelected = value; }
        public bool IsSubFolder { get => isSubFolder; set => isSubFolder = value; }        
        public string FullFileName { get => fullFileName; set => fullFileName = value; }
        /// <summary>
        /// Computed on every read, e.g. "C:\in\a.xml" gives "a.xml"; a null path gives null.
        /// </summary>
        public string FileName { get => System.IO.Path.GetFileName(fullFileName); }
    }    
}
