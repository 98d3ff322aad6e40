/*
 * View model for the home page; creating it resizes and centers the window to the wide size.
 */
using Lorbenia.eDesk.Bulk.Sender.App.Helpers;
using System.Windows;

namespace Lorbenia.eDesk.Bulk.Sender.App.ViewModel
{
    public class HomePageViewModel : BaseWindowViewModel
    {
        public HomePageViewModel(Window window) : base(window)
        {
            WindowResizer.ResizeAndCenterWide(window);
        }
    }
}
