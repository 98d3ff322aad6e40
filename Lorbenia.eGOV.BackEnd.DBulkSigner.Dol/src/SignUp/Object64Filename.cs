/*
 * Data holder for one object: content string, file name, full path and ID, all set independently;
 * unlike DocumentToSignUpModel, FileName is not derived from FullFileName.
 */
namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol.SignUp
{
    public class Object64Filename
    {
        private string content64;
        private string fileName;
        private string fullFileName;
        private string objectID;

        public string Content64 { get => content64; set => content64 = value; }
        public string FileName { get => fileName; set => fileName = value; }
        public string FullFileName { get => fullFileName; set => fullFileName = value; }
        public string ObjectID { get => objectID; set => objectID = value; }
    }    
}
