/*
 * View model for the congratulations page shown after saving; creating it resizes and centers the
 * window to the normal size.
 */
using Lorbenia.eDesk.Bulk.Sender.App.Helpers;

namespace Lorbenia.eDesk.Bulk.Sender.App.ViewModel
{
    public class CongratulationsPageViewModel : BaseWindowViewModel
    {
        public CongratulationsPageViewModel(System.Windows.Window window) : base(window)
        {
            WindowResizer.ResizeAndCenterNormal(window);
        }
    }
}
