/*
 * Declares a pop-up dialog with settable file name, path and full path properties.
 */
namespace Lorbenia.Commerce.SignatureDetail.WinForm
{
    public interface IOpenFilePopUpDialog
    {
        string FileName { get; set; }

        string FilePath { get; set; }

        string FullFilePath { get; set; }

        void ShowPopUp();
    }
}
