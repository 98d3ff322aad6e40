/*
 * Page view model with no state or commands beyond what its base holds.
 */
using System.Windows;

namespace Lorbenia.eDesk.Bulk.Sender.App.ViewModel
{
    public class ConfigSelectDetailPageViewModel : BaseWindowViewModel
    {
        public ConfigSelectDetailPageViewModel(Window window) : base(window)
        {
        }
    }
}
